/*
 * Adds the public control operations to the Appliance class: recording, audio tracks, background
 * audio, layouts and their windows, IP board network settings, start/stop and autostart, the
 * scheduler, mouse and keyboard input, directory and app listing, and controller client data. Most
 * methods first ask the capabilities object whether the feature is supported and return that
 * status unchanged when it is not. They then build a text command with names wrapped in double
 * quotes, send it through SendCommand, and map the reply through ErrorFromResult. When that
 * mapping gives UnknownError, query methods read the reply as data instead: name lists are split
 * on line breaks and quotes, and property replies are broken into name/value rows by GetFields and
 * matched by name. Several reads use the Status reply through GetField and require IsReady first,
 * and SetIPXBoards and Stop can close the connection through Disconnect.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO.Ports;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace NetworkAPI
{
    public partial class Appliance
    {
        #region Recording

        /// <summary>
        /// Fills a RecordingSettings from the reply to Recording "name". The out value is null only
        /// when the capability check fails. Otherwise a new object is returned even when the reply
        /// is an error status. After a field parse failure it still holds every field that did
        /// parse, while the method returns InternalError.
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
            // The name is sent inside double quotes, as in Recording "Rec 1".
            string command = ("Recording " + ("\"" + recordingName + "\""));
            string replyleString = SendCommand(command);

            status = ErrorFromResult(replyleString);
            // UnknownError is the one case in which the reply is read as a property list. Any
            // other status, including OK, is returned as it stands without parsing.
            if (status == CommandStatus.UnknownError)
            {
                string[,] strFields = this.GetFields(replyleString);
                //cache the recording name to the structure
                settings.RecordingName = recordingName;
                bool propertyParseError = false;
                // strFields.Length counts every cell of the two-dimensional array, so with a name
                // cell and a value cell per row, halving it gives the row count: 8 cells give rows
                // 0 to 3.
                for (int i = 0; i < (strFields.Length / 2); i++)
                {
                    // The match is an exact, case-sensitive comparison with the enum member names
                    // as text.
                    if (strFields[i, 1] == CommandStatus.Unsupported.ToString()
                        || strFields[i, 1] == CommandStatus.NotSupported.ToString()
                        || strFields[i, 1] == CommandStatus.InvalidParameters.ToString())
                    {
                        //These values indicate that the feature is not supported rather
                        //than a property value, don't parse them!
                    }
                    else
                        try
                        {
                            // Each field is parsed inside its own try, so a bad value marks the
                            // whole call as failed but does not stop later fields from being read.
                            // Names not listed here fall to default and are ignored.
                            switch (strFields[i, 0])
                            {
                                case "FilePath": settings.FilePath = strFields[i, 1]; break;
                                case "FileName": settings.FileName = strFields[i, 1]; break;
                                // Convert.ToInt32 throws on text that is not a whole number; the
                                // catch below turns that into a parse failure.
                                case "FileSplitLengthTime": settings.FileSplitLengthTime = Convert.ToInt32(strFields[i, 1]); break;
                                case "Username": settings.Username = strFields[i, 1]; break;
                                case "Password": settings.Password = strFields[i, 1]; break;
                                case "RecordingState": settings.State = RecordingSettings.ConvertLabelStringToState(strFields[i, 1]); break;
                                // settings.EncoderSettings is dereferenced here and below without
                                // a null check; an exception from a null value would be caught and
                                // recorded like any other parse failure.
                                case "EncoderName": settings.EncoderSettings.EncoderName = strFields[i, 1]; break;
                                case "Source": settings.EncoderSettings.SourceName = strFields[i, 1]; break;
                                case "Region":
                                    // Region is a comma list. RemoveEmptyEntries drops blank
                                    // items, so "0,,0,640,480" still yields four parts.
                                    string[] regionStrings = strFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    // A lone "Default" sets all four region parts to "Default".
                                    // Otherwise only the first four parts are used, extra parts
                                    // are ignored, and a list shorter than four throws
                                    // IndexOutOfRangeException, which the catch reports as a parse
                                    // failure.
                                    if (regionStrings.Length == 1 && regionStrings[0] == "Default")
                                    {
                                        settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionStrings[0], regionStrings[1], regionStrings[2], regionStrings[3]);
                                    }
                                    break;
                                case "FrameSize":
                                    // FrameSize is read as width then height: "1280,720" gives
                                    // FrameWidth "1280" and FrameHeight "720". A lone "Default"
                                    // sets both to "Default", and a single other value throws and
                                    // is caught.
                                    string[] frameStrings = strFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (frameStrings.Length == 1 && frameStrings[0] == "Default")
                                    {
                                        settings.EncoderSettings.FrameWidth = "Default";
                                        settings.EncoderSettings.FrameHeight = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.FrameWidth = frameStrings[0];
                                        settings.EncoderSettings.FrameHeight = frameStrings[1];
                                    }
                                    break;
                                case "RateControlMode": settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(strFields[i, 1]); break;
                                case "TargetBitRate": settings.EncoderSettings.TargetBitRate = strFields[i, 1]; break;
                                case "MaxBitRate": settings.EncoderSettings.MaxBitRate = strFields[i, 1]; break;
                                case "Quantization":
                                    // Same two-part rule as FrameSize: the first part becomes
                                    // QpMin, the second QpMax.
                                    string[] qStrings = strFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (qStrings.Length == 1 && qStrings[0] == "Default")
                                    {
                                        settings.EncoderSettings.QpMin = "Default";
                                        settings.EncoderSettings.QpMax = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.QpMin = qStrings[0];
                                        settings.EncoderSettings.QpMax = qStrings[1];
                                    }
                                    break;
                                case "Profile": settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(strFields[i, 1]); break;
                                case "GOP":
                                    // Same two-part rule: the first part becomes IPeriod, the
                                    // second PPeriod.
                                    string[] gopStrings = strFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (gopStrings.Length == 1 && gopStrings[0] == "Default")
                                    {
                                        settings.EncoderSettings.IPeriod = "Default";
                                        settings.EncoderSettings.PPeriod = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.IPeriod = gopStrings[0];
                                        settings.EncoderSettings.PPeriod = gopStrings[1];
                                    }
                                    break;
                                case "BitDepth": settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(strFields[i, 1]); break;
                                case "Chroma": settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(strFields[i, 1]); break;
                                case "FrameRate": settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(strFields[i, 1]); break;
                                // True only for the exact, case-sensitive text "On"; "on" or any
                                // other value gives false.
                                case "ShowCursor": settings.EncoderSettings.ShowCursor = strFields[i, 1].Equals("On"); break;
                                case "EncoderState": settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(strFields[i, 1]); break;
                                case "EncodingMode": settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(strFields[i, 1]); break;
                                default: break;
                            }
                        }
                        catch
                        {
                            // The flag only records that some field failed. Which field failed,
                            // and how many, is not kept.
                            propertyParseError = true;
                        }
                }

                // InternalError is returned even though the out parameter has already been
                // assigned, so callers receive a partly filled object with this status.
                if (propertyParseError) return CommandStatus.InternalError;
                status = CommandStatus.OK;
            }
            return status;
        }
        /// <summary>
        /// Sends StartRecording with the quoted name and returns the mapped reply. The literal puts
        /// two spaces between the verb and the name.
        /// </summary>
        public CommandStatus StartRecording(string recordingName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = ("StartRecording " + (" \"" + recordingName + "\""));
            string replyleString = SendCommand(command);

            status = ErrorFromResult(replyleString);
            return status;
        }
        /// <summary>
        /// Counterpart of StartRecording: sends StopRecording "name" after the same Recording
        /// capability check.
        /// </summary>
        public CommandStatus StopRecording(string recordingName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = ("StopRecording " + ("\"" + recordingName + "\""));
            string replyleString = SendCommand(command);

            status = ErrorFromResult(replyleString);
            return status;
        }
        /// <summary>
        /// Builds SetRecording "name" followed by one switch for each non-null field. settings must
        /// not be null, because its members are read directly. The settings object itself is not
        /// changed by this method.
        /// </summary>
        public CommandStatus SetRecordingSettings(string recordingName, ref RecordingSettings settings)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            status = CommandStatus.Unsupported;
            // Despite its name, this builder holds the outgoing command, not a reply.
            StringBuilder replyleString = new StringBuilder();
            StringBuilder propertiesString = new StringBuilder();
            replyleString.Append("SetRecording "
                + ("\"" + recordingName + "\" "));
            // The /E switch is written only when both EncoderSettings and its EncoderName exist.
            // No other encoder property is sent by this method.
            if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null)
            {
                propertiesString.Append(" /E:" + ("\"" + settings.EncoderSettings.EncoderName + "\""));
            }
            if (settings.FilePath != null)
            {
                propertiesString.Append(" /FilePath:" + ("\"" + settings.FilePath + "\""));
            }
            if (settings.FileName != null)
            {
                propertiesString.Append(" /FileName:" + ("\"" + settings.FileName + "\""));
            }
            // /TL is appended unconditionally, so the properties string is never empty at the
            // check below and the command is always sent, replacing the initial Unsupported.
            // Example: FilePath D:\rec and FileSplitLengthTime 0 give SetRecording "Rec 1"
            // /FilePath:"D:\rec" /TL:0.
            propertiesString.Append(" /TL:" + settings.FileSplitLengthTime.ToString());
            if (settings.Username != null)
            {
                propertiesString.Append(" /Username:" + ("\"" + settings.Username + "\""));
            }
            if (settings.Password != null)
            {
                propertiesString.Append(" /Password:" + ("\"" + settings.Password + "\""));
            }
            if (propertiesString.ToString().Length > 0)
            {
                replyleString.Append(propertiesString.ToString());
                string reply = SendCommand(replyleString.ToString());
                status = ErrorFromResult(reply);
            }
            return status;
        }
        #endregion

        #region AudioTrack
        /// <summary>
        /// Lists audio track names in sorted order. The reply is split on CR, LF and double quote
        /// with empty pieces removed, so a reply of "Track A" and "Track B" on two lines gives
        /// Track A and Track B, with spaces inside names kept.
        /// </summary>
        public CommandStatus GetAudioTrackNames(out string[] audioTrackNames)
        {
            audioTrackNames = null;
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string replyleString = SendCommand("AudioTrack");
            status = ErrorFromResult(replyleString);
            if (status == CommandStatus.UnknownError)
            {
                audioTrackNames = replyleString.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
                // The array is sorted because GetAudioTrack binary-searches it.
                Array.Sort(audioTrackNames);
                status = CommandStatus.OK;
            }
            return status;
        }
        /// <summary>
        /// Returns an AudioTrack handle only when the name is among the listed tracks. Once the
        /// capability check passes, any failure of the listing is reported as NotFound rather than
        /// as the listing's own status.
        /// </summary>
        public CommandStatus GetAudioTrack(string audioTrackName, out AudioTrack audioTrack)
        {
            audioTrack = null;
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            status = CommandStatus.NotFound;
            string[] audioTrackNames;
            if (GetAudioTrackNames(out audioTrackNames) == CommandStatus.OK)
            {
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // BinarySearch gives a non-negative index only when a match is found, using
                // case-insensitive comparison in the current culture. The new AudioTrack is bound
                // to this appliance and keeps the caller's spelling of the name.
                if (Array.BinarySearch(audioTrackNames, audioTrackName, comparer) >= 0)
                {
                    audioTrack = new AudioTrack(this, audioTrackName);
                    status = CommandStatus.OK;
                }
            }

            return status;
        }
        /// <summary>
        /// Reads Source, Volume, Mute and Status from the reply to AudioTrack "name". Values equal
        /// to the unsupported-status words are skipped. There is no try/catch here, so a
        /// non-numeric Volume lets FormatException escape to the caller.
        /// </summary>
        public CommandStatus GetAudioTrackSettings(string audioTrackName, out AudioTrackSettings settings)
        {
            settings = null;
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            settings = new AudioTrackSettings();
            string command = "AudioTrack " + ("\"" + audioTrackName + "\"");
            string replyString = SendCommand(command);

            status = ErrorFromResult(replyString);
            if (status == CommandStatus.UnknownError)
            {
                string[,] strFields = this.GetFields(replyString);
                settings.AudioTrackName = audioTrackName;
                for (int i = 0; i < (strFields.Length / 2); i++)
                {
                    if (strFields[i, 1] != CommandStatus.Unsupported.ToString()
                        && strFields[i, 1] != CommandStatus.NotSupported.ToString()
                        && strFields[i, 1] != CommandStatus.InvalidParameters.ToString())
                    {
                        switch (strFields[i, 0])
                        {
                            case "Source": settings.SourceName = strFields[i, 1]; break;
                            case "Volume": settings.Volume = Convert.ToInt32(strFields[i, 1]); break;
                            // Muted is true when the value equals the Muted member, ignoring case;
                            // Active is true only when Status reads "Active", also ignoring case.
                            case "Mute": settings.Muted = strFields[i, 1].Equals(Muted, StringComparison.InvariantCultureIgnoreCase); break;
                            case "Status": settings.Active = strFields[i, 1].Equals("Active", StringComparison.InvariantCultureIgnoreCase); break;
                            default: break;
                        }//switch
                    }
                }//for
                status = CommandStatus.OK;
            }
            return status;
        }
        /// <summary>
        /// Builds SetAudioTrack "name" with /S only when SourceName has non-whitespace text. /V and
        /// /Mute are always added, so the command is always sent. Example: Volume 50, not muted,
        /// blank source gives SetAudioTrack "Mic"  /V:50 /Mute: followed by the Unmuted value.
        /// </summary>
        public CommandStatus SetAudioTrackSettings(string audioTrackName, ref AudioTrackSettings settings)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            status = CommandStatus.Unsupported;
            StringBuilder replyString = new StringBuilder();
            StringBuilder propertiesString = new StringBuilder();
            replyString.Append("SetAudioTrack "
                + ("\"" + audioTrackName + "\" "));
            if (!String.IsNullOrWhiteSpace(settings.SourceName))
            {
                propertiesString.Append(" /S:" + ("\"" + settings.SourceName + "\""));
            }
            propertiesString.Append(" /V:" + settings.Volume.ToString());
            propertiesString.Append(" /Mute:" + (settings.Muted ? Muted : Unmuted));
            if (propertiesString.ToString().Length > 0)
            {
                replyString.Append(propertiesString.ToString());
                string reply = SendCommand(replyString.ToString());
                status = ErrorFromResult(reply);
            }
            return status;
        }
        #endregion

        #region Background
        /// <summary>
        /// Sends SetBackgroundAudio  /A:"name" after checking the BackgroundAudio capability, and
        /// returns the mapped reply.
        /// </summary>
        public CommandStatus SetBackgroundAudio(string audioTrackName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.BackgroundAudio);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "SetBackgroundAudio " + " /A:" + ("\"" + audioTrackName + "\"");
            string replyleString = SendCommand(command);
            status = ErrorFromResult(replyleString);
            return status;
        }
        #endregion

        #region layout API
        /// <summary>
        /// No capability or IsReady check is made. UnknownError means the reply is the name list,
        /// split as for audio tracks. For any other status the out array is null. The names keep
        /// the appliance's order and are not sorted.
        /// </summary>
        public CommandStatus GetLayouts(out string[] layouts)
        {
            string reply = SendCommand("Layout");
            CommandStatus status = ErrorFromResult(reply);
            if (status != CommandStatus.UnknownError)
            {
                layouts = null;
                return status;
            }
            layouts = reply.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

            return CommandStatus.OK;
        }
        public CommandStatus GetLayout(string layoutName, out Layout layout)
        {
            layout = null;
            string[] layouts;
            if (GetLayouts(out layouts) == CommandStatus.OK)
            {
                // String.Compare with ignoreCase true uses the current culture, so "Main" matches
                // "MAIN". Array.Exists scans linearly, so the unsorted list is fine here.
                if (Array.Exists(layouts, element => String.Compare(element, layoutName, true) == 0))
                {
                    layout = new Layout(this, layoutName);
                    return CommandStatus.OK;
                }
            }
            return CommandStatus.NotFound;
        }
        /// <summary>
        /// layout is assigned before the request is sent, so it is non-null even when NotFound or a
        /// window parse error is returned. On a parse error, windowsList holds the windows read so
        /// far.
        /// </summary>
        public CommandStatus GetLayoutAndWindows(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            layout = new Layout(this, layoutName);

            windowsList = new List<StreamingWindow>();
            string reply = SendCommand("Layout \"" + layoutName + "\"" + " /W");
            if (ErrorFromResult(reply) == CommandStatus.NotFound) return CommandStatus.NotFound;
            // When the /W form is answered with InvalidParameters, the work passes to
            // GetLayoutAndWindowsLegacy, which assigns both out parameters again.
            if (ErrorFromResult(reply) == CommandStatus.InvalidParameters)
            {
                return GetLayoutAndWindowsLegacy(layoutName, out layout, out windowsList);
            }

            // The reply is cut at headers "Window N\r\n" numbered from 0. Each pass finds the
            // current header, switches regString to the next one, and takes the text up to that
            // next header, or to the end, as the window body. Example: "Window 0\r\nA\r\nWindow
            // 1\r\nB" gives bodies "A\r\n" and "B".
            int winIndex = 0;
            string regString = "Window 0" + "\r\n";

            // The loop stops at the first missing index, so headers must run consecutively from 0.
            // A reply without "Window 0\r\n" returns OK with an empty list. The trailing \r\n
            // keeps "Window 1\r\n" from matching inside "Window 10\r\n".
            while (reply.Contains(regString))
            {
                int startIndex = reply.IndexOf(regString) + regString.Length;
                regString = "Window " + (winIndex + 1).ToString() + "\r\n";

                string windowStr;
                if (reply.Contains(regString))
                {
                    int endIndex = reply.IndexOf(regString);
                    windowStr = reply.Substring(startIndex, endIndex - startIndex);
                }
                else
                {
                    windowStr = reply.Substring(startIndex);
                }
                StreamingWindow window;
                // FromResult receives the zero-based window index and its body text. A non-OK
                // result ends the whole call with that status.
                CommandStatus status = StreamingWindow.FromResult(winIndex, windowStr, out window);
                if (status != CommandStatus.OK)
                {
                    return status;
                }
                windowsList.Add(window);
                winIndex++;
            }

            return CommandStatus.OK;

        }
        /// <summary>
        /// Works only when IsReady; otherwise returns InvalidCredential with an empty name. The
        /// Status reply is not passed through ErrorFromResult, so OK is returned with whatever
        /// GetField yields for CurrentLayout.
        /// </summary>
        public CommandStatus GetCurrentLayout(out string layoutName)
        {
            layoutName = string.Empty;
            if (this.IsReady)
            {
                string reply = SendCommand("Status");
                layoutName = GetField(reply, "CurrentLayout");
                return CommandStatus.OK;
            }
            return CommandStatus.InvalidCredential;
        }
        /// <summary>
        /// Reads the AudioTrack field of the Status reply. The Audio_Core check runs only after
        /// IsReady passes, so an appliance that is not ready reports InvalidCredential first.
        /// </summary>
        public CommandStatus GetBackgroundAudioTrack(out string audioTrackName)
        {
            audioTrackName = string.Empty;
            if (this.IsReady)
            {
                CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                string reply = SendCommand("Status");
                audioTrackName = GetField(reply, "AudioTrack");
                return CommandStatus.OK;
            }
            return CommandStatus.InvalidCredential;
        }
        /// <summary>
        /// CreateLayout, DeleteLayout and ApplyLayout each send one quoted-name command with no
        /// capability check and return ErrorFromResult of the reply directly.
        /// </summary>
        public CommandStatus CreateLayout(string layoutName)
        {
            return ErrorFromResult(SendCommand("CreateLayout " + ("\"" + layoutName + "\"")));
        }

        public CommandStatus DeleteLayout(string layoutName)
        {
            return ErrorFromResult(SendCommand("DeleteLayout " + ("\"" + layoutName + "\"")));
        }
        public CommandStatus ApplyLayout(string layoutName)
        {
            return ErrorFromResult(SendCommand("ApplyLayout " + ("\"" + layoutName + "\"")));
        }
        /// <summary>
        /// Example: layout Main and track Mic give SetLayout "Main" /A:"Mic".
        /// </summary>
        public CommandStatus SetLayoutAudioTrack(string layoutName, string audioTrackName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Audio_Core);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            return ErrorFromResult(SendCommand(
                string.Format("SetLayout {0} /A:{1}",
                ("\"" + layoutName + "\""),
                ("\"" + audioTrackName + "\""))));
        }
        #endregion//layout API

        #region ApplianceAPI
        /// <summary>
        /// Sends SetIPDevice "serial" with optional /NameServer and /TimeServer, then either DHCP
        /// or static addressing. The optional part chooses its placeholders first. When NameServer
        /// is blank, {0} is absent from the format and its argument is ignored, so TimeServer pool
        /// alone gives /TimeServer:"pool". Server values are quoted; static address values are not.
        /// </summary>
        public CommandStatus SetIPXBoards(IPXInfo ipinfo)
        {
            StringBuilder command = new StringBuilder();
            command.Append("SetIPDevice " + ("\"" + ipinfo.SerialNumber + "\"") +

                string.Format(
                    (!String.IsNullOrWhiteSpace(ipinfo.NameServer) ? " /NameServer:{0}" : String.Empty) +
                    (!String.IsNullOrWhiteSpace(ipinfo.TimeServer) ? " /TimeServer:{1}" : String.Empty),
                    "\"" + ipinfo.NameServer + "\"", "\"" + ipinfo.TimeServer + "\""));
            // /DHCP replaces every static switch; the address fields in ipinfo are not sent in
            // this case.
            if (ipinfo.UseDHCP)
            {
                command.Append(" /DHCP");
            }
            else
            {
                // The static branch always writes the five IPv4/IPv6 switches, even for empty
                // values. /IPv6Gateway and its {5} placeholder are added only when that gateway
                // has non-whitespace text.
                command.Append(string.Format(" /IPv4:{0} /IPv4Mask:{1} /IPv4Gateway:{2} /Ipv6:{3} /IPv6Prefix:{4}" +
                    (!String.IsNullOrWhiteSpace(ipinfo.IPv6Gateway) ? " /IPv6Gateway:{5}" : String.Empty),
                    ipinfo.IPv4IPAddress,
                    ipinfo.IPv4SubnetMask,
                    ipinfo.IPv4Gateway,
                    ipinfo.IPv6IPAddress,
                    ipinfo.IPv6PrefixLength,
                ipinfo.IPv6Gateway));
            }
            CommandStatus status = ErrorFromResult(SendCommand(command.ToString()));
            // On IPPossiblyChanged the connection is closed, and the status is still returned so
            // the caller can tell why the connection ended.
            if (status == CommandStatus.IPPossiblyChanged)
            {
                //Appliance ip address has changed, disconnect from it
                this.Disconnect();
            }
            return status;
        }
        /// <summary>
        /// Builds one IPXInfo per board from the reply to ipxdevice /all. NotFound gives an empty
        /// array, not null, together with NotFound. A reply that does not begin with the board
        /// marker leaves ipinfo null and returns the mapped status, which may be UnknownError.
        /// </summary>
        public CommandStatus GetIPXBoards(out IPXInfo[] ipinfo)
        {
            ipinfo = null;
            string reply = SendCommand("ipxdevice /all");
            CommandStatus status = ErrorFromResult(reply);
            string str = "HostBoardS/N:";
            if (status == CommandStatus.NotFound)
            {
                ipinfo = new IPXInfo[0];
                return CommandStatus.NotFound;
            }
            if (!reply.StartsWith(str))
            {
                return status;
            }
            // Splitting on the marker removes it, so each record begins with the board's serial
            // number. The first row's name cell from GetFields is taken as that number, and rows
            // from 1 onward are matched by name.
            string[] records = reply.Split(new string[] { str }, StringSplitOptions.RemoveEmptyEntries);
            List<IPXInfo> iPXInfos = new List<IPXInfo>();
            IPXInfo info;
            foreach (string record in records)
            {
                info = new IPXInfo();
                string[,] fields = this.GetFields(record);
                info.SerialNumber = fields[0, 0];

                for (int j = 1; j < fields.Length / 2; j++)
                {
                    switch (fields[j, 0])
                    {
                        case "MacAddress": info.MacAddress = fields[j, 1]; break;
                        // UseDHCP is true only for the exact, case-sensitive text "ON".
                        case "DHCP": info.UseDHCP = fields[j, 1].Equals("ON") ? true : false; break;
                        case "IPv4": info.IPv4IPAddress = fields[j, 1]; break;
                        case "IPv4SubnetMask": info.IPv4SubnetMask = fields[j, 1]; break;
                        case "IPv4Gateway": info.IPv4Gateway = fields[j, 1]; break;
                        case "IPv6": info.IPv6IPAddress = fields[j, 1]; break;
                        case "IPv6PrefixLength": info.IPv6PrefixLength = fields[j, 1]; break;
                        case "IPv6Gateway": info.IPv6Gateway = fields[j, 1]; break;
                        case "Firmware": info.FirmwareRevision = fields[j, 1]; break;
                        case "ProductName": info.ProductName = fields[j, 1]; break;
                        case "Board Temperature": info.Temperature = fields[j, 1]; break;
                        case "NameServer": info.NameServer = fields[j, 1]; break;
                        // Every comma is removed from the TimeServer value before it is stored.
                        case "TimeServer": info.TimeServer = fields[j, 1].Replace(",", ""); break;
                        default: break;
                    }
                }
                iPXInfos.Add(info);
            }
            ipinfo = iPXInfos.ToArray();
            return CommandStatus.OK;
        }
        /// <summary>
        /// The Start overloads chain into the five-flag version, filling each flag not given with
        /// false.
        /// </summary>
        public CommandStatus Start()
        {
            return this.Start(false, false);
        }
        public CommandStatus Start(bool withoutBackground)
        {
            return this.Start(withoutBackground, false);
        }

        /// <summary>
        /// The scheduler check uses the IsSupported_Base_Scheduler property rather than IsSupported
        /// with a Capability value.
        /// </summary>
        public CommandStatus StartScheduler()
        {
            CommandStatus capaStateus = capabilities.IsSupported_Base_Scheduler;
            if (capaStateus != CommandStatus.OK)
            {
                return capaStateus;
            }
            return this.ErrorFromResult(this.SendCommand("StartScheduler"));
        }
        public CommandStatus StopScheduler()
        {
            CommandStatus capaStateus = capabilities.IsSupported_Base_Scheduler;
            if (capaStateus != CommandStatus.OK)
            {
                return capaStateus;
            }
            return this.ErrorFromResult(this.SendCommand("StopScheduler"));
        }
        /// <summary>
        /// With turnedOn false, only SetAutoStart Off is sent and every other argument is ignored.
        /// With turnedOn true, /ShowIP is always written, and /Arg only when at least one of the
        /// three options was requested.
        /// </summary>
        public CommandStatus SetAutoStart(bool turnedOn, bool showIP, bool noBackground, bool noWindowsFrame, bool noLayout)
        {
            CommandStatus capaStateus = capabilities.IsSupported(Capability.AutoStart);
            if (capaStateus != CommandStatus.OK)
            {
                return capaStateus;
            }
            StringBuilder command = new StringBuilder("SetAutoStart");
            if (turnedOn)
            {
                command.Append(" On");
                if (showIP)
                {
                    command.Append(" /ShowIP:On");
                }
                else
                {
                    command.Append(" /ShowIP:Off");
                }
                if (noBackground || noWindowsFrame || noLayout)
                {
                    command.Append(" /Arg:\"");
                    // NoWindowsFrame is written only after NoBackground, and the space before
                    // NoLayout only when NoBackground was written. If nothing requested survives
                    // the capability checks, for example when only noWindowsFrame was asked for,
                    // /Arg:"" is sent. Example: noBackground and noLayout supported with showIP
                    // true give SetAutoStart On /ShowIP:On /Arg:"NoBackground NoLayout".
                    if (noBackground
                        && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
                    {
                        command.Append(@"NoBackground");
                        if (noWindowsFrame
                            && capabilities.IsSupported(Capability.Start_NoWindowsFrame) == CommandStatus.OK)
                        {
                            command.Append(@" NoWindowsFrame");
                        }
                    }
                    if (noLayout
                        && capabilities.IsSupported(Capability.Start_NoLayout) == CommandStatus.OK)
                    {
                        if (noBackground
                            && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
                        {
                            command.Append(@" ");
                        }
                        command.Append(@"NoLayout");
                    }
                    command.Append("\"");
                }

            }
            else
            {
                command.Append(" Off");
            }
            return this.ErrorFromResult(this.SendCommand(command.ToString()));
        }
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop)
        {
            return this.Start(withoutBackground, windowsAlwaysOnTop, false);
        }
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame)
        {
            return this.Start(withoutBackground, windowsAlwaysOnTop, noWindowsFrame, false);
        }
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame, bool staticCapture)
        {
            return this.Start(withoutBackground, windowsAlwaysOnTop, noWindowsFrame, staticCapture, false);
        }
        /// <summary>
        /// Start itself has no capability check. WindowsAlwaysOnTop, NoWindowsFrame and
        /// StaticCapture are considered only inside the NoBackground branch, while NoLayout is
        /// independent. Unsupported options are dropped without error and the command is still
        /// sent. Example: Start(true, true, false, false, true) with all supported sends Start
        /// NoBackground WindowsAlwaysOnTop NoLayout.
        /// </summary>
        public CommandStatus Start(bool withoutBackground, bool windowsAlwaysOnTop, bool noWindowsFrame, bool staticCapture, bool noLayout)
        {
            StringBuilder command = new StringBuilder("Start");
            if (withoutBackground
                && capabilities.IsSupported(Capability.Start_NoBackground) == CommandStatus.OK)
            {
                command.Append(" NoBackground");
                if (windowsAlwaysOnTop
                    && capabilities.IsSupported(Capability.Start_WindowsAlwaysOnTop) == CommandStatus.OK)
                {
                    command.Append(" WindowsAlwaysOnTop");
                }
                if (noWindowsFrame
                    && capabilities.IsSupported(Capability.Start_NoWindowsFrame) == CommandStatus.OK)
                {
                    command.Append(" NoWindowsFrame");
                }
                if (staticCapture
                    && capabilities.IsSupported(Capability.Start_StaticCapture) == CommandStatus.OK)
                {
                    command.Append(" StaticCapture");
                }
            }
            if (noLayout
                && capabilities.IsSupported(Capability.Start_NoLayout) == CommandStatus.OK)
            {
                command.Append(" NoLayout");
            }
            return this.ErrorFromResult(this.SendCommand(command.ToString()));
        }
        /// <summary>
        /// The reply is captured before Disconnect runs, so the returned status comes from the Stop
        /// reply. With the default disconnect true, the connection is closed whatever that reply
        /// says.
        /// </summary>
        public CommandStatus Stop(Boolean disconnect = true)
        {
            string reply = SendCommand("Stop");
            if (disconnect)
            {
                Disconnect();
            }
            return ErrorFromResult(reply);
        }
        /// <summary>
        /// The flag is set only while not connected, so the call has no effect on an established
        /// connection. This method never clears the flag.
        /// </summary>
        public void CancelConnectionAttempt()
        {
            if (!IsConnected)
            {
                connectionAttemptCanceled = true;
            }

        }
        /// <summary>
        /// level stays 1 when the appliance is not ready or the APILevel field is empty. A
        /// non-numeric field makes Convert.ToInt32 throw FormatException out of this method.
        /// </summary>
        public CommandStatus GetAPILevel(out int level)
        {
            level = 1;
            if (IsReady)
            {
                string sResult = SendCommand("Status");
                string sLevel = GetField(sResult, "APILevel");
                if (sLevel != String.Empty)
                {
                    level = Convert.ToInt32(sLevel);
                }
                return CommandStatus.OK;
            }

            return CommandStatus.InvalidCredential;
        }
        /// <summary>
        /// Same list pattern as GetLayouts: UnknownError means the reply is the device list, split
        /// on CR, LF and quotes and left unsorted.
        /// </summary>
        public CommandStatus GetIPXDevices(out string[] devices)
        {
            devices = null;
            string replyleString = SendCommand("IPXDevice");
            CommandStatus status = ErrorFromResult(replyleString);
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }
            devices = replyleString.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

            return CommandStatus.OK;
        }

        /// <summary>
        /// No capability or status check is made. Any reply is split into names and OK is returned,
        /// so a status word in the reply would appear as a single name.
        /// </summary>
        public CommandStatus GetFaceNames(out string[] faceNames)
        {
            string replyleString = SendCommand("GetFaceNames");
            faceNames = replyleString.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

            return CommandStatus.OK;
        }

        /// <summary>
        /// A reply of "NoImages", compared ignoring case, leaves images null while still returning
        /// OK, so callers must handle null. Any other reply is split as a name list without passing
        /// through ErrorFromResult.
        /// </summary>
        public CommandStatus GetApplianceImages(out string[] images)
        {
            images = null;
            string replyleString = SendCommand("Image");
            if (!replyleString.Equals("NoImages", StringComparison.CurrentCultureIgnoreCase))
            {
                images = replyleString.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return CommandStatus.OK;
        }
        /// <summary>
        /// When ErrorFromResult gives UnknownError, the whole reply text is returned unchanged as
        /// the path.
        /// </summary>
        public CommandStatus GetApplianceImagePath(out string path)
        {
            path = string.Empty;
            CommandStatus capaStateus = capabilities.IsSupported(Capability.Source_Image_Path);
            if (capaStateus != CommandStatus.OK)
            {
                return capaStateus;
            }
            string reply = SendCommand("Image /p");
            CommandStatus status = ErrorFromResult(reply);
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }
            path = reply;
            return CommandStatus.OK;

        }
        /// <summary>
        /// Example: point (10, 20), left down, right up, wheel -1 send Mouse 10 20 Down Up -1.
        /// </summary>
        public CommandStatus Mouse(Point position, bool isLeftDown, bool isRightDown, int wheelTicks)
        {
            CommandStatus state = this.capabilities.IsSupported(Capability.Mouse);
            if (state != CommandStatus.OK)
            {
                return state;
            }
            return this.ErrorFromResult(SendCommand("Mouse " + position.X.ToString() + " " + position.Y.ToString() + " " + (isLeftDown ? "Down " : "Up ") + (isRightDown ? "Down " : "Up ") + wheelTicks.ToString()));
        }

        /// <summary>
        /// An empty string sends a bare Dir. Any other value, including null, is sent quoted, and
        /// null gives Dir "". A NotStarted reply maps to NotStarted. Anything else is split as an
        /// item list, and items stay null only on a capability failure or NotStarted.
        /// </summary>
        public CommandStatus Dir(string path,out string[] items)
        {
            items = null;
            string result = string.Empty;
            CommandStatus status = this.capabilities.IsSupported(Capability.Dir);
            if (status != CommandStatus.OK)
            {
                return status;
            }
            if (path == string.Empty)
            {
                result = SendCommand("Dir");
            }
            else
            {
                result = SendCommand("Dir \"" + path + "\"");
            }
            if (result.Equals("NotStarted", StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotStarted;
            }
            items = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            return CommandStatus.OK;
        }
        /// <summary>
        /// Each reply line is split at its first colon, so App:C:\Apps\app.exe gives key App and
        /// value C:\Apps\app.exe. A line without a colon makes Substring throw
        /// ArgumentOutOfRangeException, and a repeated key makes Add throw ArgumentException;
        /// neither is caught.
        /// </summary>
        public CommandStatus GetInstalledApps(out Dictionary<string, string> apps)
        {
            apps = null;
            CommandStatus state = this.capabilities.IsSupported(Capability.GetInstalledApps);
            if (state != CommandStatus.OK)
            {
                return state;
            }
            string result = SendCommand("GetInstalledApps");
            if (result.Equals("NotStarted", StringComparison.CurrentCultureIgnoreCase))
            {
                return CommandStatus.NotStarted;
            }
            string[] items = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            apps = new Dictionary<string, string>();
            for (int i = 0; i < items.Length; i++)
            {
                string key = items[i].Substring(0, items[i].IndexOf(':'));
                string value = items[i].Substring(items[i].IndexOf(':') + 1);
                apps.Add(key, value);
            }
            return CommandStatus.OK;
        }
        /// <summary>
        /// X3 writes the scancode in uppercase hex with at least three digits, so 28 becomes 0x01C.
        /// keyState is sent as its enum member name.
        /// </summary>
        public CommandStatus Keyboard(int scancode, KeyState keyState)
        {
            var state = this.capabilities.IsSupported(Capability.Keyboard);
            if (state != CommandStatus.OK)
            {
                return state;
            }
            return this.ErrorFromResult(SendCommand("Keyboard 0x" + scancode.ToString("X3") + " " + keyState.ToString()));
        }
        /// <summary>
        /// Same command as the two-argument form, with the window index appended in decimal.
        /// </summary>
        public CommandStatus Keyboard(int scancode, KeyState keyState, int windowIndex)
        {
            var state = this.capabilities.IsSupported(Capability.Keyboard);
            if (state != CommandStatus.OK)
            {
                return state;
            }
            return this.ErrorFromResult(SendCommand("Keyboard 0x" + scancode.ToString("X3") + " " + keyState.ToString() + " " + windowIndex.ToString()));
        }
        /// <summary>
        /// A reply wrapped in double quotes is the value with only the outer pair removed, so "abc"
        /// gives abc. Any other reply is mapped through ErrorFromResult, and value stays empty.
        /// </summary>
        public CommandStatus GetControllerClientData(string clientName, string valueName, out string value)
        {
            value = string.Empty;

            string command = "GetControllerClientData " + ("\"" + clientName + "\"") + " " + ("\"" + valueName + "\"");
            string replyString = SendCommand(command);
            if (replyString.StartsWith("\"") && replyString.EndsWith("\""))
            {
                value = replyString.Remove(replyString.Length - 1, 1).Remove(0, 1);
                return CommandStatus.OK;
            }
            else
            {
                return ErrorFromResult(replyString);
            }
        }
        public CommandStatus SetControllerClientData(string clientName, string valueName, string value)
        {
            // A null value is sent as an empty quoted string. Embedded double quotes are doubled,
            // so a"b is sent as "a""b". The client and value names are quoted but not escaped.
            string command = "SetControllerClientData " + ("\"" + clientName + "\"") + " " + ("\"" + valueName + "\"") + " " + ("\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"");
            

            return ErrorFromResult(SendCommand(command));
        }
        public CommandStatus DeleteControllerClientData(string clientName, string valueName)
        {
            CommandStatus status = CommandStatus.UnknownError;

            // No capability check is made. The initial UnknownError is always overwritten by the
            // mapped reply, and the command literal holds two spaces after the verb.
            string command = "DeleteControllerClientData " + " " + ("\"" + clientName + "\"") + " " + ("\"" + valueName + "\"");
            string replyleString = SendCommand(command);

            status = ErrorFromResult(replyleString);
            return status;
        }
        /// <summary>
        /// Checks the scheduler capability, then sends the index in decimal, as in
        /// DeleteScheduleItem 3, and returns the mapped reply.
        /// </summary>
        public CommandStatus DeleteScheduleItem(int itemIndex)
        {
            CommandStatus status = this.capabilities.IsSupported_Base_Scheduler;
            if (status != CommandStatus.OK)
            {
                return status;
            }
            string command = "DeleteScheduleItem " + itemIndex.ToString();

            return ErrorFromResult(SendCommand(command));
        }
        #endregion
    }
}
