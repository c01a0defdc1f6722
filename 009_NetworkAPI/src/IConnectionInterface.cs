/*
 * Declares a text-based connection contract: connect by host and port, send and receive strings,
 * disconnect, report connection state, and raise send and receive events.
 */
namespace NetworkAPI
{
    public interface IConnectionInterface
    {
        event SendEventHandler SendEvent;

        event ReceiveEventHandler ReceiveEvent;

        bool IsConnected { get; }
        bool IsLocal { get; }
        bool IsConnectionAttemptComplete { get;}
        bool IsIpv6 { get; set; }

        void Connect(string hostname, int port);
        void Disconnect();
        void Send(string data);
        string Receive();
    }
}
