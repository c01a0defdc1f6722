/*
 * Sends and receives text over a serial port opened at 9600 baud, with the port name passed in as
 * hostName. Connection state is read straight from the port, so IsConnected and
 * IsConnectionAttemptComplete are both true exactly while the port is open, and Connect finishes
 * synchronously. Send writes text unchanged and Receive drains whatever is already buffered
 * without waiting. Each raises SendEvent or ReceiveEvent with the same text it writes or returns.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;

namespace NetworkAPI
{
    public class RS232Client : IConnectionInterface
    {
        private SerialPort serialPort;
        public event SendEventHandler SendEvent = null;
        public event ReceiveEventHandler ReceiveEvent = null;

        public RS232Client()
        {
        }

        ~RS232Client()
        {
            if (this.IsConnected)
            {
                this.Disconnect();
            }
        }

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

        public bool IsLocal { get { return true; } }
        public bool IsConnectionAttemptComplete { get { return this.IsConnected; } }

        /// <summary>
        /// Both the getter and the setter throw NotSupportedException, so code that reads or sets
        /// IsIpv6 must not do so on this client.
        /// </summary>
        public bool IsIpv6 { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public void Connect(string hostName, int port)
        {
            if (this.IsConnected)
            {
                this.Disconnect();
            }

            this.serialPort = new SerialPort();
            this.serialPort.PortName = hostName;
            this.serialPort.BaudRate = 9600;
            this.serialPort.Open();

            // A newline and carriage return are written as soon as the port opens; SerialPort.Open
            // throws if the port cannot be opened, so this line runs only after a successful open.
            this.Send("\n\r");
        }

        public void Disconnect()
        {
            if (this.IsConnected)
            {
                this.serialPort.Close();
                this.serialPort = null;
            }
        }

        public void Send(string data)
        {
            if (!this.IsConnected)
            {
                return;
            }

            SendEventHandler sendEventHandler = this.SendEvent;
            if (sendEventHandler != null)
            {
                sendEventHandler(this, new DataTransmissionEventArgs(data));
            }

            this.serialPort.Write(data);
        }

        public string Receive()
        {
            // Returns null when not connected, but an empty string when connected with nothing
            // buffered, so callers can tell the two apart.
            if (!this.IsConnected)
            {
                return null;
            }

            string data = string.Empty;
            
            // Reads until the receive buffer is empty at that moment; bytes arriving after the
            // loop ends are left for the next call.
            while (this.serialPort.BytesToRead != 0)
            {
                data += this.serialPort.ReadExisting();
            }

            ReceiveEventHandler receiveEventHandler = this.ReceiveEvent;
            if (receiveEventHandler != null)
            {
                receiveEventHandler(this, new DataTransmissionEventArgs(data));
            }

            return data;
        }
    }
}
