namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for one named RTSP server. All operations require the RTSPServer capability and
        /// refer to the server by Name.
        /// </summary>
        public class RtspServer
        {
            private Appliance appliance;

            public RtspServer(Appliance appliance, string name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets the Name of the RTSP server.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Renames the RTSP server to the given new name.
            /// </summary>
            /// <param name="newName">The new RTSP server name to use</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                // An unsupported capability returns before anything reaches the appliance.
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.RTSPServer);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // Name follows the appliance only on OK. A failed rename keeps the old name, which
                // later calls still use.
                CommandStatus status = this.appliance.RenameRtspServer(this.Name, newName);
                if (status == CommandStatus.OK)
                    this.Name = newName;
                return status;
            }

            /// <summary>
            /// Gets the settings of the RTSP server
            /// </summary>
            /// <param name="settings">The RTSP server settings of the RTSP server</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetSettings(out RtspServerSettings settings)
            {
                // Assigned before the check, so settings is null on the unsupported path.
                settings = null;
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.RTSPServer);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.GetRtspServerSettings(this.Name, out settings);
            }

            /// <summary>
            /// Sets the settings for the RTSP server
            /// </summary>
            /// <param name="settings">The settings for the RTSP server</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetSettings(RtspServerSettings settings)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.RTSPServer);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // The ref is to this method's parameter, so the caller's variable is never
                // reassigned.
                return this.appliance.SetRtspServerSettings(this.Name, ref settings);
            }

            /// <summary>
            /// Start the RTSP server
            /// </summary>
            /// <returns>CommandStatus</returns>
            public CommandStatus Start()
            {
                // Start and Stop also check the capability and return its status unchanged when it
                // is not OK.
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.RTSPServer);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.StartRtspServer(this.Name);
            }

            /// <summary>
            /// Stop the RTSP server
            /// </summary>
            /// <returns>CommandStatus</returns>
            public CommandStatus Stop()
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.RTSPServer);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.StopRtspServer(this.Name);
            }
        }
    }
}
