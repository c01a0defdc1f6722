using System.Linq;
 
namespace NetworkAPI
{
    #region Delegates

    /// <summary>
    /// Both delegates carry the raw text in DataTransmissionEventArgs. MainForm subscribes to the
    /// receive side to fill its console.
    /// </summary>
    public delegate void SendEventHandler(object sender, DataTransmissionEventArgs e);

    public delegate void ReceiveEventHandler(object sender, DataTransmissionEventArgs e);

    #endregion

    /// <summary>
    /// This is the transport contract behind a connection. Callers should check
    /// IsConnectionAttemptComplete before relying on IsConnected, and Send and Receive exchange
    /// plain strings.
    /// </summary>
    public interface IConnectionInterface
    {
        /// <summary>
        /// Event raised when sending data to the server. 
        /// This event is for use by the appliance class only
        /// </summary>
        event SendEventHandler SendEvent;

        /// <summary>
        /// Event raised when receiving data from the server. 
        /// This event is for use by the appliance class only
        /// </summary>
        event ReceiveEventHandler ReceiveEvent;

        /// <summary>
        /// Whether the client is connection to the server
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Whether the client is connection to the server with IPv6 or not
        /// </summary>
        bool IsIpv6 { get; set; }

        /// <summary>
        /// Whether the connection is on the local machine
        /// </summary>
        bool IsLocal { get; }

        /// <summary>
        /// Whether the IsConnected has changed since the attempt has 
        /// started and has completed.
        /// This is set regardless of whether you subscribe the SendEvents or not
        /// If event subscription has not been set then you  should use check this 
        /// flag before checking IsConnected as the result might not be accurate
        /// </summary>
        bool IsConnectionAttemptComplete { get; } 

        /// <summary>
        /// Connect to the specified hostname at the given port.
        /// </summary>
        /// <param name="hostname"></param>
        /// <param name="port"></param>
        void Connect(string hostname, int port);

        /// <summary>
        /// Disconnect from the server.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Send data to the server.
        /// </summary>
        /// <param name="data"></param>
        void Send(string data);

        /// <summary>
        /// Recevie data from the server.
        /// </summary>
        /// <returns></returns>
        string Receive();
    }
}
