/*
 * Sends text commands to an appliance through SendCommand and turns the text replies into
 * CommandStatus codes and typed results. The commands cover recording and audio-track settings,
 * layouts and their windows, network boards, start and scheduler options, mouse and keyboard
 * input, and stored per-client values. Many feature methods first ask the shared capabilities
 * object whether the feature is supported, and return that status unchanged before anything is
 * sent. Data-returning commands that check the reply expect ErrorFromResult to give UnknownError,
 * meaning no recognised error word, and only then parse it: name lists are split on CR, LF and
 * double quotes, and settings are read as key/value rows from GetFields. Results go back through
 * out parameters while the return value carries the status, and a few methods also change
 * connection state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        #region Get/Set

        /// <summary>
        /// Reads a named recording's settings by sending Recording with the quoted name and mapping
        /// each key/value row of the reply onto a new RecordingSettings and its EncoderSettings. If
        /// recording is unsupported, it returns the capability status with settings null. If the
        /// reply is a recognised error, it returns that status with settings default-constructed.
        /// If any value failed to parse, it returns InternalError. Otherwise it returns OK.
        /// </summary>
        public CommandStatus GetRecordingSettings(string recordingName, out RecordingSettings settings)
        {
            settings = null;
            CommandStatus status = capabilities.IsSupported(Capability.Recording);

            if (status != CommandStatus.OK)
            {
                return status;
            }
            settings = new RecordingSettings();
            string command = "Recording \"" + recordingName + "\"";
            string recordingSettings = SendCommand(command);
            // UnknownError here means the reply matched no known error word, which this method
            // treats as a settings listing to parse; any other status is returned as is.
            status = ErrorFromResult(recordingSettings);
            if (status == CommandStatus.UnknownError)
            {
                string[,] fields = GetFields(recordingSettings);

                settings.RecordingName = recordingName;

                bool exceptionCaught = false;
                // Column 0 is read as the key and column 1 as the value, so with two columns
                // Length / 2 is the row count: a reply of five rows gives Length 10 and the loop
                // runs for i from 0 to 4.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                    // A value spelled like one of these three status names marks a field the
                    // appliance cannot report; the row is skipped, so the property keeps its
                    // default.
                    if (fields[i, 1] != CommandStatus.Unsupported.ToString()
                        && fields[i, 1] != CommandStatus.NotSupported.ToString()
                        && fields[i, 1] != CommandStatus.InvalidParameters.ToString()) // later versions of network API returns InvalidParameters for Unsupported and NotSupported
                    {
                        // Parse failures are caught per row, so one bad value does not stop the
                        // remaining rows from being read; the flag turns the whole call into
                        // InternalError afterwards.
                        try
                        {
                            switch (fields[i, 0])
                            {
                                case "FilePath":
                                    settings.FilePath = fields[i, 1];
                                    break;
                                case "FileName":
                                    settings.FileName = fields[i, 1];
                                    break;
                                case "FileSplitLengthTime":
                                    // Convert.ToInt32 throws on non-numeric text, and the catch
                                    // below records that failure.
                                    settings.FileSplitLengthTime = Convert.ToInt32(fields[i, 1]);
                                    break;
                                case "Username":
                                    settings.Username = fields[i, 1];
                                    break;
                                case "Password":
                                    settings.Password = fields[i, 1];
                                    break;
                                case "RecordingState":
                                    settings.State = RecordingSettings.ConvertLabelStringToState(fields[i, 1]);
                                    break;
                                case "EncoderName":
                                    settings.EncoderSettings.EncoderName = fields[i, 1];
                                    break;
                                case "Source":
                                    settings.EncoderSettings.SourceName = fields[i, 1];
                                    break;
                                case "Region":
                                    // Region is four comma-separated parts, or the single word
                                    // Default, which fills all four with Default. A value such as
                                    // 10,20,640,480 gives the parts 10, 20, 640 and 480 in that
                                    // order. Fewer than four parts makes the indexing below throw,
                                    // which is caught and reported as InternalError.
                                    // RemoveEmptyEntries means 10,,20 counts as two parts, not
                                    // three.
                                    string[] regionComponents = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (regionComponents.Length == 1 && regionComponents[0] == "Default")
                                    {
                                        settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionComponents[0], regionComponents[1], regionComponents[2], regionComponents[3]);
                                    }
                                    break;
                                case "FrameSize":
                                    // FrameSize is width,height or Default, kept as strings. For
                                    // example, 1920,1080 sets width 1920 and height 1080. A single
                                    // part other than Default throws on the second index and is
                                    // caught.
                                    string[] frameSizes = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (frameSizes.Length == 1 && frameSizes[0] == "Default")
                                    {
                                        settings.EncoderSettings.FrameWidth = "Default";
                                        settings.EncoderSettings.FrameHeight = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.FrameWidth = frameSizes[0];
                                        settings.EncoderSettings.FrameHeight = frameSizes[1];
                                    }
                                    break;
                                case "RateControlMode":
                                    settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                                    break;
                                case "TargetBitRate":
                                    settings.EncoderSettings.TargetBitRate = fields[i, 1];
                                    break;
                                case "MaxBitRate":
                                    settings.EncoderSettings.MaxBitRate = fields[i, 1];
                                    break;
                                case "Quantization":
                                    // Quantization follows the same two-part pattern: the first
                                    // part becomes QpMin and the second QpMax, and Default sets
                                    // both.
                                    string[] quantizations = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (quantizations.Length == 1 && quantizations[0] == "Default")
                                    {
                                        settings.EncoderSettings.QpMin = "Default";
                                        settings.EncoderSettings.QpMax = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.QpMin = quantizations[0];
                                        settings.EncoderSettings.QpMax = quantizations[1];
                                    }
                                    break;
                                case "Profile":
                                    settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                                    break;
                                case "EncodingMode":
                                    settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                                    break;
                                case "GOP":
                                    string[] gops = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (gops.Length == 1 && gops[0] == "Default")
                                    {
                                        settings.EncoderSettings.IPeriod = "Default";
                                        settings.EncoderSettings.PPeriod = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.IPeriod = gops[0];
                                        settings.EncoderSettings.PPeriod = gops[1];
                                    }
                                    break;
                                case "BitDepth":
                                    settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                                    break;
                                case "Chroma":
                                    settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                                    break;
                                case "FrameRate":
                                    settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                                    break;
                                case "ShowCursor":
                                    // Only the exact, case-sensitive text On sets ShowCursor; any
                                    // other value, including on, leaves it false.
                                    settings.EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                                    break;
                                case "EncoderState":
                                    settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                                    break;
                            }
                        }
                        catch
                        {
                            exceptionCaught = true;
                        }
                    }
                }
                // This is checked after the loop, so every readable row is still applied to
                // settings, which the caller receives even with this error status.
                if (exceptionCaught)
                {
                    return CommandStatus.InternalError;
                }
                status = CommandStatus.OK;
            }
            return status;
        }

        /// <summary>
        /// Sends StartRecording with the quoted name once recording is reported supported, and
        /// returns the reply's status; no reply data is read.
        /// </summary>
        public CommandStatus StartRecording(string recordingName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            string command = "StartRecording  \"" + recordingName + "\"";
            string startRecording = SendCommand(command);
            status = ErrorFromResult(startRecording);
            return status;
        }

        /// <summary>
        /// Mirrors StartRecording with the StopRecording verb.
        /// </summary>
        public CommandStatus StopRecording(string recordingName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            string command = "StopRecording \"" + recordingName + "\"";
            string stopRecording = SendCommand(command);
            status = ErrorFromResult(stopRecording);
            return status;
        }

        // Returns InvalidCredential if no longer logged into the appliance
        public CommandStatus SetRecordingSettings(string recordingName, ref RecordingSettings settings)
        {
            // Return Unsupported if the appliance doesn't support recording
            CommandStatus status = capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            // This default is returned only when no parameter was built. Because /TL below is
            // always appended, the command is always sent and the reply status replaces this
            // value.
            status = CommandStatus.Unsupported;
            StringBuilder command = new StringBuilder();
            StringBuilder paramCommand = new StringBuilder();
            command.Append("SetRecording \"" + recordingName + "\" ");
            // settings itself must not be null, but a null EncoderSettings, EncoderName or other
            // string property simply leaves that option out of the command.
            if (settings.EncoderSettings != null)
            {
                if (settings.EncoderSettings.EncoderName != null)
                    paramCommand.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }
            if (settings.FilePath != null)
                paramCommand.Append(" /FilePath:\"" + settings.FilePath + "\"");
            if (settings.FileName != null)
                paramCommand.Append(" /FileName:\"" + settings.FileName + "\"");
            // The split length is always sent, including 0, since an int has no null to test; for
            // example, 600 gives /TL:600.
            paramCommand.Append(" /TL:" + settings.FileSplitLengthTime.ToString());
            if (settings.Username != null)
                paramCommand.Append(" /Username:\"" + settings.Username + "\"");
            if (settings.Password != null)
                paramCommand.Append(" /Password:\"" + settings.Password + "\"");
            string result;
            if (paramCommand.ToString().Length > 0)
            {
                command.Append(paramCommand.ToString());
                result = SendCommand(command.ToString());
                status = ErrorFromResult(result);
            }
                
            return status;
        }

        /// <summary>
        /// Lists audio track names by sending AudioTrack and splitting the reply on CR, LF and
        /// double quotes, with empty pieces removed. A reply of "Main" CRLF "Mic" becomes the two
        /// names Main and Mic.
        /// </summary>
        public CommandStatus GetAudioTrackNames(out string[] audioTrackNames)
        {
            audioTrackNames = null;

            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);

            if (status != CommandStatus.OK)
            {
                return status;
            }
            string audioTrackName = SendCommand("AudioTrack");
            status = ErrorFromResult(audioTrackName);
            if (status == CommandStatus.UnknownError)
            {
                audioTrackNames = audioTrackName.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);               
                // GetAudioTrack locates a name here with Array.BinarySearch, which needs sorted
                // input; the sort uses the default string comparer.
                Array.Sort(audioTrackNames);
                status = CommandStatus.OK;
            }
            return status;
        }

        // Returns InvalidCredential if no longer logged into the appliance
        public CommandStatus GetAudioTrack(string audioTrackName, out AudioTrack audioTrack)
        {
            audioTrack = null;
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            else
            {
                status = CommandStatus.NotFound;

                string[] audioTrackNames;
                if (GetAudioTrackNames(out audioTrackNames) == CommandStatus.OK)
                {
                    // The match ignores case under the current culture, so asking for main finds
                    // Main. The AudioTrack is still built with the caller's spelling, not the
                    // listed one.
                    CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                    if (Array.BinarySearch(audioTrackNames, audioTrackName, comparer) >= 0)
                    {
                        audioTrack = new AudioTrack(this, audioTrackName);
                        status = CommandStatus.OK;
                    }
                }
            }
            return status;
        }

        // Returns InvalidCredential if no longer logged into the appliance
        // Returns InternalError if command returned something, but parsing failed
        public CommandStatus GetAudioTrackSettings(string audioTrackName, out AudioTrackSettings settings)
        {
            settings = null;
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            settings = new AudioTrackSettings();
            string command = "AudioTrack \"" + audioTrackName + "\"";
            string audioTrackSettings = SendCommand(command);
            status = ErrorFromResult(audioTrackSettings);
            if (status == CommandStatus.UnknownError)
            {
                string[,] fields = GetFields(audioTrackSettings);

                settings.AudioTrackName = audioTrackName;

                // Uses the same two-column row count and the same skipping of status-name values
                // as GetRecordingSettings.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                    if (fields[i, 1] != CommandStatus.Unsupported.ToString()
                        && fields[i, 1] != CommandStatus.NotSupported.ToString()
                        && fields[i, 1] != CommandStatus.InvalidParameters.ToString()) // later versions of network API returns InvalidParameters for Unsupported and NotSupported
                    {
                        switch (fields[i, 0])
                        {
                            case "Source":
                                settings.SourceName = fields[i, 1];
                                break;
                            case "Volume":
                                settings.Volume = Convert.ToInt32(fields[i, 1]);
                                break;
                            case "Mute":
                                // Muted is true only when the value equals the Muted constant,
                                // ignoring case; any other text, including the Unmuted constant,
                                // gives false.
                                settings.Muted = fields[i, 1].Equals(Muted, StringComparison.InvariantCultureIgnoreCase);
                                break;
                            case "Status":
                                // Active is true only for the word Active, in any case.
                                settings.Active = fields[i, 1].Equals("Active", StringComparison.InvariantCultureIgnoreCase);
                                break;
                        }
                    }
                }
                status = CommandStatus.OK;
            }
            return status;
        }

        // Returns InvalidCredential if no longer logged into the appliance
        public CommandStatus SetAudioTrackSettings(string audioTrackName, ref AudioTrackSettings settings)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            // This is returned only if no options were built. Since /V and /Mute are appended
            // unconditionally, the command is always sent and this value is replaced.
            status = CommandStatus.Unsupported;
            StringBuilder command = new StringBuilder();
            StringBuilder paramCommand = new StringBuilder();
            command.Append("SetAudioTrack \"" + audioTrackName + "\" ");
            if (!string.IsNullOrWhiteSpace(settings.SourceName))
                paramCommand.Append(" /S:\"" + settings.SourceName + "\"");
            paramCommand.Append(" /V:" + settings.Volume.ToString());
            paramCommand.Append(" /Mute:" + (settings.Muted ? Muted : Unmuted));
            string result;
            if (paramCommand.ToString().Length > 0)
            {
                command.Append(paramCommand.ToString());
                result = SendCommand(command.ToString());
                status = ErrorFromResult(result);
            }

            return status;
        }

        /// <summary>
        /// After the background-audio capability check, sends the quoted track name with /A and
        /// returns the reply status.
        /// </summary>
        public CommandStatus SetBackgroundAudio(string audioTrackName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.BackgroundAudio);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            string command = "SetBackgroundAudio  /A:\"" + audioTrackName + "\"";
            string setAudio = SendCommand(command);
            status = ErrorFromResult(setAudio);
            return status;
        }

        #endregion

        #region Get

        /// <summary>
        /// Lists layout names by sending Layout, with no capability check. A recognised error reply
        /// returns that status with layouts null; any other reply is split on CR, LF and quotes
        /// into the array.
        /// </summary>
        public CommandStatus GetLayouts(out string[] layouts)
        {
            string layoutNames = SendCommand("Layout");

            CommandStatus status = ErrorFromResult(layoutNames);

            if (status != CommandStatus.UnknownError)
            {
                layouts = null;
                return status;
            }

            layouts = layoutNames.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

            return CommandStatus.OK;
        }

        // Returns InvalidCredential if no longer logged into the appliance
        public CommandStatus GetLayout(string layoutName, out Layout layout)
        {
            layout = null;

            string[] layouts;

            if (GetLayouts(out layouts) == CommandStatus.OK)
            {
                if (Array.Exists(layouts, element => String.Compare(element, layoutName, true) == 0))
                {
                    layout = new Layout(this, layoutName);

                    return CommandStatus.OK;
                }
            }

            return CommandStatus.NotFound;
        }

        /// <summary>
        /// Fetches a layout and its windows in one Layout request with /W, and falls back to
        /// GetLayoutAndWindowsLegacy when the reply is InvalidParameters. layout and windowsList
        /// are assigned before sending, so even a NotFound return gives the caller a Layout object
        /// and an empty list.
        /// </summary>
        public CommandStatus GetLayoutAndWindows(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            layout = new Layout(this, layoutName);
            windowsList = new List<StreamingWindow>();

            string textReturned = SendCommand("Layout \"" + layoutName + "\" /W");

            if (ErrorFromResult(textReturned) == CommandStatus.NotFound)
                return CommandStatus.NotFound;

            if (ErrorFromResult(textReturned) == CommandStatus.InvalidParameters)
                return GetLayoutAndWindowsLegacy(layoutName, out layout, out windowsList);

            // The reply is cut into sections headed Window 0, Window 1 and so on, each header
            // followed by CRLF. Scanning stops at the first missing index, so a gap in the
            // numbering ends parsing. A reply with no Window 0 header returns OK with an empty
            // list.
            int windowIndex = 0;
            string searchString = "Window " + windowIndex + "\r\n";

            while (textReturned.Contains(searchString))
            {
                // begin is the first character after this window's header. The search string is
                // then moved on to the next header to find where this section ends.
                int begin = textReturned.IndexOf(searchString) + searchString.Length;

                searchString = "Window " + (windowIndex + 1) + "\r\n";

                string windowString;

                // For a reply of Window 0, CRLF, text A, Window 1, CRLF, text B, section 0 is text
                // A up to the next header. Section 1 has no Window 2 header after it, so it is
                // text B to the end of the reply.
                if (textReturned.Contains(searchString))
                {
                    int end = textReturned.IndexOf(searchString);

                    windowString = textReturned.Substring(begin, end - begin);
                }
                else
                {
                    windowString = textReturned.Substring(begin);
                }

                StreamingWindow window;
                // The window's index is its header number. A parse failure returns at once, with
                // the windows parsed so far already in windowsList.
                CommandStatus status = StreamingWindow.FromResult(windowIndex, windowString, out window);

                if (status != CommandStatus.OK)
                {
                    return status;
                }

                windowsList.Add(window);

                windowIndex++;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// When IsReady, reads the CurrentLayout field of the Status reply and returns OK with
        /// whatever GetField yields, without passing the reply through ErrorFromResult. Otherwise
        /// nothing is sent, layoutName stays empty, and InvalidCredential is returned.
        /// </summary>
        public CommandStatus GetCurrentLayout(out string layoutName)
        {
            layoutName = string.Empty;

            if (IsReady)
            {
                string status = SendCommand("Status");

                layoutName = GetField(status, "CurrentLayout");

                return CommandStatus.OK;
            }

            return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// IsReady is checked before the capability, so a client that is not ready gets
        /// InvalidCredential even on an appliance without audio support. The track name is the
        /// AudioTrack field of the Status reply.
        /// </summary>
        public CommandStatus GetBackgroundAudioTrack(out string audioTrackName)
        {
            audioTrackName = string.Empty;

            if (IsReady)
            {
                CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
                if (status != CommandStatus.OK)
                {
                    return status;
                }
                string applianceStatus = SendCommand("Status");

                audioTrackName = GetField(applianceStatus, "AudioTrack");

                return CommandStatus.OK;
            }

            return CommandStatus.InvalidCredential;
        }

        #endregion
        
        #region Layouts

        /// <summary>
        /// CreateLayout, DeleteLayout and ApplyLayout each send one command with the quoted layout
        /// name, without a capability check, and return the reply's status.
        /// </summary>
        public CommandStatus CreateLayout(string layoutName)
        {
            return ErrorFromResult(SendCommand("CreateLayout \"" + layoutName + "\""));
        }

        public CommandStatus DeleteLayout(string layoutName)
        {
            return ErrorFromResult(SendCommand("DeleteLayout \"" + layoutName + "\""));
        }

        public CommandStatus ApplyLayout(string layoutName)
        {
            return ErrorFromResult(SendCommand("ApplyLayout \"" + layoutName + "\""));
        }

        /// <summary>
        /// Assigns an audio track to a layout with /A, after checking audio support.
        /// </summary>
        public CommandStatus SetLayoutAudioTrack(string layoutName, string audioTrackName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            return ErrorFromResult(SendCommand("SetLayout \"" + layoutName + "\" /A:\"" + audioTrackName + "\""));
        }

        #endregion

        #region Boards

        /// <summary>
        /// Configures an IP device, addressed by its quoted serial number, with optional name and
        /// time servers and either DHCP or static IPv4 and IPv6 settings.
        /// </summary>
        public CommandStatus SetIPXBoards(IPXInfo ipinfo)
        {
            StringBuilder command = new StringBuilder();

            // The format string is built from only the options that are present, while both values
            // are always passed, so an omitted placeholder just leaves its argument unused.
            // NameServer ns1 with a blank TimeServer yields /NameServer:"ns1" alone.
            command.Append("SetIPDevice \"" + ipinfo.SerialNumber + "\"" + 
                string.Format(
                ((!string.IsNullOrWhiteSpace(ipinfo.NameServer) ? " /NameServer:\"{0}\"" : string.Empty) + 
                (!string.IsNullOrWhiteSpace(ipinfo.TimeServer) ? " /TimeServer:\"{1}\"": string.Empty)),
                ipinfo.NameServer, 
                ipinfo.TimeServer));

            if (ipinfo.UseDHCP)
            {
                command.Append((" /DHCP"));
            }
            else
            {
                // Static addressing always sends the IPv4 address, mask and gateway and the IPv6
                // address and prefix length, all unquoted; for example, prefix 64 appears as
                // /IPv6Prefix:64. /IPv6Gateway is added only when it is not blank.
                command.Append(String.Format(" /IPv4:{0} /IPv4Mask:{1} /IPv4Gateway:{2} /Ipv6:{3} /IPv6Prefix:{4}" +
                    (!string.IsNullOrWhiteSpace(ipinfo.IPv6Gateway) ? " /IPv6Gateway:{5}" : string.Empty),
                    ipinfo.IPv4IPAddress,
                    ipinfo.IPv4SubnetMask,
                    ipinfo.IPv4Gateway,
                    ipinfo.IPv6IPAddress,
                    ipinfo.IPv6PrefixLength,
                    ipinfo.IPv6Gateway));
            }

            CommandStatus status = ErrorFromResult(SendCommand(command.ToString()));

            // An IPPossiblyChanged reply means the current address may no longer reach the
            // appliance, so the client disconnects. The status is still returned for the caller to
            // act on.
            if (status == CommandStatus.IPPossiblyChanged)
                Disconnect();

            return status;
        }

        /// <summary>
        /// Reads every board from ipxdevice /all. The reply has one block per board, each starting
        /// with HostBoardS/N:. Splitting on that marker leaves one piece per board, beginning with
        /// its serial number.
        /// </summary>
        public CommandStatus GetIPXBoards(out IPXInfo[] ipinfo)
        {
            ipinfo = null;
            string textReturned = SendCommand("ipxdevice /all");

            CommandStatus status = ErrorFromResult(textReturned);

            string searchString = "HostBoardS/N:";

            // NotFound is the only failure that yields an empty array; other early returns leave
            // ipinfo null.
            if (status == CommandStatus.NotFound)
            {
                ipinfo = new IPXInfo[0];
                return CommandStatus.NotFound;
            }
            // A reply that does not start with the marker is not parsed, and the method returns
            // the ErrorFromResult status. That status can be UnknownError when the text matched no
            // known error.
            if (!textReturned.StartsWith(searchString))
                return status;

            string[] boards = textReturned.Split(new string[] { searchString }, StringSplitOptions.RemoveEmptyEntries);
            var ipinfoList = new List<IPXInfo>();

            foreach (string board in boards)
            {
                var current = new IPXInfo();
                string[,] fields = GetFields(board);
                // The first row of each piece holds the serial number that followed the split
                // marker. Only its first column is used, and key matching starts at row 1.
                current.SerialNumber = fields[0, 0];
                for (int i = 1; i < fields.Length / 2; i++)
                {
                    switch (fields[i, 0])
                    {
                        case "MacAddress":
                            current.MacAddress = fields[i, 1];
                            break;
                        case "DHCP":
                            // DHCP is on only for the exact uppercase text ON.
                            current.UseDHCP = fields[i, 1].Equals("ON");
                            break;
                        case "IPv4":
                            current.IPv4IPAddress = fields[i, 1];
                            break;
                        case "IPv4SubnetMask":
                            current.IPv4SubnetMask = fields[i, 1];
                            break;
                        case "IPv4Gateway":
                            current.IPv4Gateway = fields[i, 1];
                            break;
                        case "IPv6":
                            current.IPv6IPAddress = fields[i, 1];
                            break;
                        case "IPv6PrefixLength":
                            current.IPv6PrefixLength = fields[i, 1];
                            break;
                        case "IPv6Gateway":
                            current.IPv6Gateway = fields[i, 1];
                            break;
                        case "Firmware":
                            current.FirmwareRevision = fields[i, 1];
                            break;
                        case "ProductName":
                            current.ProductName = fields[i, 1];
                            break;
                        case "Board Temperature":
                            current.Temperature = fields[i, 1];
                            break;
                        case "NameServer":
                            current.NameServer = fields[i, 1];
                            break;
                        case "TimeServer":
                            // Replace removes every comma in the value, wherever it appears.
                            current.TimeServer = fields[i, 1].Replace(",", ""); // >= v3.4-0.0.10 trailing , always added, if not specified
                            break;
                    }
                }
                ipinfoList.Add(current);
            }
            ipinfo = ipinfoList.ToArray();
            return CommandStatus.OK;
        }

        #endregion

        #region Start/Stop

        /// <summary>
        /// The Start overloads fill the missing options with false, and all of them end in the
        /// five-argument form.
        /// </summary>
        public CommandStatus Start()
        {
            return Start(false, false);
        }

        public CommandStatus Start(bool withoutBackground)
        {
            return Start(withoutBackground, false);
        }

        /// <summary>
        /// Scheduler support is read from a dedicated capabilities property rather than through
        /// IsSupported.
        /// </summary>
        public CommandStatus StartScheduler()
        {
            CommandStatus status = capabilities.IsSupported_Base_Scheduler;
            if (status != CommandStatus.OK)
                return status;

            return ErrorFromResult(SendCommand("StartScheduler"));
        }

        public CommandStatus StopScheduler()
        {
            CommandStatus status = capabilities.IsSupported_Base_Scheduler;
            if (status != CommandStatus.OK)
                return status;

            return ErrorFromResult(SendCommand("StopScheduler"));
        }

        /// <summary>
        /// Builds SetAutoStart On or Off; with Off, every other flag is ignored. With On, ShowIP is
        /// always stated, and the launch options go inside one quoted /Arg value, each kept only if
        /// the capabilities report it supported.
        /// </summary>
        public CommandStatus SetAutoStart(bool turnedOn, bool showIP, bool noBackground, bool noWindowsFrame, bool noLayout)
        {
            CommandStatus status = capabilities.IsSupported(Capability.AutoStart);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            StringBuilder command = new StringBuilder("SetAutoStart");
            if (turnedOn)
            {
                command.Append(" On");
                command.Append(showIP ? " /ShowIP:On" : " /ShowIP:Off");

                // The /Arg wrapper is written whenever any flag is set, even if none survives the
                // capability checks. For example, noWindowsFrame alone gives /Arg:"" because
                // NoWindowsFrame is written only after NoBackground.
                if (noBackground || noWindowsFrame || noLayout)
                {
                    command.Append(" /Arg:\"");
                    if (noBackground && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
                    {
                        command.Append("NoBackground");

                        if (noWindowsFrame && capabilities.IsSupported(Capability.Start_NoWindowsFrame) == CommandStatus.OK)
                            command.Append(" NoWindowsFrame");
                    }

                    if (noLayout && capabilities.IsSupported(Capability.Start_NoLayout) == CommandStatus.OK)
                    {
                        // The separating space is added only when NoBackground was written. All
                        // three flags, when supported, give /Arg:"NoBackground NoWindowsFrame
                        // NoLayout", while noLayout alone gives /Arg:"NoLayout".
                        if (noBackground && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
                            command.Append(" ");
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

        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop)
        {
            return Start(withoutBackground, windowsAlwaysOnTop, false);
        }

        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame)
        {
            return Start(withoutBackground, windowsAlwaysOnTop, noWindowsFrame, false);
        }

        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame, bool staticCapture)
        {
            return Start(withoutBackground, windowsAlwaysOnTop, noWindowsFrame, staticCapture, false);
        }

        /// <summary>
        /// Options are appended as bare words, each only when requested and supported.
        /// WindowsAlwaysOnTop, NoWindowsFrame and StaticCapture are written only inside the
        /// NoBackground branch; NoLayout is not. With all options supported, Start(true, false,
        /// true, false, true) sends Start NoBackground NoWindowsFrame NoLayout, while
        /// withoutBackground false drops the three dependent options.
        /// </summary>
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame, bool staticCapture, bool noLayout)
        {
            StringBuilder command = new StringBuilder("Start");

            if (withoutBackground && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
            {
                command.Append(" NoBackground");

                if (windowsAlwaysOnTop && capabilities.IsSupported(Capability.Start_WindowsAlwaysOnTop) == CommandStatus.OK)
                    command.Append(" WindowsAlwaysOnTop");

                if (noWindowsFrame && capabilities.IsSupported(Capability.Start_NoWindowsFrame) == CommandStatus.OK)
                    command.Append(" NoWindowsFrame");

                if (staticCapture && capabilities.IsSupported(Capability.Start_StaticCapture) == CommandStatus.OK)
                    command.Append(" StaticCapture");
            }

            if (noLayout && capabilities.IsSupported(Capability.Start_NoLayout) == CommandStatus.OK)
                command.Append(" NoLayout");

            return ErrorFromResult(SendCommand(command.ToString()));
        }

        /// <summary>
        /// Disconnect runs after SendCommand returns and before the reply is parsed, so the
        /// returned status still reflects the appliance's answer even though the client is already
        /// disconnected.
        /// </summary>
        public CommandStatus Stop(bool disconnect = true)
        {
            string textReturned = SendCommand("Stop");

            if (disconnect)
                Disconnect();  // blindly invalidate the client side credential without regard to whether the appliance speaks of this for it was/wasn't stop.

            return ErrorFromResult(textReturned);
        }

        #endregion

        /// <summary>
        /// Sets the cancel flag only while not connected; once IsConnected is true, the call does
        /// nothing.
        /// </summary>
        public void CancelConnectionAttempt()
        {
            if (!IsConnected)
            {
                connectionAttemptCanceled = true;
            }
        }

        /// <summary>
        /// Reads APILevel from the Status reply. An empty field leaves level at 1, and a
        /// non-numeric value makes Convert.ToInt32 throw out of this method. A client that is not
        /// ready gets InvalidCredential with level 1.
        /// </summary>
        public CommandStatus GetAPILevel(out int level)
        {
            level = 1; // initialize to lowest support level
            if (IsReady) // appliance up and client logged in
            {
                string applianceStatus = SendCommand("Status");

                string s = GetField(applianceStatus, "APILevel");

                if (s != string.Empty) // new API?
                {
                    level = Convert.ToInt32(s);
                }

                return CommandStatus.OK;
            }
            return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// Lists IP devices by name, split like the other name lists. A recognised error reply
        /// returns that status with devices null.
        /// </summary>
        public CommandStatus GetIPXDevices(out string[] devices)
        {
            devices = null;

            string textReturned = SendCommand("IPXDevice");

            CommandStatus status = ErrorFromResult(textReturned);

            if (status != CommandStatus.UnknownError)
            {
                return status;
            }

            devices = textReturned.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
            return CommandStatus.OK;
        }

        /// <summary>
        /// The reply is not passed through ErrorFromResult, so any text that comes back is split
        /// into faceNames and OK is returned.
        /// </summary>
        public CommandStatus GetFaceNames(out string[] faceNames)
        {
            string textReturned = SendCommand("GetFaceNames");
            
            faceNames = textReturned.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

            return CommandStatus.OK;
        }

        /// <summary>
        /// A NoImages reply, in any case, leaves images null while still returning OK, so callers
        /// must treat null as no images. Any other reply is split into names without an error
        /// check.
        /// </summary>
        public CommandStatus GetApplianceImages(out string[] images)
        {
            images = null;

            string textReturned = SendCommand("Image");

            if (!textReturned.Equals("NoImages", StringComparison.CurrentCultureIgnoreCase))
            {
                images = textReturned.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Once image-path support is confirmed, returns the whole Image /p reply, unsplit, as the
        /// path, provided it carries no recognised error.
        /// </summary>
        public CommandStatus GetApplianceImagePath(out string path)
        {
            path = string.Empty;

            CommandStatus status = capabilities.IsSupported(Capability.Source_Image_Path);

            if (status != CommandStatus.OK)
            {
                return status;
            }

            string pathReturned = SendCommand("Image /p");

            if (ErrorFromResult(pathReturned) != CommandStatus.UnknownError)
            {
                return ErrorFromResult(pathReturned);
            }

            path = pathReturned;

            return CommandStatus.OK;
        }

        /// <summary>
        /// Simulate mouse click on the appliance
        /// </summary>
        /// <param name="position">position of the click.  note for appliance operating in chained
        /// mode position in pixels should be/must be computed relative to the respective headend and
        /// layout resolution be fractional and be relative to the union of all displays connected to the
        /// headend being clicked</param>
        public CommandStatus Mouse(Point position, bool isLeftDown, bool isRightDown, int wheelTicks)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Mouse);

            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Sends X, then Y, then the left and right button states as Down or Up, then the wheel
            // count. Position (100, 50) with the left button held, the right released and wheel -1
            // gives Mouse 100 50 Down Up -1.
            return ErrorFromResult(SendCommand("Mouse " + position.X.ToString() + " " + position.Y.ToString() + " " +
                (isLeftDown ? "Down " : "Up ") + (isRightDown ? "Down " : "Up ") + wheelTicks.ToString()));
        }

        /// <summary>
        /// retrieves the content of a given remote windows filesystem directory.
        /// </summary>
        /// <param name="path"> path to the directory</param>
        /// <param name="items">items in the directory</param>
        public CommandStatus Dir(string path, out string[] items)
        {
            items = null;
            string textReturned = string.Empty;

            CommandStatus status = capabilities.IsSupported(Capability.Dir);

            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Only an exactly empty path sends a bare Dir; a null path takes the else branch and
            // sends Dir followed by empty quotes.
            if (path == string.Empty)
            {
                textReturned = SendCommand("Dir");
            }
            else
            {
                textReturned = SendCommand("Dir \"" + path + "\"");
            }

            // Only NotStarted is recognised as an error here; any other reply is split into
            // entries.
            if (textReturned.Equals("NotStarted", StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotStarted;
            }

            // Splits the response into separate strings containing filesnames and path
            items = textReturned.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

            return CommandStatus.OK;
        }

        /// <summary>
        /// returns a dictionary of installed Windows apps with a friendly name and the executable name
        /// </summary>
        /// <param name="apps"> A dics of the returned res</param>
        public CommandStatus GetInstalledApps(out Dictionary<string, string> apps)
        {
            apps = null;

            CommandStatus status = capabilities.IsSupported(Capability.GetInstalledApps);

            if (status != CommandStatus.OK)
            {
                return status;
            }

            string textReturned = SendCommand("GetInstalledApps");

            if (textReturned.Equals("NotStarted", StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotStarted;
            }

            // Entries are split on CR, LF and quotes, one app per piece.
            string[] appsInDic = textReturned.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

            apps = new Dictionary<string, string>();

            // Each entry is split at its first colon, so App:C:\Tools\app.exe gives key App and
            // value C:\Tools\app.exe. An entry with no colon makes Substring throw, and a repeated
            // key makes Dictionary.Add throw; neither is caught here.
            for (int i = 0; i < appsInDic.Length; i++)
            {
                string strKey = appsInDic[i].Substring(0, appsInDic[i].IndexOf(':'));
                string strValues = appsInDic[i].Substring(appsInDic[i].IndexOf(':') + 1);

                apps.Add(strKey, strValues); // DirName, Exe to run
            }



            return CommandStatus.OK;
        }

        public CommandStatus Keyboard(int scancode, KeyState keyState)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Keyboard);

            if (status != CommandStatus.OK)
            {
                return status;
            }

            // The scancode is written as hex with at least three uppercase digits, so 30 becomes
            // 0x01E and 464 becomes 0x1D0. keyState is sent as its enum member name.
            return ErrorFromResult(SendCommand("Keyboard 0x" + scancode.ToString("X3") + " " + keyState.ToString()));
        }

        public CommandStatus Keyboard(int scancode, KeyState keyState, int windowIndex)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Keyboard);

            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Works like the two-argument form, with the target window index appended in decimal.
            return ErrorFromResult(SendCommand("Keyboard 0x" + scancode.ToString("X3") + " " + keyState.ToString() + " " +    windowIndex.ToString()));
        }
        /// <summary>
        /// Reads a stored value for a client and value name, both sent in quotes, without a
        /// capability check.
        /// </summary>
        public CommandStatus GetControllerClientData(string clientName, string valueName, out string value)
        {

            value = string.Empty;

            // cmd parameters
            string cmd = "GetControllerClientData \"" + clientName + "\" \"" + valueName + "\"";

            string response = SendCommand(cmd);

            // A reply of at least two characters that starts and ends with a double quote is taken
            // as the value. Only that outer pair is removed, so a reply of two quotes gives an
            // empty string with OK. Any other reply goes through ErrorFromResult.
            if (response.Length > 1 && response.StartsWith("\"") && response.EndsWith("\"")) // assume we are done

            {
                // strip off the quotes
                value = response.Remove(response.Length - 1, 1).Remove(0, 1);
                return CommandStatus.OK;
            }

            return ErrorFromResult(response);

        }

        public CommandStatus SetControllerClientData(string  clientName, string valueName, string value)
        {
            // A null value is sent as empty quotes, and each embedded double quote is doubled so
            // the value stays one quoted argument: a"b is sent as "a""b".
            string cmd = "SetControllerClientData \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

            return ErrorFromResult(SendCommand(cmd));
        }

        public CommandStatus DeleteControllerClientData(string clientName, string valueName)
        {
            // This starting value is always replaced by the reply's status.
            CommandStatus status = CommandStatus.UnknownError;
            string command = "DeleteControllerClientData  \"" + clientName + "\" \"" + valueName + "\"";
            string deleteRecording = SendCommand(command);
            status = ErrorFromResult(deleteRecording);
            return status;
        }

        /// <summary>
        /// Deletes a scheduler entry by its index, sent in decimal, after the scheduler capability
        /// check.
        /// </summary>
        public CommandStatus DeleteScheduleItem(int itemIndex)
        {
            CommandStatus status = capabilities.IsSupported_Base_Scheduler;

            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "DeleteScheduleItem " + itemIndex.ToString();

            return ErrorFromResult(SendCommand(command));
        }
    }
}
