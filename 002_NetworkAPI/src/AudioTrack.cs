using System;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for a named audio track. Both calls require the Audio_Core capability and, when
        /// it is not OK, return its status unchanged.
        /// </summary>
        public class AudioTrack
        {
            private Appliance appliance;

            public AudioTrack(Appliance appliance, String name)
            {
                this.Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }

            /// <summary>
            /// Gets the settings of the audio track
            /// </summary>
            /// <param name="settings">Audio settings object that will be set</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus GetSettings(out AudioTrackSettings settings)
            {
                // Cleared first so settings is null on every early return.
                settings = null;

                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Audio_Core);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.GetAudioTrackSettings(Name, out settings);
            }

            /// <summary>
            /// Sets the settings of an audio track
            /// </summary>
            /// <param name="settings">An object that includes the audio settings to set</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus SetSettings(AudioTrackSettings settings)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Audio_Core);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.SetAudioTrackSettings(Name, ref settings);
            }
        }
    }
}
