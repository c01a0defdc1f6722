/*
 * Defines the contract for a network connection that connects, disconnects, sends and receives
 * string data, and two delegate types for its send and receive events.
 */
using System.Collections.Concurrent;

namespace NetworkAPI
{
    #region Interfaces

    public interface IConnectionInterface
    {
        event SendEventHandler SendEvent;
        event ReceiveEventHandler ReceiveEvent;

        bool IsConnected { get; }
        bool IsLocal { get; }
        bool IsConnectionAttemptComplete { get; }
        /// <summary>
        /// The only settable member, unlike the read-only state flags above.
        /// </summary>
        bool IsIpv6 { get; set; }
        void Connect(string hostname, int port);
        void Disconnect();
        void Send(string data);
        string Receive();
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Both delegates share one signature and pass DataTransmissionEventArgs.
    /// </summary>
    public delegate void SendEventHandler(object sender, DataTransmissionEventArgs e);
    public delegate void ReceiveEventHandler(object sender, DataTransmissionEventArgs e);

    #endregion
}
