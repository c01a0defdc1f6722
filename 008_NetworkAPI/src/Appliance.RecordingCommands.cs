/*
 * Groups the appliance's recording, audio track, audio output, layout and distributed wall
 * commands. Most methods check a capability first, build a quoted text command, send it with
 * SendCommand and turn the reply into a status with ErrorFromResult. When ErrorFromResult reports
 * UnknownError, the reply is taken as data rather than a known error, so only then are lists split
 * or label/value rows parsed, and the status becomes OK. Methods that fetch one recording, audio
 * track or layout first get the name list, then build a lightweight object for a matching name.
 * The settings setters write only the fields they are given and send them as one command.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Globalization;
namespace NetworkAPI
{
    /// <summary>
    /// Actual appliance we are communicating with.
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// Get a recording by recording name
        /// </summary>
        /// <param name="recordingName">Recording name</param>
        /// <param name="recording">Recording object</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetRecording(string recordingName, out Recording recording)
        {
            // Cleared before the capability gate, so every early return leaves the out value null.
            recording = null;
            // Every recording method starts with this gate. If the appliance lacks the Recording
            // capability, the gate's own status is returned and nothing is sent.
            CommandStatus retVal = capabilities.IsSupported(Capability.Recording);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..
            retVal = CommandStatus.NotFound;
            string[] recordingNames;
            // NotFound was preset just above. If the name fetch fails, or the name is absent, the
            // result is NotFound; the fetch's own status is not passed on.
            if (CommandStatus.OK == GetRecordingNames(out recordingNames))
            {
                // The comparison ignores case under the current culture. For example, a request
                // for "meeting" matches a listed "Meeting".
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // Array.BinarySearch is only reliable if recordingNames is sorted in an order that
                // agrees with this case-insensitive comparer. Any non-negative index counts as
                // found.
                if(Array.BinarySearch(recordingNames, recordingName, comparer) >= 0)
                {
                    // The object is built from the caller's spelling, not the spelling the
                    // appliance listed. No further command is sent at this point.
                    recording = new Recording(this, recordingName);
                    retVal = CommandStatus.OK;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Get all recordings' settings; used for recording presets that can be managed on this Appliance.
        /// </summary>
        /// <returns>the Dictionary of RecordingSettings</returns>
        public CommandStatus GetAllRecordingsSettings(out Dictionary<string, RecordingSettings> allRecordingsSettings)
        {
            // Allocated before the capability gate, so callers always get a non-null dictionary,
            // which is empty on early failure.
            allRecordingsSettings = new Dictionary<string, RecordingSettings>();
            CommandStatus retVal = capabilities.IsSupported(Capability.Recording);
            if (CommandStatus.OK != retVal)
                return retVal;

            //otherwise we're good to go..
            string sResult = SendCommand("Recording /All");
            // A recognised error status is returned as is. Only UnknownError, meaning the reply
            // holds data, goes on to parsing.
            retVal = ErrorFromResult(sResult);
            if (retVal != CommandStatus.UnknownError)
            {
                return retVal;
            }
            // Each row of the 2-D array pairs a label in column 0 with its value in column 1. Rows
            // are processed in reply order, which carries the grouping by recording.
            string[,] xmlFields = GetFields(sResult);
            bool parsingErrorDetected = false;
            // Holds the name from the latest RecordingName row, and every following row is
            // attached to that entry. For example, rows RecordingName=A, FilePath=X,
            // RecordingName=B, FilePath=Y give A.FilePath=X and B.FilePath=Y.
            string recordingName = string.Empty;
            // GetLength(0) is the row count. Column 1 is read by index on each row.
            for (int i = 0; i < xmlFields.GetLength(0); i++)
            {
                // A value that equals one of these three CommandStatus names marks a field the
                // appliance won't report. The row is skipped, and that property keeps its default.
                if (xmlFields[i, 1] == CommandStatus.Unsupported.ToString()) continue;
                if (xmlFields[i, 1] == CommandStatus.NotSupported.ToString()) continue;
                if (xmlFields[i, 1] == CommandStatus.InvalidParameters.ToString()) continue;

                // The try wraps one row at a time. A bad row sets the error flag, but the
                // remaining rows are still parsed.
                try
                {
                    switch (xmlFields[i, 0])
                    {
                    case "RecordingName":
                        recordingName = xmlFields[i,1];
                        // Dictionary.Add throws on a repeated recording name. The catch flags it,
                        // and the later rows update the entry that already exists under that name.
                        allRecordingsSettings.Add(recordingName, new RecordingSettings());
                        allRecordingsSettings[recordingName].RecordingName = recordingName;
                        break;
                    case "FilePath":
                        // If a field row comes before any RecordingName row, the key is still the
                        // empty string. The indexer then throws KeyNotFoundException, which the
                        // catch turns into the error flag.
                        allRecordingsSettings[recordingName].FilePath = xmlFields[i,1];
                        break;
                    case "FileName":
                        allRecordingsSettings[recordingName].FileName = xmlFields[i,1];
                        break;
                    case "FileSplitLengthTime":
                        // Convert.ToInt32 turns a null string into 0 and throws FormatException or
                        // OverflowException on text that isn't a valid int, which is caught below.
                        allRecordingsSettings[recordingName].FileSplitLengthTime = Convert.ToInt32(xmlFields[i,1]);
                        break;
                    case "Username":
                        allRecordingsSettings[recordingName].Username = xmlFields[i,1];
                        break;
                    case "Password":
                        allRecordingsSettings[recordingName].Password = xmlFields[i,1];
                        break;
                    case "RecordingState":
                        // Each ConvertLabelString helper maps the appliance's label text to the
                        // matching typed value. What it does with unrecognised text depends on
                        // that helper.
                        allRecordingsSettings[recordingName].State = RecordingSettings.ConvertLabelStringToState(xmlFields[i, 1]);
                        break;
                    case "EncoderName":
                        allRecordingsSettings[recordingName].EncoderSettings.EncoderName = xmlFields[i,1];
                        break;
                    case "Source":
                        allRecordingsSettings[recordingName].EncoderSettings.SourceName = xmlFields[i,1];
                        break;
                    case "Region":
                        // The value is split on commas, and empty pieces are dropped. "Default"
                        // alone sets all four region parts to "Default"; "0,0,1280,720" passes
                        // "0", "0", "1280" and "720" in that order.
                        string[] regionArray = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (regionArray.Length == 1 && regionArray[0] == "Default")
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                        }
                        else
                        {
                            // Fewer than four comma-separated parts throw
                            // IndexOutOfRangeException, which the catch records. Any parts past
                            // the fourth are ignored.
                            allRecordingsSettings[recordingName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionArray[0], regionArray[1], regionArray[2], regionArray[3]);
                        }
                        break;
                    case "FrameSize":
                        // Width and height stay strings. "1920,1080" gives width "1920" and height
                        // "1080", and a single non-Default value such as "1920" throws on index 1.
                        string[] frameSizes = xmlFields[i,1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (frameSizes.Length == 1 && frameSizes[0] == "Default")
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.FrameWidth = "Default";
                            allRecordingsSettings[recordingName].EncoderSettings.FrameHeight = "Default";
                        }
                        else
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.FrameWidth = frameSizes[0];
                            allRecordingsSettings[recordingName].EncoderSettings.FrameHeight = frameSizes[1];
                        }
                        break;
                    case "RateControlMode":
                        allRecordingsSettings[recordingName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(xmlFields[i, 1]);
                        break;
                    case "TargetBitRate":
                        allRecordingsSettings[recordingName].EncoderSettings.TargetBitRate = xmlFields[i,1];
                        break;
                    case "MaxBitRate":
                        allRecordingsSettings[recordingName].EncoderSettings.MaxBitRate = xmlFields[i,1];
                        break;
                    case "Quantization":
                        // "10,40" gives QpMin "10" and QpMax "40". "Default" alone sets both to
                        // "Default".
                        string[] qpArray = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (qpArray.Length == 1 && qpArray[0] == "Default")
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.QpMin = "Default";
                            allRecordingsSettings[recordingName].EncoderSettings.QpMax = "Default";
                        }
                        else
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.QpMin = qpArray[0];
                            allRecordingsSettings[recordingName].EncoderSettings.QpMax = qpArray[1];
                        }
                        break;
                    case "Profile":
                        allRecordingsSettings[recordingName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(xmlFields[i, 1]);
                        break;
                    case "GOP":
                        // First part is IPeriod, second PPeriod: "60,3" gives "60" and "3". A lone
                        // "Default" fills both.
                        string[] gopArray = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (gopArray.Length == 1 && gopArray[0] == "Default")
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.IPeriod = "Default";
                            allRecordingsSettings[recordingName].EncoderSettings.PPeriod = "Default";
                        }
                        else
                        {
                            allRecordingsSettings[recordingName].EncoderSettings.IPeriod = gopArray[0];
                            allRecordingsSettings[recordingName].EncoderSettings.PPeriod = gopArray[1];
                        }
                        break;
                    case "BitDepth":
                        allRecordingsSettings[recordingName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(xmlFields[i,1]);
                        break;
                    case "Chroma":
                        allRecordingsSettings[recordingName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(xmlFields[i, 1]);
                        break;
                    case "FrameRate":
                        allRecordingsSettings[recordingName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(xmlFields[i, 1]);
                        break;
                    case "ShowCursor":
                        // The match is exact and case-sensitive, so only "On" enables the cursor.
                        // "on" or "ON" reads as false.
                        allRecordingsSettings[recordingName].EncoderSettings.ShowCursor = xmlFields[i,1].Equals("On");
                        break;
                    case "EncoderState":
                        allRecordingsSettings[recordingName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(xmlFields[i, 1]);
                        break;
                    case "EncodingMode":
                        allRecordingsSettings[recordingName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(xmlFields[i, 1]);
                        break;

                    // Audio encoder settings fields.
                    case "EncoderNameAudio":
                        // From here on, rows fill the audio encoder settings of the current
                        // recording, in the same way as the video rows above.
                        allRecordingsSettings[recordingName].AudioEncoderSettings.AudioEncoderName = xmlFields[i,1];
                        break;
                    case "SourceAudio":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.SourceName = xmlFields[i,1];
                        break;
                    case "AudioBitRate":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.BitRate = xmlFields[i,1];
                        break;
                    case "AudioStreamFormat":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(xmlFields[i, 1]);
                        break;
                    case "AudioProfile":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(xmlFields[i, 1]);
                        break;
                    case "AudioQualityLevel":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(xmlFields[i, 1]);
                        break;
                    case "AudioTNS":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(xmlFields[i, 1]);
                        break;
                    case "AudioMaxLatency":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.MaxLatency = xmlFields[i,1];
                        break;
                    case "EncoderStateAudio":
                        allRecordingsSettings[recordingName].AudioEncoderSettings.State = AudioEncoderSettings.ConvertLabelStringToState(xmlFields[i, 1]);
                        break;
                    }
                }
                catch
                {
                    // The flag only records that some row failed. Which row failed, and why, is
                    // not kept.
                    parsingErrorDetected = true;
                }

            }
            // On InternalError the out dictionary still holds every entry and field that parsed
            // before and after the failing rows.
            if (parsingErrorDetected)
            {
                return CommandStatus.InternalError;
            }
            else
            {
                return CommandStatus.OK;
            }
        }

        /// <summary>
        /// Get a recording's current settings
        /// </summary>
        /// <param name="settings">Properties object that represents the settings</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetRecordingSettings(string recordingName, out RecordingSettings settings)
        {
            // Null only when the capability gate fails. After that, a fresh settings object is
            // returned even when the command itself fails.
            settings = null;
            CommandStatus retVal = capabilities.IsSupported(Capability.Recording);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..

            settings = new RecordingSettings();

            // The name is sent in double quotes, for example Recording "Main", so names with
            // spaces stay one argument.
            string command = "Recording \"" + recordingName + "\"";
            string sResult = SendCommand(command);
            retVal = ErrorFromResult(sResult);
            // As in the all-recordings parser, UnknownError marks a data reply. Any other status
            // is returned with an unfilled settings object.
            if (retVal == CommandStatus.UnknownError)
            {
                // The reply holds one recording's label/value rows. There is no RecordingName
                // case, because the name comes from the argument.
                string[,] xmlFields = GetFields(sResult);
                // The name is taken from the caller's argument, not from the reply.
                settings.RecordingName = recordingName;
                bool parsingErrorDetected = false;
                // Length / 2 gives the row count when each row holds one label and one value
                // column.
                for (int i = 0; i < xmlFields.Length / 2; i++)
                {
                    // Fields reported under one of these status names are skipped, leaving their
                    // defaults.
                    if (xmlFields[i, 1] == CommandStatus.Unsupported.ToString()) continue;
                    if (xmlFields[i, 1] == CommandStatus.NotSupported.ToString()) continue;
                    if (xmlFields[i, 1] == CommandStatus.InvalidParameters.ToString()) continue;

                    // The try wraps one row at a time. A malformed row flags an error, and parsing
                    // continues with the next row.
                    try
                    {
                        switch (xmlFields[i, 0])
                        {
                        case "FilePath":
                            settings.FilePath = xmlFields[i, 1];
                            break;
                        case "FileName":
                            settings.FileName = xmlFields[i, 1];
                            break;
                        case "FileSplitLengthTime":
                            // Null text gives 0, and non-numeric text throws and is caught below.
                            settings.FileSplitLengthTime = Convert.ToInt32(xmlFields[i, 1]);
                            break;
                        case "Username":
                            settings.Username = xmlFields[i, 1];
                            break;
                        case "Password":
                            settings.Password = xmlFields[i, 1];
                            break;
                        case "RecordingState":
                            settings.State = RecordingSettings.ConvertLabelStringToState(xmlFields[i, 1]);
                            break;
                        case "EncoderName":
                            settings.EncoderSettings.EncoderName = xmlFields[i, 1];
                            break;
                        case "Source":
                            settings.EncoderSettings.SourceName = xmlFields[i, 1];
                            break;
                        case "Region":
                            string[] regionArray = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // "Default" alone fills all four region parts. Otherwise exactly the
                            // first four comma-separated parts are used, and fewer than four
                            // throw.
                            if (regionArray.Length == 1 && regionArray[0] == "Default")
                            {
                                settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                            }
                            else
                            {
                                settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionArray[0], regionArray[1], regionArray[2], regionArray[3]);
                            }
                            break;
                        case "FrameSize":
                            string[] frameSizes = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (frameSizes.Length == 1 && frameSizes[0] == "Default")
                            {
                                settings.EncoderSettings.FrameWidth = "Default";
                                settings.EncoderSettings.FrameHeight = "Default";
                            }
                            else
                            {
                                // "1280,720" gives width "1280" and height "720". Both are kept as
                                // text.
                                settings.EncoderSettings.FrameWidth = frameSizes[0];
                                settings.EncoderSettings.FrameHeight = frameSizes[1];
                            }
                            break;
                        case "RateControlMode":
                            settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(xmlFields[i, 1]);
                            break;
                        case "TargetBitRate":
                            settings.EncoderSettings.TargetBitRate = xmlFields[i, 1];
                            break;
                        case "MaxBitRate":
                            settings.EncoderSettings.MaxBitRate = xmlFields[i, 1];
                            break;
                        case "Quantization":
                            string[] qpArray = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // A single "Default" sets both bounds. Otherwise, the first two parts
                            // become QpMin and QpMax.
                            if (qpArray.Length == 1 && qpArray[0] == "Default")
                            {
                                settings.EncoderSettings.QpMin = "Default";
                                settings.EncoderSettings.QpMax = "Default";
                            }
                            else
                            {
                                settings.EncoderSettings.QpMin = qpArray[0];
                                settings.EncoderSettings.QpMax = qpArray[1];
                            }
                            break;
                        case "Profile":
                            settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(xmlFields[i, 1]);
                            break;
                        case "GOP":
                            string[] gopArray = xmlFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // A single "Default" sets both periods. Otherwise, part 0 is IPeriod
                            // and part 1 is PPeriod.
                            if (gopArray.Length == 1 && gopArray[0] == "Default")
                            {
                                settings.EncoderSettings.IPeriod = "Default";
                                settings.EncoderSettings.PPeriod = "Default";
                            }
                            else
                            {
                                settings.EncoderSettings.IPeriod = gopArray[0];
                                settings.EncoderSettings.PPeriod = gopArray[1];
                            }
                            break;
                        case "BitDepth":
                            settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(xmlFields[i, 1]);
                            break;
                        case "Chroma":
                            settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(xmlFields[i, 1]);
                            break;
                        case "FrameRate":
                            settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(xmlFields[i, 1]);
                            break;
                        case "ShowCursor":
                            // Only the exact, case-sensitive text "On" gives true.
                            settings.EncoderSettings.ShowCursor = xmlFields[i, 1].Equals("On");
                            break;
                        case "EncoderState":
                            settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(xmlFields[i, 1]);
                            break;
                        case "EncodingMode":
                            settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(xmlFields[i, 1]);
                            break;

                        // Audio encoder settings fields.
                        case "EncoderNameAudio":
                            // The audio encoder rows fill settings.AudioEncoderSettings.
                            settings.AudioEncoderSettings.AudioEncoderName = xmlFields[i, 1];
                            break;
                        case "SourceAudio":
                            settings.AudioEncoderSettings.SourceName = xmlFields[i, 1];
                            break;
                        case "AudioBitRate":
                            settings.AudioEncoderSettings.BitRate = xmlFields[i, 1];
                            break;
                        case "AudioStreamFormat":
                            settings.AudioEncoderSettings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(xmlFields[i, 1]);
                            break;
                        // This switch matches the labels "AudioAudioProfile" and "AudioProfile",
                        // while the all-recordings parser matches only "AudioProfile".
                        case "AudioAudioProfile":
                        case "AudioProfile":
                            settings.AudioEncoderSettings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(xmlFields[i, 1]);
                            break;
                        case "AudioQualityLevel":
                            settings.AudioEncoderSettings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(xmlFields[i, 1]);
                            break;
                        case "AudioTNS":
                            settings.AudioEncoderSettings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(xmlFields[i, 1]);
                            break;
                        case "AudioMaxLatency":
                            settings.AudioEncoderSettings.MaxLatency = xmlFields[i, 1];
                            break;
                        case "EncoderStateAudio":
                            settings.AudioEncoderSettings.State = AudioEncoderSettings.ConvertLabelStringToState(xmlFields[i, 1]);
                            break;
                        }
                    }
                    catch
                    {
                        // The catch keeps the loop going. The caller learns only that at least one
                        // row failed.
                        parsingErrorDetected = true;
                    }

                }
                // On InternalError the out settings still carry every field that did parse.
                if (parsingErrorDetected)
                {
                    return CommandStatus.InternalError;
                }
                else
                {
                    retVal = CommandStatus.OK;
                }
            }
            // At this point retVal is OK after a clean parse, or the non-data status
            // ErrorFromResult gave.
            return retVal;
        }

        /// <summary>
        /// Start a recording
        /// </summary>
        /// <param name="recordingName">Recording name</param>
        /// <returns>Whether successful</returns>
        public CommandStatus StartRecording(string recordingName)
        {
            // The recording capability gate comes first. When it fails, nothing is sent.
            CommandStatus retVal = capabilities.IsSupported(Capability.Recording);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..
            string command = "StartRecording  \"" + recordingName + "\"";
            // The caller gets ErrorFromResult's status unchanged, without the UnknownError-to-OK
            // mapping used by the data-reading methods.
            retVal = ErrorFromResult(SendCommand(command));
            return retVal;
        }

        /// <summary>
        /// Stop a recording
        /// </summary>
        /// <param name="recordingName">Recording name</param>
        /// <returns>Whether successful</returns>
        public CommandStatus StopRecording(string recordingName)
        {
            // Same gate as StartRecording. The recording name is quoted in the command.
            CommandStatus retVal = capabilities.IsSupported(Capability.Recording);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..
            string command = "StopRecording \"" + recordingName + "\"";
            // The status comes straight from ErrorFromResult on the reply.
            retVal = ErrorFromResult(SendCommand(command));
            return retVal;
        }

        /// <summary>
        /// Actually update a recording
        /// You need to call GetRecordingSettings to get initial values;
        /// updating Name does not work.
        /// </summary>
        /// <param name="recordingName">Recording name</param>
        /// <param name="settings">Properties to use</param>
        /// <returns>Whether successful</returns>
        public CommandStatus SetRecordingSettings(string recordingName, ref RecordingSettings settings)
        {
            // The settings object must be non-null. Its fields are read without a null check on
            // settings itself.
            CommandStatus retVal = capabilities.IsSupported(Capability.Recording);
            if (CommandStatus.OK != retVal)
                return retVal;

            // Preset status for the case where no parameters are built.
            retVal = CommandStatus.Unsupported;
            //otherwise we're good to go..
            StringBuilder command = new StringBuilder();
            StringBuilder commandParameters = new StringBuilder();
            // The name is quoted after the verb, and each parameter below adds its own leading
            // space.
            command.Append("SetRecording \"" + recordingName + "\" ");
            // The video encoder is sent only if both the EncoderSettings object and its name are
            // set. The other encoder fields are not part of this command.
            if (settings.EncoderSettings != null &&
                settings.EncoderSettings.EncoderName != null)
            {
                // For example, EncoderName "Enc1" adds /E:"Enc1".
                commandParameters.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }
            if (settings.AudioEncoderSettings != null &&
                settings.AudioEncoderSettings.AudioEncoderName != null)
            {
                // The audio encoder name goes out as /A:"name" under the same two null checks.
                commandParameters.Append(" /A:\"" + settings.AudioEncoderSettings.AudioEncoderName + "\"");
            }
            // A null string field is left out of the command. An empty string is still sent, as an
            // empty quoted value.
            if (settings.FilePath != null)
                commandParameters.Append(" /FilePath:\"" + settings.FilePath + "\"");
            if (settings.FileName != null)
                commandParameters.Append(" /FileName:\"" + settings.FileName + "\"");
            // FileSplitLengthTime is an int and is always added. For example, 0 gives /TL:0, so
            // the command always carries at least this parameter.
            commandParameters.Append(" /TL:" + settings.FileSplitLengthTime);
            if (settings.Username != null)
                commandParameters.Append(" /Username:\"" + settings.Username + "\"");
            // Password is sent as plain quoted text within the same command line.
            if (settings.Password != null)
                commandParameters.Append(" /Password:\"" + settings.Password + "\"");

            // Because /TL is always present, this check passes whenever the gate passed, and the
            // command is sent.
            if (commandParameters.ToString().Length > 0)
            {
                command.Append(commandParameters.ToString());
                // The returned status is ErrorFromResult's, unmapped.
                retVal = ErrorFromResult(SendCommand(command.ToString()));
            }

            return retVal;
        }

        /// <summary>
        /// Returns a list of names of Audio Tracks
        /// on this appliance.
        /// </summary>
        /// <returns>Whether successful</returns>
        public CommandStatus GetAudioTrackNames(out string[] audioTrackNames)
        {
            // Stays null on any failure, so callers must check the status before using the array.
            audioTrackNames = null;
            // Audio track commands are gated on Audio_Core rather than on Recording.
            CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
            if (CommandStatus.OK != retVal)
                return retVal;

            //otherwise we're good to go..
            string sResult = SendCommand("AudioTrack");
            retVal = ErrorFromResult(sResult);
            // A data reply is split into names on CR, LF and double quotes, with empty pieces
            // removed. For example, "\"Mix\"\r\n\"Mic\"" gives "Mix" and "Mic", and Array.Sort
            // then orders them with the default culture-aware string comparer.
            if (retVal == CommandStatus.UnknownError)
            {
                //parse out the audio track names
                audioTrackNames = sResult.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
                //sort the string..
                Array.Sort(audioTrackNames);

                // OK is set only after the names have been split and sorted.
                retVal = CommandStatus.OK;
            }
            return retVal;
        }

       /// <summary>
        /// Get an Audio Track on this appliance.
        /// </summary>
        /// <param name="audioTrackName">Name of the audio track</param>
        /// <param name="audioTrack">Audio track object</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetAudioTrack(string audioTrackName, out AudioTrack audioTrack)
        {
            // Null on every path except a match.
            audioTrack = null;
            CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
            if (CommandStatus.OK != retVal)
                return retVal;

            //otherwise we're good to go..
            retVal = CommandStatus.NotFound;
            string[] audioTrackNames;
            // Any failure from GetAudioTrackNames, including a missing capability, ends as
            // NotFound.
            if (CommandStatus.OK == GetAudioTrackNames(out audioTrackNames))
            {
                // A current-culture, case-insensitive comparer, so "mix" finds "Mix".
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // Binary search over the list GetAudioTrackNames sorted. It depends on that sort
                // order agreeing with this case-insensitive comparer.
                if(Array.BinarySearch(audioTrackNames, audioTrackName, comparer) >= 0)
                {
                    // The track object keeps the caller's spelling of the name.
                    audioTrack = new AudioTrack(this, audioTrackName);
                    retVal = CommandStatus.OK;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Get an Audio Track's current settings
        /// </summary>
        /// <param name="settings">Properties object that represents the settings</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetAudioTrackSettings(string audioTrackName, out AudioTrackSettings settings)
        {
            // A new settings object is returned even when the command fails. Null is returned only
            // when the capability check fails.
            settings = null;
            CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..

            settings = new AudioTrackSettings();

            // For example, AudioTrack "Mix".
            string command = "AudioTrack \"" + audioTrackName + "\"";
            string sResult = SendCommand(command);
            retVal = ErrorFromResult(sResult);
            // Only a data reply (UnknownError) is parsed. Other statuses are returned with a
            // settings object holding only defaults.
            if (retVal == CommandStatus.UnknownError)
            {
                string[,] xmlFields = GetFields(sResult);
                // The name comes from the argument, since the switch has no name case.
                settings.AudioTrackName = audioTrackName;
                // Length / 2 counts label/value rows. Each row is matched by its label in column
                // 0.
                for (int i = 0; i < xmlFields.Length / 2; i++)
                {
                    if (xmlFields[i, 1] == CommandStatus.Unsupported.ToString()) continue;
                    if (xmlFields[i, 1] == CommandStatus.NotSupported.ToString()) continue;
                    if (xmlFields[i, 1] == CommandStatus.InvalidParameters.ToString()) continue;

                    // This loop has no try/catch, so a conversion failure below throws out of the
                    // method instead of becoming InternalError.
                    switch (xmlFields[i, 0])
                    {
                    case "Source":
                        settings.SourceName = xmlFields[i, 1];
                        break;
                    case "AudioOutputDesc":
                        settings.AudioOutputDescriptor = xmlFields[i, 1];
                        break;
                    case "AudioOutput":
                        // Convert.ToInt32 gives 0 for null and throws on text that isn't numeric.
                        settings.AudioOutputIndex = Convert.ToInt32(xmlFields[i, 1]);
                        break;
                    case "Volume":
                        // Volume is parsed the same way. For example, "75" gives 75.
                        settings.Volume = Convert.ToInt32(xmlFields[i, 1]);                           
                        break;
                    case "Mute":
                        // Compared case-insensitively with the class's Muted constant. Any other
                        // text reads as unmuted.
                        settings.Muted = xmlFields[i, 1].Equals(Muted, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "Status":
                        // Only a value equal to "Active", ignoring case, sets Active. Any other
                        // status text gives false.
                        settings.Active = xmlFields[i, 1].Equals("Active", StringComparison.InvariantCultureIgnoreCase);
                        break;
                    }
                }
                // OK follows any data reply, whatever labels it did or didn't contain.
                retVal = CommandStatus.OK;
            }
            return retVal;
        }

        /// <summary>
        /// Actually update an Audio Track
        /// You need to call GetAudioTrackSettings to get initial values;
        /// updating Name does not work.
        /// </summary>
        /// <param name="audioTrackName">Audio track name</param>
        /// <param name="settings">Properties to use</param>
        /// <returns>Whether successful</returns>
        public CommandStatus SetAudioTrackSettings(string audioTrackName, ref AudioTrackSettings settings)
        {
            // The settings object must be non-null, since it is read without a check.
            CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
            if (CommandStatus.OK != retVal)
                return retVal;

            // Preset status in case no parameters are built.
            retVal = CommandStatus.Unsupported;
            //otherwise we're good to go..
            StringBuilder command = new StringBuilder();
            StringBuilder commandParameters = new StringBuilder();
            command.Append("SetAudioTrack \"" + audioTrackName + "\" ");
            // The source is sent only when it has non-whitespace text. For example, "Mic 1" adds
            // /S:"Mic 1".
            if (!string.IsNullOrWhiteSpace(settings.SourceName))
            {
                commandParameters.Append(" /S:\"" + settings.SourceName + "\"");
            }
            // The output index is sent only when the appliance reports multi-output audio tracks.
            if (capabilities.IsSupported(Capability.AudioTracks_Multiple_Outputs) == CommandStatus.OK)
            {
                // A negative index, such as -1, leaves /AO out. Index 2 adds /AO:2.
                if (settings.AudioOutputIndex >= 0)
                {
                    commandParameters.Append(" /AO:" + settings.AudioOutputIndex.ToString());
                }
            }
            // Volume is always sent, so a settings object never read back from the appliance still
            // sends its default volume.
            commandParameters.Append(" /V:" + settings.Volume.ToString());
            // Mute is always sent, as the class's Muted or Unmuted constant.
            commandParameters.Append(" /Mute:" + (settings.Muted ? NetworkAPI.Appliance.Muted : NetworkAPI.Appliance.Unmuted));

            // /V and /Mute are always added, so this check passes and the command is sent whenever
            // the gate passed.
            if (commandParameters.ToString().Length > 0)
            {
                command.Append(commandParameters.ToString());
                retVal = ErrorFromResult(SendCommand(command.ToString()));
            }

            return retVal;
        }

        /// <summary>
        /// Set the background audio for this appliance.
        /// You can use GetCurrentStatus to get the audio track name.
        /// </summary>
        /// <param name="audioTrackName">Name of audio track</param>
        /// <returns>Whether successful</returns>
        public CommandStatus SetBackgroundAudio(string audioTrackName)
        {
            // Needs the BackgroundAudio capability, not Audio_Core.
            CommandStatus retVal = capabilities.IsSupported(Capability.BackgroundAudio);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..
            string command = "SetBackgroundAudio  /A:\"" + audioTrackName + "\"";
            // The track name travels as /A:"name". The status is ErrorFromResult's, unmapped.
            retVal = ErrorFromResult(SendCommand(command));
            return retVal;
        }

        /// <summary>
        /// Create a new audio track for the appliance.
        /// You have to set attributes separately.
        /// </summary>
        /// <param name="audioTrackName">Name of audio track to create</param>
        /// <param name="sourceName">Source of the audio</param>
        /// <returns>Whether successful</returns>
        public CommandStatus CreateAudioTrack(string audioTrackName, string sourceName = null)
        {
            // Creating and deleting tracks are both gated on AudioTracks_Single_Output.
            CommandStatus retVal = capabilities.IsSupported(Capability.AudioTracks_Single_Output);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..

            string command = "CreateAudioTrack \"" + audioTrackName + "\"" + (!string.IsNullOrWhiteSpace(sourceName) ? " \"" + sourceName + "\"" : string.Empty);
            // Source is optional. ("Mix", "Mic 1") sends CreateAudioTrack "Mix" "Mic 1", while a
            // null or whitespace source sends only CreateAudioTrack "Mix".
            retVal = ErrorFromResult(SendCommand(command));
            return retVal;
        }

        /// <summary>
        /// Delete an audio track.  You can only delete audio tracks you've created 
        /// and can't delete some specific tracks.
        /// </summary>
        /// <param name="audioTrackName">Name of audio track to delete</param>
        /// <returns>Whether successful</returns>
        public CommandStatus DeleteAudioTrack(string audioTrackName)
        {
            // Same capability as CreateAudioTrack. Nothing is sent if it is missing.
            CommandStatus retVal = capabilities.IsSupported(Capability.AudioTracks_Single_Output);
            if (CommandStatus.OK != retVal)
                return retVal;
            //otherwise we're good to go..
            string command = "DeleteAudioTrack \"" + audioTrackName + "\"";
            // Whether the appliance refuses a protected track is decided by its reply, which
            // ErrorFromResult maps.
            retVal = ErrorFromResult(SendCommand(command));
            return retVal;
        }

        /// <summary>
        /// Returns a list of outputs
        /// on this appliance.
        /// </summary>
        /// <returns>Whether successful</returns>
        public CommandStatus GetAudioOutputs(out string[] audioOutputs)
        {
            // Null on every path but success.
            audioOutputs = null;
            // Needs the multi-output capability, the same one that allows /AO in
            // SetAudioTrackSettings.
            CommandStatus retVal = capabilities.IsSupported(Capability.AudioTracks_Multiple_Outputs);
            if (CommandStatus.OK != retVal)
                return retVal;

            //otherwise we're good to go..
            string sResult = SendCommand("GetAudioOutputs");
            retVal = ErrorFromResult(sResult);
            if (retVal == CommandStatus.UnknownError)
            {
                //parse out the audio outputs
                audioOutputs = sResult.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // The data reply is split on CR and LF only, so quotes stay in the entries, and
                // the appliance's order is kept without sorting.
                retVal = CommandStatus.OK;
            }
            return retVal;
        }

        ///<summary>
        /// Get the list of Layout names
        /// On this Appliance
        /// </summary>
        /// <returns>Whether successful</returns>
        public CommandStatus GetLayouts(out string[] layouts)
        {
            // Layout listing has no capability check and is sent on every call.
            string result = SendCommand("Layout");
            CommandStatus retVal = ErrorFromResult(result);
            // Any recognised error leaves layouts null. Only a data reply is parsed.
            if (CommandStatus.UnknownError != retVal)
            {
                layouts = null;
                return retVal;
            }
            //otherwise parse the data
            layouts = result.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
            // Names are split on CR, LF and double quotes but are not sorted, so lookups must
            // scan.
            return CommandStatus.OK;
        }

        /// <summary>
        /// Get a Layout on this Appliance
        /// </summary>
        /// <param name="layoutName">Name of the Layout</param>
        /// <param name="layout">output Layout object</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetLayout(string layoutName, out Layout layout)
        {
            // Null unless a matching layout name is found.
            layout = null;
            string[] layoutNames;
            // Array.Exists scans linearly with string.Compare ignoring case under the current
            // culture, so the unsorted GetLayouts output is fine here. For example, "DEFAULT"
            // matches "Default".
            if (CommandStatus.OK == GetLayouts(out layoutNames) &&
                    Array.Exists(layoutNames, element => string.Compare(element, layoutName, true) == 0))
            {
                // Built with the caller's spelling. No further command is sent here.
                layout = new Layout(this, layoutName);
                return CommandStatus.OK;
            }
            // A failed layout listing and a missing name both end as NotFound.
            return CommandStatus.NotFound;
        }


        /// <summary>
        /// Fetches a layout together with its windows in one Layout "name" /W command, splitting
        /// the reply into numbered window blocks that StreamingWindow.FromResult parses. Both out
        /// values are assigned before the command is sent, so a caller always gets a Layout object
        /// and a list, which may be empty or partly filled on failure.
        /// </summary>
        public CommandStatus GetLayoutAndWindows(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            layout = new Layout(this, layoutName);
            windowsList = new List<StreamingWindow>();

            // Send the command
            string result = SendCommand("Layout \"" + layoutName + "\" /W");

            // Handle the special case that the Layout name is wrong
            if (ErrorFromResult(result) == CommandStatus.NotFound)
                return CommandStatus.NotFound;

            // Handle the special case that an older device (1.x) that does not support the -W -D did not reject the request,
            // in which case we should ask again without the -W.  In this case the error for the unknown field -W indicates
            // that this issue is occuring.
            if (ErrorFromResult(result) == CommandStatus.InvalidParameters)
                return GetLayoutAndWindowsLegacy(layoutName, out layout, out windowsList);

            // Parse the response for Windows until there are no more
            int windowCount = 0;
            // The header includes "\r\n", so "Window 1\r\n" can't match inside "Window 10\r\n".
            // Headers must be numbered from 0 without gaps, since a missing number stops the loop.
            string windowHeader = "Window 0\r\n";
            // A reply with no "Window 0" header leaves the list empty and still returns OK.
            while (result.Contains(windowHeader))
            {
                // Start where the Window number text is
                int index = result.IndexOf(windowHeader) + windowHeader.Length;

                // Determine window definition text so we can parse it
                windowHeader = "Window " + (windowCount + 1).ToString() + "\r\n";
                string windowDefinition;
                if (result.Contains(windowHeader))
                {
                    // IndexOf finds the first occurrence of the next header. The block runs from
                    // the end of the current header up to it.
                    int endIndex = result.IndexOf(windowHeader);
                    // For example, "Window 0\r\nA\r\nWindow 1\r\nB" gives "A\r\n" for window 0. In
                    // the next pass, with no "Window 2\r\n", window 1 takes the rest of the text,
                    // "B".
                    windowDefinition = result.Substring(index, endIndex - index);
                }
                else
                {
                    // This is the last window listed
                    windowDefinition = result.Substring(index);
                }

                // Parse the window definition
                StreamingWindow window;
                // The window's index is passed with its text, so each StreamingWindow knows its
                // position.
                CommandStatus windowStatus = StreamingWindow.FromResult(windowCount, windowDefinition, out window);
                // The first window that fails to parse ends the method with its status. Windows
                // parsed earlier stay in windowsList.
                if (windowStatus != CommandStatus.OK)
                    return windowStatus;
                // Windows are added in header order, so list position matches the window number.
                windowsList.Add(window);

                // On to the next window
                windowCount++;
            }

            // We were successful if we made it to the end
            return CommandStatus.OK;
        }

        /// <summary>
        /// Get the name of the current Layout
        /// </summary>
        /// <param name="layoutName">output name of the current Layout</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetCurrentLayout(out string layoutName)
        {
            // Empty unless the appliance is ready.
            layoutName = string.Empty;
            // A not-ready appliance reports InvalidCredential and sends nothing.
            if (IsReady)
            {
                // The Status reply is not checked with ErrorFromResult.
                string resultText = SendCommand("Status");
                // GetField pulls the CurrentLayout value from the Status text, and OK is returned
                // whatever that value is.
                layoutName = GetField(resultText, "CurrentLayout");
                return CommandStatus.OK;
            }
            return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// Get the name of the background audio track
        /// </summary>
        /// <param name="audioTrackName">output name of the background audio track</param>
        /// <returns>Whether successful</returns>
        public CommandStatus GetBackgroundAudioTrack(out string audioTrackName)
        {
            // Empty on any early return.
            audioTrackName = string.Empty;
            // Readiness is checked before the capability, so a not-ready appliance reports
            // InvalidCredential even if it also lacks audio support.
            if (IsReady)
            {
                // The Audio_Core gate applies only once the appliance is ready.
                CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
                if (CommandStatus.OK != retVal)
                    return retVal;

                // Reads the same Status command as GetCurrentLayout, without checking the reply's
                // status.
                string resultText = SendCommand("Status");
                // The track name is the AudioTrack field of the Status reply.
                audioTrackName = GetField(resultText, "AudioTrack");
                return CommandStatus.OK;
            }
            return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// Create a new Layout in this Appliance
        /// </summary>
        /// <param name="layoutName">name of the new Layout</param>
        /// <returns>Whether successful</returns>
        public CommandStatus CreateLayout(string layoutName)
        {
            // Layout creation has no capability gate. ErrorFromResult's status goes back
            // unchanged.
            string command = "CreateLayout \"" + layoutName + "\"";
            return ErrorFromResult( SendCommand(command));
        }

        /// <summary>
        /// Delete a previously-created layout from this Appliance.
        /// </summary>
        /// <param name="layoutName">name of Layout</param>
        /// <returns>Whether successful</returns>
        public CommandStatus DeleteLayout(string layoutName)
        {
            // Quoted name. As with creation, there is no capability check and the status is not
            // mapped.
            string command = "DeleteLayout \"" + layoutName + "\"";
            return ErrorFromResult( SendCommand(command));
        }

        /// <summary>
        /// Sends ApplyLayout "name" and returns ErrorFromResult's status unchanged, with no
        /// capability or readiness check.
        /// </summary>
        public CommandStatus ApplyLayout(string layoutName)
        {
            string command = "ApplyLayout \"" + layoutName + "\"";
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Set the audio track of a Layout
        /// </summary>
        /// <param name="layoutName">Name of Layout</param>
        /// <returns>Whether successful</returns>
        public CommandStatus SetLayoutAudioTrack(string layoutName, string audioTrackName)
        {
            // Needs Audio_Core. The command is not sent without it.
            CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
            if (CommandStatus.OK != retVal)
                return retVal;

            // For example, ("Main", "Mix") sends SetLayout "Main" /A:"Mix".
            string command = "SetLayout \"" + layoutName + "\" /A:\"" + audioTrackName + "\"";
            return ErrorFromResult(SendCommand(command));
        }

       /// <summary>
       /// Assigns several audio tracks to one layout. Passing more than one name also needs the
       /// AudioTracks_Single_Output capability.
       /// </summary>
       public CommandStatus SetLayoutAudioTracks(string layoutName, List<string> audioTrackNames)
       {
           CommandStatus retVal = capabilities.IsSupported(Capability.Audio_Core);
           if (CommandStatus.OK != retVal)
               return retVal;

           // audioTrackNames must be non-null, and Count is read after the Audio_Core gate. A list
           // of zero or one name skips the second capability check.
           if (audioTrackNames.Count > 1) {
               retVal = capabilities.IsSupported(Capability.AudioTracks_Single_Output);
               if (CommandStatus.OK != retVal)
                   return retVal;
           }

           // All the names go into a single quoted /A value.
           string command = "SetLayout \"" + layoutName + "\" /A:\"";
           // Names are joined with commas and no spaces. ["Mix", "Mic"] gives /A:"Mix,Mic", and an
           // empty list gives /A:"".
           for (int i = 0; i < audioTrackNames.Count; i++) {
             command += audioTrackNames[i];
             if (i < audioTrackNames.Count -1) {
               command += ",";
             }
           }
           // Closes the quoted list that the /A prefix opened.
           command += "\"";

           // The status from ErrorFromResult is returned unmapped.
           return ErrorFromResult(SendCommand(command));
       }

        /// <summary>
        /// Get the list of DistributedWall names
        /// On this Appliance
        /// </summary>
        /// <returns>Whether successful</returns>
        public CommandStatus GetDistributedWallNames(out string[] distributedWallNames)
        {
            // Null on every failure path.
            distributedWallNames = null;
            // All distributed wall calls are gated on the DistributedWall capability.
            CommandStatus retVal = capabilities.IsSupported(Capability.DistributedWall);
            if (CommandStatus.OK != retVal)
                return retVal;

            //otherwise we're good to go..
            string sResult = SendCommand("DistributedWall");
            retVal = ErrorFromResult(sResult);
            // A data reply is split on CR, LF and quotes, then sorted, in the same way as the
            // audio track names.
            if (retVal == CommandStatus.UnknownError)
            {
                //parse out the distributed wall names
                distributedWallNames = sResult.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
                //sort the string..
                Array.Sort(distributedWallNames);

                // OK is set only after the names have been split and sorted.
                retVal = CommandStatus.OK;
            }
            return retVal;
        }

        /// <summary>
        /// Queries the primary device of one distributed wall by sending DistributedWall "name"
        /// /Primary.
        /// </summary>
        public CommandStatus GetDistributedWallPrimary(string distributedWallName, out string primaryDevice)
        {
            // Null unless the appliance returns data.
            primaryDevice = null;
            CommandStatus retVal = capabilities.IsSupported(Capability.DistributedWall);
            if (CommandStatus.OK != retVal)
                return retVal;

            // The wall name is quoted inside the formatted command.
            string sResult = SendCommand(String.Format("DistributedWall \"{0}\" /Primary", distributedWallName));
            retVal = ErrorFromResult(sResult);
            if (retVal == CommandStatus.UnknownError)
            {
                // The whole reply text becomes the result, with no trimming or line splitting, so
                // any line breaks in the reply stay in primaryDevice.
                primaryDevice = sResult;

                retVal = CommandStatus.OK;
            }
            return retVal;
        }

        /// <summary>
        /// Sends HideDistributedWallPattern once the DistributedWall gate passes.
        /// </summary>
        public CommandStatus HideDistributedWallPattern()
        {
            // Without the capability, the gate's status is returned and nothing is sent. Otherwise
            // ErrorFromResult's status comes back unchanged.
            CommandStatus retVal = capabilities.IsSupported(Capability.DistributedWall);
            if (CommandStatus.OK != retVal)
                return retVal;

            //otherwise we're good to go..
            return ErrorFromResult( SendCommand(String.Format( "HideDistributedWallPattern")));
        }
    }
}
