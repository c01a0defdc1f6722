/*
 * Talks to a device over a TCP connection that uses Telnet framing. Connect starts an asynchronous
 * connect whose callback opens the network stream, raises NewConnectionEstablished or
 * NewConnectionFailed, and only then sets IsConnectionAttemptComplete, so callers poll that flag
 * before sending. Send writes UTF-8 text to the stream. Receive reads the bytes waiting, answers
 * option negotiation by refusing it, and decodes the rest as UTF-8. IsConnected asks the operating
 * system's TCP table rather than the socket object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetworkAPI
{
    public class TelnetClient : IConnectionInterface
    {
        /// <summary>
        /// Telnet command bytes; IAC (255) introduces a command and is followed by a verb and, for
        /// WILL, WONT, DO and DONT, an option byte.
        /// </summary>
        private enum ControlCodes
        {
            WILL = 251,
            WONT = 252,
            DO = 253,
            DONT = 254,
            IAC = 255
        }

        private TcpClient tcpSocket;

        private NetworkStream networkStream;

        public TelnetClient()
        {
        }

        ~TelnetClient()
        {
            if (IsConnected)
            {
                Disconnect();
            }
        }

        public event SendEventHandler SendEvent;
        public event ReceiveEventHandler ReceiveEvent;
        public event EventHandler NewConnectionEstablished;
        public event EventHandler NewConnectionFailed;
        public event EventHandler Disconnected;

        public bool IsConnected
        {
            get
            {
                if (tcpSocket == null)
                {
                    return false;
                }
                // Looks up this socket's local and remote endpoints in the system list of active
                // TCP connections, and only an Established entry counts. A connection the peer has
                // closed therefore reads as not connected even while tcpSocket is still set.
                var activeInformation = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();
                TcpConnectionInformation information = null;
                try
                {
                    information = activeInformation
                        .FirstOrDefault(x => x.LocalEndPoint.Equals(tcpSocket.Client.LocalEndPoint)
                            && x.RemoteEndPoint.Equals(tcpSocket.Client.RemoteEndPoint));
                }
                catch
                {
                    // The connection has been disposed.
                    return false;
                }
                if (information == null)
                {
                    return false;
                }
                return (information.State == TcpState.Established);
            }
        }

        public bool IsLocal
        {
            get
            {
                if (tcpSocket == null)
                {
                    return false;
                }
                // True only when both ends have the same IP address, as with a loopback
                // connection; another machine on the same network counts as not local.
                IPEndPoint localEndPoint = tcpSocket.Client.LocalEndPoint as IPEndPoint;
                IPEndPoint remoteEndPoint = tcpSocket.Client.RemoteEndPoint as IPEndPoint;
                return localEndPoint != null && remoteEndPoint != null && localEndPoint.Address.Equals(remoteEndPoint.Address);
            }
        }

        public bool IsConnectionAttemptComplete { get; private set; }

        public bool IsIpv6 { get; set; }

        public string IPAddress { get; set; }

        public void Connect(string address, int port)
        {
            IPAddress = address;
            if (IsConnected)
            {
                Disconnect();
            }
            IsConnectionAttemptComplete = false;
            if (IsIpv6)
            {
                tcpSocket = new TcpClient(System.Net.Sockets.AddressFamily.InterNetworkV6);
            }
            else
            {
                tcpSocket = new TcpClient();
            }
            // Returns at once. The instance is passed as the async state so the static callback
            // can reach its fields.
            tcpSocket.BeginConnect(address, port, new System.AsyncCallback(ProcessConnectionInformation), this);
        }

        public void Disconnect()
        {
            // The stream is closed before the socket, and both fields are set to null so later
            // Send and Receive calls return early.
            if (tcpSocket != null)
            {
                if (networkStream != null)
                {
                    networkStream.Close();
                    networkStream = null;
                }
                tcpSocket.Close();
                tcpSocket = null;
            }
        }

        /// <summary>
        /// Returns without sending if called before Connect or after Disconnect.
        /// </summary>
        public void Send(string data)
        {
            if (tcpSocket == null || !tcpSocket.Connected)
            {
                return;
            }
            if (SendEvent != null)
            {
                SendEvent(this, new DataTransmissionEventArgs(data));
            }
            var buffer = Encoding.UTF8.GetBytes(data.Replace("\0xFF", "\0xFF\0xFF"));
            networkStream.Write(buffer, 0, buffer.Length);
        }

        public string Receive()
        {
            if (tcpSocket == null || !tcpSocket.Connected)
            {
                return null;
            }
            var receivedBytes = new List<byte>();
            // Fills receivedBytes with the currently available data bytes, with Telnet commands
            // removed; an empty list decodes to an empty string.
            ParseTelnetBytes(receivedBytes);                        
            var receiveData = Encoding.UTF8.GetString(receivedBytes.ToArray());
            if (ReceiveEvent != null)
            {
                ReceiveEvent(this, new DataTransmissionEventArgs(receiveData));
            }
            return receiveData;
        }

        private static void ProcessConnectionInformation(IAsyncResult result)
        {
            var client = result.AsyncState as TelnetClient;
            if (client == null)
            {
                return;
            }
            try
            {
                client.tcpSocket.EndConnect(result);
            }
            catch { /* We do not care - the connection has not established. */ }
            // Success is judged through IsConnected, not the EndConnect outcome. A thrown
            // EndConnect or a connection that is not in the Established state both lead to
            // NewConnectionFailed.
            if (client.IsConnected)
            {
                client.networkStream = client.tcpSocket.GetStream();
                if (client.NewConnectionEstablished != null)
                {
                    client.NewConnectionEstablished(client, new EventArgs());
                }
            }
            else
            {
                if (client.NewConnectionFailed != null)
                {
                    client.NewConnectionFailed(client, new EventArgs());
                }
            }
            // Set last, after the stream is opened and the events have run, so a caller that sees
            // the flag can send straight away.
            client.IsConnectionAttemptComplete = true;
        }

        private void ParseTelnetBytes(List<byte> dataStream)
        {
            try
            {
                // Loops only while the socket reports buffered bytes, so parsing stops as soon as
                // the queue is drained instead of waiting for a complete reply.
                while (tcpSocket.Available > 0)
                {
                    while (networkStream == null)
                    {
                        Thread.Sleep(100);
                    }
                    int data = networkStream.ReadByte();
                    // Byte 255 (IAC) starts a command; it and the bytes read after it are consumed
                    // and never added to the data.
                    if (ControlCodes.IAC == (ControlCodes)data)
                    {
                        // Reads the verb that follows IAC and, for WILL to DONT, the option byte;
                        // both reads block until the bytes arrive.
                        var verb = networkStream.ReadByte();
                        var option = (verb >= (int)ControlCodes.WILL && verb <= (int)ControlCodes.DONT) ? networkStream.ReadByte() : 0;
                        if (verb != -1 && option != -1)
                        {
                            switch ((ControlCodes)verb)
                            {
                                // Every option is refused: a WILL or WONT from the server is
                                // answered with DONT, and a DO or DONT with WONT. For example, IAC
                                // WILL 1 gets back IAC DONT 1.
                                case ControlCodes.WILL:
                                case ControlCodes.WONT:
                                {
                                    networkStream.WriteByte((byte)ControlCodes.IAC);
                                    networkStream.WriteByte((byte)ControlCodes.DONT);
                                    networkStream.WriteByte((byte)option);
                                }
                                break;
                                case ControlCodes.DO:
                                case ControlCodes.DONT:
                                {
                                    networkStream.WriteByte((byte)ControlCodes.IAC);
                                    networkStream.WriteByte((byte)ControlCodes.WONT);
                                    networkStream.WriteByte((byte)option);
                                }
                                break;
                            }
                        }
                    }
                    else if (data != -1)
                    {
                        dataStream.Add((byte)data);
                    }
                }
            }
            catch
            {
                // The connection has been forcefully closed.
                if (Disconnected != null)
                {
                    // Any read or write error ends parsing and raises Disconnected. Bytes
                    // collected before the error stay in dataStream and are still returned by
                    // Receive.
                    Disconnected(this, new EventArgs());
                }
            }
        }
    } // END OF TelnetClient CLASS
} // END OF NAMESPACE NetworkAPI.
