/*
 * Sends text commands to the appliance for video encoders, audio encoders and RTSP servers, and
 * turns the replies into settings objects and name lists. Each method first asks the shared
 * capabilities object whether the feature is present. It then builds a command string with names
 * in double quotes, sends it through SendCommand and maps the reply with ErrorFromResult. The
 * settings getters split a reply into label/value rows with GetFields and dispatch on the label.
 * In the multi-item replies, a name row opens a dictionary entry and the rows after it fill that
 * entry, so row order carries meaning. GetAudioEncoder and GetRtspServer search the sorted arrays
 * produced by the matching name-list methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections;

namespace NetworkAPI
{
    /// <summary>
    /// Implements appliance communication and settings
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// Implements the Network API "GetAllEncodersSettings" command.
        /// </summary>
        /// <param name="allEncodersSettings">Out - Dictionary of EncoderName, EncoderSettings</param>
        /// <returns>Command status</returns>
        public CommandStatus GetAllEncodersSettings(out Dictionary<string, EncoderSettings> allEncodersSettings)
        {
            // The out dictionary is created before the capability check, so every return path
            // hands back a non-null dictionary. On failure it is either empty or holds the entries
            // parsed before the error.
            allEncodersSettings = new Dictionary<string, EncoderSettings>();
            // Capability gate: if the appliance lacks encoder support, the IsSupported status is
            // returned and no command is sent.
            CommandStatus result = capabilities.IsSupported(Capability.Encoder);
            if (result != CommandStatus.OK)
                return result;

            // get settings for all encoders
            string commandResult = SendCommand("Encoder /All");

            // In these getters, UnknownError is the status that lets parsing go on, because the
            // reply did not map to a known status. Any other value, OK included, is returned with
            // the dictionary still empty.
            result = ErrorFromResult(commandResult);
            if (result != CommandStatus.UnknownError)
                return result;

            // Column 0 of each row is read as a setting label and column 1 as its value. Rows are
            // walked in reply order.
            string[,] fields = GetFields(commandResult);
            // Holds the encoder whose block is being read. Each EncoderName row sets it, and every
            // later row uses it as the key, so a setting binds to the nearest EncoderName row
            // above it.
            string encName = string.Empty;
            // Set by any row that throws. The loop keeps going so later encoders are still filled
            // in, but the method then reports InternalError.
            bool isException = false;
            for (int i = 0; i < fields.GetLength(0); i++)
            {
            	// Rows whose value equals the text of the Unsupported, NotSupported or
            	// InvalidParameters status names are skipped, so this loop never sets that
            	// property.
            	if (fields[i,1] == CommandStatus.Unsupported.ToString())
            		continue;
	            if (fields[i,1] == CommandStatus.NotSupported.ToString())
	                continue;
	            if (fields[i,1] == CommandStatus.InvalidParameters.ToString())
	                continue;
                // Each row runs in its own try, so a bad row spoils only itself. A missing key, a
                // duplicate name, too few comma parts or a throwing converter all land in the
                // catch below.
                try
                {
                    switch (fields[i, 0])
                    {
                        // Opens a new entry. Add throws on a name already in the dictionary; that
                        // is caught and flagged, and the following rows then write into the first
                        // entry of that name.
                        case "EncoderName":
                            encName = fields[i, 1];
                            allEncodersSettings.Add(encName, new EncoderSettings());
                            allEncodersSettings[encName].EncoderName = encName;
                            break;
                        case "Source":
                            // Before any EncoderName row, encName names no entry. This indexer,
                            // and those below it, then throw KeyNotFoundException and the row
                            // counts as an exception.
                            allEncodersSettings[encName].SourceName = fields[i, 1];
                            break;
                        case "Region":
                            // RemoveEmptyEntries drops empty parts, so "10,,20,300,400" yields
                            // four parts, not five.
                            string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // A lone "Default" sets all four region parts to the literal
                            // "Default". Any other value must give at least four comma-separated
                            // parts, used in order, or indexing throws and the row is flagged.
                            // Parts beyond the fourth are ignored.
                            if (region.Length == 1 && region[0] == "Default")
                            {
                                allEncodersSettings[encName].Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                break;
                            }
                            allEncodersSettings[encName].Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
                            break;
                        case "FrameSize":
                            // Example: "1280,720" gives FrameWidth "1280" and FrameHeight "720",
                            // both kept as strings. A single part other than "Default" has no
                            // index 1 and throws.
                            string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (frameSize.Length == 1 && frameSize[0] == "Default")
                            {
                                allEncodersSettings[encName].FrameWidth = "Default";
                                allEncodersSettings[encName].FrameHeight = "Default";
                                break;
                            }
                            allEncodersSettings[encName].FrameWidth = frameSize[0];
                            allEncodersSettings[encName].FrameHeight = frameSize[1];
                            break;
                        case "RateControlMode":
                            // The EncoderSettings label converters decide the enum value. Anything
                            // they throw for an unrecognised label flags the row.
                            allEncodersSettings[encName].RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                            break;
                        case "TargetBitRate":
                            // Bit rates are stored as the raw reply text, with no numeric check.
                            allEncodersSettings[encName].TargetBitRate = fields[i, 1];
                            break;
                        case "MaxBitRate":
                            allEncodersSettings[encName].MaxBitRate = fields[i, 1];
                            break;
                        case "Quantization":
                            // Same pairing as FrameSize: "10,40" gives QpMin "10" and QpMax "40".
                            string[] qpArray = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (qpArray.Length == 1 && qpArray[0] == "Default")
                            {
                                allEncodersSettings[encName].QpMin = "Default";
                                allEncodersSettings[encName].QpMax = "Default";
                                break;
                            }
                            allEncodersSettings[encName].QpMin = qpArray[0];
                            allEncodersSettings[encName].QpMax = qpArray[1];
                            break;
                        case "Profile":
                            allEncodersSettings[encName].H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                            break;
                        case "GOP":
                            // "30,1" gives IPeriod "30" and PPeriod "1", both left as strings.
                            string[] gop = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (gop.Length == 1 && gop[0] == "Default")
                            {
                                allEncodersSettings[encName].IPeriod = "Default";
                                allEncodersSettings[encName].PPeriod = "Default";
                                break;
                            }
                            allEncodersSettings[encName].IPeriod = gop[0];
                            allEncodersSettings[encName].PPeriod = gop[1];
                            break;
                        case "BitDepth":
                            allEncodersSettings[encName].BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                            break;
                        case "Chroma":
                            allEncodersSettings[encName].Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                            break;
                        case "FrameRate":
                            allEncodersSettings[encName].FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                            break;
                        case "ShowCursor":
                            // The comparison is case-sensitive: only exactly "On" gives true, and
                            // "on", "ON" or any other text reads as false.
                            allEncodersSettings[encName].ShowCursor = fields[i, 1].Equals("On");
                            break;
                        case "EncoderState":
                            allEncodersSettings[encName].State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                            break;
                        case "EncodingMode":
                            allEncodersSettings[encName].Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                            break;
                        // Unlisted labels are ignored without raising an error.
                        default:
                            break;
                    }
                }
                catch { isException = true; }
            }

            // A single flagged row makes the whole call InternalError, even though the out
            // dictionary keeps the entries that did parse.
            if (isException)
                return CommandStatus.InternalError;

            // Reached only when every row either parsed or was skipped. A reply with no rows gives
            // OK and an empty dictionary.
            result = CommandStatus.OK;
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetEncoderSettings" command
        /// </summary>
        /// <param name="encoderName">Encoder name</param>
        /// <param name="settings">Out - Encoder settings</param>
        /// <returns>Command status</returns>
        public CommandStatus GetEncoderSettings(string encoderName, out EncoderSettings settings)
        {
            // Starts as null, so a failed capability check returns null. From the assignment below
            // onward, the caller always receives an object.
            settings = null;
            CommandStatus result = capabilities.IsSupported(Capability.Encoder);
            if (result != CommandStatus.OK)
                return result;

            // From here on, a non-null EncoderSettings is returned even when the reply maps to an
            // error status. Callers must check the status, not test for null.
            settings = new EncoderSettings();

            // get settings for this encoder
            string command = @"Encoder " + '"' + encoderName + '"';
            // The name is sent in double quotes so names with spaces stay one argument, e.g.
            // Encoder "Main Out".
            string commandResult = SendCommand(command);

            // Only UnknownError leads into parsing. Any other status is returned unchanged, along
            // with an empty settings object.
            result = ErrorFromResult(commandResult);
            if (result == CommandStatus.UnknownError)
            {
                // Replaces the object created above with a fresh one before filling it.
                settings = new EncoderSettings();

                string[,] fields = GetFields(commandResult);
                // The name comes from the argument, not the reply. The switch has no EncoderName
                // case, so such a row falls to default.
                settings.EncoderName = encoderName;
                bool isException = false;
                // fields.Length / 2 equals the row count when each row has the two columns read
                // here, the same bound GetLength(0) gives in GetAllEncodersSettings.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                	// Skips the same status-text values as GetAllEncodersSettings, leaving those
                	// properties as a new EncoderSettings holds them.
                	if (fields[i,1] == CommandStatus.Unsupported.ToString())
                		continue;
	                if (fields[i,1] == CommandStatus.NotSupported.ToString())
	                    continue;
	                if (fields[i,1] == CommandStatus.InvalidParameters.ToString())
	                    continue;
                    // With a single target there is no key lookup to fail. Exceptions here come
                    // from short comma lists or from the label converters.
                    try
                    {
                        switch (fields[i, 0])
                        {
                            case "Source":
                                settings.SourceName = fields[i, 1];
                                break;
                            case "Region":
                                string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (region.Length == 1 && region[0] == "Default")
                                {
                                    settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                                    break;
                                }
                                // Needs four parts unless the value is "Default". Fewer parts
                                // throw, and the call ends as InternalError.
                                settings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
                                break;
                            case "FrameSize":
                                string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (frameSize.Length == 1 && frameSize[0] == "Default")
                                {
                                    settings.FrameWidth = "Default";
                                    settings.FrameHeight = "Default";
                                    break;
                                }
                                // e.g. "1920,1080" gives width "1920" and height "1080".
                                settings.FrameWidth = frameSize[0];
                                settings.FrameHeight = frameSize[1];
                                break;
                            case "RateControlMode":
                                settings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                                break;
                            case "TargetBitRate":
                                settings.TargetBitRate = fields[i, 1];
                                break;
                            case "MaxBitRate":
                                settings.MaxBitRate = fields[i, 1];
                                break;
                            case "Quantization":
                                string[] qpArray = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (qpArray.Length == 1 && qpArray[0] == "Default")
                                {
                                    settings.QpMin = "Default";
                                    settings.QpMax = "Default";
                                    break;
                                }
                                settings.QpMin = qpArray[0];
                                settings.QpMax = qpArray[1];
                                break;
                            case "Profile":
                                settings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                                break;
                            case "GOP":
                                string[] gop = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (gop.Length == 1 && gop[0] == "Default")
                                {
                                    settings.IPeriod = "Default";
                                    settings.PPeriod = "Default";
                                    break;
                                }
                                // The first GOP part goes to IPeriod and the second to PPeriod. A
                                // single non-Default part throws on gop[1].
                                settings.IPeriod = gop[0];
                                settings.PPeriod = gop[1];
                                break;
                            case "BitDepth":
                                settings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                                break;
                            case "Chroma":
                                settings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                                break;
                            case "FrameRate":
                                settings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                                break;
                            case "ShowCursor":
                                // Same exact, case-sensitive "On" match as in
                                // GetAllEncodersSettings.
                                settings.ShowCursor = fields[i, 1].Equals("On");
                                break;
                            case "EncoderState":
                                settings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                                break;
                            case "EncodingMode":
                                settings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                                break;
                            default:
                                break;
                        }
                    }
                    catch { isException = true; }
                }

                // Any failed row turns the result into InternalError, but settings still carries
                // the fields that did parse.
                if (isException)
                    return CommandStatus.InternalError;

                result = CommandStatus.OK;
            }
            return result;
        }

        /// <summary>
        /// Implements the Network API "CreateAudioEncoder" command.
        /// </summary>
        /// <param name="audioEncoderName">New audio encoder name</param>
        /// <param name="sourceName">Name of the source which will provide the audio</param>
        /// <returns>Command status</returns>
        public CommandStatus CreateAudioEncoder(string audioEncoderName, string sourceName)
        {
            // Audio-encoder commands are gated on the Audio capability, not on Encoder.
            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;
            
            // Builds e.g. CreateAudioEncoder "Mic" /S:"Input 1", with the source given after the
            // /S: switch and both names quoted.
            string command = "CreateAudioEncoder " + '"' + audioEncoderName + '"' + " /S:" + '"' + sourceName + '"';
            // The reply carries no data, so the mapped status is the whole result. Here
            // UnknownError is passed straight to the caller rather than read as success.
            result = ErrorFromResult(SendCommand(command));
            return result;
        }

        /// <summary>
        /// Implements the Network API "RenameAudioEncoder" command.
        /// </summary>
        /// <param name="originalAudioEncoderName">Original audio encoder name</param>
        /// <param name="newAudioEncoderName">New audio encoder name</param>
        /// <returns>Command status</returns>
        public CommandStatus RenameAudioEncoder(string originalAudioEncoderName, string newAudioEncoderName)
        {
            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;

            // The old and new names go as two quoted arguments: RenameAudioEncoder "A" "B".
            string command = "RenameAudioEncoder " + '"' + originalAudioEncoderName + '"' + " " + '"' + newAudioEncoderName + '"';
            result = ErrorFromResult(SendCommand(command));
            return result;
        }

        /// <summary>
        /// Implements the Network API "DeleteAudioEncoder" command.
        /// </summary>
        /// <param name="audioEncoderName">Audio encoder name</param>
        /// <returns>Command status</returns>
        public CommandStatus DeleteAudioEncoder(string audioEncoderName)
        {
            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;

            // Only the quoted name is sent, and the mapped reply status is returned unchanged.
            string command = "DeleteAudioEncoder " + '"' + audioEncoderName + '"';
            result = ErrorFromResult(SendCommand(command));
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetAudioEncoderNames" command.
        /// </summary>
        /// <param name="audioEncoderNames">Out - Array of all audio encoder names</param>
        /// <returns>Command status</returns>
        public CommandStatus GetAudioEncoderNames(out string[] audioEncoderNames)
        {
            // Stays null on every failure path. Only a reply that reaches parsing sets an array.
            audioEncoderNames = null;

            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;

            // The bare AudioEncoder command, with no name or /All, is read here as a list of
            // names.
            string commandResult = SendCommand("AudioEncoder");
            result = ErrorFromResult(commandResult);
            // Example: a reply of "Mic 1" and "Line In", each quoted on its own line, splits into
            // those two names. Spaces inside a name survive because only quotes and line breaks
            // split, and the empty pieces between them are dropped.
            if (result == CommandStatus.UnknownError)
            {
                // break command result string into array of strings, broken at newlines or quotes
                audioEncoderNames = commandResult.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

                // sort strings in array
                Array.Sort(audioEncoderNames);

                // A reply with no names gives OK with an empty array, not null.
                result = CommandStatus.OK;
            }
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetAudioEncoder" command.
        /// </summary>
        /// <param name="audioEncoderName">Audio encoder name</param>
        /// <param name="audioEncoder">Out - an Audio encoder object</param>
        /// <returns>Command status</returns>
        public CommandStatus GetAudioEncoder(string audioEncoderName, out AudioEncoder audioEncoder)
        {
            // Null unless the name is found in the list.
            audioEncoder = null;

            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;

            // NotFound is the default. It is returned both when the name list cannot be fetched
            // and when the name is absent, so a list failure's own status is not passed on.
            result = CommandStatus.NotFound;
            string[] audioEncoderNames;
            // Relies on GetAudioEncoderNames returning a sorted array, which Array.BinarySearch
            // needs to give reliable answers.
            if (GetAudioEncoderNames(out audioEncoderNames) == CommandStatus.OK)
            {
                // make sure the name is in the list
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // The match is case-insensitive under the current culture, so "mic 1" finds "Mic
                // 1". The object is still built with the caller's spelling.
                if (Array.BinarySearch(audioEncoderNames, audioEncoderName, comparer) >= 0)
                {
                    audioEncoder = new AudioEncoder(this, audioEncoderName);

                    // test to make sure this encoder is valid
                    AudioEncoderSettings settings;
                    // The result is the GetSettings status. A listed encoder whose settings cannot
                    // be read returns that status while audioEncoder is already non-null.
                    result = audioEncoder.GetSettings(out settings);
                }
            }
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetAllAudioEncodersSettings" command.
        /// </summary>
        /// <param name="allAudioEncodersSettings">Out - Dictionary of AudioEncoderName, AudioEncoderSettings</param>
        /// <returns>Command status</returns>
        public CommandStatus GetAllAudioEncodersSettings(out Dictionary<string, AudioEncoderSettings> allAudioEncodersSettings)
        {
            // Non-null on every path, as in GetAllEncodersSettings.
            allAudioEncodersSettings = new Dictionary<string, AudioEncoderSettings>();
            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;

            // get settings for all audio encoders
            string commandResult = SendCommand("AudioEncoder /All");

            // Only UnknownError leads into parsing. Any other status returns with an empty
            // dictionary.
            result = ErrorFromResult(commandResult);
            if (result != CommandStatus.UnknownError)
                return result;

            string[,] fields = GetFields(commandResult);
            // Set by each EncoderNameAudio row, and used as the key for the rows that follow it.
            string encName = string.Empty;
            bool isException = false;
            for (int i = 0; i < fields.GetLength(0); i++)
            {
				// Values equal to the Unsupported, NotSupported or InvalidParameters status text
				// are skipped.
				if (fields[i,1] == CommandStatus.Unsupported.ToString())
                	continue;
            	if (fields[i,1] == CommandStatus.NotSupported.ToString())
                	continue;
            	if (fields[i,1] == CommandStatus.InvalidParameters.ToString())
                	continue;
                // Each row is guarded separately, so one bad row does not stop the rest.
                try
                {
                    switch (fields[i, 0])
                    {
                        case "EncoderNameAudio":
                            encName = fields[i, 1];
                            // A duplicate audio encoder name makes Add throw. That is caught and
                            // flagged, and later rows update the first entry of that name.
                            allAudioEncodersSettings.Add(encName, new AudioEncoderSettings());
                            allAudioEncodersSettings[encName].AudioEncoderName = encName;
                            break;
                        case "Source":
                            // A row before any EncoderNameAudio row has no entry to look up, so it
                            // throws and is flagged.
                            allAudioEncodersSettings[encName].SourceName = fields[i, 1];
                            break;
                        case "AudioBitRate":
                            // Bit rate and, further down, MaxLatency are stored as raw strings.
                            allAudioEncodersSettings[encName].BitRate = fields[i, 1];
                            break;
                        case "AudioStreamFormat":
                            // Enum-like fields go through the AudioEncoderSettings label
                            // converters. A throw there flags the row.
                            allAudioEncodersSettings[encName].StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(fields[i, 1]);
                            break;
                        case "AudioProfile":
                            allAudioEncodersSettings[encName].Profile = AudioEncoderSettings.ConvertLabelStringToProfile(fields[i, 1]);
                            break;
                        case "AudioQualityLevel":
                            allAudioEncodersSettings[encName].QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(fields[i, 1]);
                            break;
                        case "AudioTNS":
                            allAudioEncodersSettings[encName].Tns = AudioEncoderSettings.ConvertLabelStringToTns(fields[i, 1]);
                            break;
                        case "AudioMaxLatency":
                            allAudioEncodersSettings[encName].MaxLatency = fields[i, 1];
                            break;
                        case "EncoderStateAudio":
                            allAudioEncodersSettings[encName].State = AudioEncoderSettings.ConvertLabelStringToState(fields[i, 1]);
                            break;
                        // Unlisted labels are ignored.
                        default:
                            break;
                    }
                }
                catch { isException = true; }
            }

            // Any flagged row gives InternalError, while the dictionary keeps what was parsed.
            if (isException)
                return CommandStatus.InternalError;

            result = CommandStatus.OK;
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetAudioEncoderSettings" command
        /// </summary>
        /// <param name="audioEncoderName">Audio encoder name</param>
        /// <param name="settings">Out - Audio encoder settings</param>
        /// <returns>Command status</returns>
        public CommandStatus GetAudioEncoderSettings(string audioEncoderName, out AudioEncoderSettings settings)
        {
            // Null if the capability check fails.
            settings = null;

            CommandStatus result = capabilities.IsSupported(Capability.Audio);
            if (result != CommandStatus.OK)
                return result;

            // From here on, a non-null object is returned even for error statuses.
            settings = new AudioEncoderSettings();

            // get settings for this audio encoder
            string command = @"AudioEncoder " + '"' + audioEncoderName + '"';
            // Sends AudioEncoder "Name", the same command as the name list but with a quoted name.
            string commandResult = SendCommand(command);

            // UnknownError means the reply holds settings rows to parse.
            result = ErrorFromResult(commandResult);
            if (result == CommandStatus.UnknownError)
            {
                settings = new AudioEncoderSettings();

                string[,] fields = GetFields(commandResult);
                // The name is taken from the argument. The switch has no EncoderNameAudio case, so
                // such a row is ignored here.
                settings.AudioEncoderName = audioEncoderName;
                bool isException = false;
                // With two columns per row, half the total element count is the number of rows.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                	// Status-text values are skipped, leaving the property untouched.
                	if (fields[i,1] == CommandStatus.Unsupported.ToString())
                		continue;
                	if (fields[i,1] == CommandStatus.NotSupported.ToString())
                		continue;
                	if (fields[i,1] == CommandStatus.InvalidParameters.ToString())
                		continue;
                    // There is no key lookup here, so only the label converters can throw.
                    try
                    {
                        switch (fields[i, 0])
                        {
                            case "Source":
                                settings.SourceName = fields[i, 1];
                                break;
                            case "AudioBitRate":
                                settings.BitRate = fields[i, 1];
                                break;
                            case "AudioStreamFormat":
                                settings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(fields[i, 1]);
                                break;
                            case "AudioProfile":
                                settings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(fields[i, 1]);
                                break;
                            case "AudioQualityLevel":
                                settings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(fields[i, 1]);
                                break;
                            case "AudioTNS":
                                settings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(fields[i, 1]);
                                break;
                            case "AudioMaxLatency":
                                settings.MaxLatency = fields[i, 1];
                                break;
                            case "EncoderStateAudio":
                                settings.State = AudioEncoderSettings.ConvertLabelStringToState(fields[i, 1]);
                                break;
                            default:
                                break;
                        }
                    }
                    catch { isException = true; }
                }

                // A failed row still returns InternalError, with the parsed fields left in
                // settings.
                if (isException)
                    return CommandStatus.InternalError;

                result = CommandStatus.OK;
            }
            return result;
        }

        /// <summary>
        /// Implements the Network API "CreateRtspServer" command.
        /// </summary>
        /// <param name="rtspServerName">New rtsp server name</param>
        /// <param name="encoderName">Name of the encoder to connect to this rtsp server</param>
        /// <param name="audioEncoderName">Name of the audio encoder to connect to this rtsp server</param>
        /// <returns>Command status</returns>
        public CommandStatus CreateRtspServer(string rtspServerName, string encoderName, string audioEncoderName = null)
        {
            // RTSP commands are gated on the RTSPServer capability.
            CommandStatus result = capabilities.IsSupported(Capability.RTSPServer);
            if (result != CommandStatus.OK)
                return result;

            // Builds e.g. CreateRtspServer "Cam" "Main Out", with the server name followed by the
            // video encoder name, each quoted.
            string command = "CreateRtspServer " + '"' + rtspServerName + '"' + " " + '"' + encoderName + '"';
            // The audio encoder is appended as a third quoted argument only when non-null. With
            // null, the command carries just two names.
            if (audioEncoderName != null)
            {
                command += " " + '"' + audioEncoderName + '"';
            }
            result = ErrorFromResult(SendCommand(command));
            return result;
        }

        /// <summary>
        /// Implements the Network API "RenameRtspServer" command.
        /// </summary>
        /// <param name="originalRtspServerName">Original rtsp server name</param>
        /// <param name="newRtspServerName">New rtsp server name</param>
        /// <returns>Command status</returns>
        public CommandStatus RenameRtspServer(string originalRtspServerName, string newRtspServerName)
        {
            CommandStatus result = capabilities.IsSupported(Capability.RTSPServer);
            if (result != CommandStatus.OK)
                return result;

            // Old and new names go as two quoted arguments, and the mapped status is returned as
            // is.
            string command = "RenameRtspServer " + '"' + originalRtspServerName + '"' + " " + '"' + newRtspServerName + '"';
            result = ErrorFromResult(SendCommand(command));
            return result;
        }

        /// <summary>
        /// Implements the Network API "DeleteRtspServer" command.
        /// </summary>
        /// <param name="rtspServerName">Rtsp server name</param>
        /// <returns>Command status</returns>
        public CommandStatus DeleteRtspServer(string rtspServerName)
        {
            CommandStatus result = capabilities.IsSupported(Capability.RTSPServer);
            if (result != CommandStatus.OK)
                return result;

            // Sends only the quoted name and returns the mapped status.
            string command = "DeleteRtspServer " + '"' + rtspServerName + '"';
            result = ErrorFromResult(SendCommand(command));
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetRtspServerNames" command.
        /// </summary>
        /// <param name="rtspServerNames">Out - Array of all rtsp server names</param>
        /// <returns>Command status</returns>
        public CommandStatus GetRtspServerNames(out string[] rtspServerNames)
        {
            // Null on every failure path.
            rtspServerNames = null;

            CommandStatus result = capabilities.IsSupported(Capability.RTSPServer);
            if (result != CommandStatus.OK)
                return result;

            // The bare RtspServer command returns the list of server names.
            string commandResult = SendCommand("RtspServer");
            result = ErrorFromResult(commandResult);
            // Split at quotes and line breaks, then sorted, the same as GetAudioEncoderNames, so
            // GetRtspServer can binary search the result.
            if (result == CommandStatus.UnknownError)
            {
                // break command result string into array of strings, broken at newlines or quotes
                rtspServerNames = commandResult.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

                // sort strings in array
                Array.Sort(rtspServerNames);

                // A reply with no names gives OK and an empty array.
                result = CommandStatus.OK;
            }
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetRtspServer" command.
        /// </summary>
        /// <param name="rtspServerName">Rtsp server name</param>
        /// <param name="rtspServer">Out - an rtsp server object</param>
        /// <returns>Command status</returns>
        public CommandStatus GetRtspServer(string rtspServerName, out RtspServer rtspServer)
        {
            rtspServer = null;

            CommandStatus result = capabilities.IsSupported(Capability.RTSPServer);
            if (result != CommandStatus.OK)
                return result;

            // NotFound covers both a failed name fetch and an absent name.
            result = CommandStatus.NotFound;
            string[] rtspServerNames;
            if (GetRtspServerNames(out rtspServerNames) == CommandStatus.OK)
            {
                // make sure the name is in the list
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // Case-insensitive binary search under the current culture over the sorted list.
                if (Array.BinarySearch(rtspServerNames, rtspServerName, comparer) >= 0)
                {
                    rtspServer = new RtspServer(this, rtspServerName);
                    // OK as soon as the name is listed. Unlike GetAudioEncoder, no settings are
                    // read to confirm the server.
                    result = CommandStatus.OK;
                }
            }
            return result;
        }

        /// <summary>
        /// Implements the Network API "GetAllRtspServersSettings" command.
        /// </summary>
        /// <param name="allRtspServersSettings">Out - Dictionary of RtspServerName, RtspServerSettings</param>
        /// <returns>Command status</returns>
        public CommandStatus GetAllRtspServersSettings(out Dictionary<string, RtspServerSettings> allRtspServersSettings)
        {
            // Non-null on every path.
            allRtspServersSettings = new Dictionary<string, RtspServerSettings>();
            CommandStatus result = capabilities.IsSupported(Capability.RTSPServer);
            if (result != CommandStatus.OK)
                return result;
			
			// get settings for all rtsp servers
            string commandResult = SendCommand("RtspServer /All");
            // Only UnknownError continues into parsing.
            result = ErrorFromResult(commandResult);
            if (result != CommandStatus.UnknownError)
                return result;

            // Each server's block starts with an RTSPServerName row. The rows after it fill the
            // server, its video encoder and its audio encoder settings.
            string[,] fields = GetFields(commandResult);
            // Key of the server being filled. Rows before the first RTSPServerName row look up a
            // missing key and are flagged.
            string rtspServerName = string.Empty;
            bool isException = false;
            for (int i = 0; i < fields.GetLength(0); i++)
            {
            	// Rows whose value is the Unsupported, NotSupported or InvalidParameters status
            	// text are skipped.
            	if (fields[i,1] == CommandStatus.Unsupported.ToString())
            		continue;
            	if (fields[i,1] == CommandStatus.NotSupported.ToString())
            		continue;
            	if (fields[i,1] == CommandStatus.InvalidParameters.ToString())
            		continue;
                // Each row has its own guard, so a bad number or label flags only that row.
                try
                {
                    switch (fields[i, 0])
                    {
                        case "RTSPServerName":
                            rtspServerName = fields[i, 1];
                            // A duplicate server name throws in Add and is flagged. Later rows
                            // update the existing entry.
                            allRtspServersSettings.Add(rtspServerName, new RtspServerSettings());
                            allRtspServersSettings[rtspServerName].RtspServerName = rtspServerName;
                            break;
                        case "URL":
                            allRtspServersSettings[rtspServerName].URL = fields[i, 1];
                            break;
                        case "RTSPState":
                            allRtspServersSettings[rtspServerName].State = RtspServerSettings.ConvertLabelStringToState(fields[i, 1]);
                            break;
                        case "BasePort":
                            // Convert.ToInt32 gives 0 for null and throws FormatException for
                            // non-numeric text such as "abc", which flags the row. BasePort, Port
                            // and MCTTL all parse this way.
                            allRtspServersSettings[rtspServerName].BasePort = Convert.ToInt32(fields[i, 1]);
                            break;
                        case "DynamicBasePort": 
                            // Unlike ShowCursor, this match ignores case, so "On", "on" and "ON"
                            // all give true.
                            allRtspServersSettings[rtspServerName].DynamicBasePort = fields[i, 1].ToLower().Equals("on");
                            break;
                        case "Port":
                            allRtspServersSettings[rtspServerName].RtspPort = Convert.ToInt32(fields[i, 1]);
                            break;
                        case "Suffix":
                            allRtspServersSettings[rtspServerName].Suffix = fields[i, 1];
                            break;
                        case "RoutingScheme":
                            allRtspServersSettings[rtspServerName].RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(fields[i, 1]);
                            break;
                        case "EncoderName":
                            // Here EncoderName names the video encoder nested inside the server
                            // entry. Unlike in GetAllEncodersSettings, it does not open a new
                            // dictionary key.
                            allRtspServersSettings[rtspServerName].EncoderSettings.EncoderName = fields[i, 1];
                            break;
                        case "MulticastAddress":
                            allRtspServersSettings[rtspServerName].MulticastAddress = fields[i, 1];
                            break;
                        case "MCTTL":
                            allRtspServersSettings[rtspServerName].TimeToLive = Convert.ToInt32(fields[i, 1]);
                            break;
                        case "Source":
                            // "Source" fills the video encoder's source. The audio source arrives
                            // on a separate SourceAudio label, so both can sit in one server
                            // block.
                            allRtspServersSettings[rtspServerName].EncoderSettings.SourceName = fields[i, 1];
                            break;
                        case "Region":
                            string[] region = fields[i, 1].Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                            if (region.Length == 1 && region[0] == "Default")
                            {
                                // Same Region rule as for standalone encoders: a lone "Default" or
                                // at least four parts, written into the nested EncoderSettings.
                                allRtspServersSettings[rtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default"); 
                                break;
                            }
                            allRtspServersSettings[rtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]); 
                            break;
                        case "FrameSize":
                            string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (frameSize.Length == 1 && frameSize[0] == "Default")
                            {
                                allRtspServersSettings[rtspServerName].EncoderSettings.FrameWidth = "Default";
                                allRtspServersSettings[rtspServerName].EncoderSettings.FrameHeight = "Default";
                                break;
                            }
                            // e.g. "1280,720" gives width "1280" and height "720" on the nested
                            // encoder settings.
                            allRtspServersSettings[rtspServerName].EncoderSettings.FrameWidth = frameSize[0];
                            allRtspServersSettings[rtspServerName].EncoderSettings.FrameHeight = frameSize[1];
                            break;
                        case "RateControlMode":
                            allRtspServersSettings[rtspServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                            break;
                        case "TargetBitRate":
                            allRtspServersSettings[rtspServerName].EncoderSettings.TargetBitRate = fields[i, 1];
                            break;
                        case "MaxBitRate":
                            allRtspServersSettings[rtspServerName].EncoderSettings.MaxBitRate = fields[i, 1];
                            break;
                        case "Quantization":
                            string[] qpArray = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (qpArray.Length == 1 && qpArray[0] == "Default")
                            {
                                allRtspServersSettings[rtspServerName].EncoderSettings.QpMin = "Default";
                                allRtspServersSettings[rtspServerName].EncoderSettings.QpMax = "Default";
                                break;
                            }
                            allRtspServersSettings[rtspServerName].EncoderSettings.QpMin = qpArray[0];
                            allRtspServersSettings[rtspServerName].EncoderSettings.QpMax = qpArray[1];
                            break;
                        case "Profile":
                            allRtspServersSettings[rtspServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                            break;
                        case "GOP":
                            string[] gop = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (gop.Length == 1 && gop[0] == "Default")
                            {
                                allRtspServersSettings[rtspServerName].EncoderSettings.IPeriod = "Default";
                                allRtspServersSettings[rtspServerName].EncoderSettings.PPeriod = "Default";
                                break;
                            }
                            allRtspServersSettings[rtspServerName].EncoderSettings.IPeriod = gop[0];
                            allRtspServersSettings[rtspServerName].EncoderSettings.PPeriod = gop[1];
                            break;
                        case "BitDepth":
                            allRtspServersSettings[rtspServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                            break;
                        case "Chroma":
                            allRtspServersSettings[rtspServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                            break;
                        case "FrameRate":
                            allRtspServersSettings[rtspServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                            break;
                        case "ShowCursor":
                            // Exact, case-sensitive "On", unlike the DynamicBasePort check above.
                            allRtspServersSettings[rtspServerName].EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                            break;
                        case "EncoderState":
                            allRtspServersSettings[rtspServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                            break;
                        case "EncodingMode":
                            allRtspServersSettings[rtspServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                            break;
                        case "EncoderNameAudio":
                            // EncoderNameAudio fills the nested audio encoder name and, unlike in
                            // GetAllAudioEncodersSettings, does not start a new entry.
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.AudioEncoderName = fields[i, 1];
                            break;
                        case "SourceAudio":
                            // SourceAudio is the audio counterpart of Source, kept separate so the
                            // two labels do not collide.
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.SourceName = fields[i, 1];
                            break;
                        case "AudioBitRate":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.BitRate = fields[i, 1];
                            break;
                        case "AudioStreamFormat":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(fields[i, 1]);
                            break;
                        case "AudioProfile":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(fields[i, 1]);
                            break;
                        case "AudioQualityLevel":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(fields[i, 1]);
                            break;
                        case "AudioTNS":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(fields[i, 1]);
                            break;
                        case "AudioMaxLatency":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.MaxLatency = fields[i, 1];
                            break;
                        case "EncoderStateAudio":
                            allRtspServersSettings[rtspServerName].AudioEncoderSettings.State = AudioEncoderSettings.ConvertLabelStringToState(fields[i, 1]);
                            break;
                        // Unlisted labels are ignored.
                        default:
                            break;
                    }
                }
                catch { isException = true; }
            }

            // A single failed row turns the result into InternalError, while the dictionary keeps
            // the servers parsed.
            if (isException)
                return CommandStatus.InternalError;

            // Reached only when no row threw.
            result = CommandStatus.OK;
            return result;
        }
    }
}
