/*
 * Reads source settings from an appliance and manages its encoders by building text commands,
 * sending them with SendCommand and checking each reply with ErrorFromResult. Any status other
 * than UnknownError from ErrorFromResult is returned as the final result. UnknownError means the
 * reply carries data, which GetFields splits into key/value rows for the source parsers to map
 * onto SourceSettings properties. Every encoder method first checks the Encoder capability and
 * sends nothing if that check fails. GetEncoder depends on GetEncoderNames returning a sorted
 * array, because it looks names up with a binary search.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAPI {
    /// <summary>
    /// Remote control class.
    /// </summary>
    public partial class Appliance {

        #region Source Functions

        /// <summary>
        /// Retrieves properties of all sources.
        /// </summary> 
        /// <param name="allSourcesSettings">Sources list.</param>
        public CommandStatus GetAllSourcesSettings(out Dictionary<string, SourceSettings> allSourcesSettings) {
            // The dictionary is created before anything is sent, so the out parameter is set on
            // every return path. After a parse failure the caller still gets whatever entries were
            // filled in.
            allSourcesSettings = new Dictionary<string, SourceSettings>();
            string buffer = SendCommand("Source /All");
            // Any status other than UnknownError is a complete answer from the device and is
            // passed straight back. UnknownError means the reply is a settings listing, so parsing
            // continues.
            CommandStatus buffer_status = ErrorFromResult(buffer);
            if(buffer_status != CommandStatus.UnknownError) {
                return buffer_status;
            }

            // Each row of fields is one reply line: column 0 holds the key and column 1 holds the
            // value.
            string[,] fields = GetFields(buffer);

            // sourceName lasts across loop iterations. Every property row is applied to the entry
            // named by the most recent "Source" row. A property row that comes before any "Source"
            // row looks up the empty name, and that lookup throws into the catch below.
            string sourceName = String.Empty;
            // This flag collects per-line parse failures, so one bad value does not stop the
            // remaining lines from being parsed.
            bool conversionError = false;

            // The loop index is also advanced inside the "Source" case, so the line after a source
            // name is consumed there and never reaches the switch.
            for(int i = 0; i < fields.GetLength(0); ++i) {            // each returned line
                // A row whose value is the text of Unsupported, NotSupported or InvalidParameters
                // is skipped, and that property keeps its default value.
                if(fields[i, 1] != CommandStatus.Unsupported.ToString() &&
                        fields[i, 1] != CommandStatus.NotSupported.ToString() &&
                        fields[i, 1] != CommandStatus.InvalidParameters.ToString()) {
                    // Each line gets its own try. A conversion exception marks the whole call as
                    // failed but lets the next line still be parsed.
                    try {
                        switch(fields[i, 0]) {
                            case "Source":
                                // A repeated source name makes Dictionary.Add throw. That sets
                                // conversionError, and the repeated entry's later rows go to the
                                // first entry with the same name.
                                sourceName = fields[i, 1];
                                allSourcesSettings.Add(sourceName, new SourceSettings());
                                SourceSettings.SourceType type;
                                // The key of the row after the source name holds the source type,
                                // matched without regard to case. If it matches no SourceType
                                // member, the method returns UnknownError at once and the rest of
                                // the reply is not parsed. If no row follows, the index throws
                                // into the catch.
                                if(!Enum.TryParse<SourceSettings.SourceType>(fields[++i, 0], true, out type)) {
                                    return CommandStatus.UnknownError;
                                }
                                allSourcesSettings[sourceName].Type = type;
                                break;
                            // Convert.ToInt32 throws on text that is not an integer, for example
                            // "Auto". That is caught and reported as InternalError once the loop
                            // ends.
                            case "Brightness": allSourcesSettings[sourceName].Brightness = Convert.ToInt32(fields[i, 1]); break;
                            case "Contrast": allSourcesSettings[sourceName].Contrast = Convert.ToInt32(fields[i, 1]); break;
                            case "Hue": allSourcesSettings[sourceName].Hue = Convert.ToInt32(fields[i, 1]); break;
                            case "Saturation": allSourcesSettings[sourceName].Saturation = Convert.ToInt32(fields[i, 1]); break;
                            case "Rotation": allSourcesSettings[sourceName].Rotation = Convert.ToInt32(fields[i, 1]); break;
                            // This comparison is case-sensitive: only exactly "On" gives true, and
                            // "ON" gives false.
                            case "Color Decimation": allSourcesSettings[sourceName].ColorDecimation = fields[i, 1].Equals("On"); break;
                            case "StreamFiltering": allSourcesSettings[sourceName].Filtering = (SourceSettings.FilteringType)
                                EnumTryParse<SourceSettings.FilteringType>(fields[i, 1], SourceSettings.FilteringType.Undefined);
                                break;
                            case "Height": allSourcesSettings[sourceName].Height = Convert.ToInt32(fields[i, 1]); break;
                            case "Width": allSourcesSettings[sourceName].Width = Convert.ToInt32(fields[i, 1]); break;
                            case "CaptureRate": allSourcesSettings[sourceName].CaptureRate = Convert.ToInt32(fields[i, 1]); break;
                            case "RenderRate": allSourcesSettings[sourceName].RenderRate = Convert.ToInt32(fields[i, 1]); break;
                            case "Channel": allSourcesSettings[sourceName].Channel = fields[i, 1]; break;
                            // An enum member name cannot contain '+', so each '+' is turned into
                            // '_' before matching against ProtocolType.
                            case "Protocol": string protocolString = fields[i, 1].Replace('+', '_');
                                allSourcesSettings[sourceName].Protocol = (SourceSettings.ProtocolType)
                                    EnumTryParse<SourceSettings.ProtocolType>(protocolString, SourceSettings.ProtocolType.Undefined);
                                break;
                            case "Decoder": allSourcesSettings[sourceName].Decoder = (SourceSettings.DecoderType)
                                EnumTryParse<SourceSettings.DecoderType>(fields[i, 1], SourceSettings.DecoderType.Undefined);
                                break;
                            case "IPAddress": allSourcesSettings[sourceName].IPAddress = fields[i, 1]; break;
                            case "Port": allSourcesSettings[sourceName].Port = Convert.ToInt32(fields[i, 1]); break;
                            case "CroppingRectangle":
                                // The value holds two corner points as "x,y,x2,y2", with empty
                                // entries dropped. Fewer than four numbers makes the index throw
                                // into the catch.
                                string[] rect = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                int x = Convert.ToInt32(rect[0]);
                                int y = Convert.ToInt32(rect[1]);
                                int x2 = Convert.ToInt32(rect[2]);
                                int y2 = Convert.ToInt32(rect[3]);
                                // The corners become a width and height. For example
                                // "10,20,110,220" becomes Rectangle(10, 20, 100, 200).
                                allSourcesSettings[sourceName].CroppingRectangle = new Rectangle(x, y, x2 - x, y2 - y);
                                break;
                            // The source counts as active only when the text is exactly "Active".
                            // Any other status text gives false.
                            case "Status": allSourcesSettings[sourceName].Active = fields[i, 1].Equals("Active"); break;
                            // '/' cannot appear in an enum member name, so it is replaced with '_'
                            // before matching against SourceConnectionType.
                            case "ConnectionType": string connectionTypeString = fields[i, 1].Replace('/', '_');
                                allSourcesSettings[sourceName].ConnectionType = (SourceSettings.SourceConnectionType)
                                    EnumTryParse<SourceSettings.SourceConnectionType>(connectionTypeString, SourceSettings.SourceConnectionType.Undefined);
                                break;
                            case "Format": allSourcesSettings[sourceName].Format = (SourceSettings.InputSourceFormat)
                                EnumTryParse<SourceSettings.InputSourceFormat>(fields[i, 1], SourceSettings.InputSourceFormat.Undefined);
                                break;
                            // The comparison is case-sensitive here, unlike Connected and
                            // AudioTrack below, which ignore case.
                            case "Interlaced": allSourcesSettings[sourceName].Interlaced = fields[i, 1].Equals("YES"); break;
                            case "AudioVolume": allSourcesSettings[sourceName].AudioVolume = Convert.ToInt32(fields[i, 1]); break;
                            case "Path": allSourcesSettings[sourceName].Path = fields[i, 1]; break;
                            case "Command": allSourcesSettings[sourceName].Command = fields[i, 1]; break;
                            case "State": allSourcesSettings[sourceName].State = (SourceSettings.StreamState)
                                EnumTryParse<SourceSettings.StreamState>(fields[i, 1], SourceSettings.StreamState.Undefined);
                                break;
                            case "RenderingMode": allSourcesSettings[sourceName].RenderingMode = (SourceSettings.RenderingModeType)
                                EnumTryParse<SourceSettings.RenderingModeType>(fields[i, 1], SourceSettings.RenderingModeType.Undefined);
                                break;
                            // The value is a '+'-joined list of filter names, for example "A+B".
                            // Each part is parsed separately.
                            case "Detection Filters":
                                string[] filters = fields[i, 1].Split(new char[] { '+' });
                                for(int j = 0; j < filters.Length; j++) {
                                    string filter = filters[j];
                                    // Each parsed filter is OR-ed into the existing value, so the
                                    // result combines every listed flag. A part that matches no
                                    // member is passed to EnumTryParse with DEFAULT.
                                    allSourcesSettings[sourceName].DetectionFilter |= EnumTryParse<SourceSettings.DetectionFilterType>(filter, SourceSettings.DetectionFilterType.DEFAULT);
                                }
                                break;
                            case "Inactive Stream":
                                // The value is either "type,trigger" or "type,trigger,resource".
                                // Any other item count leaves InactiveStream unchanged.
                                string[] actions = fields[i, 1].Split(new char[] { ',' });
                                if(actions.Length == 2) {
                                    // two items means the action does not use resource (image)
                                    allSourcesSettings[sourceName].InactiveStream.Type =
                                        EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(actions[0],
                                        SourceSettings.InactiveStreamAction.ActionType.Undefined);
                                    allSourcesSettings[sourceName].InactiveStream.Trigger =
                                        EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(actions[1],
                                        SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                    allSourcesSettings[sourceName].InactiveStream.ImagePath = String.Empty;
                                } else if(actions.Length == 3) {
                                    // The three-item form passes Default as the fallback type
                                    // instead of Undefined. The third item is stored only when the
                                    // parsed type is ColorFill or CustomImage.
                                    allSourcesSettings[sourceName].InactiveStream.Type =
                                        EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(actions[0],
                                        SourceSettings.InactiveStreamAction.ActionType.Default);
                                    // The third item is read as a colour for ColorFill or as an
                                    // image path for CustomImage. For any other type it is
                                    // dropped.
                                    if(allSourcesSettings[sourceName].InactiveStream.Type == SourceSettings.InactiveStreamAction.ActionType.ColorFill) {
                                        allSourcesSettings[sourceName].InactiveStream.ColorFill = actions[2];
                                    } else if(allSourcesSettings[sourceName].InactiveStream.Type == SourceSettings.InactiveStreamAction.ActionType.CustomImage) {
                                        allSourcesSettings[sourceName].InactiveStream.ImagePath = actions[2];
                                    }
                                    allSourcesSettings[sourceName].InactiveStream.Trigger =
                                        EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(actions[1],
                                        SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                }
                                break;
                            case "PhaseAdjustment":
                                // byte.TryParse rejects text outside 0–255 or text that is not a
                                // number. In that case PhaseAdjustment is left unchanged and no
                                // error is recorded.
                                byte phaseAdjustment = 0;
                                if(byte.TryParse(fields[i, 1], out phaseAdjustment)) {
                                    allSourcesSettings[sourceName].PhaseAdjustment = phaseAdjustment;
                                }
                                break;
                            case "CaptureOffset(x,y)":
                                // The offset is set only when there are exactly two
                                // comma-separated parts.
                                string[] captureOffset = fields[i, 1].Split(new char[] { ',' });
                                if(captureOffset.Length == 2) {
                                    int Left = 0;
                                    int Top = 0;
                                    // If a part does not parse, TryParse sets it to 0. For example
                                    // "5,x" gives Point(5, 0) with no error.
                                    int.TryParse(captureOffset[0], out Left);
                                    int.TryParse(captureOffset[1], out Top);

                                    allSourcesSettings[sourceName].CaptureOffsets = new Point(Left, Top);
                                }
                                break;
                            case "URL": allSourcesSettings[sourceName].URL = fields[i, 1]; break;
                            case "Passphrase": allSourcesSettings[sourceName].Passphrase = fields[i, 1]; break;
                            // Only exactly "Enabled" turns auto recovery on.
                            case "Recovery": allSourcesSettings[sourceName].AutoRecovery = fields[i, 1].Equals("Enabled"); break;
                            case "Recovery attempts":
                                // The text "Default" is stored as -1, so a caller can tell it
                                // apart from any count the device sends. Any other text must be an
                                // integer or the line fails.
                                if(fields[i, 1].Equals("Default"))
                                    allSourcesSettings[sourceName].RecoveryAttempts = -1;
                                else
                                    allSourcesSettings[sourceName].RecoveryAttempts = Convert.ToInt32(fields[i, 1]);
                                break;
                            case "Recovery delay":
                                // The same rule applies here: "Default" becomes -1, and other text
                                // must be an integer.
                                if(fields[i, 1].Equals("Default"))
                                    allSourcesSettings[sourceName].AttemptDelay = -1;
                                else
                                    allSourcesSettings[sourceName].AttemptDelay = Convert.ToInt32(fields[i, 1]);
                                break;
                            // MultiCast, Connected, AudioTrack, LowLatency and RTSP_Interleaved
                            // ignore case, so "on" and "On" both count as "ON".
                            case "MultiCast": allSourcesSettings[sourceName].MultiCast = fields[i, 1].Equals("ON",
                                StringComparison.InvariantCultureIgnoreCase);
                                break;
                            case "Connected": allSourcesSettings[sourceName].Connected = fields[i, 1].Equals("YES",
                                StringComparison.InvariantCultureIgnoreCase);
                                break;
                            case "AudioTrack": allSourcesSettings[sourceName].AudioTrack = fields[i, 1].Equals("YES",
                                StringComparison.InvariantCultureIgnoreCase);
                                break;
                            case "LowLatency": allSourcesSettings[sourceName].LowLatency = fields[i, 1].Equals("ON",
                                StringComparison.InvariantCultureIgnoreCase);
                                break;
                            // This row's value decides GPU decoding: it is true for "GPU" or
                            // "GPU*" in any case, and false for anything else.
                            case "HostBoardS/N": allSourcesSettings[sourceName].IsDecodeUsingGpu =
                                fields[i, 1].Equals("GPU", StringComparison.InvariantCultureIgnoreCase)
                                || fields[i, 1].Equals("GPU*", StringComparison.InvariantCultureIgnoreCase);
                                break;
                            case "RTSP_Interleaved":
                                allSourcesSettings[sourceName].RTSPInterleaved =
                                    fields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                                break;
                            // Unknown keys are skipped without error, so extra lines in the reply
                            // do not fail the parse.
                            default:
                                break;
                        }

                    } catch {
                        // A failed line is only flagged here. Its property keeps whatever value it
                        // had, and the loop moves on.
                        conversionError = true;
                        continue;
                    }
                }
            }
            // After any conversion failure the method reports InternalError, even though most
            // entries may already be filled.
            if(conversionError) {
                return CommandStatus.InternalError;            
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// Retrieves the source settings.
        /// </summary> 
        /// <param name="source">Source name.</param>
        /// <param name="settings">SourceSettings class to be filled with the source properties.</param>
        public CommandStatus GetSettings(string source, out SourceSettings settings) {
            // The out parameter is assigned first, so it is non-null on every return path.
            settings = new SourceSettings();
            // The source name is wrapped in double quotes in the command.
            string buffer = SendCommand("Source \"" + source + "\"");
            CommandStatus buffer_status = ErrorFromResult(buffer);

            // As in GetAllSourcesSettings, only UnknownError means a settings listing follows, so
            // only that status continues to parsing.
            if(buffer_status != CommandStatus.UnknownError) {
                return buffer_status;
            }

            string[,] fields = GetFields(buffer);
            SourceSettings.SourceType type;
            // In a single-source reply the source type is the key of the first row. A key matching
            // no SourceType member, compared without regard to case, returns UnknownError.
            if(!Enum.TryParse<SourceSettings.SourceType>(fields[0, 0], true, out type)) {
                return CommandStatus.UnknownError;
            }
            settings.Type = type;
            bool conversionError = false;

            // Parsing starts at row 1 because row 0 held the type.
            for(int i = 1; i < fields.GetLength(0); ++i) {            // each returned line
                // Rows whose value is one of these three status texts are skipped, and the
                // property keeps its default.
                if(fields[i, 1] == CommandStatus.Unsupported.ToString())
                    continue;
                if(fields[i, 1] == CommandStatus.NotSupported.ToString())
                    continue;
                if(fields[i, 1] == CommandStatus.InvalidParameters.ToString())
                    continue;

                // The per-key handling matches GetAllSourcesSettings but writes into the single
                // settings object. A throwing line sets conversionError and parsing continues.
                try {
                    switch(fields[i, 0]) {
                        case "Brightness": settings.Brightness = Convert.ToInt32(fields[i, 1]); break;
                        case "Contrast": settings.Contrast = Convert.ToInt32(fields[i, 1]); break;
                        case "Hue": settings.Hue = Convert.ToInt32(fields[i, 1]); break;
                        case "Saturation": settings.Saturation = Convert.ToInt32(fields[i, 1]); break;
                        case "Rotation": settings.Rotation = Convert.ToInt32(fields[i, 1]); break;
                        case "Color Decimation": settings.ColorDecimation = fields[i, 1].Equals("On"); break;
                        case "StreamFiltering": settings.Filtering = (SourceSettings.FilteringType)
                            EnumTryParse<SourceSettings.FilteringType>(fields[i, 1], SourceSettings.FilteringType.Undefined);
                            break;
                        case "Height": settings.Height = Convert.ToInt32(fields[i, 1]); break;
                        case "Width": settings.Width = Convert.ToInt32(fields[i, 1]); break;
                        case "CaptureRate": settings.CaptureRate = Convert.ToInt32(fields[i, 1]); break;
                        case "RenderRate": settings.RenderRate = Convert.ToInt32(fields[i, 1]); break;
                        case "Channel": settings.Channel = fields[i, 1]; break;
                        case "Protocol": string protocolString = fields[i, 1].Replace('+', '_');
                            settings.Protocol = (SourceSettings.ProtocolType)
                                EnumTryParse<SourceSettings.ProtocolType>(protocolString, SourceSettings.ProtocolType.Undefined);
                            break;
                        case "Decoder": settings.Decoder = (SourceSettings.DecoderType)
                            EnumTryParse<SourceSettings.DecoderType>(fields[i, 1], SourceSettings.DecoderType.Undefined);
                            break;
                        case "IPAddress": settings.IPAddress = fields[i, 1]; break;
                        case "Port": settings.Port = Convert.ToInt32(fields[i, 1]); break;
                        case "CroppingRectangle":
                            // The value holds corners "x,y,x2,y2". For example "0,0,640,480"
                            // becomes Rectangle(0, 0, 640, 480), and fewer than four numbers
                            // throws into the catch.
                            string[] rect = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            int x = Convert.ToInt32(rect[0]);
                            int y = Convert.ToInt32(rect[1]);
                            int x2 = Convert.ToInt32(rect[2]);
                            int y2 = Convert.ToInt32(rect[3]);
                            settings.CroppingRectangle = new Rectangle(x, y, x2 - x, y2 - y);
                            break;
                        case "Status": settings.Active = fields[i, 1].Equals("Active"); break;
                        case "ConnectionType": string connectionTypeString = fields[i, 1].Replace('/', '_');
                            settings.ConnectionType = (SourceSettings.SourceConnectionType)
                                EnumTryParse<SourceSettings.SourceConnectionType>(connectionTypeString, SourceSettings.SourceConnectionType.Undefined);
                            break;
                        case "Format": settings.Format = (SourceSettings.InputSourceFormat)
                            EnumTryParse<SourceSettings.InputSourceFormat>(fields[i, 1], SourceSettings.InputSourceFormat.Undefined);
                            break;
                        case "Interlaced": settings.Interlaced = fields[i, 1].Equals("YES"); break;
                        case "AudioVolume": settings.AudioVolume = Convert.ToInt32(fields[i, 1]); break;
                        case "Path": settings.Path = fields[i, 1]; break;
                        case "Command": settings.Command = fields[i, 1]; break;
                        case "State": settings.State = (SourceSettings.StreamState)
                            EnumTryParse<SourceSettings.StreamState>(fields[i, 1], SourceSettings.StreamState.Undefined);
                            break;
                        case "RenderingMode": settings.RenderingMode = (SourceSettings.RenderingModeType)
                            EnumTryParse<SourceSettings.RenderingModeType>(fields[i, 1], SourceSettings.RenderingModeType.Undefined);
                            break;
                        case "Detection Filters":
                            string[] filters = fields[i, 1].Split(new char[] { '+' });
                            for(int j = 0; j < filters.Length; j++) {
                                string filter = filters[j];
                                // Each '+'-separated filter is OR-ed into DetectionFilter, so
                                // several flags can be combined.
                                settings.DetectionFilter |= EnumTryParse<SourceSettings.DetectionFilterType>(filter, SourceSettings.DetectionFilterType.DEFAULT);
                            }
                            break;
                        case "Inactive Stream":
                            string[] actions = fields[i, 1].Split(new char[] { ',' });
                            // Two items are type and trigger. Three items add a colour or image
                            // path, which is kept only for ColorFill or CustomImage.
                            if(actions.Length == 2) {
                                // two items means the action does not use resource (image)
                                settings.InactiveStream.Type =
                                    EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(actions[0],
                                    SourceSettings.InactiveStreamAction.ActionType.Undefined);
                                settings.InactiveStream.Trigger =
                                    EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(actions[1],
                                    SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                                settings.InactiveStream.ImagePath = String.Empty;
                            } else if(actions.Length == 3) {
                                settings.InactiveStream.Type =
                                    EnumTryParse<SourceSettings.InactiveStreamAction.ActionType>(actions[0],
                                    SourceSettings.InactiveStreamAction.ActionType.Default);
                                if(settings.InactiveStream.Type == SourceSettings.InactiveStreamAction.ActionType.ColorFill) {
                                    settings.InactiveStream.ColorFill = actions[2];
                                } else if(settings.InactiveStream.Type == SourceSettings.InactiveStreamAction.ActionType.CustomImage) {
                                    settings.InactiveStream.ImagePath = actions[2];
                                }
                                settings.InactiveStream.Trigger =
                                    EnumTryParse<SourceSettings.InactiveStreamAction.ActionTrigger>(actions[1],
                                    SourceSettings.InactiveStreamAction.ActionTrigger.Undefined);
                            }
                            break;
                        case "PhaseAdjustment":
                            byte phaseAdjustment = 0;
                            // Values outside the byte range, or text that is not a number, leave
                            // PhaseAdjustment unchanged without raising an error.
                            if(byte.TryParse(fields[i, 1], out phaseAdjustment)) {
                                settings.PhaseAdjustment = phaseAdjustment;
                            }
                            break;
                        case "CaptureOffset(x,y)":
                            string[] captureOffset = fields[i, 1].Split(new char[] { ',' });
                            if(captureOffset.Length == 2) {
                                int Left = 0;
                                int Top = 0;
                                // A part that fails to parse becomes 0 and sets no error flag.
                                int.TryParse(captureOffset[0], out Left);
                                int.TryParse(captureOffset[1], out Top);

                                settings.CaptureOffsets = new Point(Left, Top);
                            }
                            break;
                        case "URL": settings.URL = fields[i, 1]; break;
                        case "Passphrase": settings.Passphrase = fields[i, 1]; break;
                        case "Recovery": settings.AutoRecovery = fields[i, 1].Equals("Enabled"); break;
                        case "Recovery attempts":
                            // "Default" is stored as -1. Any other value must convert to an
                            // integer or the line fails.
                            if(fields[i, 1].Equals("Default"))
                                settings.RecoveryAttempts = -1;
                            else
                                settings.RecoveryAttempts = Convert.ToInt32(fields[i, 1]);
                            break;
                        case "Recovery delay":
                            if(fields[i, 1].Equals("Default"))
                                settings.AttemptDelay = -1;
                            else
                                settings.AttemptDelay = Convert.ToInt32(fields[i, 1]);
                            break;
                        case "MultiCast":
                            settings.MultiCast = fields[i, 1].Equals("ON",
                                StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "Connected":
                            settings.Connected = fields[i, 1].Equals("YES",
                                StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "AudioTrack":
                            settings.AudioTrack = fields[i, 1].Equals("YES",
                                StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "LowLatency":
                            settings.LowLatency = fields[i, 1].Equals("ON",
                                StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "HostBoardS/N":
                            // GPU decoding is true only when the value is "GPU" or "GPU*",
                            // ignoring case.
                            settings.IsDecodeUsingGpu = fields[i, 1].Equals("GPU", StringComparison.InvariantCultureIgnoreCase)
                                || fields[i, 1].Equals("GPU*", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case "RTSP_Interleaved":
                            settings.RTSPInterleaved =
                                fields[i, 1].Equals("ON", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        default:
                            break;
                    }
                } catch {
                    // The failure is recorded and parsing continues. The method then returns
                    // InternalError with the settings partly filled.
                    conversionError = true;
                    continue;
                }
            }
            if(conversionError) {
                return CommandStatus.InternalError;
            }
            return CommandStatus.OK;
        }

        #endregion

        /// <summary>
        /// Creates an encoder over a desktop region. Nothing is sent unless the Encoder capability
        /// check returns OK.
        /// </summary>
        public CommandStatus CreateEncoder(string encoderName, Rectangle desktopRegion) {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            // The region is sent as corners, not as a size. For example Rectangle(100, 50, 640,
            // 480) becomes "/D:100,50,740,530", the reverse of how CroppingRectangle is parsed.
            string command = "CreateEncoder \"" + encoderName + "\"" + " " + "/D:" + 
                desktopRegion.Left.ToString() + "," + desktopRegion.Top.ToString() + "," + 
                desktopRegion.Right.ToString() + "," + desktopRegion.Bottom.ToString();
            // The device reply is reduced to a status by ErrorFromResult, and that status is
            // returned as is.
            status = ErrorFromResult(SendCommand(command));
            return status;
        }

        /// <summary>
        /// Creates an encoder fed by a named source instead of a desktop region. Both names are
        /// quoted so that spaces survive.
        /// </summary>
        public CommandStatus CreateEncoder(string encoderName, string sourceName) {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            string command = "CreateEncoder \"" + encoderName + "\"" + " " + "/S:" + "\"" + sourceName + "\"";
            status = ErrorFromResult(SendCommand(command));
            return status;
        }

        /// <summary>
        /// Renames an encoder by sending both names quoted, the current name first.
        /// </summary>
        public CommandStatus RenameEncoder(string originalEncoderName, string newEncoderName) {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            string command = "RenameEncoder \"" + originalEncoderName + "\"" + " " + "\"" + newEncoderName + "\"";
            status = ErrorFromResult(SendCommand(command));
            return status;
        }

        /// <summary>
        /// Deletes an encoder by its quoted name, after the same capability check.
        /// </summary>
        public CommandStatus DeleteEncoder(string encoderName) {
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            string command = "DeleteEncoder \"" + encoderName + "\"";
            status = ErrorFromResult(SendCommand(command));
            return status;
        }

        /// <summary>
        /// Sets the encoder settings.
        /// </summary> 
        /// <param name="encoderName">Encoder name.</param>
        /// <param name="settings">Source settings class containing parameters to be set.</param>
        public CommandStatus SetEncoderSettings(string encoderName, ref EncoderSettings settings) {
            // settings is passed by ref because the method rewrites paired fields: if either value
            // of a pair is "Default", both are set to "Default", and the caller sees that change.
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            // Unsupported is kept only if no switch is added. Several switches are always appended
            // below, so once the capability check passes the command is sent and its status
            // replaces this one.
            status = CommandStatus.Unsupported;

            StringBuilder builder = new StringBuilder();
            StringBuilder additionalSetting = new StringBuilder();
            builder.Append("SetEncoder \"" + encoderName + "\"" + " ");

            // An empty source name or "Desktop" means desktop capture, so no /S switch is sent.
            // Any other name is sent quoted.
            if(!String.IsNullOrEmpty(settings.SourceName) && settings.SourceName != "Desktop") {
                additionalSetting.Append(" /S:" + "\"" + settings.SourceName + "\"");
            }

            // The region is all-or-nothing. If any side is "Default", all four sides become
            // "Default" and a single /R:"Default" is sent instead of coordinates.
            if(settings.Region.Left == "Default" || settings.Region.Top == "Default"
                || settings.Region.Right == "Default" || settings.Region.Bottom == "Default") {
                // The default region is written back into settings so the caller's copy matches
                // what was sent.
                settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                additionalSetting.Append(" /R:" + "\"Default\"");
            }
            else {

                additionalSetting.Append(" /R:" + "\"" + settings.Region.Left + "," + settings.Region.Top 
                    + "," + settings.Region.Right + "," + settings.Region.Bottom + "\"");
            }

            // Width and height are treated as a pair: if either is "Default", both are reset and a
            // single /FS:"Default" is sent.
            if(settings.FrameWidth == "Default" || settings.FrameHeight == "Default") {
                settings.FrameWidth = "Default";
                settings.FrameHeight = "Default";
                additionalSetting.Append(" /FS:" + "\"Default\"");
            }
            else {
                additionalSetting.Append(" /FS:" + "\"" + settings.FrameWidth + "," 
                    + settings.FrameHeight + "\"");
            }

            // Enum-valued settings are turned into the device's label text by EncoderSettings
            // helpers before being quoted.
            additionalSetting.Append(" /RCM:" + "\"" + EncoderSettings.ConvertRateControlModeToLabelString(settings.RateControlMode) + "\"");
            additionalSetting.Append(" /TBR:" + "\"" + settings.TargetBitRate + "\"");
            additionalSetting.Append(" /MBR:" + "\"" + settings.MaxBitRate + "\"");

            // The QP minimum and maximum form a pair: if either is "Default", both become
            // "Default" and one default switch is sent.
            if(settings.QpMin == "Default" || settings.QpMax == "Default") {
                settings.QpMin = "Default";
                settings.QpMax = "Default";
                additionalSetting.Append(" /QP:" + "\"Default\"");
            }
            else {
                additionalSetting.Append(" /QP:" + "\"" + settings.QpMin + "," + settings.QpMax + "\"");
            }

            additionalSetting.Append(" /Profile:" + "\"" + EncoderSettings.ConvertH264ProfileToLabelString(settings.H264Profile) + "\"");

            if(settings.IPeriod == "Default" || settings.PPeriod == "Default") {
                settings.IPeriod = "Default";
                settings.PPeriod = "Default";
                additionalSetting.Append(" /GOP:" + "\"Default\"");
            }
            else {
                additionalSetting.Append(" /GOP:" + "\"" + settings.IPeriod + "," + settings.PPeriod + "\"");
            }

            additionalSetting.Append(" /BD:" + "\"" + EncoderSettings.ConvertBitDepthToLabelString(settings.BitDepth) + "\"");
            additionalSetting.Append(" /Chroma:" + "\"" + EncoderSettings.ConvertChromaToLabelString(settings.Chroma) + "\"");

            // The frame-rate label, apart from "Default", must contain " fps". The text before its
            // last occurrence is sent, for example "29.97 fps" becomes "29.97". A label without "
            // fps" would make Substring throw.
            string frameRate = EncoderSettings.ConvertFrameRateToLabelString(settings.FrameRate);
            frameRate = frameRate == "Default" ? "Default" : frameRate.Substring(0, frameRate.LastIndexOf(" fps"));
            additionalSetting.Append(" /FR:" + "\"" + frameRate + "\"");

            // /ShowCursor is sent only for desktop capture, the case where no /S switch was added
            // above.
            if(String.IsNullOrEmpty(settings.SourceName) || settings.SourceName == "Desktop")
                additionalSetting.Append(" /ShowCursor:" + (settings.ShowCursor ? "ON" : "OFF"));

            // The second argument to the encoding-mode label helper is false for this command.
            additionalSetting.Append(" /EM:" + "\"" + EncoderSettings.ConvertEncodingModeToLabelString(settings.Mode, false) + "\"");
            
            // The switches are added to the "SetEncoder" prefix, and the whole line is sent in one
            // command.
            if(additionalSetting.ToString().Length > 0) {
                builder.Append(additionalSetting.ToString());
                status = ErrorFromResult(SendCommand(builder.ToString()));
            }

            return status;
        }

        /// <summary>
        /// Retrieves a list of encoder names.
        /// </summary> 
        /// <param name="encoderNames">Encoder names array.</param>
        public CommandStatus GetEncoderNames(out string[] encoderNames) {
            // encoderNames stays null on every path except a parsed name listing.
            encoderNames = null;
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            string buffer = SendCommand("Encoder");
            status = ErrorFromResult(buffer);
            // As with the source queries, UnknownError means the reply is data, here the list of
            // encoder names.
            if(status == CommandStatus.UnknownError) {
                // Splitting on CR, LF and '"' with empty entries removed takes each quoted name
                // from its line. For example "\"B\"\r\n\"A\"" gives { "B", "A" }, and spaces
                // inside a name are kept.
                encoderNames = buffer.Split(new[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
                // The sort lets GetEncoder find a name with a binary search instead of scanning
                // the list.
                Array.Sort(encoderNames);
                status = CommandStatus.OK;
            }

            return status;
        }

        /// <summary>
        /// Gets the encoder object of specific name.
        /// </summary> 
        /// <param name="encoderName">Encoder name.</param>
        /// <param name="encoder">Encoder object.</param>
        public CommandStatus GetEncoder(string encoderName, out Encoder encoder) {
            // encoder stays null unless the name is found.
            encoder = null;
            CommandStatus status = capabilities.IsSupported(Capability.Encoder);
            if(status != CommandStatus.OK)
                return status;

            // NotFound is returned whenever the name listing fails or the name is absent. The
            // listing's own status is not passed on.
            status = CommandStatus.NotFound;
            string[] encoderNames;
            if(Appliance.CommandStatus.OK == GetEncoderNames(out encoderNames)) {
                // The search ignores case under the current culture, so "enc1" finds "Enc1". It
                // depends on the array returned by GetEncoderNames being sorted.
                var comparer = new CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
                int searchResult = Array.BinarySearch(encoderNames, encoderName, comparer);
                if(searchResult >= 0) {
                    // The Encoder is built with the caller's spelling of the name, not the one in
                    // the list. It stays assigned to the out parameter even if loading its
                    // settings then fails.
                    encoder = new Encoder(this, encoderName);
                    EncoderSettings settings = null;
                    // The loaded settings are discarded. Only their status is used as the result,
                    // so a found encoder whose settings cannot be read still returns a non-OK
                    // status.
                    status = encoder.GetSettings(out settings);
                }
            }

            return status;
        }

    }
}
