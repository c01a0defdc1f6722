/*
 * Talks to a device over a serial port; whether the port is open alone decides both IsConnected
 * and IsConnectionAttemptComplete.
 */
using System.IO.Ports;

namespace NetworkAPI
{
    public class RS232Client : IConnectionInterface
    {
        private SerialPort serialPort = null;

        public RS232Client()
        {
        }

        ~RS232Client()
        {
            if (IsConnected)
            {
                Disconnect();
            }
        }

        public event SendEventHandler SendEvent;

        public event ReceiveEventHandler ReceiveEvent;

        public bool IsConnected
        {
            get
            {
                if (serialPort == null)
                {
                    return false;
                }
                return serialPort.IsOpen;
            }
        }

        public bool IsLocal
        {
            get
            {
                return true;
            }
        }

        public bool IsConnectionAttemptComplete
        {
            get
            {
                return IsConnected;
            }
        }

        public bool IsIpv6
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public void Connect(string hostName, int port)
        {
            if (IsConnected)
            {
                Disconnect();
            }
            serialPort = new SerialPort();
            // The hostname argument is used as the serial port name and the port argument is
            // ignored. The line runs at 9600 baud, with SerialPort defaults for all other
            // settings.
            serialPort.PortName = hostName;
            serialPort.BaudRate = 9600;
            serialPort.Open();
            // Right after opening, a newline and carriage return go out through Send, so SendEvent
            // also reports them.
            Send("\n\r");
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                serialPort.Close();
                serialPort = null;
            }
        }
        
        public void Send(string data)
        {
            if (!IsConnected)
            {
                return;
            }
            if (SendEvent != null)
            {
                SendEvent(this, new DataTransmissionEventArgs(data));
            }
            serialPort.Write(data);
        }

        public string Receive()
        {
            if (!IsConnected)
            {
                // A closed port returns null, whereas an open port with nothing waiting returns an
                // empty string.
                return null;
            }
            var receiveData = string.Empty;
            // Reads only what is already buffered. If the reply has not arrived yet, the result is
            // empty or partial, and Receive does not wait for more.
            while (serialPort.BytesToRead != 0)
            {
                receiveData += serialPort.ReadExisting();
            }
            if (ReceiveEvent != null)
            {
                ReceiveEvent(this, new DataTransmissionEventArgs(receiveData));
            }
            return receiveData;
        }
    } // END OF RS232Client CLASS
} // END OF NAMESPACE NetworkAPI.
