using System;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for a named RTSP server pipe. Each operation first checks the RTSPServer
        /// capability and, when it is not OK, returns that status unchanged without sending
        /// anything.
        /// </summary>
        public class RtspServer
        {
            private Appliance appliance;

            public RtspServer(Appliance appliance, String name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// The setter is private and Rename updates it, so after a successful rename this
            /// object addresses the new name.
            /// </summary>
            public String Name { get; private set; }

            /// <summary>
            ///   <para>Renames RTSP Server.</para>
            /// </summary>
            /// <param name="newName">New name of the RTSP Server output pipe. Only alphanumeric characters, the dash "-" and underscore "_" character allowed.</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Rename(string newName)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.RTSPServer);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                status = appliance.RenameRtspServer(Name, newName);

                if (status == Appliance.CommandStatus.OK)
                    Name = newName;

                return status;
            }

            /// <summary>
            ///   <para>Gets the settings of an RTSP server.</para>
            /// </summary>
            /// <param name="settings">If the function returns Appliance.CommandStatus.OK, it will return a RtspServerSettings object containing the settings of the RTSP server.</param>
            public Appliance.CommandStatus GetSettings(out RtspServerSettings settings)
            {
                // Cleared first so the out value is null on every early return.
                settings = null;

                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.RTSPServer);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.GetRtspServerSettings(Name, out settings);
            }

            /// <summary>
            ///   <para>Sets the settings of an RTSP server.</para>
            /// </summary>
            /// <param name="settings">An RTSP server settings object with required values set. If the command is successful these values are unmodified. If any settings are not supported by the device the values in the object will still be applied prior to the function's return.</param>
            public Appliance.CommandStatus SetSettings(RtspServerSettings settings)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.RTSPServer);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // The ref lets the appliance call replace only this method's local reference; the
                // caller's variable is not changed by it.
                return appliance.SetRtspServerSettings(Name, ref settings);
            }

            /// <summary>
            ///   <para>Starts an RTSP Server output pipe.</para>
            /// </summary>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Start()
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.RTSPServer);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // No local running state is kept; Start and Stop only forward the name after the
                // capability check.
                return appliance.StartRtspServer(Name);
            }

            /// <summary>
            ///   <para>Stop an RTSP server output pipe.</para>
            /// </summary>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Stop()
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.RTSPServer);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.StopRtspServer(Name);
            }
        }

    }
}
