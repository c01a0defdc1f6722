/*
 * Turns streaming-server and recording operations on the appliance into text commands, sends each
 * one through SendCommand, and reads the reply back. Every public method first asks
 * capabilities.IsSupported for the matching feature and returns that status untouched when it is
 * not OK. Replies go through ErrorFromResult; the getters then break data replies into name/value
 * rows with GetFields and copy each recognised row into a StreamingServerSettings or
 * RecordingSettings object, including its nested EncoderSettings. The lookups by name fetch the
 * name list first and binary-search it, so they depend on that list being sorted.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using System.Collections.Generic; 
using System.Globalization;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Gets an Appliance's Streaming Server object by name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming Server. For example, use "Stream_1" for Streaming Server 1 and "Stream_2" for Streaming Server 2.</param>
        /// <param name="streamingServer">The Streaming Server object (if found) returned to the caller, can pass to other functions. When an error is returned, this is null.</param>
        public CommandStatus GetStreamingServer(string streamingServerName, out StreamingServer streamingServer)
        {
            // The out value is cleared first so that every early return, including a capability
            // failure, leaves the caller with null.
            streamingServer = null;
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if ( status != CommandStatus.OK ) return status;
            // NotFound is the default result. If GetStreamingServerNames itself fails, its own
            // status is not passed on and the caller still sees NotFound.
            status = CommandStatus.NotFound;
            string[] streamingServerNames;
            if (GetStreamingServerNames(out streamingServerNames) == CommandStatus.OK)
            {
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // Array.BinarySearch only gives correct answers on an array sorted in an order
                // that agrees with the comparer. Matching ignores case, so "stream_1" finds an
                // entry spelled "Stream_1".
                if (Array.BinarySearch(streamingServerNames, streamingServerName, comparer) >= 0)
                {
                    // The new object keeps the name as the caller spelled it, not the spelling
                    // stored on the appliance.
                    streamingServer = new StreamingServer(this, streamingServerName);
                    status = CommandStatus.OK;
                }
            }
            return status;
        }

        /// <summary>
        /// Gets the settings of all the Streaming Servers.
        /// </summary>
        /// <param name="allStreamingServersSettings">An object containing all streaming servers settings.</param>
        public CommandStatus GetAllStreamingServersSettings(out Dictionary<string, StreamingServerSettings> allStreamingServersSettings)
        {
            // The dictionary is created before any check so the caller always gets a non-null
            // dictionary. On a failure after parsing has begun, it still holds the servers parsed
            // up to that point.
            allStreamingServersSettings = new Dictionary<string, StreamingServerSettings>();
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK) return status;
            // With "/All", one reply holds the settings of every streaming server, one after
            // another, each block opened by a "StreamingServer" row.
            string result = SendCommand("StreamingServer /All");
            status = ErrorFromResult(result);
            // ErrorFromResult returning UnknownError is taken to mean the reply is data rather
            // than a status, so only that case goes on to parsing. Any other value, OK included,
            // is returned at once with an empty dictionary.
            if ( status != CommandStatus.UnknownError) return status;
            // Each row of fields is a pair: column 0 holds the setting's name and column 1 holds
            // its value.
            string[,] fields = GetFields(result);
            // The current server name carries over from row to row, so each later row is filed
            // under the most recent "StreamingServer" row. A setting row that comes before any
            // such row looks up the empty name, and the lookup throws a KeyNotFoundException,
            // which is caught below.
            var streamingServerName = string.Empty;
            StreamingServerSettings.StreamingServerType streamingServerType;
            // Parse errors are recorded here instead of being returned, so the remaining rows are
            // still read.
            bool hasException = false;

            // GetLength(0) is the number of name/value rows.
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                // A value equal to one of these status names means the appliance could not report
                // that setting, so the row is skipped and the property keeps its default.
                if (fields[i, 1] == CommandStatus.Unsupported.ToString()) continue;
                if (fields[i, 1] == CommandStatus.NotSupported.ToString()) continue;
                if (fields[i, 1] == CommandStatus.InvalidParameters.ToString()) continue;
                try
                { 
                    switch (fields[i, 0])
                    {
                        case "StreamingServer":
                            streamingServerName = fields[i, 1];
                            // Dictionary.Add throws on a duplicate server name. The catch turns
                            // that into InternalError at the end, while the first entry for that
                            // name is kept.
                            allStreamingServersSettings.Add(streamingServerName, new StreamingServerSettings());
                            allStreamingServersSettings[streamingServerName].StreamingServerName = streamingServerName;
                            // The pre-increment uses up the row after the "StreamingServer" row,
                            // so the loop will not visit it again. That row's name column, not its
                            // value, is the type suffix: a name of "1" becomes "Stream_1" and
                            // parses without regard to case. If parsing fails, UnknownError is
                            // returned at once with a partly filled dictionary. If the server row
                            // is the last row, the index runs past the end and the exception is
                            // caught.
                            if (!Enum.TryParse<StreamingServerSettings.StreamingServerType>("Stream_" + fields[++i, 0], true, out streamingServerType))
                                return CommandStatus.UnknownError;
                            allStreamingServersSettings[streamingServerName].Type = streamingServerType;
                            break;
                        case "URL":
                            allStreamingServersSettings[streamingServerName].URL = fields[i, 1];
                            break;
                        case "BasePort":
                            allStreamingServersSettings[streamingServerName].BasePort = fields[i, 1];
                            break;
                        case "DestinationAddress":
                            allStreamingServersSettings[streamingServerName].DestinationAddress = fields[i, 1];
                            break;
                        case "Latency":
                            allStreamingServersSettings[streamingServerName].Latency = fields[i, 1];
                            break;
                        case "KeyLength":
                            allStreamingServersSettings[streamingServerName].KeyLength = StreamingServerSettings.ConvertLabelStringToKeyLength(fields[i, 1]);
                            break;
                        case "Passphrase":
                            // The reported passphrase is stored as NewPassphrase. A settings
                            // object read here and passed to SetStreamingServerSettings will
                            // therefore send it back as a new passphrase.
                            allStreamingServersSettings[streamingServerName].NewPassphrase = fields[i, 1];
                            break;
                        case "State":
                            allStreamingServersSettings[streamingServerName].State = StreamingServerSettings.ConvertLabelStringToState(fields[i, 1]);
                            break;
                        case "EncoderName":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.EncoderName = fields[i, 1];
                            break;
                        case "Source":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.SourceName = fields[i, 1];
                            break;
                        case "Region":
                            // Empty pieces are dropped, so "0,,0,1920,1080" splits into four
                            // parts, not five. A single part of exactly "Default" marks all four
                            // region values as Default.
                            string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((region.Length == 1) && (region[0] == "Default"))
                            {
                                allStreamingServersSettings[streamingServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                            }
                            else
                            {
                                // Only the first four parts are used. A value with fewer than four
                                // parts, or a single part that is not "Default", throws
                                // IndexOutOfRangeException, and that surfaces as InternalError.
                                allStreamingServersSettings[streamingServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
                            }
                            break;
                        case "FrameSize":
                            // A value of "1920,1080" gives FrameWidth "1920" and FrameHeight
                            // "1080". Both are kept as strings, so "Default" can be stored in the
                            // same properties.
                            string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((frameSize.Length == 1) && (frameSize[0] == "Default"))
                            {
                                allStreamingServersSettings[streamingServerName].EncoderSettings.FrameWidth = "Default";
                                allStreamingServersSettings[streamingServerName].EncoderSettings.FrameHeight = "Default";
                            }
                            else
                            {
                                // A single value other than "Default" has no second part, so
                                // frameSize[1] throws and the whole call ends with InternalError.
                                allStreamingServersSettings[streamingServerName].EncoderSettings.FrameWidth = frameSize[0];
                                allStreamingServersSettings[streamingServerName].EncoderSettings.FrameHeight = frameSize[1];
                            }
                            break;
                        case "RateControlMode":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                            break;
                        case "TargetBitRate":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.TargetBitRate = fields[i, 1];
                            break;
                        case "MaxBitRate":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.MaxBitRate = fields[i, 1];
                            break;
                        case "Quantization":
                            // The first part is the minimum QP and the second the maximum.
                            // "Default" alone sets both, and a one-part numeric value throws on
                            // index 1.
                            string[] quantization = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((quantization.Length == 1) && (quantization[0] == "Default"))
                            {
                                allStreamingServersSettings[streamingServerName].EncoderSettings.QpMin = "Default";
                                allStreamingServersSettings[streamingServerName].EncoderSettings.QpMax = "Default";
                            }
                            else
                            {
                                allStreamingServersSettings[streamingServerName].EncoderSettings.QpMin = quantization[0];
                                allStreamingServersSettings[streamingServerName].EncoderSettings.QpMax = quantization[1];
                            }
                            break;
                        case "Profile":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                            break;
                        case "GOP":
                            // The first part goes to IPeriod and the second to PPeriod, following
                            // the same one-part "Default" rule as the other pair values.
                            string[] GOP = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((GOP.Length == 1) && (GOP[0] == "Default"))
                            {
                                allStreamingServersSettings[streamingServerName].EncoderSettings.IPeriod = "Default";
                                allStreamingServersSettings[streamingServerName].EncoderSettings.PPeriod = "Default";
                            }
                            else
                            {
                                allStreamingServersSettings[streamingServerName].EncoderSettings.IPeriod = GOP[0];
                                allStreamingServersSettings[streamingServerName].EncoderSettings.PPeriod = GOP[1];
                            }
                            break;
                        case "BitDepth":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                            break;
                        case "Chroma":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                            break;
                        case "FrameRate":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                            break;
                        case "ShowCursor":
                            // The comparison is ordinal and case-sensitive, so only exactly "On"
                            // gives true; "on", "ON" or any other value gives false.
                            allStreamingServersSettings[streamingServerName].EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                            break;
                        case "EncoderState":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                            break;
                        case "EncodingMode":
                            allStreamingServersSettings[streamingServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                            break;
                        // Rows whose names are not listed here, including fields this method does
                        // not model, are ignored and do not count as errors.
                        default:
                            break;
                    }
                }
                catch
                {
                    // Any exception in one row, whether from a bad index, a missing key, a
                    // duplicate key or a label converter, only sets the flag, and the loop goes on
                    // with the next row.
                    hasException = true;
                }
            }
            // InternalError is returned even though the out dictionary keeps everything that did
            // parse, so callers that need complete data must check the status.
            if (hasException) return CommandStatus.InternalError;
            status = CommandStatus.OK;
            return status;
        }

        /// <summary>
        /// Gets settings of the Streaming Server with the given name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming Server. For example, use "Stream_1" for Streaming Server 1 and "Stream_2" for Streaming Server 2.</param>
        /// <param name="settings">Streaming Server settings.</param>
        public CommandStatus GetStreamingServerSettings(string streamingServerName, out StreamingServerSettings settings)
        {
            // Settings stays null only when the capability check fails. A command error later
            // returns a fresh object that has no values filled in.
            settings = null;
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK) return status;
            settings = new StreamingServerSettings();
            // The name is sent inside double quotes so that a name containing spaces stays one
            // argument.
            string command = "StreamingServer \"" + streamingServerName + "\"";
            string result = SendCommand(command);
            status = ErrorFromResult(result);
            // As in the /All variant, only an UnknownError result means a data reply worth
            // parsing.
            if (status != CommandStatus.UnknownError) return status;
            string[,] fields = GetFields(result);
            // The name comes from the argument, not the reply. This reply has no "StreamingServer"
            // row, so Type keeps whatever default the settings constructor gives it.
            settings.StreamingServerName = streamingServerName;
            bool hasException = false;
            // For a two-column array, Length / 2 equals the row count: 20 elements mean 10
            // name/value rows.
            for (int i = 0; i < fields.Length / 2; i++)
            {
                if (fields[i, 1] == CommandStatus.Unsupported.ToString()) continue;
                if (fields[i, 1] == CommandStatus.NotSupported.ToString()) continue;
                if (fields[i, 1] == CommandStatus.InvalidParameters.ToString()) continue;
                try
                {
                    // The mapping matches GetAllStreamingServersSettings, including the Default
                    // handling and the part-count rules for pair values, but writes to a single
                    // settings object.
                    switch (fields[i, 0])
                    {
                        case "URL":
                            settings.URL = fields[i, 1];
                            break;
                        case "BasePort":
                            settings.BasePort = fields[i, 1];
                            break;
                        case "DestinationAddress":
                            settings.DestinationAddress = fields[i, 1];
                            break;
                        case "Latency":
                            settings.Latency = fields[i, 1];
                            break;
                        case "KeyLength":
                            settings.KeyLength = StreamingServerSettings.ConvertLabelStringToKeyLength(fields[i, 1]);
                            break;
                        case "Passphrase":
                            settings.NewPassphrase = fields[i, 1];
                            break;
                        case "State":
                            settings.State = StreamingServerSettings.ConvertLabelStringToState(fields[i, 1]);
                            break;
                        case "EncoderName":
                            settings.EncoderSettings.EncoderName = fields[i, 1];
                            break;
                        case "Source":
                            settings.EncoderSettings.SourceName = fields[i, 1];
                            break;
                        case "Region":
                            string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((region.Length == 1) && (region[0] == "Default"))
                            {
                                settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                            }
                            else
                            {
                                // Fewer than four comma-separated parts throws here and the call
                                // returns InternalError.
                                settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
                            }
                            break;
                        case "FrameSize":
                            string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((frameSize.Length == 1) && (frameSize[0] == "Default"))
                            {
                                settings.EncoderSettings.FrameWidth = "Default";
                                settings.EncoderSettings.FrameHeight = "Default";
                            }
                            else
                            {
                                settings.EncoderSettings.FrameWidth = frameSize[0];
                                settings.EncoderSettings.FrameHeight = frameSize[1];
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
                            string[] quantization = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((quantization.Length == 1) && (quantization[0] == "Default"))
                            {
                                settings.EncoderSettings.QpMin = "Default";
                                settings.EncoderSettings.QpMax = "Default";
                            }
                            else
                            {
                                settings.EncoderSettings.QpMin = quantization[0];
                                settings.EncoderSettings.QpMax = quantization[1];
                            }
                            break;
                        case "Profile":
                            settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                            break;
                        case "GOP":
                            string[] GOP = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((GOP.Length == 1) && (GOP[0] == "Default"))
                            {
                                settings.EncoderSettings.IPeriod = "Default";
                                settings.EncoderSettings.PPeriod = "Default";
                            }
                            else
                            {
                                settings.EncoderSettings.IPeriod = GOP[0];
                                settings.EncoderSettings.PPeriod = GOP[1];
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
                            settings.EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                            break;
                        case "EncoderState":
                            settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                            break;
                        case "EncodingMode":
                            settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                            break;
                        default:
                            break;
                    }
                }
                catch {hasException = true;}
            }
            // The settings object already holds the rows that parsed before and after the failure.
            if (hasException) return CommandStatus.InternalError;
            status = CommandStatus.OK;

            return status;
        }

        /// <summary>
        /// Starts the Streaming Server with the given name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming Server. For example, use "Stream_1" for Streaming Server 1 and "Stream_2" for Streaming Server 2.</param>
        public CommandStatus StartStreamingServer(string streamingServerName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK) return status;
            // The name is quoted so that a name containing spaces is sent as one argument.
            string command = "StartStreamingServer  \"" + streamingServerName + "\"";
            string result = SendCommand(command);
            // The status from ErrorFromResult is returned directly. There is no data to parse
            // here, so a reply it does not recognise comes back as UnknownError.
            status = ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Stops the Streaming Server with the given name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming Server. For example, use "Stream_1" for Streaming Server 1 and "Stream_2" for Streaming Server 2.</param>
        public CommandStatus StopStreamingServer(string streamingServerName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK) return status;
            string command = "StopStreamingServer \"" + streamingServerName + "\"";
            string result = SendCommand(command);
            // The status from ErrorFromResult is passed straight to the caller, just as in
            // StartStreamingServer.
            status = ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Sets settings of the Streaming Server with the given name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming Server. For example, use "Stream_1" for Streaming Server 1 and "Stream_2" for Streaming Server 2.</param>
        /// <param name="settings">Streaming Server settings.</param>
        public CommandStatus SetStreamingServerSettings(string streamingServerName, ref StreamingServerSettings settings)
        {
            // Only the Stream_1 type gets as far as the capability check. Any other type returns
            // Unsupported without sending anything.
            CommandStatus status = CommandStatus.Unsupported;
            if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_1)
            {
                status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            }
            if (status != CommandStatus.OK) return status;
            // The status is reset so that, if no command ends up being sent, the method reports
            // Unsupported rather than the OK from the capability check.
            status = CommandStatus.Unsupported;

            StringBuilder sb = new StringBuilder();
            StringBuilder optionalSb = new StringBuilder();
            // The fixed part is the quoted name followed by the type label from
            // ConvertTypeToLabelString. Every option below starts with its own leading space.
            sb.Append("SetStreamingServer \"" + streamingServerName + "\" " + StreamingServerSettings.ConvertTypeToLabelString(settings.Type) + " ");

            // The encoder option is added only when both the EncoderSettings object and its name
            // are present. A null EncoderSettings is allowed and is simply left out.
            if ((settings.EncoderSettings != null) && (settings.EncoderSettings.EncoderName !=null))
            {
                optionalSb.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }
            if (settings.BasePort != null)
            {
                // BasePort and Latency are sent without quotes, while the address, encoder name
                // and passphrases are quoted.
                optionalSb.Append(" /BP:" + settings.BasePort);
            }
            // The address, latency, key length and passphrase options are added only for the
            // Stream_1 type.
            if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_1)
            {
                if (settings.DestinationAddress != null)
                {
                    optionalSb.Append(" /DA:\"" + settings.DestinationAddress + "\"");
                }
                if (settings.Latency != null)
                {
                    optionalSb.Append(" /L:" + settings.Latency);
                }
                // The key length is always sent for Stream_1, even when the caller never set it,
                // so for that type the option string is never empty.
                optionalSb.Append(" /KL:" + StreamingServerSettings.ConvertKeyLengthToLabelString(settings.KeyLength));
                if (settings.NewPassphrase != null)
                {
                    // The current passphrase goes along only when a new one is being set and the
                    // current one is non-empty. For example, CurrentPassphrase "a" with
                    // NewPassphrase "b" adds /CurrentPassphrase:"a" /NewPassphrase:"b".
                    if (!string.IsNullOrEmpty(settings.CurrentPassphrase))
                    {
                        optionalSb.Append(" /CurrentPassphrase:\"" + settings.CurrentPassphrase + "\"");
                    }
                    optionalSb.Append(" /NewPassphrase:\"" + settings.NewPassphrase + "\"");
                }
            }

            // The command is sent only when at least one option was added. Otherwise the
            // Unsupported status set above is returned.
            if (optionalSb.ToString().Length > 0)
            {
                sb.Append(optionalSb.ToString());
                // The options always follow the same order: /E, /BP, /DA, /L, /KL,
                // /CurrentPassphrase, /NewPassphrase.
                string command = sb.ToString();

                string result = SendCommand(command);
                status = ErrorFromResult(result);
            }

            return status;
        }

        /// <summary>
        /// Creates a Recording. Automatically starts recording.
        /// Note: Cannot create a Recording with the same recordingName or fileName as an existing Recording.
        /// </summary>
        /// <param name="recordingName">The name of the recording.</param>
        /// <param name="encoderName">The name of the encoder that is used to create the recording.</param>
        /// <param name="filePath">The recording file path.</param>
        /// <param name="fileName">The recording file name.</param>
        /// <param name="username">Used to input the username if the Recording location needs authentication; can be left null if not required.</param>
        /// <param name="password">Used to input the password if the Recording location needs authentication; can be left null if not required.</param>
        public CommandStatus CreateRecording(string recordingName, string encoderName, string filePath, string fileName, string username = null, string password = null)
        {
            // Recording commands are gated on the Recording capability, not on the
            // streaming-server one.
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK) return status;

            // The four arguments are each quoted and given in a fixed order: name, encoder, path,
            // file.
            string command = "CreateRecording \"" + recordingName + "\" \"" + encoderName + "\" \"" + filePath + "\" \"" + fileName + "\"";
            // Only a null is left out; an empty username is still sent, as /Username:"". The same
            // holds for the password.
            if (username != null)
            {
                command = command + " /Username:\"" + username + "\"";
            }
            if (password != null)
            {
                command = command + " /Password:\"" + password + "\"";
            }
            string result = SendCommand(command);
            status = ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Renames a recording.
        /// </summary>
        /// <param name="originalRecordingName">The current unique recordingName.</param>
        /// <param name="newRecordingName">The new name to use in place of this recordingName.</param>
        public CommandStatus RenameRecording(string originalRecordingName, string newRecordingName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK) return status;

            // Both names are quoted, the current one first and the new one second.
            string command = "RenameRecording \"" + originalRecordingName + "\" \"" + newRecordingName + "\"";
            string result = SendCommand(command);
            status = ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Deletes a Recording.
        /// </summary>
        /// <param name="recordingName">The name of the recording to delete.</param>
        public CommandStatus DeleteRecording(string recordingName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK) return status;

            // The name is quoted, and the appliance's status is returned as ErrorFromResult reads
            // it.
            string command = "DeleteRecording \"" + recordingName + "\"";
            string result = SendCommand(command);
            status = ErrorFromResult(result);

            return status;
        }

        public CommandStatus GetRecordingNames(out string[] recordingNames)
        {
            // The out value is null on every path except a successful parse.
            recordingNames = null;
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK) return status;
            string result = SendCommand("Recording");
            status = ErrorFromResult(result);
            // Only a reply that ErrorFromResult does not recognise as a status is parsed as the
            // name list. Any other status, OK included, is returned with the names left null.
            if (status == CommandStatus.UnknownError)
            {
                // Splitting on CR, LF and the double quote while dropping empty pieces pulls each
                // quoted name out on its own. A reply of "Rec A" CRLF "Rec B" gives ["Rec A", "Rec
                // B"], and spaces inside a name are kept.
                recordingNames = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
                // Sorting is required so that GetRecording can binary-search the list.
                Array.Sort(recordingNames);
                status = CommandStatus.OK;
            }

            return status;
        }

        public CommandStatus GetRecording(string recordingName, out Recording recording)
        {
            recording = null;
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK) return status;
            // NotFound is the default result. A failure from GetRecordingNames is not passed on
            // and also comes back as NotFound.
            status = CommandStatus.NotFound;
            string[] recordingNames;
            if (GetRecordingNames(out recordingNames) == CommandStatus.OK)
            {
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // The search ignores case, so "rec a" finds a stored "Rec A", but it is only
                // correct if the sorted order agrees with this comparer.
                if (Array.BinarySearch(recordingNames, recordingName, comparer) >= 0)
                {
                    // The Recording keeps the caller's spelling of the name.
                    recording = new Recording(this, recordingName);
                    status = CommandStatus.OK;
                }
            }
            return status;
        }

        public CommandStatus GetAllRecordingsSettings(out Dictionary<string, RecordingSettings> allRecordingsSettings)
        {
            // The dictionary is created first, so the caller always gets a non-null dictionary,
            // even when an early return leaves it empty.
            allRecordingsSettings = new Dictionary<string, RecordingSettings>();
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK) return status;
            string result = SendCommand("Recording /All");
            status = ErrorFromResult(result);
            // Only an UnknownError result is treated as a data reply to parse; any other status is
            // returned with the dictionary empty.
            if (status != CommandStatus.UnknownError) return status;
            string[,] fields = GetFields(result);
            bool hasException = false;
            // Each setting row is filed under the most recent "RecordingName" row. A setting row
            // before the first one looks up the empty name, and the exception that follows is
            // caught.
            var recordingName = string.Empty;

            for (int i = 0; i < fields.GetLength(0); i++)
            {
                // A value equal to one of these status names means the setting is unavailable, so
                // the row is skipped.
                if (fields[i, 1] == CommandStatus.Unsupported.ToString()) continue;
                if (fields[i, 1] == CommandStatus.NotSupported.ToString()) continue;
                if (fields[i, 1] == CommandStatus.InvalidParameters.ToString()) continue;
                try
                { 
                    switch (fields[i, 0])
                    {
                        case "RecordingName":
                            recordingName = fields[i, 1];
                            // Unlike streaming-server rows, a "RecordingName" row is not followed
                            // by a type row, so no extra row is used up. A duplicate name makes
                            // Add throw, which becomes InternalError at the end.
                            allRecordingsSettings.Add(recordingName, new RecordingSettings());
                            allRecordingsSettings[recordingName].RecordingName = recordingName;
                            break;
                        case "FilePath":
                            allRecordingsSettings[recordingName].FilePath = fields[i, 1];
                            break;
                        case "FileName":
                            allRecordingsSettings[recordingName].FileName = fields[i, 1];
                            break;
                        case "FileSplitLengthTime":
                            // Convert.ToInt32 throws on text that is not an integer or is outside
                            // the Int32 range, and the catch below turns that into InternalError.
                            // A null value converts to 0.
                            allRecordingsSettings[recordingName].FileSplitLengthTime = System.Convert.ToInt32(fields[i, 1]);
                            break;
                        case "Username":
                            allRecordingsSettings[recordingName].Username = (fields[i, 1]);
                            break;
                        case "Password":
                            // The stored credentials are copied exactly as the reply gives them.
                            allRecordingsSettings[recordingName].Password = (fields[i, 1]);
                            break;
                        case "RecordingState":
                            allRecordingsSettings[recordingName].State = RecordingSettings.ConvertLabelStringToState(fields[i, 1]);
                            break;
                        case "EncoderName":
                            allRecordingsSettings[recordingName].EncoderSettings.EncoderName = fields[i, 1];
                            break;
                        case "Source":
                            allRecordingsSettings[recordingName].EncoderSettings.SourceName = fields[i, 1];
                            break;
                        // Region, frame size, quantization and GOP follow the same rules as in the
                        // streaming-server parsers: a lone "Default" fills every part, and too few
                        // parts throws.
                        case "Region":
                            string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((region.Length == 1) && (region[0] == "Default"))
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                            }
                            else
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
                            }
                            break;
                        case "FrameSize":
                            string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((frameSize.Length == 1) && (frameSize[0] == "Default"))
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.FrameWidth = "Default";
                                allRecordingsSettings[recordingName].EncoderSettings.FrameHeight = "Default";
                            }
                            else
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.FrameWidth = frameSize[0];
                                allRecordingsSettings[recordingName].EncoderSettings.FrameHeight = frameSize[1];
                            }
                            break;
                        case "RateControlMode":
                            allRecordingsSettings[recordingName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                            break;
                        case "TargetBitRate":
                            allRecordingsSettings[recordingName].EncoderSettings.TargetBitRate = fields[i, 1];
                            break;
                        case "MaxBitRate":
                            allRecordingsSettings[recordingName].EncoderSettings.MaxBitRate = fields[i, 1];
                            break;
                        case "Quantization":
                            string[] quantization = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((quantization.Length == 1) && (quantization[0] == "Default"))
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.QpMin = "Default";
                                allRecordingsSettings[recordingName].EncoderSettings.QpMax = "Default";
                            }
                            else
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.QpMin = quantization[0];
                                allRecordingsSettings[recordingName].EncoderSettings.QpMax = quantization[1];
                            }
                            break;
                        case "Profile":
                            allRecordingsSettings[recordingName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                            break;
                        case "GOP":
                            string[] GOP = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((GOP.Length == 1) && (GOP[0] == "Default"))
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.IPeriod = "Default";
                                allRecordingsSettings[recordingName].EncoderSettings.PPeriod = "Default";
                            }
                            else
                            {
                                allRecordingsSettings[recordingName].EncoderSettings.IPeriod = GOP[0];
                                allRecordingsSettings[recordingName].EncoderSettings.PPeriod = GOP[1];
                            }
                            break;
                        case "BitDepth":
                            allRecordingsSettings[recordingName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                            break;
                        case "Chroma":
                            allRecordingsSettings[recordingName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                            break;
                        case "FrameRate":
                            allRecordingsSettings[recordingName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                            break;
                        case "ShowCursor":
                            // Only the exact, case-sensitive "On" counts as true.
                            allRecordingsSettings[recordingName].EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                            break;
                        case "EncoderState":
                            allRecordingsSettings[recordingName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                            break;
                        case "EncodingMode":
                            allRecordingsSettings[recordingName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                            break;
                        // Names not listed here are skipped without being counted as errors.
                        default:
                            break;
                    }
                }
                catch {hasException = true;}
            }
            // InternalError is returned alongside the partly filled dictionary, so callers must
            // check the status before trusting it.
            if (hasException) return CommandStatus.InternalError;
            status = CommandStatus.OK;
            return status;
        }
    }
}
