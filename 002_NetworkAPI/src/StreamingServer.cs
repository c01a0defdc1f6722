using System;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// A class that allows retrieval and application of Streaming Server Pipe settings
        /// </summary>
        public class StreamingServer
        {
            private Appliance appliance;

            /// <summary>
            /// The constructor to create a new StreamingServer object
            /// </summary>
            /// <param name="appliance">The Appliance it belongs to</param>
            /// <param name="name">The name of the pipe</param>
            public StreamingServer(Appliance appliance, String name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// The name of the pipe
            /// </summary>
            public String Name { get; private set; }

            /// <summary>
            /// Rename a SRT pipe
            /// </summary>
            /// <param name="newName">New name of the SRT pipe. Only alphanumeric characters, the dash "-" and underscore "_" character allowed.</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Rename(string newName)
            {
                // Every operation in this class is gated on the SRT streaming capability, the only
                // streaming server type handled here.
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // Name is updated only after a successful rename, so this object addresses the
                // renamed pipe from then on.
                status = appliance.RenameStreamingServer(Name, newName);

                if (status == Appliance.CommandStatus.OK)
                    Name = newName;

                return status;
            }

            /// <summary>
            /// Gets the settings of an SRT pipe.
            /// </summary>
            /// <param name="settings">If the function returns an OK status, this will be a StreamingServerSettings object containing the SRT pipe's settings</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus GetSettings(out StreamingServerSettings settings)
            {
                // Cleared first so the out value is null on every early return.
                settings = null;

                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.GetStreamingServerSettings(Name, out settings);
            }

            /// <summary>
            /// Sets the settings of a pipe.
            /// </summary>
            /// <param name="settings">SRT Pipe settings object with required values set. If the command is successful these values are unmodified. If any settings are not supported by the device the values in the object will still be applied prior to the function's return.</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus SetSettings(StreamingServerSettings settings)
            {
                // The status starts as Unsupported, so any type other than SRT is refused without
                // a capability check or a device call.
                Appliance.CommandStatus status = Appliance.CommandStatus.Unsupported;
                
                if(settings.Type == StreamingServerSettings.StreamingServerType.SRT)
                    status = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // The ref lets the appliance call swap only this method's local reference; the
                // caller's variable keeps its object.
                return appliance.SetStreamingServerSettings(Name, ref settings);
            }

            /// <summary>
            /// Starts an SRT pipe
            /// </summary>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Start()
            {
                // Start and Stop keep no local state; they only forward the name once the SRT
                // capability is confirmed.
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.StartStreamingServer(Name);
            }

            /// <summary>
            /// Stop an SRT pipe 
            /// </summary>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Stop()
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.StreamingServer_SRT);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.StopStreamingServer(Name);
            }
        }

    }
}
