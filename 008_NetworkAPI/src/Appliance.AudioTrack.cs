namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for one named audio track. It is gated on Audio_Core, not on the Audio capability
        /// that AudioEncoder checks.
        /// </summary>
        public class AudioTrack
        {
            private Appliance appliance;

            public AudioTrack(Appliance appliance, string name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets the Name of the audio track.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the settings for the audio track
            /// </summary>
            /// <param name="settings">The settings for the audio track</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetSettings(out AudioTrackSettings settings)
            {
                // Callers get null here when Audio_Core is unsupported.
                settings = null;
                CommandStatus Status = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (Status != CommandStatus.OK)
                    return Status;

                return this.appliance.GetAudioTrackSettings(this.Name, out settings);
            }

            /// <summary>
            /// Sets the settings for the audio track
            /// </summary>
            /// <param name="settings">The settings for the audio track</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetSettings(AudioTrackSettings settings)
            {
                CommandStatus Status = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (Status != CommandStatus.OK)
                    return Status;

                // The ref refers to this method's parameter, so a reassignment by
                // SetAudioTrackSettings does not reach the caller's variable.
                return this.appliance.SetAudioTrackSettings(this.Name, ref settings);
            }
        }
    }
}
