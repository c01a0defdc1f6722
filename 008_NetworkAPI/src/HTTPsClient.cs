/*
 * Sends text commands over HTTPS through NetAPIWebServiceClient and returns the replies as
 * strings. Connect probes the device with a status command on a background task. Send starts a
 * background request whose reply lands in the shared results field, and Receive polls that field
 * and clears it. Each Send is therefore paired with one Receive.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using NetAPIClientForServiceStack;

namespace NetworkAPI
{
    public class HTTPsClient : IConnectionInterface
    {
        private string results;

        private NetAPIWebServiceClient httpsClientConnection;

        public HTTPsClient()
        {
            IsConnected = false;
        }

        ~HTTPsClient()
        {
            Disconnect();
        }

        public event SendEventHandler SendEvent;
        public event ReceiveEventHandler ReceiveEvent;

        public bool IsConnected { get; private set; }

        public bool IsLocal
        {
            get { return false; }
        }

        public bool IsConnectionAttemptComplete { get; private set; }

        public bool IsIpv6 { get; set; }

        public string IPAddress { get; set; }

        public void Connect(string host, int port)
        {
            System.Net.IPAddress address;
            if (System.Net.IPAddress.TryParse(host, out address))
            {
                IPAddress = host;
            }
            if (IsConnected)
            {
                Disconnect();
            }
            IsConnectionAttemptComplete = false;
            string httpsBaseAddress = null;
            Uri uri = null;
            if (IsIpv6)
            {
                httpsBaseAddress = string.Format("https://[{0}]:{1}", host, port);
            }
            else
            {
                httpsBaseAddress = string.Format("https://{0}:{1}", host, port);
            }
            // A blank host or a string that does not form an absolute URI ends the attempt at once
            // with IsConnected false, so callers waiting on IsConnectionAttemptComplete still see
            // it finish.
            if (string.IsNullOrWhiteSpace(host) || !Uri.TryCreate(httpsBaseAddress, UriKind.Absolute, out uri))
            {
                IsConnectionAttemptComplete = true;
                return;
            }
            Task.Run(async () =>
            {
                NetAPIWebServiceClient.RegisterValidator();
                httpsClientConnection = new NetAPIWebServiceClient(uri);
                // The status reply is also left in results, so the first Receive after Connect
                // returns it.
                var response = await httpsClientConnection.GetCmdResponse("status", 60000).ConfigureAwait(false);
                results = response;
                IsConnected = !string.IsNullOrEmpty(results) && results.StartsWith("status", StringComparison.InvariantCultureIgnoreCase);

                IsConnectionAttemptComplete = true;
            });
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                httpsClientConnection = null;
                IsConnected = false;
            }
        }

        public void Send(string data)
        {
            Send(data, 60000);
        }

        public void Send(string data, int timeout)
        {
            // A trailing CR LF is dropped, and the stripped text is what SendEvent reports and
            // what is sent.
            if (data.EndsWith("\r\n"))
            {
                data = data.Remove(data.Length - 2);
            }
            if (SendEvent != null)
            {
                SendEvent(this, new DataTransmissionEventArgs(data));
            }
            Task.Run(async () =>
            {
                try
                {
                    results = await httpsClientConnection.GetCmdResponse(data, timeout).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // A failure stores an empty string rather than null, which Receive treats as a
                    // lost connection.
                    results = string.Empty;
                }
            });
        }

        public string Receive()
        {
            while (results == null)
            {
                Thread.Sleep(10);
            }
            if (results == string.Empty)
            {
                // Clearing the field readies it for the next reply. An empty reply also marks the
                // client disconnected and is not reported through ReceiveEvent.
                results = null;
                IsConnected = false;
                return string.Empty;
            }
            var receiveData = results;
            results = null;
            if (ReceiveEvent != null)
            {
                ReceiveEvent(this, new DataTransmissionEventArgs(receiveData));
            }

            return receiveData;
        }
    } // END OF HTTPs CLASS
} // END OF NAMESPACE NetworkAPI.
