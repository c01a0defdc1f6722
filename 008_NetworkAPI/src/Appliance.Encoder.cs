// Methods and properties for the Encoder object
namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for one named encoder. Every operation requires the Encoder capability and
        /// addresses the appliance only by the stored Name.
        /// </summary>
        public class Encoder
        {
            private Appliance appliance;

            public Encoder(Appliance appliance, string name)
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
            public CommandStatus GetSettings(out EncoderSettings settings)
            {
                // Set first, so settings stays null when the capability check fails.
                settings = null;

                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Encoder);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.GetEncoderSettings(this.Name, out settings);
            }

            /// <summary>
            /// Sets the settings for the encoder
            /// </summary>
            /// <param name="settings">The settings for the encoder</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetSettings(EncoderSettings settings)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Encoder);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // The ref passes this method's own parameter, so the caller's variable is not
                // reassigned by anything done here.
                return this.appliance.SetEncoderSettings(this.Name, ref settings);
            }

            /// <summary>
            /// Renames the encoder to the given new name.
            /// </summary>
            /// <param name="newName">The new encoder name to use</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Encoder);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // The handle stays in step with the appliance only while renames go through it.
                // The new name is kept only when the status is OK.
                CommandStatus status = this.appliance.RenameEncoder(this.Name, newName);
                if (status == CommandStatus.OK)
                    this.Name = newName;
                return status;
            }
        }
    }
}
