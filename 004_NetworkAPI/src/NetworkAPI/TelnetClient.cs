namespace NetworkAPI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Class to handle the connection over Telnet
    /// </summary>
    public class TelnetClient : IConnectionInterface
    {
        /// <summary>
        /// The TcpClient is connected to a remote host
        /// </summary>
        private const int LinuxTcpStateEstablished = 1;

        /// <summary>
        /// The port the client is connected to
        /// </summary>
        private TcpClient tcpSocket;

        /// <summary>
        /// The network stream of the TCP port
        /// </summary>
        private NetworkStream networkStream;


        /// <summary>
        /// Triggered when the API sends a message to the server
        /// </summary>
        public event SendEventHandler SendEvent;

        /// <summary>
        /// Triggered when a message is received from the server
        /// </summary>
        public event ReceiveEventHandler ReceiveEvent;


        #region Events

        /// <summary>
        /// Rised when new connection established 
        /// </summary>
        public event EventHandler NewConnectionEstablished;

        /// <summary>
        /// Rised when new connection failed to establish 
        /// </summary>
        public event EventHandler NewConnectionFailed;

        /// <summary>
        /// Telnet client diconnected event
        /// </summary>
        public event EventHandler Disconnected;
        
        #endregion

        #region Properties


        /// <summary>
        /// Gets a value indicating whether the connection is opened
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (this.tcpSocket == null)
                {
                    return false;
                }

                // Connection state is looked up in the system TCP table by matching both
                // endpoints, because TcpClient.Connected only shows the result of the last
                // operation.
                IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                TcpConnectionInformation[] tcpConnections = ipGlobalProperties.GetActiveTcpConnections();
                TcpConnectionInformation tcpConnection = null;

                try
                {
                    // Reading the endpoints of a closed or disposed socket can throw, and that
                    // case is treated as not connected.
                    tcpConnection = tcpConnections.FirstOrDefault(x => x.LocalEndPoint.Equals(this.tcpSocket.Client.LocalEndPoint) && x.RemoteEndPoint.Equals(this.tcpSocket.Client.RemoteEndPoint));
                }
                catch
                {
                    return false;
                }

                if (tcpConnection == null)
                {
                    return false;
                }

                // On Linux an established connection is taken to show up as TcpState.Closed here,
                // which the constant LinuxTcpStateEstablished = 1 reflects.
                if (IsLinux)
                {
                    return tcpConnection.State == TcpState.Closed;
                }

                return tcpConnection.State == TcpState.Established;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the connection is local
        /// </summary>
        public bool IsLocal
        {
            get
            {
                if (this.tcpSocket == null)
                {
                    return false;
                }

                var localEndpoint = this.tcpSocket.Client.LocalEndPoint as System.Net.IPEndPoint;
                var remoteEndpoint = this.tcpSocket.Client.RemoteEndPoint as System.Net.IPEndPoint;

                // Local means both ends share one IP address, such as a connection over the
                // loopback interface.
                return localEndpoint != null && remoteEndpoint != null && localEndpoint.Address.Equals(remoteEndpoint.Address);
            }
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
        public bool IsIpv6
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Gets a value indicating if we are on linux.
        /// </summary>
        /// <remarks>
        /// This really should be Platform.IsLinux, but this library doesn't have that dependency.
        /// </remarks>
        private static bool IsLinux
        {
            get
            {
                int platformID = (int)Environment.OSVersion.Platform;
                // The values 4, 6 and 128 are the platform IDs checked for Unix-like systems.
                return (platformID == 4) || (platformID == 6) || (platformID == 128);
            }
        }

        #region Enums
        /// <summary>
        /// Telnet control codes
        /// </summary>
        private enum ControlCodes
        {
            /// <summary>
            /// Telnet Will code
            /// </summary>
            WILL = 251,
            
            /// <summary>
            /// Telnet Will not code
            /// </summary>
            WONT = 252,
            
            /// <summary>
            /// Telnet Do code
            /// </summary>
            DO = 253,
            
            /// <summary>
            /// Telnet Do Not code
            /// </summary>
            DONT = 254,
            
            /// <summary>
            /// Telnet Identification code
            /// </summary>
            IAC = 255,
        }
        #endregion

        /// <summary>
        /// Finalizes an instance of the <see cref="TelnetClient"/> class
        /// </summary>
        ~TelnetClient()
        {
            if (this.IsConnected)
            {
                this.Disconnect();
            }
        }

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

            AddressFamily addressFamily = this.IsIpv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;
            // The socket is built for one address family, so IsIpv6 must be set before Connect,
            // and the host must resolve to an address of that family.
            this.tcpSocket = new TcpClient(addressFamily);
            
            // The connect finishes on a callback thread; results are reported by the events and by
            // IsConnectionAttemptComplete.
            this.tcpSocket.BeginConnect(hostName, port, new AsyncCallback(ProcessConnectionInformation), this);
        }

        /// <summary>
        /// Disconnect this socket from the server
        /// </summary>
        public void Disconnect()
        {
            if (this.tcpSocket != null)
            {
                if (this.networkStream != null)
                {
                    this.networkStream.Close();
                    this.networkStream = null;
                }

                this.tcpSocket.Close();
                this.tcpSocket = null;
            }
        }

        /// <summary>
        /// Send data to the server
        /// </summary>
        /// <param name="data">The data to send to the server</param>
        public void Send(string data)
        {
            // A disconnected tcpSocket is null, so Send returns without sending if it is called
            // after Disconnect or before any Connect.
            if (this.tcpSocket == null || !this.tcpSocket.Connected)
            {
                return;
            }

            if (this.SendEvent != null)
            {
                this.SendEvent(this, new DataTransmissionEventArgs(data));
            }

            // The escape pattern here is a literal NUL followed by the characters "xFF", not the
            // byte 0xFF.
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(data.Replace("\0xFF", "\0xFF\0xFF"));
            this.networkStream.Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Receive data from a server
        /// </summary>
        /// <returns>The data sent by the server</returns>
        public string Receive()
        {
            // As with Send, a null socket after Disconnect makes this return null.
            if (this.tcpSocket == null || !this.tcpSocket.Connected)
            {
                return null;
            }
            
            List<byte> dataStream = new List<byte>();
            this.ParseTelnetBytes(dataStream);

            // UTF-8 decoding happens only after every byte has been gathered, so a character split
            // across reads still decodes correctly.
            var results = System.Text.Encoding.UTF8.GetString(dataStream.ToArray());

            if (this.ReceiveEvent != null)
            {
                this.ReceiveEvent(this, new DataTransmissionEventArgs(results));
            }

            return results;
        }
        
        /// <summary>
        /// Process connection information 
        /// </summary>
        /// <param name="result">Async call result information</param>
        private static void ProcessConnectionInformation(IAsyncResult result)
        {
            TelnetClient owner = result.AsyncState as TelnetClient;
            if (owner == null)
            {
                return;
            }

            try
            {
                // A failed connect throws here; the exception is ignored because IsConnected below
                // decides whether success or failure is reported.
                owner.tcpSocket.EndConnect(result);
            }
            catch
            {
                // Don't care what just happened, we want to be connected but we're not.
            }

            if (owner.IsConnected)
            {
                // The stream is created only after a successful connect; ParseTelnetBytes waits
                // for it to exist.
                owner.networkStream = owner.tcpSocket.GetStream();
                if (owner.NewConnectionEstablished != null)
                {
                    owner.NewConnectionEstablished(owner, new EventArgs());
                }
            }
            else
            {
                if (owner.NewConnectionFailed != null)
                {
                    owner.NewConnectionFailed(owner, new EventArgs());
                }
            }

            // This flag is set after the events are raised, so handlers run before pollers see the
            // attempt as complete.
            owner.IsConnectionAttemptComplete = true;
        }

        /// <summary>
        /// Parse the connection for Telnet control codes
        /// </summary>
        /// <param name="dataStream">The data stream to parse</param>
        private void ParseTelnetBytes(List<byte> dataStream)
        {
            try
            {
                // Parsing stops when the socket buffer is empty, so a reply that arrives in pieces
                // may need more than one Receive.
                while (this.tcpSocket.Available > 0)
                {
                    while (this.networkStream == null)
                    {
                        Thread.Sleep(100);
                    }

                    int input = this.networkStream.ReadByte();

                    // IAC starts a command (IAC, verb, and an option for WILL, WONT, DO and DONT),
                    // which is stripped from the text.
                    if (ControlCodes.IAC == (ControlCodes)input)
                    {
                        int verb = this.networkStream.ReadByte();
                        int option = (verb >= (int)ControlCodes.WILL && verb <= (int)ControlCodes.DONT) ? this.networkStream.ReadByte() : 0;

                        // A stream that ends in the middle of a command drops that command.
                        if (verb == -1 || option == -1)
                        {
                            continue;
                        }

                        switch ((ControlCodes)verb)
                        {
                            // Every DO or DONT request gets WONT, so this client never takes on a
                            // Telnet option.
                            case ControlCodes.DO:
                            case ControlCodes.DONT:
                                this.networkStream.WriteByte((byte)ControlCodes.IAC);
                                this.networkStream.WriteByte((byte)ControlCodes.WONT);
                                this.networkStream.WriteByte((byte)option);
                                break;

                            // Every WILL or WONT offer gets DONT, so the server is asked not to
                            // take on an option either.
                            case ControlCodes.WILL:
                            case ControlCodes.WONT:
                                this.networkStream.WriteByte((byte)ControlCodes.IAC);
                                this.networkStream.WriteByte((byte)ControlCodes.DONT);
                                this.networkStream.WriteByte((byte)option);
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        // ReadByte returns -1 at end of stream, and that value is not stored as
                        // data.
                        if (input != -1)
                        {
                            dataStream.Add((byte)input);
                        }
                    }
                }
            }
            catch
            {
                // Lost connection or data corruption
                if (this.Disconnected != null)
                {
                    // Any read or write failure is reported as a disconnect, and the bytes
                    // gathered so far are still returned.
                    this.Disconnected(this, new EventArgs());
                }
            }
        }
    }
}
