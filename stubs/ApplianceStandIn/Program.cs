// Stand-in for the video appliance (a device, not rebuilt here): it listens on 127.0.0.1 (a setting) for
// Telnet (default port 23) and HTTPS (default port 46272, with a self-signed certificate made at
// start) and answers the Network API command language from an in-memory model, so that the
// library and the sample programs can do real round trips. It renders and streams no video.
//
//   dotnet stubs/ApplianceStandIn/bin/Debug/net10.0/ApplianceStandIn.dll [--address A] [--telnet-port N] [--https-port N] [--settings FILE]
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ApplianceStandIn;

var settings = Settings.Load(args);
var dispatcher = new Dispatcher(settings);

// Telnet: the prompt "\r\n>" on connect, then one reply a command line, each ending in the prompt.
var listener = new TcpListener(IPAddress.Parse(settings.Address), settings.TelnetPort);
listener.Start();
_ = Task.Run(async () =>
{
    while (true)
    {
        var client = await listener.AcceptTcpClientAsync();
        _ = Task.Run(async () =>
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.UTF8);
                try
                {
                    await stream.WriteAsync(Encoding.UTF8.GetBytes("\r\n>"));
                    string line;
                    while ((line = await reader.ReadLineAsync()) != null)
                    {
                        string reply = line.Trim().Length == 0 ? string.Empty : dispatcher.Execute(line) + "\r\n";
                        await stream.WriteAsync(Encoding.UTF8.GetBytes(reply + ">"));
                    }
                }
                catch (IOException)
                {
                }
            }
        });
    }
});

// HTTPS: POST /command answers the telnet-style transcript "<command>\r\n<reply>\r\n>".
var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(options =>
    options.Listen(IPAddress.Parse(settings.Address), settings.HttpsPort, listen => listen.UseHttps(SelfSignedCertificate())));
var app = builder.Build();
app.MapPost("/command", async (HttpRequest request) =>
{
    string command = await new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync();
    return Results.Text(command + "\r\n" + dispatcher.Execute(command) + "\r\n>");
});
// GET /preview?source=..&width=..&height=..&flag=.. answers the frame's bytes, or the status text that refuses it.
app.MapGet("/preview", (HttpRequest request) =>
{
    string status = dispatcher.Preview(request.Query["source"], request.Query["width"], request.Query["height"], out byte[] frame);
    return status == "OK" ? Results.Bytes(frame, "application/octet-stream") : Results.Text(status, statusCode: 400);
});
await app.StartAsync();
Console.WriteLine("Appliance stand-in: Telnet on " + settings.Address + ":" + settings.TelnetPort + ", HTTPS on " + settings.Address + ":" + settings.HttpsPort);
await app.WaitForShutdownAsync();

static X509Certificate2 SelfSignedCertificate()
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddIpAddress(IPAddress.Loopback);
    names.AddDnsName("localhost");
    request.CertificateExtensions.Add(names.Build());
    using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
}
