/*
 * Wraps the appliance's text commands for SRT streaming servers and recordings. Each method builds
 * a command string, sends it through SendCommand, and turns the reply into a CommandStatus plus,
 * for queries, names or settings objects. A capability check on this.capabilities gates the
 * methods, and SetStreamingServerSettings reaches that check only for the Stream_SRT type. Replies
 * are parsed only when ErrorFromResult yields UnknownError, which the code treats as a data reply
 * rather than an error code; any other status is returned as is. The settings readers walk
 * label/value rows from GetFields through one switch per reply, and the lookup methods
 * binary-search a name list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace NetworkAPI
{
	public partial class Appliance
	{
		/// <summary>
		/// Returns OK with a new StreamingServer handle only when the name is in the appliance's
		/// server list. Otherwise it returns NotFound, or the capability status when SRT streaming
		/// is unsupported. The out value stays null on any non-OK result.
		/// </summary>
		public CommandStatus GetStreamingServer(string streamingServerName, out StreamingServer streamingServer)
		{
			streamingServer = null;
			// The capability status is returned unchanged, so callers can tell an unsupported
			// feature from a missing server.
			var commandStatus = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			commandStatus = CommandStatus.NotFound;
			string[] array;
			// A failed name query is reported as NotFound, not as its own status. BinarySearch
			// only answers reliably if the array is sorted in an order consistent with the
			// case-insensitive comparer; a non-negative index means a match.
			if (this.GetStreamingServerNames(out array) == CommandStatus.OK
				&& Array.BinarySearch(array, streamingServerName, new CaseInsensitiveComparer(CultureInfo.CurrentCulture)) >= 0)
			{
				// The handle keeps the caller's spelling, so "cam1" can match a listed "Cam1" and
				// yield a server named "cam1".
				streamingServer = new StreamingServer(this, streamingServerName);
				commandStatus = CommandStatus.OK;
			}
			return commandStatus;
		}

		/// <summary>
		/// Builds one StreamingServerSettings per server from a single "/All" reply. The out
		/// dictionary is created before any check, so callers get an empty map on early failure and
		/// a partly filled one when a later row fails.
		/// </summary>
		public CommandStatus GetAllStreamingServersSettings(out Dictionary<string, StreamingServerSettings> allStreamingServersSettings)
		{
			allStreamingServersSettings = new Dictionary<string, StreamingServerSettings>();
			var commandStatus = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (commandStatus !=  CommandStatus.OK)
				return commandStatus;

			string text = this.SendCommand("StreamingServer /All");
			commandStatus = this.ErrorFromResult(text);
			// Any status other than UnknownError, OK included, ends the call here with an empty
			// dictionary.
			if (commandStatus != CommandStatus.UnknownError)
				return commandStatus;
			// GetFields output is used as rows of label (column 0) and value (column 1); rows for
			// all servers arrive in one flat sequence.
			string[,] fields = GetFields(text);
			// Holds the name of the server whose row group is being read, so each row is
			// attributed to the last "StreamingServer" row seen. Before the first such row it is
			// empty, so a field row there fails the dictionary lookup with KeyNotFoundException
			// and flags the call.
			string text2 = string.Empty;

			bool encounteredProblem = false;
			for (int i = 0; i < fields.GetLength(0); i++)
			{
				// Rows whose value is the text of Unsupported, NotSupported or InvalidParameters
				// are skipped. That property then keeps its default instead of storing the status
				// word as data.
				if (fields[i, 1] != CommandStatus.Unsupported.ToString()
					&& fields[i, 1] != CommandStatus.NotSupported.ToString()
					&& fields[i, 1] != CommandStatus.InvalidParameters.ToString())
				{
					// Each row has its own try, so a malformed value stops only that row; the loop
					// goes on, and the flag turns the final result into InternalError.
					try
					{
						string fieldLabel = fields[i, 0];

						switch (fieldLabel)
						{
							default:
								//The application can be backwards compatible
								//by skipping unknown labels.
								break;
							// Starts a new server entry. A name that appears twice makes Add
							// throw, so the row is counted as a problem and later rows still
							// update the first entry under that name.
							case "StreamingServer":
								text2 = fields[i, 1];
								allStreamingServersSettings.Add(text2, new StreamingServerSettings());
								allStreamingServersSettings[text2].StreamingServerName = text2;
								
								// The row right after the name row carries the server type in its
								// label, not its value, and ++i consumes it so the loop does not
								// visit it again. For a label "SRT", parsing "Stream_SRT"
								// case-insensitively yields Stream_SRT. If the name row is the
								// last row, fields[++i, 0] throws and is counted as a problem.
								if (!Enum.TryParse("Stream_" + fields[++i, 0], true, out StreamingServerSettings.StreamingServerType streamingServerType))
								{
									// An unparseable type aborts the whole call at once with
									// UnknownError, unlike other bad values that are only flagged;
									// this return is not affected by the catch.
									return CommandStatus.UnknownError;
								}
								allStreamingServersSettings[text2].Type = streamingServerType;
								break;
							case "URL":
								// The cases below write into the entry named by text2; plain
								// values are stored as the reply's text without any checks.
								allStreamingServersSettings[text2].URL = fields[i, 1];
								break;
							case "BasePort":
								allStreamingServersSettings[text2].BasePort = fields[i, 1];
								break;
							case "DestinationAddress":
								allStreamingServersSettings[text2].DestinationAddress = fields[i, 1];
								break;
							case "Latency":
								allStreamingServersSettings[text2].Latency = fields[i, 1];
								break;
							case "KeyLength":
								allStreamingServersSettings[text2].KeyLength = StreamingServerSettings.ConvertLabelStringToKeyLength(fields[i, 1]);
								break;
							case "Passphrase":
								allStreamingServersSettings[text2].NewPassphrase = fields[i, 1];
								break;
							case "State":
								allStreamingServersSettings[text2].State = StreamingServerSettings.ConvertLabelStringToState(fields[i, 1]);
								break;
							case "EncoderName":
								allStreamingServersSettings[text2].EncoderSettings.EncoderName = fields[i, 1];
								break;
							case "Source":
								allStreamingServersSettings[text2].EncoderSettings.SourceName = fields[i, 1];
								break;
							case "Region":
								// A lone "Default" fills all four region parts with "Default".
								// Otherwise the comma list is passed positionally, so
								// "0,0,1920,1080" gives region[0]="0" through region[3]="1080".
								// Empty pieces are dropped first, and fewer than four remaining
								// parts throws IndexOutOfRangeException and flags the call.
								string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (region.Length == 1 && region[0] == "Default")
								{
									allStreamingServersSettings[text2].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
								}
								else
								{
									allStreamingServersSettings[text2].EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
								}
								break;
							case "FrameSize":
								// "1920,1080" gives FrameWidth "1920" and FrameHeight "1080". A
								// single value other than "Default" throws on frameSize[1] and
								// flags the call, and parts beyond the second are ignored.
								string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (frameSize.Length == 1 && frameSize[0] == "Default")
								{
									allStreamingServersSettings[text2].EncoderSettings.FrameWidth = "Default";
									allStreamingServersSettings[text2].EncoderSettings.FrameHeight = "Default";
								}
								else
								{
									allStreamingServersSettings[text2].EncoderSettings.FrameWidth = frameSize[0];
									allStreamingServersSettings[text2].EncoderSettings.FrameHeight = frameSize[1];
								}
								break;
							case "RateControlMode":
								allStreamingServersSettings[text2].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
								break;
							case "TargetBitRate":
								allStreamingServersSettings[text2].EncoderSettings.TargetBitRate = fields[i, 1];
								break;
							case "MaxBitRate":
								allStreamingServersSettings[text2].EncoderSettings.MaxBitRate = fields[i, 1];
								break;
							case "Quantization":
								// Same pair rule as FrameSize: "Default" sets both bounds,
								// otherwise the first two parts become QpMin and QpMax.
								string[] quantization = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (quantization.Length == 1 && quantization[0] == "Default")
								{
									allStreamingServersSettings[text2].EncoderSettings.QpMin = "Default";
									allStreamingServersSettings[text2].EncoderSettings.QpMax = "Default";
								}
								else
								{
									allStreamingServersSettings[text2].EncoderSettings.QpMin = quantization[0];
									allStreamingServersSettings[text2].EncoderSettings.QpMax = quantization[1];
								}
								break;
							case "Profile":
								allStreamingServersSettings[text2].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
								break;
							case "GOP":
								// The value is a pair: the first part goes to IPeriod and the
								// second to PPeriod, so "30,1" gives IPeriod "30" and PPeriod "1".
								string[] IPperiod = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (IPperiod.Length == 1 && IPperiod[0] == "Default")
								{
									allStreamingServersSettings[text2].EncoderSettings.IPeriod = "Default";
									allStreamingServersSettings[text2].EncoderSettings.PPeriod = "Default";
								}
								else
								{
									allStreamingServersSettings[text2].EncoderSettings.IPeriod = IPperiod[0];
									allStreamingServersSettings[text2].EncoderSettings.PPeriod = IPperiod[1];
								}
								break;
							case "BitDepth":
								allStreamingServersSettings[text2].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
								break;
							case "Chroma":
								allStreamingServersSettings[text2].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
								break;
							case "FrameRate":
								allStreamingServersSettings[text2].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
								break;
							case "ShowCursor":
								// Only the exact, case-sensitive text "On" gives true; "on", "Off"
								// or anything else gives false.
								allStreamingServersSettings[text2].EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
								break;
							case "EncoderState":
								allStreamingServersSettings[text2].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
								break;
							case "EncodingMode":
								allStreamingServersSettings[text2].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
								break;
						}
					}
					catch
					{
						// This catch absorbs every exception type. That includes
						// KeyNotFoundException, ArgumentException from a duplicate Add, index
						// errors from short comma lists and anything thrown by the
						// ConvertLabelStringTo helpers.
						encounteredProblem = true;
					}
				}
			}
			// One or more flagged rows make the result InternalError, even though the dictionary
			// already holds every row that did parse.
			if (encounteredProblem)
				return CommandStatus.InternalError;
			else
				commandStatus = CommandStatus.OK;

			return commandStatus;
		}

		/// <summary>
		/// Reads one named server, with no name or type rows to follow as in the "/All" reader. The
		/// name comes from the parameter, Type is never set from the reply, and every row goes into
		/// the same object.
		/// </summary>
		public CommandStatus GetStreamingServerSettings(string streamingServerName, out StreamingServerSettings settings)
		{
			settings = null;
			var commandStatus = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			// Created before the command is sent, so settings is non-null for every result after
			// the capability check, including error replies.
			settings = new StreamingServerSettings();
			string command = "StreamingServer \"" + streamingServerName + "\"";
			string text = this.SendCommand(command);
			commandStatus = this.ErrorFromResult(text);
			// Only an UnknownError reply is parsed and turned into OK or InternalError. Any other
			// status from ErrorFromResult is returned unchanged, with a settings object that holds
			// only the defaults.
			if (commandStatus == CommandStatus.UnknownError)
			{
				string[,] fields = GetFields(text);

				settings.StreamingServerName = streamingServerName;
				bool encounteredProblem = false;
				// Length counts every cell, so with two columns Length / 2 equals the row count,
				// the same bound GetLength(0) gives in the other readers.
				for (int i = 0; i < fields.Length / 2; i++)
				{
					if (fields[i, 1] != CommandStatus.Unsupported.ToString()
						&& fields[i, 1] != CommandStatus.NotSupported.ToString()
						&& fields[i, 1] != CommandStatus.InvalidParameters.ToString())
					{
						try
						{
							string fieldLabel = fields[i, 0];

							switch (fieldLabel)
							{
								default:
									//The application can be backwards compatible
									//by skipping unknown labels.
									break;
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
									// The passphrase read back lands in NewPassphrase. Passing
									// this object straight to SetStreamingServerSettings therefore
									// sends it again as /NewPassphrase.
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
									if (region.Length == 1 && region[0] == "Default")
									{
										settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
									}
									else
									{
										settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
									}
									break;
								case "FrameSize":
									string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (frameSize.Length == 1 && frameSize[0] == "Default")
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
									if (quantization.Length == 1 && quantization[0] == "Default")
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
									string[] IPperiod = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (IPperiod.Length == 1 && IPperiod[0] == "Default")
									{
										settings.EncoderSettings.IPeriod = "Default";
										settings.EncoderSettings.PPeriod = "Default";
									}
									else
									{
										settings.EncoderSettings.IPeriod = IPperiod[0];
										settings.EncoderSettings.PPeriod = IPperiod[1];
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
							}
						}
						catch
						{
							encounteredProblem = true;
						}
					}
				}
				if (encounteredProblem)
					return CommandStatus.InternalError;
				else
					commandStatus = CommandStatus.OK;
			}

			return commandStatus;
		}

		/// <summary>
		/// Unlike the readers, no status is remapped here: ErrorFromResult's result for the reply
		/// is returned directly.
		/// </summary>
		public CommandStatus StartStreamingServer(string streamingServerName)
		{
			var commandStatus = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string command = "StartStreamingServer  \"" + streamingServerName + "\"";
			string text = this.SendCommand(command);
			commandStatus = this.ErrorFromResult(text);
			return commandStatus;
		}

		/// <summary>
		/// Mirrors StartStreamingServer with the stop command, using the same capability gate and
		/// direct status return.
		/// </summary>
		public CommandStatus StopStreamingServer(string streamingServerName)
		{
			var commandStatus = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string command = "StopStreamingServer \"" + streamingServerName + "\"";
			string text = this.SendCommand(command);
			commandStatus = this.ErrorFromResult(text);
			return commandStatus;
		}

		/// <summary>
		/// Sends one SetStreamingServer command built from the non-null fields of settings. Only
		/// Stream_SRT can pass the first check; any other Type returns Unsupported without asking
		/// the capabilities object. settings must be non-null; it is taken by ref but never
		/// replaced.
		/// </summary>
		public CommandStatus SetStreamingServerSettings(string streamingServerName, ref StreamingServerSettings settings)
		{
			CommandStatus commandStatus = CommandStatus.Unsupported;
			if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
			{
				commandStatus = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
			}

			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			// Reset to Unsupported. It is replaced by the reply status only when the field
			// switches below are non-empty and the command is actually sent.
			commandStatus = CommandStatus.Unsupported;
			System.Text.StringBuilder streamingServerCommand = new System.Text.StringBuilder();
			System.Text.StringBuilder streamingServerFieldsCommad = new System.Text.StringBuilder();
			// The fixed head is the command word, the quoted name and the label from
			// ConvertTypeToLabelString. Switches follow, each with its own leading space, such as
			// /E:"Enc1" /BP:5000 /L:120.
			streamingServerCommand.Append("SetStreamingServer \"" + streamingServerName + "\" "
				+ StreamingServerSettings.ConvertTypeToLabelString(settings.Type) + " ");

			// Each optional switch is written only when its property is non-null, so unset
			// properties are left out of the command entirely.
			if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null)
				streamingServerFieldsCommad.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
			if (settings.BasePort != null)
				streamingServerFieldsCommad.Append(" /BP:" + settings.BasePort);
			if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
			{
				if (settings.DestinationAddress != null)
					streamingServerFieldsCommad.Append(" /DA:\"" + settings.DestinationAddress + "\"");
				if (settings.Latency != null)
					streamingServerFieldsCommad.Append(" /L:" + settings.Latency);
				// /KL is always sent for SRT, even if KeyLength was never assigned, so whatever
				// its default is gets converted by ConvertKeyLengthToLabelString and sent.
				streamingServerFieldsCommad.Append(" /KL:" + StreamingServerSettings.ConvertKeyLengthToLabelString(settings.KeyLength));
				// /CurrentPassphrase is added only when a new passphrase is given and the current
				// one is non-empty. When it is added, it always comes before /NewPassphrase.
				if (settings.NewPassphrase != null)
				{
					if (!string.IsNullOrEmpty(settings.CurrentPassphrase))
					{
						streamingServerFieldsCommad.Append(" /CurrentPassphrase:\"" + settings.CurrentPassphrase + "\"");
					}
					streamingServerFieldsCommad.Append(" /NewPassphrase:\"" + settings.NewPassphrase + "\"");
				}
				
			}

			if (streamingServerFieldsCommad.ToString().Length > 0)
			{
				streamingServerCommand.Append(streamingServerFieldsCommad.ToString());
				string text = this.SendCommand(streamingServerCommand.ToString());
				commandStatus = this.ErrorFromResult(text);
			}
			return commandStatus;
		}

		/// <summary>
		/// Sends four positional quoted arguments: recording name, encoder, file path and file
		/// name. Username and password are appended only when non-null, so an empty string is still
		/// sent as /Username:"".
		/// </summary>
		public CommandStatus CreateRecording(string recordingName, string encoderName, string filePath, string fileName, string username = null, string password = null)
		{
			var commandStatus = this.capabilities.IsSupported(Capability.Recording);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string command = "CreateRecording \"" + recordingName + "\" \"" + encoderName
				+ "\" \"" + filePath + "\" \"" + fileName + "\"";
			if (username != null)
				command += " /Username:\"" + username + "\"";
			if (password != null)
				command += " /Password:\"" + password + "\"";
			string text = this.SendCommand(command);
			commandStatus = this.ErrorFromResult(text);
			return commandStatus;
		}

		public CommandStatus RenameRecording(string originalRecordingName, string newRecordingName)
		{
			var commandStatus = this.capabilities.IsSupported(Capability.Recording);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string command = "RenameRecording \"" + originalRecordingName + "\" \"" + newRecordingName + "\"";
			string text = this.SendCommand(command);
			commandStatus = this.ErrorFromResult(text);
			return commandStatus;
		}

		public CommandStatus DeleteRecording(string recordingName)
		{
			var commandStatus = this.capabilities.IsSupported(Capability.Recording);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string command = "DeleteRecording \"" + recordingName + "\"";
			string text = this.SendCommand(command);
			commandStatus = this.ErrorFromResult(text);
			return commandStatus;
		}

		/// <summary>
		/// Lists recording names from the plain "Recording" reply and returns them sorted.
		/// recordingNames is filled only when ErrorFromResult gives UnknownError; for any other
		/// status it stays null.
		/// </summary>
		public CommandStatus GetRecordingNames(out string[] recordingNames)
		{
			recordingNames = null;
			var commandStatus = this.capabilities.IsSupported(Capability.Recording);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string text = this.SendCommand("Recording");
			commandStatus = this.ErrorFromResult(text);
			if (commandStatus == CommandStatus.UnknownError)
			{
				// Splitting on CR, LF and the double quote strips the quotes around each name and
				// drops blank pieces. A reply with "Rec 1" and "Rec2" on separate lines gives
				// ["Rec 1", "Rec2"]; spaces inside a name are kept.
				recordingNames = text.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
				// The sort is what lets GetRecording binary-search this array.
				Array.Sort(recordingNames);
				commandStatus = CommandStatus.OK;
			}
			return commandStatus;
		}

		/// <summary>
		/// Same lookup pattern as GetStreamingServer, over recording names. It returns OK with a
		/// new Recording handle when the name matches case-insensitively, and NotFound otherwise,
		/// including when the name list could not be read.
		/// </summary>
		public CommandStatus GetRecording(string recordingName, out Recording recording)
		{
			recording = null;
			var commandStatus = this.capabilities.IsSupported(Capability.Recording);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			
			commandStatus = CommandStatus.NotFound;
			string[] array;
			if (this.GetRecordingNames(out array) == CommandStatus.OK
				&& Array.BinarySearch(array, recordingName, new CaseInsensitiveComparer(CultureInfo.CurrentCulture)) >= 0)
			{
				recording = new Recording(this, recordingName);
				commandStatus = CommandStatus.OK;
			}
			return commandStatus;
		}

		/// <summary>
		/// Reads every recording's settings from one "Recording /All" reply. Skipping, per-row
		/// error flagging and the empty-or-partial out dictionary all work as in
		/// GetAllStreamingServersSettings.
		/// </summary>
		public CommandStatus GetAllRecordingsSettings(out Dictionary<string, RecordingSettings> allRecordingsSettings)
		{
			allRecordingsSettings = new Dictionary<string, RecordingSettings>();
			var commandStatus = this.capabilities.IsSupported(Capability.Recording);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;

			string text = this.SendCommand("Recording /All");
			commandStatus = this.ErrorFromResult(text);
			if (commandStatus != CommandStatus.UnknownError)
				return commandStatus;
			string[,] fields = GetFields(text);

			bool encounteredProblem = false;
			string text2 = string.Empty;
			for (int i = 0; i < fields.GetLength(0); i++)
			{
				if (fields[i, 1] != CommandStatus.Unsupported.ToString()
					&& fields[i, 1] != CommandStatus.NotSupported.ToString()
					&& fields[i, 1] != CommandStatus.InvalidParameters.ToString())
				{
					try
					{
						string fieldLabel = fields[i, 0];

						switch (fieldLabel)
						{
							default:
								//The application can be backwards compatible
								//by skipping unknown labels.
								break;
							// A "RecordingName" row opens a new entry. No type row follows here,
							// so the loop does not skip ahead; a repeated name makes Add throw and
							// flags the call.
							case "RecordingName":
								text2 = fields[i, 1];
								allRecordingsSettings.Add(text2, new RecordingSettings());
								allRecordingsSettings[text2].RecordingName = text2;
								break;
							case "FilePath":
								allRecordingsSettings[text2].FilePath = fields[i, 1];
								break;
							case "FileName":
								allRecordingsSettings[text2].FileName = fields[i, 1];
								break;
							case "FileSplitLengthTime":
								// A non-numeric or out-of-range value makes Convert.ToInt32 throw,
								// which flags the call as InternalError; the entry then keeps its
								// previous FileSplitLengthTime.
								allRecordingsSettings[text2].FileSplitLengthTime = Convert.ToInt32(fields[i, 1]);
								break;
							case "Username":
								allRecordingsSettings[text2].Username = fields[i, 1];
								break;
							case "Password":
								allRecordingsSettings[text2].Password = fields[i, 1];
								break;
							// "RecordingState" sets the recording's own state, while
							// "EncoderState" below sets the encoder's, so the two labels map to
							// different objects.
							case "RecordingState":
								allRecordingsSettings[text2].State = RecordingSettings.ConvertLabelStringToState(fields[i, 1]);
								break;
							case "EncoderName":
								allRecordingsSettings[text2].EncoderSettings.EncoderName = fields[i, 1];
								break;
							case "Source":
								allRecordingsSettings[text2].EncoderSettings.SourceName = fields[i, 1];
								break;
							case "Region":
								string[] region = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (region.Length == 1 && region[0] == "Default")
								{
									allRecordingsSettings[text2].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
								}
								else
								{
									allRecordingsSettings[text2].EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
								}
								break;
							case "FrameSize":
								string[] frameSize = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (frameSize.Length == 1 && frameSize[0] == "Default")
								{
									allRecordingsSettings[text2].EncoderSettings.FrameWidth = "Default";
									allRecordingsSettings[text2].EncoderSettings.FrameHeight = "Default";
								}
								else
								{
									allRecordingsSettings[text2].EncoderSettings.FrameWidth = frameSize[0];
									allRecordingsSettings[text2].EncoderSettings.FrameHeight = frameSize[1];
								}
								break;
							case "RateControlMode":
								allRecordingsSettings[text2].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
								break;
							case "TargetBitRate":
								allRecordingsSettings[text2].EncoderSettings.TargetBitRate = fields[i, 1];
								break;
							case "MaxBitRate":
								allRecordingsSettings[text2].EncoderSettings.MaxBitRate = fields[i, 1];
								break;
							case "Quantization":
								string[] quantization = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (quantization.Length == 1 && quantization[0] == "Default")
								{
									allRecordingsSettings[text2].EncoderSettings.QpMin = "Default";
									allRecordingsSettings[text2].EncoderSettings.QpMax = "Default";
								}
								else
								{
									allRecordingsSettings[text2].EncoderSettings.QpMin = quantization[0];
									allRecordingsSettings[text2].EncoderSettings.QpMax = quantization[1];
								}
								break;
							case "Profile":
								allRecordingsSettings[text2].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
								break;
							case "GOP":
								string[] IPperiod = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (IPperiod.Length == 1 && IPperiod[0] == "Default")
								{
									allRecordingsSettings[text2].EncoderSettings.IPeriod = "Default";
									allRecordingsSettings[text2].EncoderSettings.PPeriod = "Default";
								}
								else
								{
									allRecordingsSettings[text2].EncoderSettings.IPeriod = IPperiod[0];
									allRecordingsSettings[text2].EncoderSettings.PPeriod = IPperiod[1];
								}
								break;
							case "BitDepth":
								allRecordingsSettings[text2].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
								break;
							case "Chroma":
								allRecordingsSettings[text2].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
								break;
							case "FrameRate":
								allRecordingsSettings[text2].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
								break;
							case "ShowCursor":
								allRecordingsSettings[text2].EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
								break;
							case "EncoderState":
								allRecordingsSettings[text2].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
								break;
							case "EncodingMode":
								allRecordingsSettings[text2].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
								break;
						}
					}
					catch
					{
						encounteredProblem = true;
					}
				}
			}
			// Here too a flagged row yields InternalError, while the out dictionary keeps the
			// entries that parsed.
			if (encounteredProblem)
				return CommandStatus.InternalError;
			else
				commandStatus = CommandStatus.OK;

			return commandStatus;
		}
	}
}
