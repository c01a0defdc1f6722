namespace NetworkAPI
{
    using System.IO.Ports;
    using System.Net.Sockets;

    /// <summary>
    /// Class to handle the connection over a serial port
    /// </summary>
    public class RS232Client : IConnectionInterface
    {
        /// <summary>
        /// The port the client is connected to
        /// </summary>
        private SerialPort serialPort;
        
        /// <summary>
        /// Finalizes an instance of the <see cref="RS232Client"/> class
        /// </summary>
        ~RS232Client()
        {
            // Disconnect is only called while the port is still open, so finalizing a closed
            // client does no work.
            if (this.IsConnected)
            {
                this.Disconnect();
            }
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
            get
            {
                if (this.serialPort == null)
                {
                    return false;
                }

				return this.serialPort.IsOpen;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the connection is local
        /// </summary>
        public bool IsLocal
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the connection attempt has completed, but not necessarily successfully
        /// </summary>
        public bool IsConnectionAttemptComplete
        {
            // A serial open succeeds or throws inside Connect, so the attempt counts as complete
            // exactly when the port is open.
            get { return this.IsConnected; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use IPv6
        /// </summary>
        public bool IsIpv6
        {
            get;
            set;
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

            this.serialPort = new SerialPort();
            // For a serial link the host name is the port name and the port number is not used.
            this.serialPort.PortName = hostName;
            // The baud rate is fixed at 9600; the other line settings are the SerialPort defaults.
            this.serialPort.BaudRate = 9600;
			// Open throws if the port name is invalid or the port is in use, so Connect does not
			// return normally in that case.
			this.serialPort.Open();
			
            // A line break is written right after opening, and it also raises SendEvent.
            this.Send("\n\r");
        }

        /// <summary>
        /// Disconnect from the server
        /// </summary>
        public void Disconnect()
        {
            if (this.IsConnected)
            {
                this.serialPort.Close();
                this.serialPort = null;
            }
        }

        /// <summary>
        /// Send data to the server
        /// </summary>
        /// <param name="data">The data to send to the server</param>
        public void Send(string data)
        {
            // Sends made while the port is closed are dropped silently, and SendEvent is not
            // raised.
            if (!this.IsConnected)
            {
                return;
            }

            if (this.SendEvent != null)
            {
                this.SendEvent(this, new DataTransmissionEventArgs(data));
            }
			
            this.serialPort.Write(data);
        }

        /// <summary>
        /// Receive data from a server
        /// </summary>
        /// <returns>The data sent by the server</returns>
        public string Receive()
        {
            if (!this.IsConnected)
            {
                return null;
            }
			
			var results = string.Empty;
			
			// Receive only drains the bytes already buffered, so it returns an empty string if the
			// reply has not arrived yet; callers must allow time for it.
			while(this.serialPort.BytesToRead != 0)
			{
				results = results + this.serialPort.ReadExisting();
			}

            if (this.ReceiveEvent != null)
            {
                this.ReceiveEvent(this, new DataTransmissionEventArgs(results));
            }

            return results;
        }
    }
}
