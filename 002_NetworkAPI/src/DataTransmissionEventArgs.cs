/*
 * Event data carrying one string: the text a connection client sent or received.
 */
using System;

namespace NetworkAPI
{
    public class DataTransmissionEventArgs : EventArgs
    {
        public DataTransmissionEventArgs(string message)
        {
            this.Data = message;
        }

        public string Data { get; private set; }
    }
}
