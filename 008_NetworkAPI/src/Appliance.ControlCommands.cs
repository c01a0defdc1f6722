using System;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Set the IPX cards with the passed IP parameters.
        /// </summary>
        /// <param name="ipinfo">IPXInfo with the serial number of the board to be set.</param>
        /// <returns></returns>
        public CommandStatus SetIPXBoards(IPXInfo ipinfo)
        {
            StringBuilder command = new StringBuilder();
            // The NameServer and TimeServer options are added only when their values are not
            // blank. The {1} placeholder still refers to the second argument when {0} is left out,
            // because string.Format ignores unused arguments. With only a time server set, this
            // gives: SetIPDevice "SN" /TimeServer:"x".
            command.Append("SetIPDevice " + "\"" + ipinfo.SerialNumber + "\"" + string.Format((string.IsNullOrWhiteSpace(ipinfo.NameServer) ? "" : " /NameServer:\"{0}\"") + (string.IsNullOrWhiteSpace(ipinfo.TimeServer) ? "" : " /TimeServer:\"{1}\""), ipinfo.NameServer, ipinfo.TimeServer));
            command.Append(" /IPMode:" + ipinfo.IpMode.ToString());
            if (ipinfo.UseDHCP)
            {
                command.Append(" /DHCP");
            }
            else
            {
                // All selects both address families. IPv4 or IPv6 selects only one. Static
                // addresses are sent only when DHCP is off.
                bool bIncludeIPv4 = ipinfo.IpMode.Equals(IPXInfo.IPMode.All) || ipinfo.IpMode.Equals(IPXInfo.IPMode.IPv4);
                bool bIncludeIPv6 = ipinfo.IpMode.Equals(IPXInfo.IPMode.All) || ipinfo.IpMode.Equals(IPXInfo.IPMode.IPv6);

                if (bIncludeIPv4)
                {
                    command.Append(string.Format(" /IPv4:{0} /IPv4Mask:{1} /IPv4Gateway:{2}", ipinfo.IPv4IPAddress, ipinfo.IPv4SubnetMask, ipinfo.IPv4Gateway));
                }

                if (bIncludeIPv6)
                {
                    command.Append(string.Format(" /Ipv6:{0} /IPv6Prefix:{1} /IPv6Gateway:{2}", ipinfo.IPv6IPAddress, ipinfo.IPv6PrefixLength, ipinfo.IPv6Gateway));
                }
            }

            CommandStatus result = ErrorFromResult(SendCommand(command.ToString()));
            // IPPossiblyChanged means the board may now answer on a different address, so the
            // current connection is dropped rather than reused. The status is still returned so
            // the caller knows to reconnect.
            if (result == CommandStatus.IPPossiblyChanged)
            {
                Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Get IPXInfo from every IPX card available on the system.
        /// </summary>
        /// <param name="ipinfo"> out array of IPXInfo </param>
        /// <returns></returns>
        public CommandStatus GetIPXBoards(out IPXInfo[] ipinfo)
        {
            ipinfo = null;
            string[] items = null;
            string HostBoard = "HostBoardS/N:";

            var result = SendCommand("ipxdevice /all");
            var stat = ErrorFromResult(result);

            // NotFound means there are no boards, not a failure. The caller gets an empty array,
            // not null, together with the NotFound status.
            if (CommandStatus.NotFound == stat)
            {
                ipinfo = new IPXInfo[0];
                return CommandStatus.NotFound;
            }
            else if (!result.StartsWith(HostBoard))
            {
                return stat;
            }

            // Every board block in the reply starts with the HostBoardS/N: prefix, so splitting on
            // it yields one item per board, each beginning with its serial number.
            items = result.Split(new string[] { HostBoard }, StringSplitOptions.RemoveEmptyEntries);
            List<IPXInfo> list = new List<IPXInfo>();
            foreach (var item in items)
            {
                IPXInfo info = new IPXInfo();
                var fields = GetFields(item);

                info.SerialNumber = fields[0, 0];
                // GetFields returns a two-column array, so Length / 2 is the number of rows. Row 0
                // holds the serial number that followed the split prefix, so the loop starts at
                // row 1.
                for (int i = 1; i < fields.Length / 2; i++)
                {
                    string fieldName = fields[i, 0];
                    string fieldValue = fields[i, 1];

                    switch (fieldName)
                    {
                        case "MacAddress":
                            info.MacAddress = fieldValue;
                            break;
                        case "DHCP":
                            // Only the exact text "ON" counts as DHCP enabled. Any other value,
                            // including "on", reads as off.
                            info.UseDHCP = fieldValue.Equals("ON") ? true : false;
                            break;
                        case "IPv4":
                            info.IPv4IPAddress = fieldValue;
                            break;
                        case "IPv4SubnetMask":
                            info.IPv4SubnetMask = fieldValue;
                            break;
                        case "IPv4Gateway":
                            info.IPv4Gateway = fieldValue;
                            break;
                        case "IPv6":
                            info.IPv6IPAddress = fieldValue;
                            break;
                        case "IPv6PrefixLength":
                            info.IPv6PrefixLength = fieldValue;
                            break;
                        case "IPv6Gateway":
                            info.IPv6Gateway = fieldValue;
                            break;
                        case "Firmware":
                            info.FirmwareRevision = fieldValue;
                            break;
                        case "ProductName":
                            info.ProductName = fieldValue;
                            break;
                        case "Board Temperature":
                            info.Temperature = fieldValue;
                            break;
                        case "NameServer":
                            info.NameServer = fieldValue;
                            break;
                        case "TimeServer":
                            // Commas are stripped from the time server value, so "a,b" is stored
                            // as "ab".
                            info.TimeServer = fieldValue.Replace(",", "");
                            break;
                        case "CPUUsage":
                            info.CPUUsage = fieldValue;
                            break;
                        case "MemoryUsage":
                            info.MemoryUsage = fieldValue;
                            break;
                        case "VideoCodecUsage":
                            info.VideoCodecUsage = fieldValue;
                            break;
                        case "IPMode":
                            // An IPMode value that cannot be parsed falls back to All, so both the
                            // IPv4 and IPv6 settings are treated as relevant.
                            info.IpMode = EnumTryParse<IPXInfo.IPMode>(fieldValue, IPXInfo.IPMode.All);
                            break;
                    }
                }

                list.Add(info);
            }

            ipinfo = list.ToArray();
            return CommandStatus.OK;
        }

        /// <summary>
        /// Start the capture
        /// </summary>
        /// <returns></returns>
        public CommandStatus Start()
        {
            return Start(false, false);
        }

        /// <summary>
        /// Start the capture
        /// </summary>
        /// <param name="withoutBackground"></param>
        /// <returns></returns>
        public CommandStatus Start(bool withoutBackground)
        {
            return Start(withoutBackground, false);
        }

        /// <summary>
        /// Start the scheduler (as the API command directly)
        /// </summary>
        /// <returns></returns>
        public CommandStatus StartScheduler()
        {
            // The scheduler commands all check the base scheduler capability first and return its
            // status unchanged when it is not OK.
            CommandStatus result = capabilities.IsSupported_Base_Scheduler;
            if (result != CommandStatus.OK)
                return result;

            string command = "StartScheduler";
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Stop the scheduler (as the API command directly)
        /// </summary>
        /// <returns></returns>
        public CommandStatus StopScheduler()
        {
            CommandStatus result = capabilities.IsSupported_Base_Scheduler;
            if (result != CommandStatus.OK)
                return result;

            string command = "StopScheduler";
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Configures the IPX Autostart mechanism.
        /// </summary>
        /// <param name="turnedOn">Turns the autostart on or off</param>
        /// <param name="showIP">Show the IP address of your system over the screen</param>
        /// <param name="noBackground">Capture without a black screen as background</param>
        /// <param name="noWindowsFrame">Capture without showing the windows border</param>
        /// <param name="noLayout">CAapture without layout</param>
        public CommandStatus SetAutoStart(bool turnedOn, bool showIP, bool noBackground, bool noWindowsFrame, bool noLayout)
        {
            // When AutoStart itself is unsupported, nothing is sent. Each optional argument below
            // is checked against its own capability.
            CommandStatus result = capabilities.IsSupported(Capability.AutoStart);
            if (result != CommandStatus.OK)
                return result;

            StringBuilder command = new StringBuilder("SetAutoStart");
            if (turnedOn)
            {
                command.Append(" On");
                command.Append(showIP ? " /ShowIP:On" : " /ShowIP:Off");

                // The /Arg value is one quoted, space-separated list. When all three options are
                // supported it reads /Arg:"NoBackground NoWindowsFrame NoLayout". If none of the
                // requested options are supported, the command carries /Arg:"".
                if (noBackground || noWindowsFrame || noLayout)
                {
                    command.Append(" /Arg:\"");

                    if (noBackground && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
                    {
                        command.Append("NoBackground");

                        // NoWindowsFrame is only ever sent together with NoBackground. Asking for
                        // it alone adds nothing to the list.
                        if (noWindowsFrame && capabilities.IsSupported(Capability.Start_NoWindowsFrame) == CommandStatus.OK)
                        {
                            command.Append(" NoWindowsFrame");
                        }
                    }
                    if (noLayout && capabilities.IsSupported(Capability.Start_NoLayout) == CommandStatus.OK)
                    {
                        // The separating space is needed only when NoBackground was actually
                        // written before NoLayout. The check repeats the earlier condition so the
                        // list never starts with a space.
                        if (noBackground && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
                        {
                            command.Append(" ");
                        }

                        command.Append("NoLayout");
                    }

                    command.Append("\"");
                }
            }
            else
            {
                command.Append(" Off");
            }

            return ErrorFromResult(SendCommand(command.ToString()));
        }


        /// <summary>
        /// Start the capture
        /// </summary>
        /// <param name="withoutBackground"></param>
        /// <param name="windowsAlwaysOnTop"></param>
        /// <returns></returns>
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop)
        {
            return Start(withoutBackground, windowsAlwaysOnTop, false);
        }

        /// <summary>
        /// Start the capture
        /// </summary> 
        /// <param name="withoutBackground"></param>
        /// <param name="windowsAlwaysOnTop"></param>
        /// <param name="noWindowsFrame"></param>
        /// <returns></returns>
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame)
        {
            return Start(withoutBackground, windowsAlwaysOnTop, noWindowsFrame, false);
        }


        /// <summary>
        /// Start the capture
        /// </summary>
        /// <param name="withoutBackground"></param>
        /// <param name="windowsAlwaysOnTop"></param>
        /// <param name="noWindowsFrame"></param>
        /// /// <param name="staticCapture"></param>
        /// <returns></returns>
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame, bool staticCapture)
        {
            return Start(withoutBackground, windowsAlwaysOnTop, noWindowsFrame, staticCapture, false);
        }

        /// <summary>
        /// Start the capture
        /// </summary>
        /// <param name="withoutBackground"></param>
        /// <param name="windowsAlwaysOnTop"></param>
        /// <param name="noWindowsFrame"></param>
        /// <param name="staticCapture"></param>
        /// <param name="noLayout"></param>
        /// <returns></returns>
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame, bool staticCapture, bool noLayout, string distributedWallName = null)
        {
            StringBuilder command = new StringBuilder("Start");

            // A distributed wall name takes priority. When /Primary is used, the background,
            // always-on-top, frame and static options are all dropped, but NoLayout below is still
            // applied.
            if (distributedWallName != null && capabilities.IsSupported(Capability.Start_Primary) == CommandStatus.OK)
            {
                command.Append(" /Primary:\"" + distributedWallName + "\"");
            }
            else if (withoutBackground && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
            {
                command.Append(" NoBackground");

                // These options are only sent after NoBackground. If NoBackground is not requested
                // or not supported, they are ignored.
                if (windowsAlwaysOnTop && capabilities.IsSupported(Capability.Start_WindowsAlwaysOnTop) == CommandStatus.OK)
                {
                    command.Append(" WindowsAlwaysOnTop");
                }

                if (noWindowsFrame && capabilities.IsSupported(Capability.Start_NoWindowsFrame) == CommandStatus.OK)
                {
                    command.Append(" NoWindowsFrame");
                }

                if (staticCapture && capabilities.IsSupported(Capability.Start_StaticCapture) == CommandStatus.OK)
                {
                    command.Append(" StaticCapture");
                }
            }

            if (noLayout && capabilities.IsSupported(Capability.Start_NoLayout) == CommandStatus.OK)
            {
                command.Append(" NoLayout");
            }

            // Only the first non-empty line of the Start reply is turned into a status, so any
            // extra lines the service sends are discarded.
            return ErrorFromResult(SendCommand(command.ToString()).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)[0]);
        }

        /// <summary>
        /// Terminate the capture.
        /// </summary>
        /// <param name="disconnect"></param>
        /// <returns></returns>
        public CommandStatus Stop(bool disconnect = false)
        {
            // The Stop command is sent before disconnecting. Its reply is read first and only
            // turned into a status after the disconnect.
            string result = SendCommand("Stop");

            if (disconnect)
            {
                this.Disconnect();
            }

            return ErrorFromResult(result);
        }

        /// <summary>
        /// Cancel the current connection attempt
        /// </summary>
        public void CancelConnectionAttempt()
        {
            // The cancel flag is set only while not connected, so calling this on a live
            // connection has no effect.
            if (!IsConnected)
                connectionAttemptCanceled = true;
        }

        /// <summary>
        /// Get the service APILevel
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public CommandStatus GetAPILevel(out int level)
        {
            // Level 1 is reported when the Status reply has no APILevel field. It is also what the
            // caller gets when the connection is not ready.
            level = 1;

            if (IsReady)
            {
                var result = SendCommand("Status");
                var runlevel = GetField(result, "APILevel");
                if (runlevel != string.Empty)
                {
                    level = Convert.ToInt32(runlevel);
                }
                return CommandStatus.OK;
            }

            // The result is InvalidCredential whenever IsReady is false, whatever the reason the
            // connection is not ready.
            return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// Get the name of the IPX devices available for the service
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        public CommandStatus GetIPXDevices(out string[] devices)
        {
            devices = null;
            var result = SendCommand("IPXDevice");
            var stat = ErrorFromResult(result);

            // UnknownError means the reply is not a known status word, so here it signals a normal
            // data reply. Any recognised status is returned as is, with devices left null.
            if (CommandStatus.UnknownError != stat)
            {
                return stat;
            }

            // Device names arrive quoted and one per line. Splitting on quotes and line breaks and
            // dropping empty entries leaves just the names.
            devices = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            return CommandStatus.OK;
        }

        /// <summary>
        /// Get the display faces name
        /// </summary>
        /// <param name="faceName"></param>
        /// <returns></returns>
        public CommandStatus GetFaceNames(out string[] faceNames)
        {
            var result = SendCommand("GetFaceNames");
            // The reply is never checked for a status word, so a status text comes back as a
            // single face name with OK.
            faceNames = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            return CommandStatus.OK;
        }

        /// <summary>
        /// The names of the images on the appliance
        /// </summary>
        /// <param name="images"></param>
        /// <returns></returns>
        public CommandStatus GetApplianceImages(out string[] images)
        {
            images = null;
            var result = SendCommand("Image");
            // A "NoImages" reply leaves images null while still returning OK. Callers must check
            // for null, not only for an empty array.
            if (!result.Equals("NoImages", StringComparison.CurrentCultureIgnoreCase))
            {
                images = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// The path of the images on the appliance
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public CommandStatus GetApplianceImagePath(out string path)
        {
            path = string.Empty;
            CommandStatus support = capabilities.IsSupported(Capability.Source_Image_Path);
            if (support != CommandStatus.OK)
                return support;

            var result = SendCommand("Image /p");
            var commandError = ErrorFromResult(result);
            // As with the device list, only UnknownError means the reply is the path itself. Every
            // recognised status is passed back, and path stays empty.
            if (commandError != CommandStatus.UnknownError)
            {
                return ErrorFromResult(result);
            }

            path = result;
            return CommandStatus.OK;
        }

        /// <summary>
        /// Perform a Mouse operation (command : /Mouse Click: X Y L R W).
        /// </summary>
        /// <param name="position">mouse position</param>
        /// <param name="isLeftDown">is left button down</param>
        /// <param name="isRightDown">is right button down</param>
        /// <param name="wheelTicks">wheel ticks</param>
        /// <returns></returns>
        public CommandStatus Mouse(Point position, bool isLeftDown, bool isRightDown, int wheelTicks)
        {
            var result = capabilities.IsSupported(Capability.Mouse);
            if (result != CommandStatus.OK)
                return result;

            return ErrorFromResult(SendCommand("Mouse " + position.X.ToString() + " " +
                                                          position.Y.ToString() + " " +
                                                          (isLeftDown ? "Down " : "Up ") +
                                                          (isRightDown ? "Down " : "Up ") +
                                                          wheelTicks.ToString()));
        }

        /// <summary>
        /// Perform a Dir operation 
        /// </summary>
        /// <param name="path">path to the images directory that you want to list down</param>
        /// <param name="items">final array of directories/images path get on the directory </param>
        /// <returns></returns>
        public CommandStatus Dir(string path, out string[] items)
        {
            items = null;
            string result = string.Empty;
            var capability = capabilities.IsSupported(Capability.Dir);
            if (capability != CommandStatus.OK)
                return capability;

            // An empty path lists the default directory. Any other path is sent quoted so that
            // spaces survive.
            if (path == string.Empty)
            {
                result = SendCommand("Dir");
            }
            else
            {
                result = SendCommand("Dir" + " " + "\"" + path + "\"");
            }

            // The comparison ignores case and applies only when the whole reply is "NotStarted".
            if (result.Equals("NotStarted", StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotStarted;
            }

            items = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            return CommandStatus.OK;
        }

        /// <summary>
        /// Get all installed app list
        /// returns triples "Name:coreapp_cli" "params"
        /// </summary>
        /// <param name="apps">Receives the list of external installed apps</param>
        public CommandStatus GetInstalledApps(out Dictionary<string, string> apps)
        {
            apps = null;
            var capability = capabilities.IsSupported(Capability.GetInstalledApps);
            if (capability != CommandStatus.OK)
                return capability;

            string result = SendCommand("GetInstalledApps");
            // Each of these status words is matched against the whole reply, ignoring case. Any
            // other reply is parsed as the app list.
            if (result.Equals(CommandStatus.NotStarted.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotStarted;
            }

            if (result.Equals(CommandStatus.InternalError.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.InternalError;
            }

            if (result.Equals(CommandStatus.NotFound.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotFound;
            }

            if (result.Equals(CommandStatus.NotSupportedInPrimaryMode.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotSupportedInPrimaryMode;
            }

            string[] items = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            apps = new Dictionary<string, string>();
            for (int i = 0; i < items.Length; i++)
            {
                // Each entry is split at its first colon only, so the value part may itself
                // contain colons. Entries with no colon, or with an empty name or value, are
                // skipped.
                int pos = items[i].IndexOf(':');
                if (pos < 0)
                    continue;

                string name = items[i].Substring(0, pos);
                string caption = items[i].Substring(pos + 1);

                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(caption))
                    continue;

                apps.Add(name, caption);
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Perform a Keyboard operation (command : /Keyboard ScanCode KeyDown)
        /// </summary>
        /// <param name="scancode"></param> The key scancode to be used
        /// <param name="keyState"></param> The key state Down/Up/Stroke
        /// <returns></returns>
        public CommandStatus Keyboard(int scancode, KeyState keyState)
        {
            CommandStatus support = capabilities.IsSupported(Capability.Keyboard);
            if (support != CommandStatus.OK)
                return support;

            // The scan code is sent as three hex digits. For example, 28 becomes "Keyboard 0x01C
            // Down".
            return ErrorFromResult(SendCommand("Keyboard 0x" + scancode.ToString("X3") + " " + keyState.ToString()));
        }

        /// <summary>
        /// Perform a Keyboard operation (command : /Keyboard ScanCode KeyDown)
        /// </summary>
        /// <param name="scancode"></param> The key scancode to be used
        /// <param name="keyState"></param> The key state Down/Up/Stroke
        /// <param name="windowIndex"></param> The target window, ignored if not supported
        /// <returns></returns>
        public CommandStatus Keyboard(int scancode, KeyState keyState, int windowIndex)
        {
            CommandStatus support = capabilities.IsSupported(Capability.Keyboard);
            if (support != CommandStatus.OK)
                return support;

            // The window index is added as a third argument. Otherwise this builds the same
            // command as the overload without it.
            return ErrorFromResult(SendCommand("Keyboard 0x" + scancode.ToString("X3") + " " + keyState.ToString() + " " + windowIndex.ToString()));
        }

        /// <summary>
        /// Perform the GetControllerClientData (workaround to recover client data correctly,
        /// since the API server can't handle properly special chars on quoted parameters).
        /// </summary>
        /// <param name="clientName"> The Client Name</param>
        /// <param name="valueName"> The value name to be recovered</param>
        /// <param name="value">The recovered value</param>
        /// <returns></returns>
        public CommandStatus GetControllerClientData(string clientName, string valueName, out string value)
        {
            value = string.Empty;

            string command = "GetControllerClientData \"" + clientName + "\" \"" + valueName + "\"";

            string result = SendCommand(command);

            // A reply wrapped in quotes counts as the value, not a status. Only the outer pair is
            // removed, so a reply of "a"b" gives a"b.
            if (result.StartsWith("\"") && result.EndsWith("\""))
            {
                // quoted output and no error. remove quotes on start and end of the string.
                value = result.Remove(result.Length - 1, 1).Remove(0, 1);
                return CommandStatus.OK;
            }

            // Only unquoted replies are treated as status text.
            return ErrorFromResult(result);
        }

        /// <summary>
        /// Perform the SetControllerClientData (workaround to set client data correctly,
        /// since the API server can't handle properly special chars on quoted parameters).
        /// </summary>
        /// <param name="clientName">The client name</param>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public CommandStatus SetControllerClientData(string clientName, string valueName, string value)
        {
            string command = "SetControllerClientData \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Perform the DeleteControllerClientData (workaround to delete client data correctly,
        /// since the API server can't handle properly special chars on quoted parameters).
        /// </summary>
        /// <param name="clientName">The client name</param>
        /// <param name="valueName">The field name to be deleted</param>
        /// <returns>The operation result</returns>
        public CommandStatus DeleteControllerClientData(string clientName, string valueName)
        {
            // The concatenation puts two spaces between the command name and the client name.
            string command = "DeleteControllerClientData " + " \"" + clientName + "\" \"" + valueName + "\"";
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Delete a schedule entry.
        /// </summary>
        /// <param name="itemIndex">Index of the entry to be removed</param>
        /// <returns></returns>
        public CommandStatus DeleteScheduleItem(int itemIndex)
        {
            CommandStatus result = capabilities.IsSupported_Base_Scheduler;
            if (result != CommandStatus.OK)
                return result;

            string command = "DeleteScheduleItem " + itemIndex.ToString();
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Delete all schedule entires
        /// </summary>
        /// <returns></returns>
        public CommandStatus DeleteAllScheduleItems()
        {
            CommandStatus result = capabilities.IsSupported_Base_Scheduler;
            if (result != CommandStatus.OK)
                return result;

            // "/a" asks the service to remove every entry instead of a single index.
            string command = "DeleteScheduleItem " + "/a";
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Get the content of the IPX schedule
        /// </summary>
        /// <param name="result">Receive a string containing the XML describing the schedule list</param>
        /// <returns></returns>
        public CommandStatus GetScheduleItems(out string result)
        {
            result = string.Empty;
            CommandStatus support = capabilities.IsSupported_Base_Scheduler;
            if (support != CommandStatus.OK)
                return support;

            // The reply is handed back unchecked with OK. An error text from the service reaches
            // the caller as if it were schedule XML.
            result = SendCommand("GetScheduleItems");
            return CommandStatus.OK;
        }

        /// <summary>
        /// Append the schedule entry passed
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public CommandStatus AppendScheduleItem(string schedule)
        {
            CommandStatus support = capabilities.IsSupported_Base_Scheduler;
            if (support != CommandStatus.OK)
                return support;

            // The schedule text is appended as is, with no quoting, so it must already be in the
            // form the service expects.
            string command = "SetScheduleItem Append " + schedule;
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Get the server local date/time
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public bool GetSystemTime(out DateTime dateTime)
        {
            dateTime = default(DateTime);
            if (IsReady)
            {
                var result = SendCommand("Status");
                var datetimeString = GetField(result, "SystemTime");
                // SystemTime must be day first with a 24-hour clock and no seconds, for example
                // "05/03/2024 14:07". Any other shape returns false and leaves dateTime at its
                // default.
                if (DateTime.TryParseExact(datetimeString, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Convert SystemTime to a dateTime format
        /// </summary>
        /// <param name="dateTimeString"></param>
        /// <returns></returns>
        public CommandStatus GetDateTime(out string dateTimeString)
        {
            dateTimeString = string.Empty;
            CommandStatus checkCapability = capabilities.IsSupported(Capability.DateTime);

            if (checkCapability != CommandStatus.OK)
                return checkCapability;

            string commandResult = SendCommand("GetDateTime");
            // The reply itself is not checked. If the field is absent, GetField's result is
            // returned with OK.
            dateTimeString = GetField(commandResult, "SystemTime");
            return checkCapability;
        }

        /// <summary>
        /// Convert to SystemTime format
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public CommandStatus SetDateTime(DateTime dateTime)
        {
            CommandStatus checkCapability = capabilities.IsSupported(Capability.DateTime);

            if (checkCapability != CommandStatus.OK)
                return checkCapability;

            // The date is sent month first with dots. The hour has no leading zero, so nine in the
            // morning becomes "9:05:00".
            string setDateTimeCommand = "SetDateTime /Date:" + dateTime.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + " /Time:" + dateTime.ToString("H:mm:ss", CultureInfo.InvariantCulture);
            return ErrorFromResult(SendCommand(setDateTimeCommand));
        }

        /// <summary>
        /// Get the system time zone
        /// </summary>
        /// <param name="timeZoneString"></param>
        /// <returns></returns>
        public CommandStatus GetTimeZone(out string timeZoneString)
        {
            timeZoneString = string.Empty;
            CommandStatus checkCapability = capabilities.IsSupported(Capability.DateTime);

            if (checkCapability != CommandStatus.OK)
                return checkCapability;

            try
            {
                string commandResult = SendCommand("GetDateTime");
                // Any exception while sending the command or reading the field is reported as
                // InternalError, with the zone left empty.
                timeZoneString = GetField(commandResult, "Time Zone");
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Set the system time zone
        /// </summary>
        /// <param name="timeZoneIndex"></param>
        /// <returns></returns>
        public CommandStatus SetTimeZone(int timeZoneIndex)
        {
            CommandStatus checkCapability = capabilities.IsSupported(Capability.DateTime);

            if (checkCapability != CommandStatus.OK)
                return checkCapability;

            // The zone is chosen by its index, which is expected to match an entry position from
            // GetTimeZones.
            string command = "SetTimeZone " + timeZoneIndex.ToString();
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Get the list of system time zone
        /// </summary>
        /// <param name="timeZoneStrings"></param>
        /// <returns></returns>
        public CommandStatus GetTimeZones(out string[] timeZoneStrings)
        {
            timeZoneStrings = null;
            CommandStatus checkCapability = capabilities.IsSupported(Capability.DateTime);

            if (checkCapability != CommandStatus.OK)
                return checkCapability;

            var result = SendCommand("GetTimeZones");
            var stat = ErrorFromResult(result);

            // Only UnknownError means a real list reply. Any recognised status is returned with
            // timeZoneStrings left null.
            if (CommandStatus.UnknownError != stat)
            {
                return stat;
            }

            try
            {
                // Each non-empty line is one time zone entry.
                timeZoneStrings = result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Get the service commands capabilities
        /// </summary>
        /// <param name="capabilities"></param>
        /// <returns></returns>
        public CommandStatus GetCapabilities(out List<string> capabilities)
        {
            capabilities = new List<string>();
            var result = SendCommand("Capabilities");

            // Lines are split on CRLF only. A reply with more than one line counts as a capability
            // list. A single line is read as a status instead, and it is still left in the list.
            capabilities = new List<string>(result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            if (capabilities.Count > 1)
            {
                return CommandStatus.OK;
            }

            return ErrorFromResult(result);
        }
    }
}
