/*
 * Wraps the appliance's text command protocol for input sources and encoders. Each public method
 * builds a command string, sends it through SendCommand and turns the reply into a CommandStatus
 * with ErrorFromResult. The two source readers keep parsing only when ErrorFromResult reports
 * UnknownError, and return any other status unchanged. They split the reply with GetFields into
 * name/value rows, map each known name onto a SourceSettings property, and report per-row
 * conversion exceptions together as one InternalError at the end. Every encoder method checks the
 * Encoder capability first, and GetEncoder does a binary search over GetEncoderNames' sorted list
 * before asking the new Encoder for its settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Gets all sources settings.
        /// </summary>
        /// <param name="allSourcesSettings">The all sources settings.</param>
        public CommandStatus GetAllSourcesSettings(out Dictionary<string, SourceSettings> allSourcesSettings)
        {
            // The dictionary is created before any check, so callers get an empty (not null)
            // dictionary on every early return, and a partly filled one when parsing stops midway.
            allSourcesSettings = new Dictionary<string, SourceSettings>();

            // Returns at once, without contacting the appliance, when the Source capability check
            // gives anything but OK; that status is passed back as is.
            var currentCommand = capabilities.IsSupported(Capability.Source);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // The parser below expects each source's block to begin with a "Source" row whose
            // value is the source name, followed by a row whose name column is the source type,
            // then its property rows.
            string result = SendCommand("Source /All");
            // Only an UnknownError from ErrorFromResult lets parsing go on; any other status is
            // returned as the result while the dictionary is still empty.
            var status = ErrorFromResult(result);
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }

            // GetFields yields a two-column table: column 0 holds a field name and column 1 its
            // value, one row per field.
            var arrayOfFields = GetFields(result);
            // Holds the name of the source being filled; every property row writes into the
            // dictionary entry under this key until the next "Source" row changes it.
            string settingsKey = string.Empty;
            // Conversion failures do not stop the loop; they are recorded here so the remaining
            // rows still get parsed and the method reports InternalError once at the end.
            bool internalError = false;

            for (int i = 0; i < arrayOfFields.GetLength(0); i++)
            {
                var fieldValue = arrayOfFields[i, 1];
                // A value spelled like one of these status names counts as no value, so the row is
                // dropped and the property keeps what it had.
                if (fieldValue == CommandStatus.Unsupported.ToString()
                    || fieldValue == CommandStatus.NotSupported.ToString()
                    || fieldValue == CommandStatus.InvalidParameters.ToString())
                {
                    continue;
                }

                // Any exception in the switch (non-numeric text, too few parts, a missing
                // dictionary key) only marks this row as failed; the loop moves on to the next
                // row.
                try
                {
                    var fieldName = arrayOfFields[i, 0];
                    switch (fieldName)
                    {
                        case "Source": // new source
                            // Add throws on a second source with the same name; the catch turns
                            // that into InternalError, and because settingsKey was already set,
                            // the rows that follow update the first entry under that name.
                            settingsKey = arrayOfFields[i, 1];
                            allSourcesSettings.Add(settingsKey, new SourceSettings());

                            SourceSettings.SourceType sourceType;
                            // The pre-increment consumes the type row so the loop does not treat
                            // it as a property; if the reply ends right after a "Source" row, the
                            // index error is caught as InternalError.
                            var type = arrayOfFields[++i, 0];
                            // Matching ignores case. An unrecognised type ends the whole call with
                            // UnknownError at once, leaving the earlier sources in the dictionary
                            // and this one with a default type.
                            if (Enum.TryParse<SourceSettings.SourceType>(type, true, out sourceType))
                            {
                                allSourcesSettings[settingsKey].Type = sourceType;
                            }
                            else
                            {
                                return CommandStatus.UnknownError;
                            }
                            break;
                        case "Brightness":
                            // Rows before the first "Source" row have no entry under settingsKey,
                            // so the lookup throws and the row counts as InternalError.
                            // Convert.ToInt32 turns a null value into 0 and throws on non-numeric
                            // text.
                            allSourcesSettings[settingsKey].Brightness = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Contrast":
                            allSourcesSettings[settingsKey].Contrast = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Hue":
                            allSourcesSettings[settingsKey].Hue = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Saturation":
                            allSourcesSettings[settingsKey].Saturation = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Rotation":
                            allSourcesSettings[settingsKey].Rotation = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Color Decimation":
                            // The comparison is exact and case-sensitive: only "On" gives true,
                            // "ON" or "on" give false. Status, Interlaced and Recovery below work
                            // the same way, unlike the case-insensitive checks near the end of the
                            // switch.
                            allSourcesSettings[settingsKey].ColorDecimation = arrayOfFields[i, 1].Equals("On");
                            break;
                        case "StreamFiltering":
                            // EnumTryParse gets Undefined as its default argument here and for
                            // most other enum-valued fields below.
                            allSourcesSettings[settingsKey].Filtering = EnumTryParse(arrayOfFields[i, 1], SourceSettings.FilteringType.Undefined);
                            break;
                        case "Height":
                            allSourcesSettings[settingsKey].Height = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Width":
                            allSourcesSettings[settingsKey].Width = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "CaptureRate":
                            allSourcesSettings[settingsKey].CaptureRate = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "RenderRate":
                            allSourcesSettings[settingsKey].RenderRate = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Channel":
                            // Text fields such as Channel, IPAddress, Path, Command, URL and
                            // Passphrase are stored as received, with no trimming or validation.
                            allSourcesSettings[settingsKey].Channel = arrayOfFields[i, 1];
                            break;
                        case "Protocol":
                            // Plus signs cannot appear in C# identifiers, so they become
                            // underscores before the value is matched against enum member names; a
                            // value "X+Y" is looked up as "X_Y".
                            var tmproto = arrayOfFields[i, 1].Replace('+', '_');
                            allSourcesSettings[settingsKey].Protocol = EnumTryParse(tmproto, SourceSettings.ProtocolType.Undefined);
                            break;
                        case "Decoder":
                            allSourcesSettings[settingsKey].Decoder = EnumTryParse(arrayOfFields[i, 1], SourceSettings.DecoderType.Undefined);
                            break;
                        case "IPAddress":
                            allSourcesSettings[settingsKey].IPAddress = arrayOfFields[i, 1];
                            break;
                        case "Port":
                            allSourcesSettings[settingsKey].Port = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "CroppingRectangle":
                            // Expects "left,top,right,bottom" corner coordinates.
                            // RemoveEmptyEntries drops empty parts, so "10,,20,110,70" still
                            // yields four numbers; fewer than four parts throws an index error
                            // that is caught as InternalError.
                            string[] broken = arrayOfFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            int x_tl = Convert.ToInt32(broken[0]);
                            int y_tl = Convert.ToInt32(broken[1]);
                            int x_br = Convert.ToInt32(broken[2]);
                            int y_br = Convert.ToInt32(broken[3]);
                            // Rectangle takes width and height, so they are worked out from the
                            // corners: "10,20,110,70" becomes X=10, Y=20, Width=100, Height=50. A
                            // bottom-right corner left of or above the top-left gives a negative
                            // size, which is kept.
                            allSourcesSettings[settingsKey].CroppingRectangle = new System.Drawing.Rectangle(x_tl, y_tl, x_br - x_tl, y_br - y_tl);
                            break;
                        case "Status":
                            allSourcesSettings[settingsKey].Active = arrayOfFields[i, 1].Equals("Active");
                            break;
                        case "ConnectionType":
                            // Slashes are not allowed in enum member names either, so "X/Y" is
                            // looked up as "X_Y".
                            var contype = arrayOfFields[i, 1].Replace('/', '_');
                            allSourcesSettings[settingsKey].ConnectionType = EnumTryParse(contype, SourceSettings.SourceConnectionType.Undefined);
                            break;
                        case "Format":
                            allSourcesSettings[settingsKey].Format = EnumTryParse(arrayOfFields[i, 1], SourceSettings.InputSourceFormat.Undefined);
                            break;
                        case "Interlaced":
                            allSourcesSettings[settingsKey].Interlaced = arrayOfFields[i, 1].Equals("YES");
                            break;
                        case "AudioVolume":
                            allSourcesSettings[settingsKey].AudioVolume = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Path":
                            allSourcesSettings[settingsKey].Path = arrayOfFields[i, 1];
                            break;
                        case "Command":
                            allSourcesSettings[settingsKey].Command = arrayOfFields[i, 1];
                            break;
                        case "State":
                            allSourcesSettings[settingsKey].State = EnumTryParse(arrayOfFields[i, 1], SourceSettings.StreamState.Undefined);
                            break;
                        case "RenderingMode":
                            allSourcesSettings[settingsKey].RenderingMode = EnumTryParse(arrayOfFields[i, 1], SourceSettings.RenderingModeType.Undefined);
                            break;
                        case "Detection Filters":
                            // The value lists several filters joined by '+', and each parsed
                            // member is ORed in, so "A+B" sets the bits of both. Because OR only
                            // adds bits, the result also keeps whatever bits DetectionFilter
                            // already held.
                            var filters = arrayOfFields[i, 1].Split('+');
                            foreach (var filter in filters)
                            {
                                allSourcesSettings[settingsKey].DetectionFilter |= EnumTryParse(filter, SourceSettings.DetectionFilterType.DEFAULT);
                            }
                            break;
                        case "Inactive Stream":
                            // Handles two value shapes, "type,trigger" and
                            // "type,trigger,argument"; any other number of comma parts leaves
                            // InactiveStream unchanged.
                            var splitted = arrayOfFields[i, 1].Split(',');
                            if (splitted.Length == 2)
                            {
                                allSourcesSettings[settingsKey].InactiveStream.Type = EnumTryParse(splitted[0], SourceSettings.InactiveStreamAction.ActionType.Undefined);
                                allSourcesSettings[settingsKey].InactiveStream.Trigger = EnumTryParse(splitted[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                // The two-part form has no image, so any earlier image path is
                                // cleared.
                                allSourcesSettings[settingsKey].InactiveStream.ImagePath = string.Empty;
                            }
                            else if (splitted.Length == 3)
                            {
                                // In the three-part form the type falls back to Default rather
                                // than Undefined. The third part is routed by that type: a colour
                                // for ColorFill, an image path for CustomImage, and ignored for
                                // any other type.
                                allSourcesSettings[settingsKey].InactiveStream.Type = EnumTryParse(splitted[0], SourceSettings.InactiveStreamAction.ActionType.Default);

                                switch (allSourcesSettings[settingsKey].InactiveStream.Type)
                                {
                                    case SourceSettings.InactiveStreamAction.ActionType.ColorFill:
                                        allSourcesSettings[settingsKey].InactiveStream.ColorFill = splitted[2];
                                        break;
                                    case SourceSettings.InactiveStreamAction.ActionType.CustomImage:
                                        allSourcesSettings[settingsKey].InactiveStream.ImagePath = splitted[2];
                                        break;
                                    default:
                                        break;
                                }

                                allSourcesSettings[settingsKey].InactiveStream.Trigger = EnumTryParse(splitted[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                            }
                            break;
                        case "PhaseAdjustment":
                            byte phaseAdjustment = 0;
                            // A non-numeric value or one outside 0 to 255 is skipped without
                            // flagging InternalError; the property keeps its earlier value.
                            if (!byte.TryParse(arrayOfFields[i, 1], out phaseAdjustment))
                            {
                                break;
                            }
                            allSourcesSettings[settingsKey].PhaseAdjustment = phaseAdjustment;
                            break;
                        case "CaptureOffset(x,y)":
                            // Needs exactly two comma parts, or the row is ignored. int.TryParse
                            // writes 0 when it fails, so "12,abc" gives Point(12, 0) with no
                            // error.
                            var splittedOffset = arrayOfFields[i, 1].Split(',');
                            if (splittedOffset.Length != 2)
                            {
                                break;
                            }
                            var x = 0;
                            var y = 0;
                            int.TryParse(splittedOffset[0], out x);
                            int.TryParse(splittedOffset[1], out y);
                            allSourcesSettings[settingsKey].CaptureOffsets = new System.Drawing.Point(x, y);
                            break;
                        case "URL":
                            allSourcesSettings[settingsKey].URL = arrayOfFields[i, 1];
                            break;
                        case "Passphrase":
                            allSourcesSettings[settingsKey].Passphrase = arrayOfFields[i, 1];
                            break;
                        case "Recovery":
                            allSourcesSettings[settingsKey].AutoRecovery = arrayOfFields[i, 1].Equals("Enabled");
                            break;
                        case "Recovery attempts":
                            // The word "Default" is stored as -1; any other text must be an
                            // integer, or the row fails as InternalError.
                            if (arrayOfFields[i, 1].Equals("Default"))
                            {
                                allSourcesSettings[settingsKey].RecoveryAttempts = -1;
                            }
                            else
                            {
                                allSourcesSettings[settingsKey].RecoveryAttempts = Convert.ToInt32(arrayOfFields[i, 1]);
                            }
                            break;
                        case "Recovery delay":
                            // Same rule as the attempts count: "Default" is stored as -1, anything
                            // else must be an integer.
                            if (arrayOfFields[i, 1].Equals("Default"))
                            {
                                allSourcesSettings[settingsKey].AttemptDelay = -1;
                            }
                            else
                            {
                                allSourcesSettings[settingsKey].AttemptDelay = Convert.ToInt32(arrayOfFields[i, 1]);
                            }
                            break;
                        case "MultiCast":
                            // These last four flags compare without regard to case, so "on", "On"
                            // and "ON" all give true.
                            allSourcesSettings[settingsKey].MultiCast = arrayOfFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "Connected":
                            allSourcesSettings[settingsKey].Connected = arrayOfFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "AudioTrack":
                            allSourcesSettings[settingsKey].AudioTrack = arrayOfFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "LowLatency":
                            allSourcesSettings[settingsKey].LowLatency = arrayOfFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        // Field names not listed are ignored without error.
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    internalError = true;
                }
            }

            // Values parsed before and after a failed row stay in the out dictionary even when
            // InternalError is returned.
            if (internalError)
            {
                return CommandStatus.InternalError;
            }

            currentCommand = CommandStatus.OK;
            return currentCommand;
        }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="settings">The settings.</param>
        public CommandStatus GetSettings(string source, out SourceSettings settings)
        {
            // A fresh object is assigned before any early return, so settings is not null on exit.
            settings = new SourceSettings();

            // Unlike GetAllSourcesSettings, no capability check runs first. The source name is
            // wrapped in double quotes so that a name with spaces is sent as one argument.
            string result = SendCommand("Source \"" + source + "\"");
            var status = ErrorFromResult(result);
            // Same rule as in GetAllSourcesSettings: only UnknownError lets parsing go on, and any
            // other status is returned with settings at its defaults.
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }

            var arrayOfFields = GetFields(result);

            SourceSettings.SourceType sourceType;
            // For a single source the type is in the name column of the first row, matched without
            // regard to case; an unknown type stops the call with UnknownError.
            if (!Enum.TryParse<SourceSettings.SourceType>(arrayOfFields[0, 0], true, out sourceType))
            {
                return CommandStatus.UnknownError;
            }

            settings.Type = sourceType;

            bool internalError = false;
            // Starts at 1 because row 0 held the type. The switch below maps the same field names
            // in the same way as GetAllSourcesSettings, so a field added or changed in one belongs
            // in the other too.
            for (int i = 1; i < arrayOfFields.GetLength(0); i++)
            {
                var fieldValue = arrayOfFields[i, 1];
                if (fieldValue == CommandStatus.Unsupported.ToString()
                 || fieldValue == CommandStatus.NotSupported.ToString()
                 || fieldValue == CommandStatus.InvalidParameters.ToString())
                {
                    continue;
                }

                // As above, an exception only flags the row; later rows are still applied to
                // settings.
                try
                {
                    var fieldName = arrayOfFields[i, 0];
                    switch (fieldName)
                    {
                        case "Brightness":
                            // Null yields 0 and non-numeric text throws, which becomes
                            // InternalError.
                            settings.Brightness = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Contrast":
                            settings.Contrast = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Hue":
                            settings.Hue = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Saturation":
                            settings.Saturation = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Rotation":
                            settings.Rotation = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Color Decimation":
                            settings.ColorDecimation = arrayOfFields[i, 1].Equals("On");
                            break;
                        case "StreamFiltering":
                            settings.Filtering = EnumTryParse(arrayOfFields[i, 1], SourceSettings.FilteringType.Undefined);
                            break;
                        case "Height":
                            settings.Height = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Width":
                            settings.Width = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "CaptureRate":
                            settings.CaptureRate = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "RenderRate":
                            settings.RenderRate = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Channel":
                            settings.Channel = arrayOfFields[i, 1];
                            break;
                        case "Protocol":
                            var tmproto = arrayOfFields[i, 1].Replace('+', '_');
                            settings.Protocol = EnumTryParse(tmproto, SourceSettings.ProtocolType.Undefined);
                            break;
                        case "Decoder":
                            settings.Decoder = EnumTryParse(arrayOfFields[i, 1], SourceSettings.DecoderType.Undefined);
                            break;
                        case "IPAddress":
                            settings.IPAddress = arrayOfFields[i, 1];
                            break;
                        case "Port":
                            settings.Port = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "CroppingRectangle":
                            // Corner coordinates as in GetAllSourcesSettings: "10,20,110,70"
                            // becomes a 100 by 50 rectangle at (10,20); fewer than four parts
                            // fails the row.
                            string[] broken = arrayOfFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            int x_tl = Convert.ToInt32(broken[0]);
                            int y_tl = Convert.ToInt32(broken[1]);
                            int x_br = Convert.ToInt32(broken[2]);
                            int y_br = Convert.ToInt32(broken[3]);
                            settings.CroppingRectangle = new System.Drawing.Rectangle(x_tl, y_tl, x_br - x_tl, y_br - y_tl);
                            break;
                        case "Status":
                            settings.Active = arrayOfFields[i, 1].Equals("Active");
                            break;
                        case "ConnectionType":
                            var contype = arrayOfFields[i, 1].Replace('/', '_');
                            settings.ConnectionType = EnumTryParse(contype, SourceSettings.SourceConnectionType.Undefined);
                            break;
                        case "Format":
                            settings.Format = EnumTryParse(arrayOfFields[i, 1], SourceSettings.InputSourceFormat.Undefined);
                            break;
                        case "Interlaced":
                            settings.Interlaced = arrayOfFields[i, 1].Equals("YES");
                            break;
                        case "AudioVolume":
                            settings.AudioVolume = Convert.ToInt32(arrayOfFields[i, 1]);
                            break;
                        case "Path":
                            settings.Path = arrayOfFields[i, 1];
                            break;
                        case "Command":
                            settings.Command = arrayOfFields[i, 1];
                            break;
                        case "State":
                            settings.State = EnumTryParse(arrayOfFields[i, 1], SourceSettings.StreamState.Undefined);
                            break;
                        case "RenderingMode":
                            settings.RenderingMode = EnumTryParse(arrayOfFields[i, 1], SourceSettings.RenderingModeType.Undefined);
                            break;
                        case "Detection Filters":
                            var filters = arrayOfFields[i, 1].Split('+');
                            foreach (var filter in filters)
                            {
                                settings.DetectionFilter |= EnumTryParse(filter, SourceSettings.DetectionFilterType.DEFAULT);
                            }
                            break;
                        case "Inactive Stream":
                            // Only the two-part and three-part shapes are applied; other shapes
                            // leave InactiveStream as it was.
                            var splitted = arrayOfFields[i, 1].Split(',');
                            if (splitted.Length == 2)
                            {
                                settings.InactiveStream.Type = EnumTryParse(splitted[0], SourceSettings.InactiveStreamAction.ActionType.Undefined);
                                settings.InactiveStream.Trigger = EnumTryParse(splitted[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                settings.InactiveStream.ImagePath = string.Empty;
                            }
                            else if (splitted.Length == 3)
                            {
                                // The fallback here is Default, and the third part goes to
                                // ColorFill or ImagePath depending on the parsed type.
                                settings.InactiveStream.Type = EnumTryParse(splitted[0], SourceSettings.InactiveStreamAction.ActionType.Default);

                                switch (settings.InactiveStream.Type)
                                {
                                    case SourceSettings.InactiveStreamAction.ActionType.ColorFill:
                                        settings.InactiveStream.ColorFill = splitted[2];
                                        break;
                                    case SourceSettings.InactiveStreamAction.ActionType.CustomImage:
                                        settings.InactiveStream.ImagePath = splitted[2];
                                        break;
                                    default:
                                        break;
                                }

                                settings.InactiveStream.Trigger = EnumTryParse(splitted[1], SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                            }
                            break;
                        case "PhaseAdjustment":
                            byte phaseAdjustment = 0;
                            // Values outside the byte range are dropped without flagging an error.
                            if (!byte.TryParse(arrayOfFields[i, 1], out phaseAdjustment))
                            {
                                break;
                            }
                            settings.PhaseAdjustment = phaseAdjustment;
                            break;
                        case "CaptureOffset(x,y)":
                            // Unparseable parts become 0, so "abc,5" yields Point(0, 5).
                            var splittedOffset = arrayOfFields[i, 1].Split(',');
                            if (splittedOffset.Length != 2)
                            {
                                break;
                            }
                            var x = 0;
                            var y = 0;
                            int.TryParse(splittedOffset[0], out x);
                            int.TryParse(splittedOffset[1], out y);
                            settings.CaptureOffsets = new System.Drawing.Point(x, y);
                            break;
                        case "URL":
                            settings.URL = arrayOfFields[i, 1];
                            break;
                        case "Passphrase":
                            settings.Passphrase = arrayOfFields[i, 1];
                            break;
                        case "Recovery":
                            settings.AutoRecovery = arrayOfFields[i, 1].Equals("Enabled");
                            break;
                        case "Recovery attempts":
                            // "Default" becomes -1, as in GetAllSourcesSettings.
                            if (arrayOfFields[i, 1].Equals("Default"))
                            {
                                settings.RecoveryAttempts = -1;
                            }
                            else
                            {
                                settings.RecoveryAttempts = Convert.ToInt32(arrayOfFields[i, 1]);
                            }
                            break;
                        case "Recovery delay":
                            if (arrayOfFields[i, 1].Equals("Default"))
                            {
                                settings.AttemptDelay = -1;
                            }
                            else
                            {
                                settings.AttemptDelay = Convert.ToInt32(arrayOfFields[i, 1]);
                            }
                            break;
                        case "MultiCast":
                            settings.MultiCast = arrayOfFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "Connected":
                            settings.Connected = arrayOfFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "AudioTrack":
                            settings.AudioTrack = arrayOfFields[i, 1].Equals("YES", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "LowLatency":
                            settings.LowLatency = arrayOfFields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    internalError = true;
                }
            }
            // Fields parsed successfully stay in settings even when InternalError is returned.
            if (internalError)
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Creates the encoder.
        /// </summary>
        /// <param name="encoderName">Name of the encoder.</param>
        /// <param name="desktopRegion">The desktop region.</param>
        public CommandStatus CreateEncoder(string encoderName, System.Drawing.Rectangle desktopRegion)
        {
            // Returns the capability status unchanged, without sending anything, when encoders are
            // not available.
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // Sends the region as corners, not as a size: Rectangle(100, 50, 200, 100) has Right
            // 300 and Bottom 150, giving "/D:100,50,300,150". Only the encoder name is quoted.
            string cmd = "CreateEncoder \"" + encoderName + "\" /D:" + desktopRegion.Left + "," + desktopRegion.Top + "," + desktopRegion.Right + "," + desktopRegion.Bottom;
            string result = SendCommand(cmd);
            // Unlike the readers, this returns ErrorFromResult's status unchanged, so whatever it
            // maps the reply to, UnknownError included, reaches the caller.
            currentCommand = ErrorFromResult(result);
            return currentCommand;
        }

        /// <summary>
        /// Creates the encoder.
        /// </summary>
        /// <param name="encoderName">Name of the encoder.</param>
        /// <param name="sourceName">Name of the source.</param>
        public CommandStatus CreateEncoder(string encoderName, string sourceName)
        {
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // Both names are quoted, so names with spaces stay single arguments.
            string cmd = "CreateEncoder \"" + encoderName + "\" /S:\"" + sourceName + "\"";
            string result = SendCommand(cmd);
            currentCommand = ErrorFromResult(result);
            return currentCommand;
        }

        /// <summary>
        /// Renames the encoder.
        /// </summary>
        /// <param name="originalEncoderName">Name of the original encoder.</param>
        /// <param name="newEncoderName">New name of the encoder.</param>
        public CommandStatus RenameEncoder(string originalEncoderName, string newEncoderName)
        {
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // Both names are quoted and separated by one space; the same return convention as
            // CreateEncoder applies.
            string cmd = "RenameEncoder \"" + originalEncoderName + "\" \"" + newEncoderName + "\"";
            string result = SendCommand(cmd);
            currentCommand = ErrorFromResult(result);
            return currentCommand;
        }

        /// <summary>
        /// Deletes the encoder.
        /// </summary>
        /// <param name="encoderName">Name of the encoder.</param>
        public CommandStatus DeleteEncoder(string encoderName)
        {
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // The status from ErrorFromResult is passed back without change.
            string cmd = "DeleteEncoder \"" + encoderName + "\"";
            string result = SendCommand(cmd);
            currentCommand = ErrorFromResult(result);
            return currentCommand;
        }

        /// <summary>
        /// Sets the encoder settings.
        /// </summary>
        /// <param name="encoderName">Name of the encoder.</param>
        /// <param name="settings">The settings.</param>
        public CommandStatus SetEncoderSettings(string encoderName, ref EncoderSettings settings)
        {
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            currentCommand = CommandStatus.Unsupported;
            var cmd = new StringBuilder();
            var param = new StringBuilder();
            // The command starts with the quoted encoder name; every switch added below brings its
            // own leading space.
            cmd.Append("SetEncoder \"" + encoderName + "\" ");

            // The source switch is sent only for a named source other than "Desktop"; an empty
            // name or "Desktop" instead causes the ShowCursor switch further down to be sent.
            if (!string.IsNullOrEmpty(settings.SourceName) && settings.SourceName != "Desktop")
            {
                param.Append(" /S:\"" + settings.SourceName + "\"");
            }

            // The region is all or nothing: if any one edge is "Default", all four are reset to
            // "Default" and a single /R:"Default" is sent. Because settings is passed by ref, the
            // caller sees this normalised region afterwards.
            if (settings.Region.Left == "Default" || settings.Region.Top == "Default" || settings.Region.Right == "Default" || settings.Region.Bottom == "Default")
            {
                settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                param.Append(" /R:\"Default\"");
            }
            else
            {
                // Otherwise the four edges go out as one quoted list, for example
                // /R:"0,0,1280,720".
                param.Append(" /R:\"" + settings.Region.Left + "," + settings.Region.Top + "," + settings.Region.Right + "," + settings.Region.Bottom + "\"");
            }

            // Frame size is paired the same way: one "Default" side makes both "Default", and that
            // is written back to the caller.
            if (settings.FrameWidth == "Default" || settings.FrameHeight == "Default")
            {
                settings.FrameWidth = "Default";
                settings.FrameHeight = "Default";
                param.Append(" /FS:\"Default\"");
            }
            else
            {
                param.Append(" /FS:\"" + settings.FrameWidth + "," + settings.FrameHeight + "\"");
            }

            // Enum-valued settings go through EncoderSettings' label converters, so the appliance
            // receives label strings rather than numeric enum values.
            param.Append(" /RCM:\"" + EncoderSettings.ConvertRateControlModeToLabelString(settings.RateControlMode) + "\"");
            // Bit rates are sent quoted in their string form, with no range checks here.
            param.Append(" /TBR:\"" + settings.TargetBitRate + "\"");
            param.Append(" /MBR:\"" + settings.MaxBitRate + "\"");

            // The QP minimum and maximum are paired like the frame size; otherwise they are sent
            // as "min,max".
            if (settings.QpMin == "Default" || settings.QpMax == "Default")
            {
                settings.QpMin = "Default";
                settings.QpMax = "Default";
                param.Append(" /QP:\"Default\"");
            }
            else
            {
                param.Append(" /QP:\"" + settings.QpMin + "," + settings.QpMax + "\"");
            }

            param.Append(" /Profile:\"" + EncoderSettings.ConvertH264ProfileToLabelString(settings.H264Profile) + "\"");

            // The GOP periods are paired likewise; otherwise they are sent as "I,P".
            if (settings.IPeriod == "Default" || settings.PPeriod == "Default")
            {
                settings.IPeriod = "Default";
                settings.PPeriod = "Default";
                param.Append(" /GOP:\"Default\"");
            }
            else
            {
                param.Append(" /GOP:\"" + settings.IPeriod + "," + settings.PPeriod + "\"");
            }

            param.Append(" /BD:\"" + EncoderSettings.ConvertBitDepthToLabelString(settings.BitDepth) + "\"");
            param.Append(" /Chroma:\"" + EncoderSettings.ConvertChromaToLabelString(settings.Chroma) + "\"");
            string fpsComboItem = EncoderSettings.ConvertFrameRateToLabelString(settings.FrameRate);
            // Only the number before the last " fps" in the label is sent: "30 fps" becomes "30".
            // "Default" passes through unchanged. Any other label must contain " fps", since
            // LastIndexOf would return -1 and Substring would throw, and nothing here catches it.
            fpsComboItem = fpsComboItem == "Default" ? "Default" : fpsComboItem.Substring(0, fpsComboItem.LastIndexOf(" fps"));
            param.Append(" /FR:\"" + fpsComboItem + "\"");

            if (string.IsNullOrEmpty(settings.SourceName) || settings.SourceName == "Desktop")
            {
                // The cursor switch goes only with desktop capture, the opposite case of the /S:
                // rule above.
                param.Append(" /ShowCursor:" + (settings.ShowCursor == true ? "ON" : "OFF"));
            }

            param.Append(" /EM:\"" + EncoderSettings.ConvertEncodingModeToLabelString(settings.Mode, false) + "\"");

            if (param.ToString().Length > 0)
            {
                cmd.Append(param.ToString());
                // The assembled command is sent once, and its ErrorFromResult status becomes the
                // result.
                string result = SendCommand(cmd.ToString());
                currentCommand = ErrorFromResult(result);
            }

            return currentCommand;
        }

        /// <summary>
        /// Gets the Encoder names from the appliance.
        /// </summary>
        /// <param name="encoderNames">An array to be filled with the encoders' names.</param>
        public CommandStatus GetEncoderNames(out string[] encoderNames)
        {
            // encoderNames stays null on every failure path, so callers must check the status
            // before using it.
            encoderNames = null;
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // A bare "Encoder" command asks the appliance for its list of encoder names.
            string result = SendCommand("Encoder");
            currentCommand = ErrorFromResult(result);
            if (currentCommand == CommandStatus.UnknownError)
            {
                // The reply is cut at line breaks and double quotes and empty pieces are dropped,
                // so "\"Enc A\"\r\n\"Enc B\"" yields "Enc A" and "Enc B"; spaces inside a name
                // survive.
                encoderNames = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

                // Performance hit!: staying sorted allows binary search later.
                Array.Sort<string>(encoderNames);
                // Here the UnknownError that marks a usable reply is turned into OK for callers.
                currentCommand = CommandStatus.OK;
            }

            return currentCommand;
        }

        /// <summary>
        /// Gets the encoder if it exists.
        /// </summary>
        /// <param name="encoderName">Name of the encoder.</param>
        /// <param name="encoder">The encoder.</param>
        public CommandStatus GetEncoder(string encoderName, out Encoder encoder)
        {
            // Stays null unless the name is found in the list.
            encoder = null;
            var currentCommand = capabilities.IsSupported(Capability.Encoder);
            if (currentCommand != CommandStatus.OK)
            {
                return currentCommand;
            }

            // NotFound is also what comes back when the name list cannot be fetched; that call's
            // own status is not passed on.
            currentCommand = CommandStatus.NotFound;

            string[] encoders;
            if (GetEncoderNames(out encoders) == CommandStatus.OK)
            {
                // The lookup ignores case and uses the current culture. BinarySearch needs the
                // array sorted in an order that fits this comparer, which is why GetEncoderNames
                // sorts the list.
                var ic = new System.Collections.CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                if (Array.BinarySearch(encoders, encoderName, ic) >= 0)
                {
                    // The Encoder is built with the caller's spelling of the name, which may
                    // differ in case from the appliance's spelling.
                    encoder = new Encoder(this, encoderName);

                    EncoderSettings encoderSettings = null;
                    // The result is whatever the new Encoder's GetSettings reports. The out
                    // encoder stays set even when that call fails, and the settings it fetches are
                    // not kept here.
                    currentCommand = encoder.GetSettings(out encoderSettings);
                }
            }

            return currentCommand;
        }
    }
}
