/*
 * Drives the NetworkAPI Appliance class against a local StandIn server, which each test creates
 * and disposes. Results are checked through the returned CommandStatus values and through raw
 * StandIn.Query replies. Each test follows one order: construct with the StandIn address and port,
 * call Connect, usually call Start, then issue commands. The theory runs the first test over both
 * Telnet and HTTPs by picking the matching port. Later assertions read back state that earlier
 * calls built, so the steps within a test cannot be reordered.
 */
using System.Drawing;
using NetworkAPI;
using Xunit;
using static NetworkAPI.Appliance;

// The library against the stand-in, over both network transports.
public class ApplianceTests
{
    [Theory]
    [InlineData(ConnectionType.Telnet)]
    [InlineData(ConnectionType.HTTPs)]
    public void ConnectsStartsAndKeepsALayoutWindow(ConnectionType type)
    {
        using (var standIn = new StandIn())
        {
            // The port has to match the transport passed to Connect on the next line, so Telnet
            // gets TelnetPort and HTTPs gets HttpsPort.
            var appliance = new Appliance(standIn.Address, type == ConnectionType.Telnet ? standIn.TelnetPort : standIn.HttpsPort);
            Assert.Equal(CommandStatus.OK, appliance.Connect(string.Empty, type));
            Assert.Equal(CommandStatus.OK, appliance.Capabilities.IsSupported(Capability.Output));
            Assert.Equal(CommandStatus.OK, appliance.Start(true));
            Assert.True(appliance.IsStarted);

            Assert.Equal(CommandStatus.OK, appliance.CreateLayout("L1"));
            Assert.Equal(CommandStatus.OK, appliance.GetLayout("L1", out Layout layout));
            // AddWindow returns the new window's index through out. GetWindow then uses that index
            // to read the same window back, so position and source can be compared with what was
            // added.
            Assert.Equal(CommandStatus.OK, layout.AddWindow(new Rectangle(10, 20, 300, 200), "Input2", out int index));
            Assert.Equal(CommandStatus.OK, layout.GetWindow(index, out StreamingWindow window));
            Assert.Equal(new Rectangle(10, 20, 300, 200), window.Position);
            Assert.Equal("Input2", window.Source);

            // An unknown layout name is reported as CommandStatus.NotFound, not as an exception.
            Assert.Equal(CommandStatus.NotFound, appliance.ApplyLayout("Nope"));
            Assert.Equal(CommandStatus.OK, appliance.Stop(true));
            // The Status reply has several lines separated by CR LF; splitting on '\r' and taking
            // element 0 keeps only the State line.
            Assert.Equal("State: NotStarted", standIn.Query("Status").Split('\r')[0]);
        }
    }

    [Fact]
    public void ACommandOnAClosedLinkThrowsInsteadOfAnsweringEmpty()
    {
        using (var standIn = new StandIn())
        {
            var appliance = new Appliance(standIn.Address, standIn.TelnetPort);
            appliance.Connect(string.Empty, ConnectionType.Telnet);
            appliance.Disconnect();
            // Once Disconnect has run, a command is expected to throw ConnectionLostException
            // rather than return a status with an empty sources array.
            Assert.Throws<ConnectionLostException>(() => appliance.GetSources(out string[] sources));
        }
    }

    [Fact]
    public void ACopiedLayoutLeavesTheObjectOnTheOriginal()
    {
        using (var standIn = new StandIn())
        {
            var appliance = new Appliance(standIn.Address, standIn.TelnetPort);
            appliance.Connect(string.Empty, ConnectionType.Telnet);
            appliance.Start();
            appliance.CreateLayout("L");
            appliance.GetLayout("L", out Layout layout);
            Assert.Equal(CommandStatus.OK, layout.Copy("L copy"));
            // Copy creates a layout under the new name, while the Layout object it was called on
            // keeps the name "L".
            Assert.Equal("L", layout.Name);
        }
    }

    [Fact]
    public void ListsAndWindowBlocksAreParsedFromTheReplies()
    {
        using (var standIn = new StandIn())
        {
            var appliance = new Appliance(standIn.Address, standIn.TelnetPort);
            appliance.Connect(string.Empty, ConnectionType.Telnet);
            appliance.Start();
            appliance.CreateSource("b page", SourceSettings.SourceType.HTML);
            Assert.Equal(CommandStatus.OK, appliance.GetSources(out string[] sources));
            // The expected array lists the newly created HTML source ahead of the three inputs.
            Assert.Equal(new[] { "b page", "Input1", "Input2", "Input3" }, sources);

            appliance.CreateLayout("L");
            appliance.GetLayout("L", out Layout layout);
            // Eleven windows are added at (i,i), each 10x10, and they alternate sources: even i
            // uses Input1 and odd i uses "b page". Deleting index 0 leaves ten windows. The last
            // one, added at i=10, sits at (10,10). The first one left is the i=1 window, which
            // shows "b page".
            for (int i = 0; i < 11; i++)
                layout.AddWindow(new Rectangle(i, i, 10, 10), i % 2 == 0 ? "Input1" : "b page", out _);
            layout.DeleteWindow(0);
            // The layout and all of its window blocks are parsed from a single reply; out _
            // discards the layout itself.
            Assert.Equal(CommandStatus.OK, appliance.GetLayoutAndWindows("L", out _, out var windows));
            Assert.Equal(10, windows.Count);
            Assert.Equal(new Rectangle(10, 10, 10, 10), windows[9].Position);
            Assert.Equal("b page", windows[0].Source);
        }
    }
}
