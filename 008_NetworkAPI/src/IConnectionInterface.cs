namespace NetworkAPI
{
    /// <summary>
    /// Raised with the outgoing text before it is written.
    /// </summary>
    public delegate void SendEventHandler(object sender, DataTransmissionEventArgs e);

    /// <summary>
    /// Raised with the text a Receive call returns.
    /// </summary>
    public delegate void ReceiveEventHandler(object sender, DataTransmissionEventArgs e);

    // public class for handling the data transmission over the different connection types.
    public class DataTransmissionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Carries the text of one sent or received transfer.
        /// </summary>
        public DataTransmissionEventArgs(string message)
        {
            Data = message;
        }

        public string Data { get; private set; }

    }

    // ********************* IConnectionInterface CLASS STARTS HERE **************************

    public interface IConnectionInterface
    {
        // Events
        event SendEventHandler SendEvent;

        event ReceiveEventHandler ReceiveEvent;
        
        // Properties
        bool IsConnected { get; } // Check if the connection has been correctly established - do not mix with IsConnectionAttemptComplete.

        bool IsLocal { get; } // Check if the connection is made on the same Network Interface Card(NIC) Device. This is useful when determining a proper connection type.

        bool IsConnectionAttemptComplete { get; } // This property is needed when handling connections on a different thread.

        bool IsIpv6 { get; set; } // Provide the correct Connect() implementation if true.

        // Methods
        void Connect(string hostname, int port); // General function for connecting to the various connection types.

        void Disconnect(); // Disconnect from the server

        void Send(string data); // Send data here when the connection type has been established.

        string Receive(); // Receive data here when the connection type has been established.

    } // END OF IConnectionInterface CLASS
}

// ********************* END OF IConnectionInterface CLASS ENDS HERE **************************
