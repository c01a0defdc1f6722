/*
 * Declares the connection contract: connect to a host and port, disconnect, send and receive
 * strings, report connection state, and raise send and receive events carrying
 * DataTransmissionEventArgs.
 */
using NetworkAPI;

namespace NetworkAPI
{
    public delegate void SendEventHandler(object sender, DataTransmissionEventArgs e);

    public delegate void ReceiveEventHandler(object sender, DataTransmissionEventArgs e);

    public interface IConnectionInterface
    {
        event SendEventHandler SendEvent;

        event ReceiveEventHandler ReceiveEvent;

        bool IsConnected { get; }

        bool IsLocal { get; }

        bool IsConnectionAttemptComplete { get; }

        bool IsIpv6 { get; set; }

        void Connect(string hostname, int port);

        void Disconnect();

        void Send(string data);

        string Receive();
    }
}
