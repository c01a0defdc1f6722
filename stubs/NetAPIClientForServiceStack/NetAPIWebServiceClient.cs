// Stand-in for the outside HTTPS web-service client assembly that the library's HTTPsClient and
// the Surface Preview program call; the real assembly is not available here. Only the members
// those callers use are present. It speaks a plain wire format of its own to the appliance
// stand-in in stubs/ApplianceStandIn:
//   POST /command   body: the command text         reply: the reply text
//   GET  /preview?source=..&width=..&height=..&flag=..   reply: width*height*4 bytes (B,G,R,unused, top-down)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace NetAPIClientForServiceStack
{
    public class NetAPIWebServiceClient
    {
        private readonly Uri baseUri;

        public NetAPIWebServiceClient(Uri baseUri)
        {
            this.baseUri = baseUri;
        }

        /// <summary>
        /// Accepts the appliance's self-signed certificate for the requests that follow.
        /// </summary>
        public static void RegisterValidator()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
        }

        /// <summary>
        /// Sends one command and returns the reply text; a failed request gives an empty string,
        /// which HTTPsClient reads as a lost connection.
        /// </summary>
        public async Task<string> GetCmdResponse(string command, int timeout)
        {
            try
            {
                var request = CreateRequest("command", timeout);
                request.Method = "POST";
                request.ContentType = "text/plain; charset=utf-8";
                var body = Encoding.UTF8.GetBytes(command);
                using (var stream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                {
                    stream.Write(body, 0, body.Length);
                }
                var reply = await ReadAsync(request).ConfigureAwait(false);
                return reply.Item1 == HttpStatusCode.OK ? Encoding.UTF8.GetString(reply.Item2) : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Asks for one preview frame. Item1 is "OK" or the appliance's error text, Item2 the
        /// frame's bytes (null on an error).
        /// </summary>
        public async Task<Tuple<string, byte[]>> GetImageCmdResponse(NetAPIImagePreview preview)
        {
            try
            {
                var request = CreateRequest(string.Format("preview?source={0}&width={1}&height={2}&flag={3}",
                    Uri.EscapeDataString(preview.Source), preview.PreviewWidth, preview.PreviewHeight, preview.Flag), 60000);
                var reply = await ReadAsync(request).ConfigureAwait(false);
                if (reply.Item1 == HttpStatusCode.OK)
                    return Tuple.Create("OK", reply.Item2);
                return Tuple.Create(Encoding.UTF8.GetString(reply.Item2), (byte[])null);
            }
            catch (Exception exception)
            {
                return Tuple.Create(exception.Message, (byte[])null);
            }
        }

        private HttpWebRequest CreateRequest(string path, int timeout)
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(baseUri, path));
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            return request;
        }

        private static async Task<Tuple<HttpStatusCode, byte[]>> ReadAsync(HttpWebRequest request)
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false);
            }
            catch (WebException exception) when (exception.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)exception.Response;
            }
            using (response)
            using (var stream = response.GetResponseStream())
            using (var buffer = new MemoryStream())
            {
                await stream.CopyToAsync(buffer).ConfigureAwait(false);
                return Tuple.Create(response.StatusCode, buffer.ToArray());
            }
        }

        /// <summary>
        /// One preview request: the source and the size of the frame asked for.
        /// </summary>
        public class NetAPIImagePreview
        {
            public NetAPIImagePreview(string source, int width, int height, bool flag)
            {
                Source = source;
                PreviewWidth = width;
                PreviewHeight = height;
                Flag = flag;
            }

            public string Source { get; private set; }

            public int PreviewWidth { get; private set; }

            public int PreviewHeight { get; private set; }

            public bool Flag { get; private set; }
        }
    }
}
