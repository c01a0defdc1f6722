/*
 * Sends text commands over HTTPS through a web-service client and hands replies back through a
 * single shared results field. Connect starts a background task that sends "status"; IsConnected
 * becomes true only if the reply starts with that word. IsConnectionAttemptComplete tells pollers
 * when either that task or the early URI check has finished. Send stores each reply in results
 * from a background task, and Receive waits for that field and then clears it, pairing one Receive
 * with each Send.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using NetAPIClientForServiceStack;
using NetworkAPI;

namespace NetworkAPI
{
    public class HTTPsClient : IConnectionInterface
    {
        private NetAPIWebServiceClient httpsClientConnection;
        private string results;
        public event SendEventHandler SendEvent = null;
        public event ReceiveEventHandler ReceiveEvent = null;

        public HTTPsClient()
        {
            this.IsConnected = false;
        }

        ~HTTPsClient()
        {
            this.Disconnect();
        }

        public bool IsConnected { get; private set; }
        public bool IsLocal { get { return false; } }
        public bool IsConnectionAttemptComplete { get; private set; }
        public bool IsIpv6 { get; set; }

        public void Connect(string hostName, int port)
        {
            if (this.IsConnected)
            {
                this.Disconnect();
            }

            this.IsConnectionAttemptComplete = false;

            string uriString=null;
            Uri uri = null;
            if (this.IsIpv6)
            {
                // An IPv6 host must be wrapped in brackets in a URI so the colons in the address
                // are not read as the port separator.
                uriString = string.Format("https://[{0}]:{1}", hostName, port);
            }
            else
            {
                uriString = string.Format("https://{0}:{1}", hostName, port);
            }

            // A blank host or an unparsable URI ends the attempt at once with IsConnected left
            // false, so pollers of IsConnectionAttemptComplete do not wait forever.
            if (string.IsNullOrWhiteSpace(hostName) ||
                !Uri.TryCreate(uriString, UriKind.Absolute, out uri))
            {
                this.IsConnectionAttemptComplete = true; 
                return ;
            }

            Task.Run(async () =>
            {
                NetAPIWebServiceClient.RegisterValidator();
                this.httpsClientConnection = new NetAPIWebServiceClient(uri);
                // The status reply stays in results until a Receive takes it or a Send overwrites
                // it.
                this.results = await httpsClientConnection.GetCmdResponse("status").ConfigureAwait(false);
                this.IsConnected = !string.IsNullOrEmpty(this.results) && this.results.StartsWith(
                    "status", StringComparison.InvariantCultureIgnoreCase);
                this.IsConnectionAttemptComplete = true; 
            });
        }

        public void Disconnect()
        {
            if (this.IsConnected)
            {
                this.httpsClientConnection = null;
                this.IsConnected = false;
            }
        }

        public void Send(string data)
        {
            // Only one trailing CRLF is removed, so SendEvent handlers and the request both see
            // the command without it.
            if (data.EndsWith("\r\n"))
            {
                data = data.Remove(data.Length - 2);
            }

            SendEventHandler sendEventHandler = this.SendEvent;
            if (sendEventHandler != null)
            {
                sendEventHandler(this, new DataTransmissionEventArgs(data));
            }

            Task.Run(async () =>
            {
                try
                {
                    this.results = await httpsClientConnection.GetCmdResponse(data).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // Any failure stores an empty string, which Receive treats as a lost
                    // connection.
                    this.results = string.Empty;
                }
                return this.results;
            });
        }

        public string Receive()
        {
            // Polls every 10 ms until a reply is stored; with no request in flight and nothing
            // stored, this loop does not end.
            while (this.results == null)
            {
                System.Threading.Thread.Sleep(10);
            }

            // An empty reply, stored when a request fails, clears the slot, marks the client
            // disconnected and returns empty without raising ReceiveEvent.
            if (this.results == string.Empty)
            {
                this.results = null;
                this.IsConnected = false;

                return string.Empty;
            }

            string data = this.results;
            // Clearing the slot before returning makes the next Receive wait for a fresh reply.
            this.results = null;

            ReceiveEventHandler receiveEventHandler = this.ReceiveEvent;
            if (receiveEventHandler != null)
            {
                receiveEventHandler(this, new DataTransmissionEventArgs(data));
            }

            return data;
        }
    }
}
