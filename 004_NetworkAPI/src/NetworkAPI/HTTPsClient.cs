namespace NetworkAPI
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Class to handle the connection over HTTPs
    /// </summary>
    public class HTTPsClient : IConnectionInterface
    {
        /// <summary>
        /// The HTTPs Client Connection
        /// </summary>
        private NetAPIClientForServiceStack.NetAPIWebServiceClient httpsClientConnection;

        /// <summary>
        /// The response to the last command
        /// </summary>
        private string results;

        /// <summary>
        /// Initializes a new instance of the <see cref="HTTPsClient"/> class.
        /// </summary>
        public HTTPsClient()
        {
            IsConnected = false;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="HTTPsClient"/> class
        /// </summary>
        ~HTTPsClient()
        {
            this.Disconnect();
        }

        /// <summary>
        /// Triggered when the API sends a message to the server
        /// </summary>
        public event SendEventHandler SendEvent;

        /// <summary>
        /// Triggered when a message is received from the server
        /// </summary>
        public event ReceiveEventHandler ReceiveEvent;

        /// <summary>
        /// Gets a value indicating whether the connection is opened
        /// </summary>
        public bool IsConnected
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether the connection is local
        /// </summary>
        public bool IsLocal
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the connection attempt has completed, but not necessarily successfully
        /// </summary>
        public bool IsConnectionAttemptComplete
        {
            get; private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use IPv6
        /// </summary>
        public bool IsIpv6 { get; set; }

        /// <summary>
        /// Connect to a host
        /// </summary>
        /// <param name="hostName">The name of the host to connect to</param>
        /// <param name="port">The port to connect on</param>
        public void Connect(string hostName, int port)
        {
            if (this.IsConnected)
            {
                this.Disconnect();
            }

            this.IsConnectionAttemptComplete = false;

            Uri uri = null;

            string uriToUse = null;
            if (this.IsIpv6)
            {
                uriToUse = string.Format("https://[{0}]:{1}", hostName, port);
            }
            else
            {
                uriToUse = string.Format("https://{0}:{1}", hostName, port);
            }
            
            // A blank host or a string that does not parse as an absolute URI ends the attempt at
            // once with IsConnectionAttemptComplete true and IsConnected false.
            if (string.IsNullOrWhiteSpace(hostName) || !Uri.TryCreate(uriToUse, UriKind.Absolute, out uri))
            {
                this.IsConnectionAttemptComplete = true;
                return;
            }

            // Connect returns before the "status" probe finishes, so callers must poll
            // IsConnectionAttemptComplete before relying on IsConnected.
            Task.Run(async () =>
            {
                NetAPIClientForServiceStack.NetAPIWebServiceClient.RegisterValidator();

                this.httpsClientConnection = new NetAPIClientForServiceStack.NetAPIWebServiceClient(uri);
                // The reply to the probe stays in results, so the first Receive after connecting
                // returns it.
                this.results = await this.httpsClientConnection.GetCmdResponse("status").ConfigureAwait(false);
                // The connection counts as open only if the reply to "status" echoes the command
                // name, compared without regard to case.
                this.IsConnected = !string.IsNullOrEmpty(this.results) && this.results.StartsWith("status", StringComparison.InvariantCultureIgnoreCase);
                this.IsConnectionAttemptComplete = true;
            });
        }

        /// <summary>
        /// Disconnect from the server
        /// </summary>
        public void Disconnect()
        {
            // Disconnect only drops the client reference; nothing is closed, so a later Send
            // before reconnecting has no connection object to call.
            if (this.IsConnected)
            {
                this.httpsClientConnection = null;
                this.IsConnected = false;
            }
        }

        /// <summary>
        /// Send data to the server
        /// </summary>
        /// <param name="data">The data to send to the server</param>
        public void Send(string data)
        {
            // Only a single trailing CRLF is removed, since each command travels as one web
            // request and needs no line terminator.
            if (data.EndsWith("\r\n"))
            {
                data = data.Remove(data.Length - 2);
            }
            
            if (this.SendEvent != null)
            {
                this.SendEvent(this, new DataTransmissionEventArgs(data));
            }

            // The reply arrives on a background task; Receive waits for results to become non-null
            // to pick it up.
            Task.Run(async () =>
            {
                try
                {
                    this.results = await this.httpsClientConnection.GetCmdResponse(data).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    this.results = string.Empty;
                }
            });
        }

        /// <summary>
        /// Receive data from a server
        /// </summary>
        /// <returns>The data sent by the server</returns>
        public string Receive()
        {
            // This loop has no timeout, so Receive blocks until the pending request stores a
            // reply.
            while (this.results == null)
            {
                Thread.Sleep(10);
            }

            // An empty reply is taken as a lost connection: the client is marked disconnected and
            // no ReceiveEvent is raised.
            if (this.results == string.Empty)
            {
                this.results = null;
                this.IsConnected = false;
                return string.Empty;
            }

            var results = this.results;
            // Clearing results before returning lets the next Receive wait for the next reply
            // instead of returning this one again.
            this.results = null;

            if (this.ReceiveEvent != null)
            {
                this.ReceiveEvent(this, new DataTransmissionEventArgs(results));
            }

            return results;
        }
    }
}
