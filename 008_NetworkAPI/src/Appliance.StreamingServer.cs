namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Handle for one named streaming server. Every operation is gated on StreamingServer_SRT,
        /// the only server type handled here.
        /// </summary>
        public class StreamingServer
        {
            private Appliance appliance;

            public StreamingServer(Appliance appliance, string name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets the Name of the streaming server.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Renames the streaming server to the given new name.
            /// </summary>
            /// <param name="newName">The new streaming server name to use</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                // An unsupported capability returns before RenameStreamingServer is called.
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // Name is replaced only on OK, so the handle keeps the name the appliance still
                // knows.
                CommandStatus status = this.appliance.RenameStreamingServer(this.Name, newName);
                if (status == CommandStatus.OK)
                    this.Name = newName;
                return status;
            }

            /// <summary>
            /// Gets the settings of the streaming server
            /// </summary>
            /// <param name="settings">The streaming server settings of the streaming server</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetSettings(out StreamingServerSettings settings)
            {
                // Null is the out value when SRT streaming is unsupported.
                settings = null;
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.GetStreamingServerSettings(this.Name, out settings);
            }

            /// <summary>
            /// Sets the settings for the streaming server
            /// </summary>
            /// <param name="settings">The settings for the streaming server</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetSettings(StreamingServerSettings settings)
            {
                // This starts as Unsupported, so any type other than Stream_SRT is refused without
                // contacting the appliance. Only Stream_SRT is checked against the capability.
                CommandStatus paramStatus = CommandStatus.Unsupported;
                if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
                {
                    paramStatus = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);
                }

                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                // The ref passes this method's parameter, so the caller's variable is not
                // reassigned.
                return this.appliance.SetStreamingServerSettings(this.Name, ref settings);
            }

            /// <summary>
            /// Start the streaming server
            /// </summary>
            /// <returns>CommandStatus</returns>
            public CommandStatus Start()
            {
                // Start and Stop check the same SRT capability regardless of the server's
                // configured type.
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.StartStreamingServer(this.Name);
            }

            /// <summary>
            /// Stop the streaming server
            /// </summary>
            /// <returns>CommandStatus</returns>
            public CommandStatus Stop()
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return this.appliance.StopStreamingServer(this.Name);
            }
        }
    }
}
