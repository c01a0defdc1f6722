using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>Drives a program's form as a user would: fills its fields and clicks its buttons.</summary>
public static class Ui
{
    public static T Get<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    public static void Type(Control form, string name, string text) => Get<Control>(form, name).Text = text;

    public static void Check(Control form, string name, bool check = true)
    {
        var control = Get<Control>(form, name);
        if (control is RadioButton radio)
            radio.Checked = check;
        else
            ((CheckBox)control).Checked = check;
    }

    public static void Select(Control form, string name, string item)
    {
        var box = Get<ComboBox>(form, name);
        box.SelectedIndex = box.Items.IndexOf(item);
    }

    public static void Click(Control form, string name) => Get<Button>(form, name).PerformClick();

    /// <summary>
    /// Clicks the program's connect button and answers the shared ConnectForm it opens (001, 003,
    /// 004, 006). A local connection without No Background asks whether to go on: Yes.
    /// </summary>
    public static void ConnectThroughDialog(Form form, string address, int port, bool https = false, bool noBackground = true)
    {
        WhenOpen("ConnectForm", connect =>
        {
            Check(connect, https ? "httpsButton" : "telnetButton");
            Type(connect, "ipaddressText", address);
            Type(connect, "portText", port.ToString());
            Check(connect, "nobackgroundCheck", noBackground);
            Click(connect, "okbutton");
        });
        using (WhenOpen("MessageBoxForm", box => box.DialogResult = DialogResult.Yes))
            Click(form, "connectButton");
    }

    /// <summary>Opens a program's window and connects it through its own connect box (002, 005, 007, 009, 011).</summary>
    public static T Connect<T>(string address, bool https = false) where T : Form, new()
    {
        var form = new T();
        form.Show();
        Type(form, "ipaddrText", address);
        Check(form, https ? "httpsButton" : "telnetButton");
        Click(form, "connectButton");
        return form;
    }

    /// <summary>Connects, starts and adds a window for each source named, as chosen in the source box.</summary>
    public static T Start<T>(string address, params string[] added) where T : Form, new()
    {
        var form = Connect<T>(address);
        Click(form, "startButton");
        foreach (var name in added)
        {
            Select(form, "sourceBox", name);
            Click(form, "addsourceButton");
        }
        return form;
    }

    /// <summary>Closes a message box and returns its text (Mono's MessageBoxForm keeps it in a field).</summary>
    public static string Answer(Form box)
    {
        box.Close();
        return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
    }

    /// <summary>
    /// Answers the next modal form of type T (or whose type is named T's name) once it shows;
    /// disposing the timer returned stops waiting for a form that may not come.
    /// </summary>
    public static Timer WhenOpen<T>(Action<T> answer) where T : Form => WhenOpen(typeof(T).Name, form => answer((T)form));

    public static Timer WhenOpen(string typeName, Action<Form> answer)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible);
            if (form == null)
                return;
            timer.Dispose();
            answer(form);
        };
        timer.Start();
        return timer;
    }
}
