using System;
using System.Linq;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for a named recording pipe. Each call checks the Recording capability first and,
        /// when it is not OK, returns that status without sending a command.
        /// </summary>
        public class Recording
        {
            private Appliance appliance;

            public Recording(Appliance appliance, String name)
            {
                // Name has a private setter and after construction only a successful Rename
                // changes it.
                this.Name = name;
                this.appliance = appliance;
            }
           /// <summary>
            /// Renames the Recording object's name.
            /// </summary>
            /// <param name="newName">New name</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Rename(string newName)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Recording);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // Name is updated after a successful rename so this object refers to the new name.
                Appliance.CommandStatus result = appliance.RenameRecording(Name, newName);
                if (result == Appliance.CommandStatus.OK)
                    Name = newName;
                return result;
            }

            /// <summary>
            /// The name of the Recording object
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the settings from a Recording object.
            /// </summary>
            /// <param name="settings">If the function returns Appliance.CommandStatus.OK, it will return a RecordingSettings object containing the settings of the Recording Object</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus GetSettings(out RecordingSettings settings)
            {
                // Set before the capability check so the out value is null on any early return.
                settings = null;

                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Recording);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.GetRecordingSettings(Name, out settings);
            }

            /// <summary>
            /// Sets the settings of an existing Recording object
            /// </summary>
            /// <param name="settings">An object that inludes all of the Recording object settings to set</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus SetSettings(RecordingSettings settings)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Recording);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // The ref only lets the appliance call swap this method's local reference; the
                // caller's variable is unaffected.
                return appliance.SetRecordingSettings(Name, ref settings);
            }

            /// <summary>
            /// Start a Recording output pipe.
            /// </summary>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Start()
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Recording);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.StartRecording(Name);
            }
            
            /// <summary>
            /// Stop a Recording output pipe.
            /// </summary>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Stop()
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Recording);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.StopRecording(Name);
            }

        }

    }
}
