namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for one named audio encoder. Every call first checks the Audio capability, then
        /// passes the stored Name to the owning appliance.
        /// </summary>
        public class AudioEncoder
        {
            private Appliance appliance;

            public AudioEncoder(Appliance appliance, string name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets the Name of the encoder.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the settings of the encoder
            /// </summary>
            /// <param name="settings">The encoder settings of the encoder</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetSettings(out AudioEncoderSettings settings)
            {
                // Set before the capability check, so callers get null in settings on every early
                // return.
                settings = null;
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Audio);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.GetAudioEncoderSettings(this.Name, out settings);
            }

            /// <summary>
            /// Renames the encoder to the given new name.
            /// </summary>
            /// <param name="newName">The new encoder name to use</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Audio);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                CommandStatus status = this.appliance.RenameAudioEncoder(this.Name, newName);
                // Name changes only after the appliance reports OK, so a failed rename leaves this
                // handle on the old name.
                if (status == CommandStatus.OK)
                    this.Name = newName;
                return status;
            }
        }
    }
}
