/*
 * Drives the layout program's MainForm and its dialogs, then checks each result in two places: the
 * StandIn's replies to text commands and the form's own controls. Every dialog helper registers
 * its answer with Ui.WhenOpen before clicking the button that opens the dialog, so the handler is
 * waiting when the dialog appears. Each test builds its own StandIn and form and disposes both, so
 * no appliance state carries from one test to the next. The Forms collection stops these tests
 * from running in parallel with the other form tests.
 */
extern alias Layout;
using System;
using System.Linq;
using System.Windows.Forms;
using Layout::Layout_Sample;
using Xunit;

// The layout program (003) against the stand-in, through its own forms.
[Collection("Forms")]
public class LayoutSampleTests
{
    /// <summary>Opens the program's window and connects it through ConnectForm.</summary>
    public static MainForm Connect(string address, int port = 23, bool noBackground = true)
    {
        // The form is shown before the connect dialog is driven, and the caller owns the returned
        // form and must dispose it.
        var form = new MainForm();
        form.Show();
        // Only the background tests pass noBackground false. Every other test keeps the default
        // true, and in that case layoutBackgroundButton stays disabled after a create.
        Ui.ConnectThroughDialog(form, address, port, noBackground: noBackground);
        return form;
    }

    /// <summary>
    /// A successful create also becomes the current layout. After creating Main and then Second,
    /// the status reads CurrentLayout: Second.
    /// </summary>
    public static void Create(MainForm form, string name) =>
        Dialog<NewLayoutForm>(form, "createLayoutButton", dialog =>
        {
            // The name is typed exactly as given, including empty or clashing names. The
            // message-box tests depend on the dialog passing it on unchanged.
            Ui.Type(dialog, "newLayoutText", name);
            Ui.Click(dialog, "okbutton");
        });

    /// <summary>Picks a layout in the program's layout list, with a new name where the dialog takes one.</summary>
    private static void Choose(MainForm form, string button, string layout, string newName = "") =>
        Dialog<LayoutDropdownForm>(form, button, dialog =>
        {
            // Select and delete pass no newName, so the default empty string is typed into
            // newLayoutText. The tests show that those dialogs then act on the chosen layout only.
            Ui.Select(dialog, "layoutList", layout);
            Ui.Type(dialog, "newLayoutText", newName);
            Ui.Click(dialog, "okbutton");
        });

    /// <summary>Fills the window dialog opened by the button and presses Ok or Cancel.</summary>
    private static void Window(MainForm form, string button, string source, int left, int top, int width, int height, int z, string press = "okbutton") =>
        Dialog<WindowsForm>(form, button, dialog =>
        {
            Ui.Select(dialog, "sourceList", source);
            // The dialog takes left, top, width and height. The appliance stores right and bottom
            // instead: 0,540 with 960x540 becomes Position 0,540,960,1080.
            Number(dialog, "leftValue", left);
            Number(dialog, "topValue", top);
            Number(dialog, "widthValue", width);
            Number(dialog, "heightValue", height);
            Number(dialog, "zOrderValue", z);
            // The press argument selects okbutton or cancelButton. A cancelled add or edit must
            // leave both the grid and the appliance unchanged.
            Ui.Click(dialog, press);
        });

    private static void Dialog<T>(MainForm form, string button, Action<T> answer) where T : Form
    {
        // The handler goes in first because the dialog opens during the click. T only names the
        // form type that the handler should receive.
        Ui.WhenOpen(answer);
        Ui.Click(form, button);
    }

    /// <summary>
    /// NumericUpDown.Value is a decimal, and the int converts implicitly. A value outside the
    /// control's Minimum and Maximum throws ArgumentOutOfRangeException.
    /// </summary>
    private static void Number(Form dialog, string name, int value) => Ui.Get<NumericUpDown>(dialog, name).Value = value;

    private static void SelectRow(MainForm form, int index)
    {
        var grid = Ui.Get<DataGridView>(form, "layoutGrid");
        // Setting CurrentCell chooses the row that editWindow and deleteWindow act on. An index
        // with no row throws.
        grid.CurrentCell = grid.Rows[index].Cells[0];
    }

    /// <summary>
    /// Cell values are joined with single spaces, and a null value joins as an empty string. A
    /// window with no source therefore reads "1  960,0,960,540 1" with two spaces.
    /// </summary>
    private static string[] Rows(MainForm form) =>
        Ui.Get<DataGridView>(form, "layoutGrid").Rows.Cast<DataGridViewRow>()
            .Select(row => string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))).ToArray();

    /// <summary>
    /// When no layout is current this reads "Current Layout: " with a trailing space.
    /// </summary>
    private static string Current(MainForm form) => Ui.Get<GroupBox>(form, "currentLayoutBox").Text;

    private static bool Enabled(MainForm form, string button) => Ui.Get<Button>(form, button).Enabled;

    [Fact]
    public void Connect_OffersTheLayoutListAndDisconnectStops()
    {
        using (var standIn = new StandIn())
        {
            // The StandIn is started and already holds Main before the program connects, yet the
            // status checked below shows that connecting applies no layout.
            standIn.Query("Start");
            standIn.Query("CreateLayout \"Main\"");
            using (var form = Connect(standIn.Address, standIn.TelnetPort))
            {
                Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
                Assert.Equal("Current Layout: ", Current(form));
                // The wall size is read from a status strip item, found by its name inside the
                // strip's Items.
                Assert.Equal("Video Wall Size: 1920 x 1080", Ui.Get<StatusStrip>(form, "statusStrip").Items["wallSizeText"].Text);
                Assert.True(Enabled(form, "selectLayoutButton"));
                Assert.False(Enabled(form, "renameLayoutButton"));
                Ui.Click(form, "disconnectButton");
                // Disconnecting also stops the appliance. State returns to NotStarted while the
                // layout list is kept.
                Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
                Assert.True(Enabled(form, "connectButton"));
            }
        }
    }

    [Fact]
    public void Create_AppliesTheNewLayout()
    {
        // This StandIn is never started by the test, so the Started state checked below comes from
        // connecting.
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            Create(form, "Second");
            // The layout list comes back as quoted names, one per line, joined with CRLF.
            Assert.Equal("\"Main\"\r\n\"Second\"", standIn.Query("Layout"));
            Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: Second", standIn.Query("Status"));
            Assert.Equal("Current Layout: Second", Current(form));
            Assert.True(Enabled(form, "renameLayoutButton"));
            Assert.False(Enabled(form, "layoutBackgroundButton"));
        }
    }

    /// <summary>
    /// "main" fails because Main exists, so the StandIn compares layout names without regard to
    /// case.
    /// </summary>
    [Theory]
    [InlineData("", "Invalid layout name. Layout contains invalid characters and cannot be used")]
    [InlineData("main", "Layout already exists")]
    public void Create_AnEmptyOrExistingNameComesBackAsTheMessage(string name, string message)
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            string shown = null;
            // The message box opens after the create dialog has closed, so its handler is
            // registered before Create.
            Ui.WhenOpen("MessageBoxForm", box => shown = Ui.Answer(box));
            Create(form, name);
            Assert.Equal(message, shown);
            // A refused name adds no layout and leaves the current layout as it was.
            Assert.Equal("\"Main\"", standIn.Query("Layout"));
            Assert.Equal("Current Layout: Main", Current(form));
        }
    }

    [Fact]
    public void RenameAndCopy_TheCurrentLayoutFollowsItsNewName()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            // A window is added straight on the StandIn so that the copy has content to compare.
            // The /W dumps of the two layouts must then match exactly.
            standIn.Query("AddWindow \"Main\" 0,0,960,540 \"Input1\"");
            Choose(form, "renameLayoutButton", "Main", "Wall");
            Choose(form, "copyLayoutButton", "Wall", "Wall copy");
            Assert.Equal("\"Wall\"\r\n\"Wall copy\"", standIn.Query("Layout"));
            Assert.Equal(standIn.Query("Layout \"Wall\" /W"), standIn.Query("Layout \"Wall copy\" /W"));
            Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: Wall", standIn.Query("Status"));
            Assert.Equal("Current Layout: Wall", Current(form));
        }
    }

    /// <summary>
    /// Rename and copy show the bare status word, such as AlreadyExist, where create shows a
    /// sentence. A single space is refused as InvalidName.
    /// </summary>
    [Theory]
    [InlineData("renameLayoutButton", "Second", "AlreadyExist")]
    [InlineData("copyLayoutButton", " ", "InvalidName")]
    public void RenameAndCopy_ARefusedNameComesBackAsTheStatus(string button, string newName, string status)
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            Create(form, "Second");
            string shown = null;
            Ui.WhenOpen("MessageBoxForm", box => shown = Ui.Answer(box));
            Choose(form, button, "Main", newName);
            Assert.Equal(status, shown);
            Assert.Equal("\"Main\"\r\n\"Second\"", standIn.Query("Layout"));
        }
    }

    [Fact]
    public void Delete_TheFirstLayoutLeftBecomesCurrentAndTheLastLeavesNone()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            Create(form, "Second");
            // Deleting Second, the current layout, makes Main current. The layout left first
            // becomes current.
            Choose(form, "deleteLayoutButton", "Second");
            Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: Main", standIn.Query("Status"));
            Assert.Equal("Current Layout: Main", Current(form));

            Choose(form, "deleteLayoutButton", "Main");
            // An empty layout list is answered with NotFound, not with an empty string.
            Assert.Equal("NotFound", standIn.Query("Layout"));
            Assert.Equal("Current Layout: ", Current(form));
            Assert.False(Enabled(form, "selectLayoutButton"));
            Assert.False(Enabled(form, "addWindow"));

            // Creating a layout again turns the window buttons back on. Delete had turned them
            // off.
            Create(form, "Again");
            Assert.True(Enabled(form, "addWindow") && Enabled(form, "editWindow") && Enabled(form, "deleteWindow"));
        }
    }

    [Fact]
    public void Select_AppliesTheLayoutAndFillsTheGridWithItsWindows()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            Create(form, "Second");
            standIn.Query("AddWindow \"Main\" 0,0,960,540 \"Input1\"");
            // This window has no source and a right edge of 1920. The grid shows an empty source
            // and a width of 1920 - 960 = 960.
            standIn.Query("AddWindow \"Main\" 960,0,1920,540");
            Choose(form, "selectLayoutButton", "Main");
            Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: Main", standIn.Query("Status"));
            // Rows follow the appliance's window indexes. The second field is the source, then
            // left,top,width,height, then z.
            Assert.Equal(new[] { "0 Input1 0,0,960,540 0", "1  960,0,960,540 1" }, Rows(form));
        }
    }

    [Fact]
    public void Background_SetsTheColourAndAnImageOfTheAppliance()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort, noBackground: false))
        {
            Create(form, "Main");
            Dialog<LayoutBackgroundForm>(form, "layoutBackgroundButton", dialog =>
            {
                // The colour is typed as a hex string and applied by its own button before the
                // image is set.
                Ui.Type(dialog, "colorText", "0x336699");
                Ui.Click(dialog, "setColorButton");
                Ui.Select(dialog, "imageList", "Logo.bmp");
                Number(dialog, "xValue", 10);
                Number(dialog, "yValue", 20);
                Ui.Click(dialog, "setImageButton");
                Ui.Click(dialog, "closeButton");
            });
            // The dump opens with the background colour line, followed by the image as x,y,"name".
            Assert.StartsWith("BackgroundColor: 0x336699\r\nBackgroundImage: 10,20,\"Logo.bmp\"", standIn.Query("Layout \"Main\" /W"));
        }
    }

    [Fact]
    public void Background_ARefusedColourComesBackAsTheStatus()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort, noBackground: false))
        {
            Create(form, "Main");
            string shown = null;
            Dialog<LayoutBackgroundForm>(form, "layoutBackgroundButton", dialog =>
            {
                // This message box opens from the dialog's setColorButton click, so its handler is
                // registered inside the dialog handler.
                Ui.WhenOpen("MessageBoxForm", box => shown = Ui.Answer(box));
                Ui.Type(dialog, "colorText", "red");
                Ui.Click(dialog, "setColorButton");
                Ui.Click(dialog, "closeButton");
            });
            Assert.Equal("InvalidParameters", shown);
            // A refused colour leaves the layout's background colour as the dump showed it before.
            Assert.StartsWith("BackgroundColor: 0x000000", standIn.Query("Layout \"Main\" /W"));
        }
    }

    [Fact]
    public void Windows_AddEditAndDeleteRefillTheGridFromTheAppliance()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            Window(form, "addWindow", "Input1", 0, 0, 960, 540, 0);
            Window(form, "addWindow", "Input2", 960, 0, 960, 540, 1);
            SelectRow(form, 0);
            // Row 0 is edited to Input3 at 0,540. Row 1, Input2, is then deleted, so one window is
            // left at index 0.
            Window(form, "editWindow", "Input3", 0, 540, 960, 540, 2);
            SelectRow(form, 1);
            Ui.Click(form, "deleteWindow");
            Assert.Equal(new[] { "0 Input3 0,540,960,540 2" }, Rows(form));
            // The appliance reports right and bottom here, 960 and 540+540=1080, while the grid
            // above shows width and height.
            Assert.EndsWith("Window 0\r\nPosition: 0,540,960,1080\r\nSource: Input3\r\nZ: 2", standIn.Query("Layout \"Main\" /W"));
        }
    }

    [Fact]
    public void Windows_CancelAddsNothingAndLeavesAnEditedWindowAsItWas()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Create(form, "Main");
            Window(form, "addWindow", "Input1", 0, 0, 960, 540, 0);
            Window(form, "addWindow", "Input2", 960, 0, 960, 540, 1, "cancelButton");
            SelectRow(form, 0);
            Window(form, "editWindow", "Input3", 0, 540, 960, 540, 2, "cancelButton");
            Assert.Equal(new[] { "0 Input1 0,0,960,540 0" }, Rows(form));
            Assert.EndsWith("Window 0\r\nPosition: 0,0,960,540\r\nSource: Input1\r\nZ: 0", standIn.Query("Layout \"Main\" /W"));
        }
    }

    [Fact]
    public void Closing_StopsTheAppliance()
    {
        // The closing driver runs the program against fixed ports, so this StandIn is built on
        // them rather than on defaults.
        using (var standIn = new StandIn(23, 46272))
        {
            // An exit code of 0 means the driver's run of the layout case finished.
            Assert.Equal(0, ClosingDriver.Run("layout", standIn));
            Assert.StartsWith("State: NotStarted", standIn.Query("Status"));
            // Closing stops the appliance but leaves layout Main, which the run created, in place.
            Assert.Equal("\"Main\"", standIn.Query("Layout"));
        }
    }
}
