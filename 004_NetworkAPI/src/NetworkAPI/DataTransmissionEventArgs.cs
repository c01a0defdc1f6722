namespace NetworkAPI
{
    using System;

    /// <summary>
    /// Event args for a data send or receive event
    /// </summary>
    public class DataTransmissionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTransmissionEventArgs"/> class
        /// </summary>
        /// <param name="message">The message that was sent or received</param>
        public DataTransmissionEventArgs(string message)
        {
            // The message is stored as given, so it may be null or empty when a receive produced
            // nothing.
            this.Data = message;
        }

        /// <summary>
        /// Gets the message that was sent or received
        /// </summary>
        public string Data { get; private set; }
    }
}
