/*
 * Translates the appliance's text command protocol into typed results and back. Both source
 * queries follow the same path: an optional capability check, SendCommand, ErrorFromResult to pick
 * out device errors, then GetFields to split the reply into a label/value table that a switch
 * copies into SourceSettings objects. The encoder methods do the reverse: each builds a quoted
 * command line from its arguments, sends it, and returns the status that ErrorFromResult derives
 * from the reply. GetEncoder builds on GetEncoderNames, which returns a sorted name list that it
 * then binary-searches.
 */
using System;
using System.Collections.Generic;

namespace NetworkAPI
{
    /// <summary>
    /// The Appliance class implements all the Network API commands related to appliance control.
    /// 
    /// The methods that implement the Network API commands return a CommandStatus as a return value.
    /// <br> The CommandStatus returned by every method can be compared to the CommandStatus.OK value to determine 
    ///    the success of the operation.
    /// </br> 
    /// <br> CommandStatus.OK means the Network API command has executed successfully </br>
    /// <br> Any other value of CommandStatus indicates a unsuccessful operation. </br>
    /// </summary>
    public partial class Appliance
    {
        #region appliance control methods

        /// <summary>
        /// Reads every source in one "Source /All" request and returns them keyed by source name. A
        /// Source row opens a new entry, and the property rows that follow fill that entry until
        /// the next Source row. The result is OK only if every row was handled without an
        /// exception.
        /// </summary>
        public CommandStatus GetAllSourcesSettings(out Dictionary<string, SourceSettings> allSourcesSettings)
        {
            // Created before any check so the caller gets a usable, possibly empty, dictionary
            // even when the method returns early with an error status.
            allSourcesSettings = new Dictionary<string, SourceSettings>();

            // Appliances without the Source capability are rejected here, before anything is sent,
            // and the capability status is passed back unchanged.
            CommandStatus status = capabilities.IsSupported(Capability.Source);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string result = SendCommand("Source /All");

            // In this code, UnknownError means the reply is not a recognised error and so carries
            // data to parse. Any other status, OK included, is returned at once with the
            // dictionary still empty.
            status = ErrorFromResult(result);
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }

            // Each row of the table is read as a label in column 0 and a value in column 1.
            string[,] resultFields = GetFields(result);

            // Holds the name from the most recent Source row; every property row is written into
            // the entry with this key, so property rows must come after their Source row.
            string sourceName = String.Empty;
            // Set by any row that throws. The loop keeps going, so one bad row does not stop the
            // rows after it from being stored.
            bool internalError = false;
            for (int i = 0; i < resultFields.GetLength(0); ++i)
            {
                // A value equal to the name of one of these CommandStatus members (the text
                // Enum.ToString gives) marks a property the device did not report, so that row is
                // skipped and the property keeps its initial value.
                if (resultFields[i, 1] == CommandStatus.Unsupported.ToString() ||
                    resultFields[i, 1] == CommandStatus.NotSupported.ToString() ||
                    resultFields[i, 1] == CommandStatus.InvalidParameters.ToString())
                {
                    continue;
                }

                // The try wraps each row on its own. A failed conversion, a missing key or a short
                // array only marks internalError for that row.
                try
                {
                    switch (resultFields[i, 0])
                    {
                        case "Source":
                            sourceName = resultFields[i, 1];
                            // Dictionary.Add throws on a name that is already present. The catch
                            // then marks an internal error, the type row is not consumed, and
                            // later property rows update the existing entry for that name.
                            allSourcesSettings.Add(sourceName, new SourceSettings());
                            {
                                SourceSettings.SourceType typeResult;
                                // The pre-increment moves the loop onto the next row and parses
                                // its label column as the source type, case-insensitively. That
                                // row is therefore used up here and is never sent through the
                                // switch.
                                if (((Enum.TryParse<SourceSettings.SourceType>(resultFields[++i, 0], true, out typeResult)) == false))
                                {
                                    // An unknown type ends the whole call. Entries added before
                                    // this point remain in the dictionary.
                                    return CommandStatus.UnknownError;
                                }
                                allSourcesSettings[sourceName].Type = typeResult;
                            }
                            break;
                        case "Brightness":
                            // Convert.ToInt32 throws on text that is not an integer or is outside
                            // Int32 range; the catch turns that into an internal error and leaves
                            // Brightness as it was.
                            allSourcesSettings[sourceName].Brightness = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Contrast":
                            allSourcesSettings[sourceName].Contrast = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Hue":
                            allSourcesSettings[sourceName].Hue = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Saturation":
                            allSourcesSettings[sourceName].Saturation = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Rotation":
                            allSourcesSettings[sourceName].Rotation = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Color Decimation":
                            // Ordinal, case-sensitive comparison: only the exact text "On" gives
                            // true, and any other value gives false.
                            allSourcesSettings[sourceName].ColorDecimation = resultFields[i, 1].Equals("On");
                            break;
                        case "StreamFiltering":
                            // EnumTryParse receives the Undefined member as its fallback, which is
                            // used when the text does not name a filtering type.
                            allSourcesSettings[sourceName].Filtering = EnumTryParse<SourceSettings.FilteringType>(resultFields[i, 1], SourceSettings.FilteringType.Undefined);
                            break;
                        case "Height":
                            allSourcesSettings[sourceName].Height = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Width":
                            allSourcesSettings[sourceName].Width = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "CaptureRate":
                            allSourcesSettings[sourceName].CaptureRate = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "RenderRate":
                            allSourcesSettings[sourceName].RenderRate = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Channel":
                            allSourcesSettings[sourceName].Channel = resultFields[i, 1];
                            break;
                        case "Protocol":
                            {
                                // The reply text is changed by replacing every '+' with '_' before
                                // it is parsed as a ProtocolType name.
                                string strResult = resultFields[i, 1].Replace('+', '_');
                                allSourcesSettings[sourceName].Protocol = EnumTryParse<SourceSettings.ProtocolType>(strResult, SourceSettings.ProtocolType.Undefined);
                            }
                            break;
                        case "Decoder":
                            allSourcesSettings[sourceName].Decoder = EnumTryParse<SourceSettings.DecoderType>(resultFields[i, 1], SourceSettings.DecoderType.Undefined);
                            break;
                        case "IPAddress":
                            allSourcesSettings[sourceName].IPAddress = resultFields[i, 1];
                            break;
                        case "Port":
                            allSourcesSettings[sourceName].Port = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "CroppingRectangle":
                            {
                                // The value is read as four comma-separated edges: left, top,
                                // right, bottom. Empty pieces are dropped, so "10,,20,30,40" still
                                // yields four numbers. Fewer than four pieces makes the indexing
                                // throw, which counts as an internal error.
                                string[] arrResult = resultFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                int left = Convert.ToInt32(arrResult[0]);
                                int top = Convert.ToInt32(arrResult[1]);
                                int right = Convert.ToInt32(arrResult[2]);
                                int bottom = Convert.ToInt32(arrResult[3]);
                                // Edges become width and height by subtraction; for example
                                // "10,20,110,220" gives a Rectangle at (10,20) with width 100 and
                                // height 200.
                                allSourcesSettings[sourceName].CroppingRectangle = new System.Drawing.Rectangle(left, top, right - left, bottom - top);
                            }
                            break;
                        case "Status":
                            // Only the exact text "Active" makes the source active; any other
                            // status text makes it inactive.
                            allSourcesSettings[sourceName].Active = resultFields[i, 1].Equals("Active");
                            break;
                        case "ConnectionType":
                            {
                                // Every '/' is replaced with '_' before parsing, in the same way
                                // Protocol replaces '+'.
                                String strResult = resultFields[i, 1].Replace('/', '_');
                                allSourcesSettings[sourceName].ConnectionType = EnumTryParse<SourceSettings.SourceConnectionType>(strResult, SourceSettings.SourceConnectionType.Undefined);
                            }
                            break;
                        case "Format":
                            allSourcesSettings[sourceName].Format = EnumTryParse<SourceSettings.InputSourceFormat>(resultFields[i, 1], SourceSettings.InputSourceFormat.Undefined);
                            break;
                        case "Interlaced":
                            // Case-sensitive: "YES" gives true, while "Yes" or "yes" give false.
                            // The Connected and AudioTrack rows below compare without case.
                            allSourcesSettings[sourceName].Interlaced = resultFields[i, 1].Equals("YES");
                            break;
                        case "AudioVolume":
                            allSourcesSettings[sourceName].AudioVolume = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Path":
                            allSourcesSettings[sourceName].Path = resultFields[i, 1];
                            break;
                        case "Command":
                            allSourcesSettings[sourceName].Command = resultFields[i, 1];
                            break;
                        case "State":
                            allSourcesSettings[sourceName].State = EnumTryParse<SourceSettings.StreamState>(resultFields[i, 1], SourceSettings.StreamState.Undefined);
                            break;
                        case "RenderingMode":
                            allSourcesSettings[sourceName].RenderingMode = EnumTryParse<SourceSettings.RenderingModeType>(resultFields[i, 1], SourceSettings.RenderingModeType.Undefined);
                            break;
                        case "Detection Filters":
                            {
                                // The value lists filter names joined by '+', for example "A+B".
                                // Each piece is parsed on its own.
                                var filters = resultFields[i, 1].Split('+');
                                foreach (var filter in filters)
                                {
                                    // Each parsed piece is ORed into the value the field already
                                    // holds, so the filters build up as flags. A piece that does
                                    // not parse adds the DEFAULT member passed in as the fallback.
                                    allSourcesSettings[sourceName].DetectionFilter |= EnumTryParse<SourceSettings.DetectionFilterType>(filter, SourceSettings.DetectionFilterType.DEFAULT);
                                }
                            }
                            break;
                        case "Inactive Stream":
                            {
                                // The value is read as comma-separated parts. Only two or three
                                // parts are handled; any other count leaves InactiveStream
                                // unchanged.
                                var elements = resultFields[i, 1].Split(',');
                                // Two parts are read as action type and trigger, with Undefined as
                                // the fallback for each.
                                if (elements.Length == 2) // type, action
                                {
                                    allSourcesSettings[sourceName].InactiveStream.Type = EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(elements[0], SourceSettings.InactiveStreamAction.ActionType.Undefined);
                                    allSourcesSettings[sourceName].InactiveStream.Trigger = EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(elements[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                    // With no third part there is no image, so any earlier image
                                    // path is cleared.
                                    allSourcesSettings[sourceName].InactiveStream.ImagePath = string.Empty;
                                }
                                else if (elements.Length == 3) // type, action, value
                                {
                                    // In the three-part form the type falls back to Default, not
                                    // Undefined, when it does not parse.
                                    allSourcesSettings[sourceName].InactiveStream.Type = EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(elements[0], SourceSettings.InactiveStreamAction.ActionType.Default);
                                    // The third part goes to ColorFill or ImagePath depending on
                                    // the parsed type. For any other type it is dropped.
                                    switch (allSourcesSettings[sourceName].InactiveStream.Type)
                                    {
                                        case SourceSettings.InactiveStreamAction.ActionType.ColorFill:
                                            allSourcesSettings[sourceName].InactiveStream.ColorFill = elements[2];
                                            break;
                                        case SourceSettings.InactiveStreamAction.ActionType.CustomImage:
                                            allSourcesSettings[sourceName].InactiveStream.ImagePath = elements[2];
                                            break;
                                        default:
                                            break;
                                    }
                                    // The trigger is parsed from the second part after the
                                    // type-specific value is stored, with Undefined as the
                                    // fallback.
                                    allSourcesSettings[sourceName].InactiveStream.Trigger = EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(elements[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                }
                            }
                            break;
                        case "PhaseAdjustment":
                            {
                                byte phaseAdjustment = 0;
                                // byte.TryParse accepts only 0 to 255. Text outside that range or
                                // not numeric leaves PhaseAdjustment unchanged and does not count
                                // as an error.
                                if (byte.TryParse(resultFields[i, 1], out phaseAdjustment))
                                {
                                    allSourcesSettings[sourceName].PhaseAdjustment = phaseAdjustment;
                                }
                            }
                            break;
                        case "CaptureOffset(x,y)":
                            {
                                // The label keeps the literal text "CaptureOffset(x,y)". The value
                                // must split into exactly two comma-separated parts, or the
                                // offsets are left unchanged.
                                var offsetValue = resultFields[i, 1].Split(',');
                                if (offsetValue.Length == 2) // <x, y>
                                {
                                    int x = 0;
                                    int y = 0;

                                    // ignore parsing errors
                                    int.TryParse(offsetValue[0], out x);
                                    // A part that does not parse becomes 0 through TryParse, so
                                    // "5,abc" gives Point(5, 0) and is not counted as an error.
                                    int.TryParse(offsetValue[1], out y);

                                    allSourcesSettings[sourceName].CaptureOffsets = new System.Drawing.Point(x, y);
                                }
                            }
                            break;
                        case "URL":
                            allSourcesSettings[sourceName].URL = resultFields[i, 1];
                            break;
                        case "Passphrase":
                            allSourcesSettings[sourceName].Passphrase = resultFields[i, 1];
                            break;
                        case "Recovery":
                            // Only the exact text "Enabled" turns automatic recovery on.
                            allSourcesSettings[sourceName].AutoRecovery = resultFields[i, 1].Equals("Enabled");
                            break;
                        case "Recovery attempts":
                            // The word "Default" is stored as -1, so callers can tell the device
                            // default apart from an explicit number of attempts.
                            if (resultFields[i, 1].Equals("Default"))
                            {
                                allSourcesSettings[sourceName].RecoveryAttempts = -1;
                            }
                            else
                            {
                                allSourcesSettings[sourceName].RecoveryAttempts = Convert.ToInt32(resultFields[i, 1]);
                            }
                            break;
                        case "Recovery delay":
                            // As with the attempts row, "Default" is stored as -1 and any other
                            // value must be an integer.
                            if (resultFields[i, 1].Equals("Default"))
                            {
                                allSourcesSettings[sourceName].AttemptDelay = -1;
                            }
                            else
                            {
                                allSourcesSettings[sourceName].AttemptDelay = Convert.ToInt32(resultFields[i, 1]);
                            }
                            break;
                        case ("LowLatency"):
                            {
                                // Case-insensitive invariant comparison, so "on", "On" and "ON"
                                // all give true.
                                allSourcesSettings[sourceName].LowLatency = resultFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                        // The position of the default label does not affect matching in C#. The
                        // MultiCast, Connected and AudioTrack cases below it are still matched by
                        // their labels.
                        default:
                            break;
                           
                        case "MultiCast":
                            {
                                allSourcesSettings[sourceName].MultiCast = resultFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                        case "Connected":
                            {
                                allSourcesSettings[sourceName].Connected = resultFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                        case "AudioTrack":
                            {
                                allSourcesSettings[sourceName].AudioTrack = resultFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                    }
                }
                catch 
                {
                    // The exception is swallowed so the remaining rows are still parsed. Only the
                    // flag records that something failed.
                    internalError = true;
                }
            }

            // Even with InternalError, the dictionary keeps every entry and property that was
            // parsed successfully.
            if (internalError)
            {
                return CommandStatus.InternalError;
            }
            else
            {
                return CommandStatus.OK;
            }
        }


        /// <summary>
        /// Reads the settings of one named source. This is the same row mapping as
        /// GetAllSourcesSettings, but with no Source rows: the first row carries the type and every
        /// later row belongs to this source. No capability check is made before sending.
        /// </summary>
        public CommandStatus GetSettings(string source, out SourceSettings settings)
        {
            settings = new SourceSettings();

            // The name is wrapped in double quotes so that names containing spaces reach the
            // device as one argument.
            string result = SendCommand("Source \"" + source + "\"");

            // As in GetAllSourcesSettings, only UnknownError lets parsing go on. Any other status
            // is returned with settings still at its initial values.
            CommandStatus status = ErrorFromResult(result);
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }

            string[,] resultFields = GetFields(result);

            {
                SourceSettings.SourceType typeResult;
                // Here the type is the label column of the very first row. A type that does not
                // parse ends the call with UnknownError before any property is read.
                if (((Enum.TryParse<SourceSettings.SourceType>(resultFields[0, 0], true, out typeResult)) == false))
                {
                    return CommandStatus.UnknownError;
                }
                settings.Type = typeResult;
            }

            bool internalError = false;
            // Starts at row 1 because row 0 was used for the type above.
            for (int i = 1; i < resultFields.GetLength(0); ++i)
            {
                if (resultFields[i, 1] == CommandStatus.Unsupported.ToString() ||
                    resultFields[i, 1] == CommandStatus.NotSupported.ToString() ||
                    resultFields[i, 1] == CommandStatus.InvalidParameters.ToString())
                {
                    continue;
                }

                try
                {
                    // Labels, conversions and fallbacks match the switch in GetAllSourcesSettings;
                    // a change to one should normally be made in the other too.
                    switch (resultFields[i, 0])
                    {
                        case "Brightness":
                            settings.Brightness = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Contrast":
                            settings.Contrast = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Hue":
                            settings.Hue = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Saturation":
                            settings.Saturation = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Rotation":
                            settings.Rotation = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Color Decimation":
                            settings.ColorDecimation = resultFields[i, 1].Equals("On");
                            break;
                        case "StreamFiltering":
                            settings.Filtering = EnumTryParse<SourceSettings.FilteringType>(resultFields[i, 1], SourceSettings.FilteringType.Undefined);
                            break;
                        case "Height":
                            settings.Height = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Width":
                            settings.Width = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "CaptureRate":
                            settings.CaptureRate = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "RenderRate":
                            settings.RenderRate = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Channel":
                            settings.Channel = resultFields[i, 1];
                            break;
                        case "Protocol":
                            {
                                string result1 = resultFields[i, 1].Replace('+', '_');
                                settings.Protocol = EnumTryParse<SourceSettings.ProtocolType>(result1, SourceSettings.ProtocolType.Undefined);
                            }
                            break;
                        case "Decoder":
                            settings.Decoder = EnumTryParse<SourceSettings.DecoderType>(resultFields[i, 1], SourceSettings.DecoderType.Undefined);
                            break;
                        case "IPAddress":
                            settings.IPAddress = resultFields[i, 1];
                            break;
                        case "Port":
                            settings.Port = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "CroppingRectangle":
                            {
                                // Four edges become a Rectangle through right - left and bottom -
                                // top; fewer than four pieces throws and counts as an internal
                                // error.
                                string[] result1 = resultFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                int left = Convert.ToInt32(result1[0]);
                                int top = Convert.ToInt32(result1[1]);
                                int right = Convert.ToInt32(result1[2]);
                                int bottom = Convert.ToInt32(result1[3]);
                                settings.CroppingRectangle = new System.Drawing.Rectangle(left, top, right - left, bottom - top);
                            }
                            break;
                        case "Status":
                            settings.Active = resultFields[i, 1].Equals("Active");
                            break;
                        case "ConnectionType":
                            {
                                string result1 = resultFields[i, 1].Replace('/', '_');
                                settings.ConnectionType = EnumTryParse<SourceSettings.SourceConnectionType>(result1, SourceSettings.SourceConnectionType.Undefined);
                            }
                            break;
                        case "Format":
                            settings.Format = EnumTryParse<SourceSettings.InputSourceFormat>(resultFields[i, 1], SourceSettings.InputSourceFormat.Undefined);
                            break;
                        case "Interlaced":
                            settings.Interlaced = resultFields[i, 1].Equals("YES");
                            break;
                        case "AudioVolume":
                            settings.AudioVolume = Convert.ToInt32(resultFields[i, 1]);
                            break;
                        case "Path":
                            settings.Path = resultFields[i, 1];
                            break;
                        case "Command":
                            settings.Command = resultFields[i, 1];
                            break;
                        case "State":
                            settings.State = EnumTryParse<SourceSettings.StreamState>(resultFields[i, 1], SourceSettings.StreamState.Undefined);
                            break;
                        case "RenderingMode":
                            settings.RenderingMode = EnumTryParse<SourceSettings.RenderingModeType>(resultFields[i, 1], SourceSettings.RenderingModeType.Undefined);
                            break;
                        case "Detection Filters":
                            {
                                var filters = resultFields[i, 1].Split('+');
                                foreach (var filter in filters)
                                {
                                    settings.DetectionFilter |= EnumTryParse<SourceSettings.DetectionFilterType>(filter, SourceSettings.DetectionFilterType.DEFAULT);
                                }
                            }
                            break;
                        case "Inactive Stream":
                            {
                                // Two parts set type and trigger and clear the image. Three parts
                                // also route the third part by type. Any other count is ignored.
                                var elements = resultFields[i, 1].Split(',');
                                if (elements.Length == 2) // type, action
                                {
                                    settings.InactiveStream.Type = EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(elements[0], SourceSettings.InactiveStreamAction.ActionType.Undefined);
                                    settings.InactiveStream.Trigger = EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(elements[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                    settings.InactiveStream.ImagePath = string.Empty;
                                }
                                else if (elements.Length == 3) // type, action, value
                                {
                                    settings.InactiveStream.Type = EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(elements[0], SourceSettings.InactiveStreamAction.ActionType.Default);
                                    switch (settings.InactiveStream.Type)
                                    {
                                        case SourceSettings.InactiveStreamAction.ActionType.ColorFill:
                                            settings.InactiveStream.ColorFill = elements[2];
                                            break;
                                        case SourceSettings.InactiveStreamAction.ActionType.CustomImage:
                                            settings.InactiveStream.ImagePath = elements[2];
                                            break;
                                        default:
                                            break;
                                    }
                                    settings.InactiveStream.Trigger = EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(elements[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                }
                            }
                            break;
                        case "PhaseAdjustment":
                            {
                                byte phaseAdjustment = 0;
                                if (byte.TryParse(resultFields[i, 1], out phaseAdjustment))
                                {
                                    settings.PhaseAdjustment = phaseAdjustment;
                                }
                            }
                            break;
                        case "CaptureOffset(x,y)":
                            {
                                // Exactly two comma-separated parts are needed. A part that fails
                                // to parse becomes 0 and is not counted as an error.
                                var offsetValue = resultFields[i, 1].Split(',');
                                if (offsetValue.Length == 2) // <x, y>
                                {
                                    int x = 0;
                                    int y = 0;

                                    // ignore parsing errors
                                    int.TryParse(offsetValue[0], out x);
                                    int.TryParse(offsetValue[1], out y);

                                    settings.CaptureOffsets = new System.Drawing.Point(x, y);
                                }
                            }
                            break;
                        case "URL":
                            settings.URL = resultFields[i, 1];
                            break;
                        case "Passphrase":
                            settings.Passphrase = resultFields[i, 1];
                            break;
                        case "Recovery":
                            settings.AutoRecovery = resultFields[i, 1].Equals("Enabled");
                            break;
                        case "Recovery attempts":
                            if (resultFields[i, 1].Equals("Default"))
                            {
                                settings.RecoveryAttempts = -1;
                            }
                            else
                            {
                                settings.RecoveryAttempts = Convert.ToInt32(resultFields[i, 1]);
                            }
                            break;
                        case "Recovery delay":
                            if (resultFields[i, 1].Equals("Default"))
                            {
                                settings.AttemptDelay = -1;
                            }
                            else
                            {
                                settings.AttemptDelay = Convert.ToInt32(resultFields[i, 1]);
                            }
                            break;
                        case ("LowLatency"):
                            {
                                settings.LowLatency = resultFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                        default:
                            break;
                            
                        case "MultiCast":
                            {
                                settings.MultiCast = resultFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                        case "Connected":
                            {
                                settings.Connected = resultFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;
                        case "AudioTrack":
                            {
                                settings.AudioTrack = resultFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            }
                            break;

                    }
                }
                catch
                {
                    // Marks the failure and moves on to the next row. The partly filled settings
                    // are still handed back with InternalError.
                    internalError = true;
                }
            }

            if (internalError)
            {
                return CommandStatus.InternalError;
            }
            else
            {
                return CommandStatus.OK;
            }
        }

        #endregion

        #region encoder methods

        /// <summary>
        /// Creates an encoder that captures a desktop region. The region is sent as its four edges,
        /// not as position and size.
        /// </summary>
        public CommandStatus CreateEncoder(string encoderName, System.Drawing.Rectangle desktopRegion)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Uses Right and Bottom, which are Left + Width and Top + Height; for example
            // Rectangle(100, 50, 200, 100) gives "/D:100,50,300,150".
            string command = "CreateEncoder \"" + encoderName + "\" /D:" + desktopRegion.Left + "," + 
                desktopRegion.Top + "," + desktopRegion.Right + "," + desktopRegion.Bottom;
            string result = SendCommand(command);

            status = ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Creates an encoder fed by a named source. Both names are sent in double quotes.
        /// </summary>
        public CommandStatus CreateEncoder(string encoderName, string sourceName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // The /S: switch takes the place of the /D: region used by the other overload.
            string command = "CreateEncoder \"" + encoderName + "\" /S:\"" + sourceName + "\"";
            string result = SendCommand(command);

            status = ErrorFromResult(result);

            return status;
        }


        /// <summary>
        /// Renames an encoder. Both names are quoted and separated by one space, so names
        /// containing spaces stay as single arguments.
        /// </summary>
        public CommandStatus RenameEncoder(string originalEncoderName, string newEncoderName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "RenameEncoder " + "\"" + originalEncoderName + "\"" + " \"" + newEncoderName + "\"";
            string result = SendCommand(command);

            status = ErrorFromResult(result);

            return status;
        }


        /// <summary>
        /// Deletes an encoder by name and returns the status that ErrorFromResult takes from the
        /// reply.
        /// </summary>
        public CommandStatus DeleteEncoder(string encoderName)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "DeleteEncoder \"" + encoderName + "\"";
            string result = SendCommand(command);

            status = ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Builds one SetEncoder command holding every option and sends it. Settings is passed by
        /// ref because the method writes normalised values back: wherever any part of a grouped
        /// option is "Default", the whole group is set to "Default" in the caller's object as well
        /// as in the command.
        /// </summary>
        public CommandStatus SetEncoderSettings(string encoderName, ref EncoderSettings settings)
        {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // This is the status returned if no command is sent. It is replaced only by the reply
            // status below.
            status = CommandStatus.Unsupported;

            // strCmd holds the command word and quoted encoder name; cmd gathers the option
            // switches that are appended after it.
            System.Text.StringBuilder strCmd = new System.Text.StringBuilder();
            System.Text.StringBuilder cmd = new System.Text.StringBuilder();

            strCmd.Append("SetEncoder \"" + encoderName + "\" ");

            // A named source other than "Desktop" adds /S:. The desktop case, an empty name or
            // "Desktop", instead gets /ShowCursor further down, so exactly one of the two switches
            // is sent.
            if (string.IsNullOrEmpty(settings.SourceName) == false && settings.SourceName != "Desktop")
            {
                cmd.Append(" /S:\"" + settings.SourceName + "\"");
            }
            

            // A single "Default" edge turns all four edges into "Default". For example, edges
            // ("0","Default","100","100") are sent as /R:"Default", and the caller's Region is
            // replaced to match.
            if (settings.Region.Left == "Default" || settings.Region.Top == "Default" 
                || settings.Region.Right == "Default" || settings.Region.Bottom == "Default")
            {
                settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                cmd.Append(" /R:\"Default\"");
            }
            else
            {
                cmd.Append(" /R:\"" + settings.Region.Left + "," + settings.Region.Top + "," + settings.Region.Right + "," + settings.Region.Bottom + "\"");
            }

            // Width and height are set as a pair: if either one is "Default", both become
            // "Default" and only /FS:"Default" is sent.
            if (settings.FrameWidth == "Default" || settings.FrameHeight == "Default")
            {
                settings.FrameWidth = "Default";
                settings.FrameHeight = "Default";
                cmd.Append(" /FS:\"Default\"");
            }
            else
            {
                cmd.Append(" /FS:\"" + settings.FrameWidth + "," + settings.FrameHeight + "\"");
            }

            // Enum-valued settings go through EncoderSettings label converters, so the device
            // receives their label text rather than the enum names. The bit rates are appended
            // exactly as stored.
            cmd.Append(" /RCM:\"" + EncoderSettings.ConvertRateControlModeToLabelString(settings.RateControlMode) + "\"");
            cmd.Append(" /TBR:\"" + settings.TargetBitRate + "\"");
            cmd.Append(" /MBR:\"" + settings.MaxBitRate + "\"");

            // The QP minimum and maximum follow the same all-or-nothing "Default" rule as the
            // frame size.
            if (settings.QpMin == "Default" || settings.QpMax == "Default")
            {
                settings.QpMin = "Default";
                settings.QpMax = "Default";
                cmd.Append(" /QP:\"Default\"");
            }
            else
            {
                cmd.Append(" /QP:\"" + settings.QpMin + "," + settings.QpMax + "\"");
            }

            cmd.Append(" /Profile:\"" + EncoderSettings.ConvertH264ProfileToLabelString(settings.H264Profile) + "\"");

            if (settings.IPeriod == "Default" || settings.PPeriod == "Default")
            {
                settings.IPeriod = "Default";
                settings.PPeriod = "Default";
                cmd.Append(" /GOP:\"Default\"");
            }
            else
            {
                cmd.Append(" /GOP:\"" + settings.IPeriod + "," + settings.PPeriod + "\"");
            }

            cmd.Append(" /BD:\"" + EncoderSettings.ConvertBitDepthToLabelString(settings.BitDepth) + "\"");
            cmd.Append(" /Chroma:\"" + EncoderSettings.ConvertChromaToLabelString(settings.Chroma) + "\"");
            
            {
                string frameRate = EncoderSettings.ConvertFrameRateToLabelString(settings.FrameRate);
                // Any label other than "Default" must contain " fps". The text before its last
                // occurrence is kept, so "29.97 fps" is sent as "29.97". Without " fps",
                // LastIndexOf returns -1 and Substring throws out of this method.
                frameRate = (frameRate == "Default") ? "Default" : frameRate.Substring(0, frameRate.LastIndexOf(" fps"));
                cmd.Append(" /FR:\"" + frameRate + "\"");
            }
            // This is the exact opposite of the /S: condition above, so the cursor switch is sent
            // only for desktop capture.
            if (string.IsNullOrEmpty(settings.SourceName) || settings.SourceName == "Desktop")
            {
                cmd.Append(" /ShowCursor:" + (settings.ShowCursor ? "ON" : "OFF"));
            }

            cmd.Append(" /EM:\"" + EncoderSettings.ConvertEncodingModeToLabelString(settings.Mode, false) + "\"");

            // The /R, /FS and later switches are always appended, so by this point cmd holds text.
            // The command is sent, and Unsupported is replaced by the reply status.
            if (cmd.ToString().Length > 0)
            {
                strCmd.Append(cmd.ToString());

                string strResult = SendCommand(strCmd.ToString());

                status = ErrorFromResult(strResult);
            }

            return status;
        }

        /// <summary>
        /// Lists the encoder names reported by the appliance, sorted. On any failure, encoderNames
        /// is left null.
        /// </summary>
        public CommandStatus GetEncoderNames(out string[] encoderNames)
        {
            // Set to null before the capability check so every early return leaves a defined
            // value.
            encoderNames = null;

            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string result = SendCommand("Encoder");

            status = ErrorFromResult(result);

            // UnknownError means the reply is a name list rather than an error. It is parsed and
            // turned into OK. Any other status is returned with encoderNames still null.
            if (status == CommandStatus.UnknownError)
            {
                // Splitting on CR, LF and double quote with empty entries removed extracts the
                // names from their quotes; for example "\"Enc B\"\r\n\"Enc A\"" gives ["Enc B",
                // "Enc A"]. Spaces are kept inside names.
                encoderNames = result.Split(new char[] {'\r', '\n', '"'}, StringSplitOptions.RemoveEmptyEntries);
                // Sorted with the default string comparer. GetEncoder's binary search depends on
                // this array being sorted.
                Array.Sort(encoderNames);

                status = CommandStatus.OK;
            }

            return status;
        }

        /// <summary>
        /// Looks up an encoder by name and, if it exists, wraps it in an Encoder object bound to
        /// this appliance. The method then loads that encoder's settings once and returns the
        /// status of that load.
        /// </summary>
        public CommandStatus GetEncoder(string encoderName, out Encoder encoder)
        {
            encoder = null;

            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // NotFound is returned both when the name is absent and when the name list could not
            // be read, because in either case the block below does not change it.
            status = CommandStatus.NotFound;
            string[] encoders;
            // Get all the encoders.
            if (CommandStatus.OK == GetEncoderNames(out encoders))
            {
                // Compare with the encoder name which we are looking for, and if the encoder exists, get the first encoder.
                System.Collections.CaseInsensitiveComparer comparer = new System.Collections.CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
                // The binary search compares names without case using the current culture; a
                // non-negative index means the name was found.
                if (Array.BinarySearch(encoders, encoderName, comparer) >= 0)
                {
                    // If found, then instantiate your encoder object using the name.
                    // After you instantiate your encoder object, get the encoder setting, and pass the encoder object.
                    encoder = new Encoder(this, encoderName);
                    EncoderSettings settings = null;
                    // The settings read into this local are not passed out; only the status of the
                    // call is returned. The encoder stays assigned to the out parameter even when
                    // this call fails.
                    status = encoder.GetSettings(out settings);
                }
            }
            return status;
        }
        #endregion
    }
}
