/*
 * Reads and changes encoder, RTSP server and streaming server settings on the connected appliance
 * by sending text commands through SendCommand and interpreting the text replies. Every method
 * first asks capabilities.IsSupported whether the feature exists and returns that status without
 * contacting the device if it is not OK. Commands are built with the target names in double
 * quotes. Replies go through ErrorFromResult, and the getters then parse data replies with
 * GetFields into name/value rows that fill settings objects. The "/All" readers depend on row
 * order: each name row opens a new entry, and every following row belongs to it until the next
 * name row.
 */
using System;
using System.Collections.Generic;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Fetches every encoder's settings in one "Encoder /All" round trip and returns them keyed
        /// by encoder name. The status is OK when every row parsed, and InternalError when at least
        /// one row threw. In the InternalError case the dictionary still holds whatever was parsed
        /// before and after the failing rows.
        /// </summary>
        public CommandStatus GetAllEncodersSettings(out Dictionary<string, EncoderSettings> allEncodersSettings)
        {
            // The dictionary is created before the capability check, so callers always receive a
            // non-null, possibly empty, dictionary, even on the early returns below.
            allEncodersSettings = new Dictionary<string, EncoderSettings>();

            // The capability gate runs before any I/O. If Encoder is not reported as supported,
            // the device is never contacted and the dictionary stays empty.
            CommandStatus Status = capabilities.IsSupported(Capability.Encoder);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // The /All switch asks the device for the settings of every encoder at once, so the
            // single reply carries several encoder blocks one after another.
            String SendString = "Encoder /All" ;
            String ReplyString = SendCommand(SendString);

            // These methods treat UnknownError from ErrorFromResult as "this reply is data, not a
            // status". Any other value, including OK, is passed straight back to the caller and
            // parsing is skipped.
            Status = ErrorFromResult(ReplyString);
            if (Status != CommandStatus.UnknownError)
            {
                return Status;
            }

            // GetFields turns the reply into a two-dimensional array in which column 0 holds the
            // setting name and column 1 holds its value, as the switch below reads them.
            String[,] Fields = GetFields(ReplyString);
            // Holds the encoder currently being filled. Every non-name row is written into the
            // dictionary entry under this key, so the reply must list an EncoderName row before
            // that encoder's settings.
            String EncoderName = string.Empty;
            // Set by the catch block when any row fails. It is checked only after the loop, so one
            // bad row does not stop the remaining rows from being parsed.
            bool errorRetrievingSettings = false;

            // GetLength(0) is the number of rows, meaning one iteration per name/value pair
            // returned by GetFields.
            for (int Index = 0; Index < Fields.GetLength(0); Index++)
            {
                // A value equal to the text of Unsupported, NotSupported or InvalidParameters
                // means the device could not report that setting. Such rows are skipped, so the
                // property keeps its default and the row is not counted as an error. For example,
                // a Chroma row with value "Unsupported" leaves Chroma untouched.
                if (Fields[Index, 1] != CommandStatus.Unsupported.ToString())
                    if (Fields[Index, 1] != CommandStatus.NotSupported.ToString())
                        if (Fields[Index, 1] != CommandStatus.InvalidParameters.ToString())
                        {
                            // The try wraps a single row. An exception from indexing, splitting, a
                            // dictionary lookup or a converter marks the overall result as failed
                            // but lets the loop move on to the next row.
                            try
                            {
                                // Field names not listed in this switch fall through without
                                // effect, so unknown rows in the reply are silently ignored.
                                switch (Fields[Index, 0])
                                {
                                    case "EncoderName":
                                        {
                                            // The current key is updated before Add. If the same
                                            // name appears twice, Add throws, which sets the error
                                            // flag, and the rows that follow still update the
                                            // entry that was added first.
                                            EncoderName = Fields[Index, 1];
                                            // A fresh EncoderSettings is stored for each name row.
                                            // The following cases mutate this stored object
                                            // through the dictionary indexer, not a local copy.
                                            allEncodersSettings.Add(EncoderName, new EncoderSettings());
                                            allEncodersSettings[EncoderName].EncoderName = EncoderName;
                                            break;
                                        }
                                    case "Source":
                                        {
                                            // If a setting row comes before any EncoderName row,
                                            // the lookup uses the initial key, which has not been
                                            // added, so the indexer throws KeyNotFoundException
                                            // and the row is recorded as an error.
                                            allEncodersSettings[EncoderName].SourceName = Fields[Index, 1];
                                            break;
                                        }
                                    case "Region":
                                        {
                                            // The value is split on commas with empty entries
                                            // dropped. For example, "0,0,1920,1080" becomes four
                                            // tokens and "0,,1920,1080" becomes three.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            // A lone "Default" token means the device chose the
                                            // region itself. All four region parts are then stored
                                            // as the text "Default" instead of numbers.
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allEncodersSettings[EncoderName].Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                            }
                                            else
                                            {
                                                // Tokens are used in order as the four constructor
                                                // arguments. Fewer than four tokens throws
                                                // IndexOutOfRangeException, which flags the error,
                                                // and tokens beyond the fourth are ignored.
                                                allEncodersSettings[EncoderName].Region = new EncoderSettings.EncoderRegion(Param[0], Param[1], Param[2], Param[3]);
                                            }
                                            break;
                                        }
                                    case "FrameSize":
                                        {
                                            // The frame size arrives as "width,height". For
                                            // example, "1920,1080" yields FrameWidth "1920" and
                                            // FrameHeight "1080". A single non-Default token makes
                                            // Param[1] throw.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                // "Default" is stored in both dimensions so callers
                                                // can tell a device-chosen size apart from explicit
                                                // numbers.
                                                allEncodersSettings[EncoderName].FrameWidth = "Default";
                                                allEncodersSettings[EncoderName].FrameHeight = "Default";
                                            }
                                            else
                                            {
                                                allEncodersSettings[EncoderName].FrameWidth = Param[0];
                                                allEncodersSettings[EncoderName].FrameHeight = Param[1];
                                            }
                                            break;
                                        }
                                    case "RateControlMode":
                                        {
                                            // The label text is mapped to the enum by the
                                            // EncoderSettings helper. Whatever that helper throws
                                            // for an unrecognised label is caught below and turned
                                            // into the error flag.
                                            allEncodersSettings[EncoderName].RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "TargetBitRate":
                                        {
                                            // Bit rates are kept as the raw reply text with no
                                            // numeric parsing, so values such as "Default" or
                                            // numbers with units pass through unchanged.
                                            allEncodersSettings[EncoderName].TargetBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "MaxBitRate":
                                        {
                                            allEncodersSettings[EncoderName].MaxBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "Quantization":
                                        {
                                            // Quantization is "min,max". For example, "10,40" sets
                                            // QpMin "10" and QpMax "40". A lone "Default" sets
                                            // both to "Default".
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allEncodersSettings[EncoderName].QpMin = "Default";
                                                allEncodersSettings[EncoderName].QpMax = "Default";
                                            }
                                            else
                                            {
                                                allEncodersSettings[EncoderName].QpMin = Param[0];
                                                allEncodersSettings[EncoderName].QpMax = Param[1];
                                            }
                                            break;
                                        }
                                    case "Profile":
                                        {
                                            allEncodersSettings[EncoderName].H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(Fields[Index, 1]);
                                            break;
                                        }
                                    case "EncodingMode":
                                        {
                                            allEncodersSettings[EncoderName].Mode = EncoderSettings.ConvertLabelStringToEncodingMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "GOP":
                                        {
                                            // GOP is read as two comma-separated parts, the first
                                            // stored as IPeriod and the second as PPeriod. For
                                            // example, "30,3" gives IPeriod "30" and PPeriod "3".
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allEncodersSettings[EncoderName].IPeriod = "Default";
                                                allEncodersSettings[EncoderName].PPeriod = "Default";
                                            }
                                            else
                                            {
                                                allEncodersSettings[EncoderName].IPeriod = Param[0];
                                                allEncodersSettings[EncoderName].PPeriod = Param[1];
                                            }
                                            break;
                                        }
                                    case "BitDepth":
                                        {
                                            allEncodersSettings[EncoderName].BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Chroma":
                                        {
                                            allEncodersSettings[EncoderName].Chroma = EncoderSettings.ConvertLabelStringToChroma(Fields[Index, 1]);
                                            break;
                                        }
                                    case "FrameRate":
                                        {
                                            allEncodersSettings[EncoderName].FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(Fields[Index, 1]);
                                            break;
                                        }
                                    case "ShowCursor":
                                        {
                                            // The comparison is an exact, case-sensitive match.
                                            // Only the text "On" gives true, and "on", "Off" or
                                            // anything else gives false without raising an error.
                                            allEncodersSettings[EncoderName].ShowCursor = Fields[Index, 1].Equals("On");
                                            break;
                                        }
                                    case "EncoderState":
                                        {
                                            allEncodersSettings[EncoderName].State = EncoderSettings.ConvertLabelStringToEncodingState(Fields[Index, 1]);
                                            break;
                                        }
                                }
                            }
                            catch
                            {
                                // It should never get here, but just in case the manager fails to reply to some specific
                                // setting, we fail quietly instead of raising an exception.
                                errorRetrievingSettings = true;
                            }
                        }
            }

            // The final status reflects only the parse flag. InternalError is returned together
            // with the partly filled dictionary, so callers should not treat a non-OK result as an
            // empty one.
            if (errorRetrievingSettings)
            {
                Status = CommandStatus.InternalError;
            }
            else
            {
                Status = CommandStatus.OK;
            }

            return Status;
        }

        /// <summary>
        /// Fetches one named encoder's settings. The name is sent as given and the reply is parsed
        /// with the same row rules as the /All reader, but without any per-encoder grouping.
        /// </summary>
        public CommandStatus GetEncoderSettings(string encoderName, out EncoderSettings settings)
        {
            // Null is returned when the capability check fails. Past that check, callers always
            // get an object back.
            settings = null;

            CommandStatus Status = capabilities.IsSupported(Capability.Encoder);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // From here on, settings is non-null even when ErrorFromResult reports a status below
            // and the method returns early, so callers get an object with default values in that
            // case.
            settings = new EncoderSettings();

            // The name is wrapped in double quotes so names containing spaces stay one argument.
            // For example, an encoder named Enc 1 produces: Encoder "Enc 1".
            string SendString = "Encoder " + "\"" + encoderName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            if (Status != CommandStatus.UnknownError)
            {
                return Status;
            }

            // A new object replaces the one created before the command, so parsing always starts
            // from default values.
            settings = new EncoderSettings();
            String[,] Fields = GetFields(ReplyString);

            // The name comes from the argument, not the reply. The switch has no EncoderName case,
            // so an EncoderName row in the reply is ignored.
            settings.EncoderName = encoderName;
            bool errorRetrievingSettings = false;
            // Fields.Length counts every cell of the two-dimensional array, so dividing by 2 gives
            // the row count whenever GetFields returns two columns, as the [Index, 1] reads
            // assume.
            for (int Index = 0; Index < Fields.Length / 2; Index++)
            {                
                // Rows whose value is a status name are skipped and leave the defaults in place,
                // as in the /All reader.
                if (Fields[Index, 1] != CommandStatus.Unsupported.ToString())
                    if (Fields[Index, 1] != CommandStatus.NotSupported.ToString())
                        if (Fields[Index, 1] != CommandStatus.InvalidParameters.ToString())
                        {
                            // Each row is parsed on its own, so a bad value only sets the flag and
                            // the remaining settings are still read.
                            try
                            {
                                switch (Fields[Index, 0])
                                {
                                    case "Source":
                                        {
                                            settings.SourceName = Fields[Index, 1];
                                            break;
                                        }
                                    case "Region":
                                        {
                                            // Region parsing follows the /All reader: a lone
                                            // "Default" fills all four parts with "Default",
                                            // otherwise the first four comma tokens are used in
                                            // order.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                            }
                                            else
                                            {
                                                settings.Region = new EncoderSettings.EncoderRegion(Param[0], Param[1], Param[2], Param[3]);
                                            }
                                            break;
                                        }
                                    case "FrameSize":
                                        {
                                            // FrameSize is "width,height", with a lone "Default"
                                            // applied to both parts.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.FrameWidth = "Default";
                                                settings.FrameHeight = "Default";
                                            }
                                            else
                                            {
                                                settings.FrameWidth = Param[0];
                                                settings.FrameHeight = Param[1];
                                            }
                                            break;
                                        }
                                    case "RateControlMode":
                                        {
                                            settings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "TargetBitRate":
                                        {
                                            settings.TargetBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "MaxBitRate":
                                        {
                                            settings.MaxBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "Quantization":
                                        {
                                            // Quantization is "min,max", with a lone "Default"
                                            // applied to both parts.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.QpMin = "Default";
                                                settings.QpMax = "Default";
                                            }
                                            else
                                            {
                                                settings.QpMin = Param[0];
                                                settings.QpMax = Param[1];
                                            }
                                            break;
                                        }
                                    case "Profile":
                                        {
                                            settings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(Fields[Index, 1]);
                                            break;
                                        }
                                    case "EncodingMode":
                                        {
                                            settings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "GOP":
                                        {
                                            // The first GOP token becomes IPeriod and the second
                                            // becomes PPeriod.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.IPeriod = "Default";
                                                settings.PPeriod = "Default";
                                            }
                                            else
                                            {
                                                settings.IPeriod = Param[0];
                                                settings.PPeriod = Param[1];
                                            }
                                            break;
                                        }
                                    case "BitDepth":
                                        {
                                            settings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Chroma":
                                        {
                                            settings.Chroma = EncoderSettings.ConvertLabelStringToChroma(Fields[Index, 1]);
                                            break;
                                        }
                                    case "FrameRate":
                                        {
                                            settings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(Fields[Index, 1]);
                                            break;
                                        }
                                    case "ShowCursor":
                                        {
                                            // Only the exact text "On" enables the cursor flag.
                                            settings.ShowCursor = Fields[Index, 1].Equals("On");
                                            break;
                                        }
                                    case "EncoderState":
                                        {
                                            settings.State = EncoderSettings.ConvertLabelStringToEncodingState(Fields[Index, 1]);
                                            break;
                                        }
                                }
                            }
                            catch
                            {
                                // It should never get here, but just in case the manager fails to reply to some specific
                                // setting, we fail quietly instead of raising an exception.
                                errorRetrievingSettings = true;
                            }
                        }
            }
            
            // InternalError here still comes with a settings object holding every row that parsed
            // successfully.
            if (errorRetrievingSettings)
            {
                Status = CommandStatus.InternalError;
            }
            else
            {
                Status = CommandStatus.OK;
            }

            return Status;
        }

        /// <summary>
        /// Creates an RTSP server bound to an encoder. With names Cam and Enc 1 the command text
        /// is: CreateRtspServer "Cam" "Enc 1". ErrorFromResult's result is returned as is, so a
        /// reply it does not recognise as a status comes back as UnknownError.
        /// </summary>
        public CommandStatus CreateRtspServer(string rtspServerName, string encoderName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            string SendString = "CreateRtspServer " + "\"" + rtspServerName + "\" " + "\"" + encoderName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Renames an RTSP server by sending the old name and then the new name, each in its own
        /// quotes. The result is whatever ErrorFromResult maps the reply to.
        /// </summary>
        public CommandStatus RenameRtspServer(string originalRtspServerName, string newRtspServerName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            string SendString = "RenameRtspServer " + "\"" + originalRtspServerName + "\" " + "\"" + newRtspServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Deletes an RTSP server by name. The status from ErrorFromResult is returned without
        /// further interpretation.
        /// </summary>
        public CommandStatus DeleteRtspServer(string rtspServerName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            string SendString = "DeleteRtspServer" + " \"" + rtspServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Lists RTSP server names as a sorted array. The array is null whenever a status other
        /// than OK is returned.
        /// </summary>
        public CommandStatus GetRtspServerNames(out string[] rtspServerNames)
        {
            // The array stays null on every early return, so callers must check the status before
            // using it.
            rtspServerNames = null;

            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // The bare RtspServer command, sent without a name, is what this code relies on to get
            // the list of all server names.
            String ReplyString = SendCommand("RtspServer");

            Status = ErrorFromResult(ReplyString);
            if (Status != CommandStatus.UnknownError)
            {
                return Status;
            }

            // The quote characters and line breaks act as separators, and empty pieces are
            // removed. For example, the reply "\"A\"\r\n\"B\"\r\n" becomes ["A", "B"].
            rtspServerNames = ReplyString.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            // The names are sorted in place because GetRtspServer binary-searches this array and
            // needs it ordered.
            Array.Sort(rtspServerNames);
            return CommandStatus.OK;
        }

        /// <summary>
        /// Looks up a server by name and, if found, returns a new RtspServer object tied to this
        /// appliance. Apart from the name listing, no settings are read here.
        /// </summary>
        public CommandStatus GetRtspServer(string rtspServerName, out RtspServer rtspServer)
        {
            rtspServer = null;

            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // NotFound is the default. It covers both a missing name and any failure while listing
            // names, so the specific listing error is not passed on.
            Status = CommandStatus.NotFound;

            string[] rtspServerNames;
            // The full name list is fetched on every lookup, which costs one command round trip
            // per call.
            if (GetRtspServerNames(out rtspServerNames) == CommandStatus.OK)
            {
                // The comparer ignores case under the current culture, so asking for "cam" matches
                // a listed "Cam".
                System.Collections.CaseInsensitiveComparer Comparer = new System.Collections.CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
                // BinarySearch returns a non-negative index only on a match, and a negative value
                // when the name is absent.
                if (Array.BinarySearch(rtspServerNames, rtspServerName, Comparer) >= 0)
                {
                    // The object keeps the caller's spelling of the name, which can differ in case
                    // from the device's listing because the match was case-insensitive.
                    rtspServer = new RtspServer(this, rtspServerName);
                    Status = CommandStatus.OK;
                }
            }

            return Status;
        }

        /// <summary>
        /// Fetches every RTSP server's settings, including the nested encoder settings of each,
        /// with one "RtspServer /All" command. The grouping, skip and error rules are the same as
        /// for the encoder /All reader.
        /// </summary>
        public CommandStatus GetAllRtspServersSettings(out Dictionary<string, RtspServerSettings> allRtspServersSettings)
        {
            // As with the encoder reader, the dictionary is created before any check, so it is
            // never null when the method returns.
            allRtspServersSettings = new Dictionary<string, RtspServerSettings>();

            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            String SendString = "RtspServer /All";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            if (Status != CommandStatus.UnknownError)
            {
                return Status;
            }

            // Each row becomes a name/value pair. RTSPServerName rows open a new server entry, and
            // the rows that follow fill that entry.
            String[,] Fields = GetFields(ReplyString);
            // Holds the key of the server being filled. Any row seen before the first
            // RTSPServerName row fails its lookup and sets the error flag.
            String rtspServerName = string.Empty;
            bool errorRetrievingSettings = false;

            for (int Index = 0; Index < Fields.GetLength(0); Index++)
            {
                // Settings the device reports as Unsupported, NotSupported or InvalidParameters
                // are skipped without counting as errors.
                if (Fields[Index, 1] != CommandStatus.Unsupported.ToString())
                    if (Fields[Index, 1] != CommandStatus.NotSupported.ToString())
                        if (Fields[Index, 1] != CommandStatus.InvalidParameters.ToString())
                        {
                            try
                            {
                                switch (Fields[Index, 0])
                                {
                                    case"RTSPServerName":
                                        {
                                            // The key is switched before Add, so if a server name
                                            // is duplicated, Add throws and the later rows update
                                            // the server that was added first.
                                            rtspServerName = Fields[Index, 1];
                                            allRtspServersSettings.Add(rtspServerName, new RtspServerSettings());
                                            allRtspServersSettings[rtspServerName].RtspServerName = rtspServerName;
                                            break;
                                        }
                                    case "URL":
                                        {
                                            allRtspServersSettings[rtspServerName].URL = Fields[Index, 1];
                                            break;
                                        }
                                    case "RTSPState":
                                        {
                                            allRtspServersSettings[rtspServerName].State = RtspServerSettings.ConvertLabelStringToState(Fields[Index, 1]);
                                            break;
                                        }
                                    case "BasePort":
                                        {
                                            // Convert.ToInt32 throws on text that is not a number
                                            // or is outside the int range. That exception is
                                            // caught below, the error flag is set, and BasePort
                                            // keeps its previous value.
                                            allRtspServersSettings[rtspServerName].BasePort = Convert.ToInt32(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Port":
                                        {
                                            // The Port row fills RtspPort. The same numeric
                                            // conversion rules apply as for BasePort.
                                            allRtspServersSettings[rtspServerName].RtspPort = Convert.ToInt32(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Suffix":
                                        {
                                            allRtspServersSettings[rtspServerName].Suffix = Fields[Index, 1];
                                            break;
                                        }
                                    case "RoutingScheme":
                                        {
                                            allRtspServersSettings[rtspServerName].RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(Fields[Index, 1]);
                                            break;
                                        }
                                    case "EncoderName":
                                        {
                                            // Encoder-related rows write into the nested
                                            // EncoderSettings object of the current server, not
                                            // into a separate encoder dictionary.
                                            allRtspServersSettings[rtspServerName].EncoderSettings.EncoderName = Fields[Index, 1];
                                            break;
                                        }
                                    case "MulticastAddress":
                                        {
                                            allRtspServersSettings[rtspServerName].MulticastAddress = Fields[Index, 1];
                                            break;
                                        }
                                    case "MCTTL":
                                        {
                                            // The MCTTL row is parsed as an integer into
                                            // TimeToLive. Non-numeric text flags an error.
                                            allRtspServersSettings[rtspServerName].TimeToLive = Convert.ToInt32(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Source":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.SourceName = Fields[Index, 1];
                                            break;
                                        }
                                    case"Region":
                                        {
                                            // Region follows the encoder rules: a lone "Default"
                                            // fills all four parts with "Default", otherwise four
                                            // comma tokens are expected.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                            }
                                            else
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(Param[0], Param[1], Param[2], Param[3]);
                                            }
                                            break;
                                        }
                                    case "FrameSize":
                                        {
                                            // FrameSize "width,height" fills FrameWidth and
                                            // FrameHeight of the nested encoder settings.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.FrameWidth = "Default";
                                                allRtspServersSettings[rtspServerName].EncoderSettings.FrameHeight = "Default";
                                            }
                                            else
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.FrameWidth = Param[0];
                                                allRtspServersSettings[rtspServerName].EncoderSettings.FrameHeight = Param[1];
                                            }
                                            break;
                                        }
                                    case "RateControlMode":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "TargetBitRate":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.TargetBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "MaxBitRate":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.MaxBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "Quantization":
                                        {
                                            // Quantization "min,max" fills QpMin and QpMax of the
                                            // nested encoder settings.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.QpMin = "Default";
                                                allRtspServersSettings[rtspServerName].EncoderSettings.QpMax = "Default";
                                            }
                                            else
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.QpMin = Param[0];
                                                allRtspServersSettings[rtspServerName].EncoderSettings.QpMax = Param[1];
                                            }
                                            break;
                                        }
                                    case "Profile":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(Fields[Index, 1]);
                                            break;
                                        }
                                    case "EncodingMode":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "GOP":
                                        {
                                            // GOP "I,P" fills IPeriod and PPeriod of the nested
                                            // encoder settings.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.IPeriod = "Default";
                                                allRtspServersSettings[rtspServerName].EncoderSettings.PPeriod = "Default";
                                            }
                                            else
                                            {
                                                allRtspServersSettings[rtspServerName].EncoderSettings.IPeriod = Param[0];
                                                allRtspServersSettings[rtspServerName].EncoderSettings.PPeriod = Param[1];
                                            }
                                            break;
                                        }
                                    case "BitDepth":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Chroma":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(Fields[Index, 1]);
                                            break;
                                        }
                                    case "FrameRate":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(Fields[Index, 1]);
                                            break;
                                        }
                                    case "ShowCursor":
                                        {
                                            // Only the exact text "On" enables ShowCursor.
                                            allRtspServersSettings[rtspServerName].EncoderSettings.ShowCursor = Fields[Index, 1].Equals("On");
                                            break;
                                        }
                                    case "EncoderState":
                                        {
                                            allRtspServersSettings[rtspServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(Fields[Index, 1]);
                                            break;
                                        }
                                }
                            }
                            catch
                            {
                                // It should never get here, but just in case the manager fails to reply to some specific
                                // setting, we fail quietly instead of raising an exception.
                                errorRetrievingSettings = true;
                            }
                        }
            }

            // The status reports parse failures only. The dictionary is returned either way with
            // every entry that could be built.
            if (errorRetrievingSettings)
            {
                Status = CommandStatus.InternalError;
            }
            else
            {
                Status = CommandStatus.OK;
            }

            return Status;
        }

        /// <summary>
        /// Fetches one RTSP server's settings, including its nested encoder settings. The name is
        /// quoted in the command, and rows are parsed as in the /All reader.
        /// </summary>
        public CommandStatus GetRtspServerSettings(string rtspServerName, out RtspServerSettings settings)
        {
            settings = null;

            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // Once the capability check passes, callers always get a non-null object, even when
            // the reply turns out to be an error status.
            settings = new RtspServerSettings();

            // For example, a server named Cam produces: RtspServer "Cam".
            string SendString = "RtspServer " + "\"" + rtspServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            if (Status != CommandStatus.UnknownError)
            {
                return Status;
            }

            String[,] Fields = GetFields(ReplyString);
            // The name is taken from the argument. The switch has no RTSPServerName case, so that
            // row in the reply, if present, is ignored.
            settings.RtspServerName = rtspServerName;
            bool errorRetrievingSettings = false;
            // Fields.Length / 2 is the row count, given the two columns the parser reads.
            for (int Index = 0; Index < Fields.Length / 2; Index++)
            {
                if (Fields[Index, 1] != CommandStatus.Unsupported.ToString())
                    if (Fields[Index, 1] != CommandStatus.NotSupported.ToString())
                        if (Fields[Index, 1] != CommandStatus.InvalidParameters.ToString())
                        {
                            try
                            {
                                switch (Fields[Index, 0])
                                {                                    
                                    case "URL":
                                        {
                                            settings.URL = Fields[Index, 1];
                                            break;
                                        }
                                    case "RTSPState":
                                        {
                                            settings.State = RtspServerSettings.ConvertLabelStringToState(Fields[Index, 1]);
                                            break;
                                        }
                                    case "BasePort":
                                        {
                                            // A non-numeric or out-of-range port value throws
                                            // here, sets the error flag and leaves the default in
                                            // place.
                                            settings.BasePort = Convert.ToInt32(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Port":
                                        {
                                            settings.RtspPort = Convert.ToInt32(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Suffix":
                                        {
                                            settings.Suffix = Fields[Index, 1];
                                            break;
                                        }
                                    case "RoutingScheme":
                                        {
                                            settings.RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(Fields[Index, 1]);
                                            break;
                                        }
                                    case "EncoderName":
                                        {
                                            // The encoder name and the encoder rows after it are
                                            // stored in the nested EncoderSettings object.
                                            settings.EncoderSettings.EncoderName = Fields[Index, 1];
                                            break;
                                        }
                                    case "MulticastAddress":
                                        {
                                            settings.MulticastAddress = Fields[Index, 1];
                                            break;
                                        }
                                    case "MCTTL":
                                        {
                                            settings.TimeToLive = Convert.ToInt32(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Source":
                                        {
                                            settings.EncoderSettings.SourceName = Fields[Index, 1];
                                            break;
                                        }
                                    case "Region":
                                        {
                                            // A lone "Default" gives all four region parts the
                                            // value "Default". Otherwise at least four comma
                                            // tokens are required.
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                            }
                                            else
                                            {
                                                settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(Param[0], Param[1], Param[2], Param[3]);
                                            }
                                            break;
                                        }
                                    case "FrameSize":
                                        {
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.EncoderSettings.FrameWidth = "Default";
                                                settings.EncoderSettings.FrameHeight = "Default";
                                            }
                                            else
                                            {
                                                settings.EncoderSettings.FrameWidth = Param[0];
                                                settings.EncoderSettings.FrameHeight = Param[1];
                                            }
                                            break;
                                        }
                                    case "RateControlMode":
                                        {
                                            settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "TargetBitRate":
                                        {
                                            settings.EncoderSettings.TargetBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "MaxBitRate":
                                        {
                                            settings.EncoderSettings.MaxBitRate = Fields[Index, 1];
                                            break;
                                        }
                                    case "Quantization":
                                        {
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.EncoderSettings.QpMin = "Default";
                                                settings.EncoderSettings.QpMax = "Default";
                                            }
                                            else
                                            {
                                                settings.EncoderSettings.QpMin = Param[0];
                                                settings.EncoderSettings.QpMax = Param[1];
                                            }
                                            break;
                                        }
                                    case "Profile":
                                        {
                                            settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(Fields[Index, 1]);
                                            break;
                                        }
                                    case "EncodingMode":
                                        {
                                            settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(Fields[Index, 1]);
                                            break;
                                        }
                                    case "GOP":
                                        {
                                            String[] Param = Fields[Index, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (Param.Length == 1 && Param[0] == "Default")
                                            {
                                                settings.EncoderSettings.IPeriod = "Default";
                                                settings.EncoderSettings.PPeriod = "Default";
                                            }
                                            else
                                            {
                                                settings.EncoderSettings.IPeriod = Param[0];
                                                settings.EncoderSettings.PPeriod = Param[1];
                                            }
                                            break;
                                        }
                                    case "BitDepth":
                                        {
                                            settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(Fields[Index, 1]);
                                            break;
                                        }
                                    case "Chroma":
                                        {
                                            settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(Fields[Index, 1]);
                                            break;
                                        }
                                    case "FrameRate":
                                        {
                                            settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(Fields[Index, 1]);
                                            break;
                                        }
                                    case "ShowCursor":
                                        {
                                            settings.EncoderSettings.ShowCursor = Fields[Index, 1].Equals("On");
                                            break;
                                        }
                                    case "EncoderState":
                                        {
                                            settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(Fields[Index, 1]);
                                            break;
                                        }
                                }
                            }
                            catch
                            {
                                // It should never get here, but just in case the manager fails to reply to some specific
                                // setting, we fail quietly instead of raising an exception.
                                errorRetrievingSettings = true;
                            }
                        }
            }

            // InternalError means at least one row failed to parse. The remaining fields are still
            // filled in.
            if (errorRetrievingSettings)
            {
                Status = CommandStatus.InternalError;
            }
            else
            {
                Status = CommandStatus.OK;
            }

            return Status;
        }

        /// <summary>
        /// Starts a named RTSP server and returns the status that ErrorFromResult maps from the
        /// reply.
        /// </summary>
        public CommandStatus StartRtspServer(string rtspServerName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // The literal ends in a space and the next piece starts with one, so the text sent is
            // StartRtspServer, two spaces, then the quoted name.
            string SendString = "StartRtspServer " + " \"" + rtspServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Stops a named RTSP server. The reply is mapped to a status by ErrorFromResult and
        /// returned unchanged.
        /// </summary>
        public CommandStatus StopRtspServer(string rtspServerName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.RTSPServer);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            string SendString = "StopRtspServer" + " \"" + rtspServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Sends one SetRtspServer command carrying the encoder, ports, suffix, routing and, for
        /// multicast, the address and TTL taken from settings. Nothing in settings is modified, and
        /// the device's reply is reduced to a status.
        /// </summary>
        public CommandStatus SetRtspServerSettings(string rtspServerName, ref RtspServerSettings settings)
        {
            CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Unsupported is the fallback if no command is sent. It is overwritten by the device's
            // status once the command goes out.
            status = CommandStatus.Unsupported;

            System.Text.StringBuilder command = new System.Text.StringBuilder();
            System.Text.StringBuilder parameters = new System.Text.StringBuilder();

            // The name is followed by a space and each parameter starts with its own space. With
            // name Cam, the text begins SetRtspServer "Cam", two spaces, then the first switch.
            command.Append("SetRtspServer" + " \"" + rtspServerName + "\" ");

            // The /E switch is added only when nested encoder settings exist and carry a name, so
            // leaving EncoderName null keeps the server's current encoder out of the command.
            if ((settings.EncoderSettings != null) && (settings.EncoderSettings.EncoderName != null))
            {
                parameters.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }
            // Base port and RTSP port are sent on every call. For example, BasePort 5000 and
            // RtspPort 554 add " /BP:5000 /Port:554".
            parameters.Append(" /BP:" + settings.BasePort.ToString());
            parameters.Append(" /Port:" + settings.RtspPort.ToString());
            // A null Suffix omits the switch. Any non-null value, even an empty one, is sent in
            // quotes.
            if (settings.Suffix != null)
            {
                parameters.Append(" /Suffix:\"" + settings.Suffix + "\"");
            }
            // The routing scheme is always sent, converted to the device's label text by
            // RtspServerSettings.
            parameters.Append(" /Routing:\"" + RtspServerSettings.ConvertRoutingSchemeToLabelString(settings.RoutingScheme) + "\"");

            // The multicast switches are added only for Multicast routing. For any other scheme,
            // MulticastAddress and TimeToLive are not sent.
            if (settings.RoutingScheme == RtspServerSettings.RoutingSchemeType.Multicast)
            {
                if (settings.MulticastAddress != null)
                {
                    parameters.Append(" /MC:\"" + settings.MulticastAddress + "\"");
                }
                // The TTL is appended whenever routing is Multicast, even if no address was
                // supplied.
                parameters.Append(" /MCTTL:" + settings.TimeToLive.ToString());
            }

            // The /BP, /Port and /Routing switches are appended on every call, so this check
            // passes whenever execution reaches it.
            if (parameters.ToString().Length > 0)
            {
                command.Append(parameters.ToString());

                String reply = SendCommand(command.ToString());
                // The returned status is whatever ErrorFromResult derives from the reply to the
                // combined command.
                status = ErrorFromResult(reply); 
            }

            return status;

        }

        /// <summary>
        /// Creates a streaming server of the given type bound to an encoder. Only the SRT type
        /// passes through a capability check.
        /// </summary>
        public CommandStatus CreateStreamingServer(string streamingServerName, string encoderName, StreamingServerSettings.StreamingServerType type) 
        {
            // Starting from Unsupported means any type other than SRT returns Unsupported at the
            // check below without sending anything.
            CommandStatus Status = CommandStatus.Unsupported;
            if (type == StreamingServerSettings.StreamingServerType.SRT)
            {
                // For SRT, the result of the capability query replaces the default, so the command
                // goes out only when the appliance reports SRT streaming support.
                Status = capabilities.IsSupported(Capability.StreamingServer_SRT);
            }
            
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // The type label is inserted without quotes between the two quoted names, in the form:
            // CreateStreamingServer "Srv" LABEL "Enc".
            string SendString = "CreateStreamingServer " + "\"" + streamingServerName + "\" " + StreamingServerSettings.ConvertTypeToLabelString(type) + " \"" + encoderName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }
            
        /// <summary>
        /// Renames a streaming server. The SRT capability is checked whatever the server's type, so
        /// appliances without SRT support always get that status back.
        /// </summary>
        public CommandStatus RenameStreamingServer(string originalStreamingServerName, string newStreamingServerName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            string SendString = "RenameStreamingServer " + "\"" + originalStreamingServerName + "\" " + "\"" + newStreamingServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Deletes a streaming server by name after the same SRT capability check, returning
        /// ErrorFromResult's mapping of the reply.
        /// </summary>
        public CommandStatus DeleteStreamingServer(string streamingServerName)
        {
            CommandStatus Status = capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            string SendString = "DeleteStreamingServer" + " \"" + streamingServerName + "\"";
            String ReplyString = SendCommand(SendString);

            Status = ErrorFromResult(ReplyString);
            return Status;
        }

        /// <summary>
        /// Lists streaming server names, sorted. The SRT capability gate applies here too, and the
        /// array is null on any status other than OK.
        /// </summary>
        public CommandStatus GetStreamingServerNames(out string[] streamingServerNames)
        {
            streamingServerNames = null;

            CommandStatus Status = capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (Status != CommandStatus.OK)
            {
                return Status;
            }

            // The bare StreamingServer command is sent with no arguments, and its reply is read as
            // the list of names.
            String ReplyString = SendCommand("StreamingServer");

            Status = ErrorFromResult(ReplyString);
            if (Status != CommandStatus.UnknownError)
            {
                return Status;
            }

            // The same splitting as for RTSP names is used: quotes, CR and LF separate entries,
            // and empty pieces are dropped. For example, "\"S1\"\r\n\"S2\"" becomes ["S1", "S2"].
            streamingServerNames = ReplyString.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            // The array is sorted in place with the default string comparer before it is returned.
            Array.Sort(streamingServerNames);
            return CommandStatus.OK;
        }
    }
}
