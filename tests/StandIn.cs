using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Starts the appliance stand-in (stubs/ApplianceStandIn) in its own process for one test, and
/// reads its state over its own Telnet port.
/// </summary>
public sealed class StandIn : IDisposable
{
    private readonly Process process;
    private readonly string settingsFile;

    /// <summary>
    /// Free ports unless given; the programs with fixed ports need 23 and 46272. It listens on
    /// 127.0.0.1, or on the loopback address in STANDIN_ADDRESS (so that test runs can share a machine).
    /// Its settings are those it ships with, or the JSON text given.
    /// </summary>
    public StandIn(int telnetPort = 0, int httpsPort = 0, string settings = null)
    {
        Address = Environment.GetEnvironmentVariable("STANDIN_ADDRESS") ?? "127.0.0.1";
        TelnetPort = telnetPort == 0 ? FreePort() : telnetPort;
        HttpsPort = httpsPort == 0 ? FreePort() : httpsPort;
        string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/ApplianceStandIn/bin/Debug/net10.0/ApplianceStandIn.dll");
        string arguments = "\"" + Path.GetFullPath(dll) + "\" --address " + Address + " --telnet-port " + TelnetPort + " --https-port " + HttpsPort;
        if (settings != null)
        {
            settingsFile = Path.GetTempFileName();
            File.WriteAllText(settingsFile, settings);
            arguments += " --settings \"" + settingsFile + "\"";
        }
        process = Process.Start(new ProcessStartInfo("dotnet", arguments)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        });
        // The stand-in prints one line once both ports listen.
        process.StandardOutput.ReadLine();
    }

    public string Address { get; }

    public int TelnetPort { get; }

    public int HttpsPort { get; }

    /// <summary>Sends one command over a connection of its own and returns the reply text.</summary>
    public string Query(string command)
    {
        using (var client = new TcpClient(Address, TelnetPort))
        {
            var stream = client.GetStream();
            ReadPrompt(stream);
            var bytes = Encoding.UTF8.GetBytes(command + "\r\n");
            stream.Write(bytes, 0, bytes.Length);
            return ReadPrompt(stream).TrimEnd('>').Trim();
        }
    }

    private static string ReadPrompt(NetworkStream stream)
    {
        var text = new StringBuilder();
        while (!text.ToString().EndsWith(">"))
            text.Append((char)stream.ReadByte());
        return text.ToString();
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
        if (settingsFile != null)
            File.Delete(settingsFile);
    }
}
