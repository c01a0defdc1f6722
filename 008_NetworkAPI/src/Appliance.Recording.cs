// Methods and properties for the Recording object
namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for one named recording. Every operation, including Start and Stop, requires the
        /// Recording capability and identifies the recording by Name.
        /// </summary>
        public class Recording
        {
            private Appliance appliance;

            public Recording(Appliance appliance, string name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets the Name of the recording.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Renames the recording to the given new name.
            /// </summary>
            /// <param name="newName">The new recording name to use</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                // Without the capability the method returns that status and sends no rename at
                // all.
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Recording);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // Name is updated only on OK, so later calls on this handle still target the name
                // the appliance knows.
                CommandStatus status = this.appliance.RenameRecording(this.Name, newName);
                if (status == CommandStatus.OK)
                    this.Name = newName;
                return status;
            }

            /// <summary>
            /// Gets the settings of the recording
            /// </summary>
            /// <param name="settings">The recording settings of the recording</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetSettings(out RecordingSettings settings)
            {
                // Null is the out value whenever Recording is unsupported.
                settings = null;
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Recording);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.GetRecordingSettings(this.Name, out settings);
            }

            /// <summary>
            /// Sets the settings for the recording
            /// </summary>
            /// <param name="settings">The settings for the recording</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetSettings(RecordingSettings settings)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Recording);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // Passing by ref here affects only this parameter, not the caller's variable.
                return this.appliance.SetRecordingSettings(this.Name, ref settings);
            }

            /// <summary>
            /// Start the recording
            /// </summary>
            /// <returns>CommandStatus</returns>
            public CommandStatus Start()
            {
                // Start and Stop repeat the capability check, so on an appliance without Recording
                // they return its status without issuing StartRecording or StopRecording.
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Recording);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.StartRecording(this.Name);
            }

            /// <summary>
            /// Stop the recording
            /// </summary>
            /// <returns>CommandStatus</returns>
            public CommandStatus Stop()
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Recording);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.StopRecording(this.Name);
            }
        }
    }
}
