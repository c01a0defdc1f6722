/*
 * Carries the encoder, RTSP server and streaming server commands as text commands sent through
 * SendCommand. Each public method first asks capabilities whether the feature is supported and, if
 * the answer is not OK, returns that status without sending anything. Otherwise it builds a
 * command line, passing every user-supplied name through CommandArgument, sends it, and maps the
 * reply with ErrorFromResult. Query methods treat an UnknownError result as a reply that carries
 * data: GetFields splits it into name/value rows, which fill EncoderSettings or RtspServerSettings
 * objects. Commands that change state return the mapped status directly. GetRtspServer depends on
 * GetRtspServerNames handing back a sorted array so that it can binary-search it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Linq;

namespace NetworkAPI
{
	public partial class Appliance
	{
		#region Encoder Commands
		/// <summary>
		/// Builds one EncoderSettings per encoder from the reply to Encoder /All, keyed by encoder
		/// name. The reply is read as a flat list of rows. Each EncoderName row opens a new entry,
		/// and every later row up to the next EncoderName fills that entry. A failing row is
		/// recorded and parsing goes on, so a caller that gets InternalError still receives every
		/// entry and field that did parse.
		/// </summary>
		public CommandStatus GetAllEncodersSettings(out Dictionary<string, EncoderSettings> allEncodersSettings)
		{
			// Created before the capability check so callers get an empty dictionary rather than
			// null on every early return.
			allEncodersSettings = new Dictionary<string, EncoderSettings>();

			// The capability status is returned unchanged, so an unsupported feature costs no
			// network round trip.
			CommandStatus status = capabilities.IsSupported(Capability.Encoder);
			if (status != CommandStatus.OK)
				return status;

			string result = SendCommand("Encoder /All");
			status = ErrorFromResult(result);
			// UnknownError from ErrorFromResult is taken to mean a data reply. Any other status,
			// OK included, is returned at once with the dictionary still empty.
			if (status != CommandStatus.UnknownError)
				return status;

			// Column 0 of each row holds the field name and column 1 its value.
			string[,] fields = GetFields(result);

			// Names the entry that later rows write to. Until the first EncoderName row it is
			// empty, so a property row arriving earlier misses the dictionary lookup, throws
			// KeyNotFoundException and is counted as an error.
			string encoderName = string.Empty;
			bool errorsFound = false;
			for(int r = 0; r < fields.GetLength(0); r++) {

				// A value spelled like one of these three status names marks a field the reply
				// could not give. Such rows are skipped and leave the property as the
				// EncoderSettings constructor set it.
				if (fields[r, 1] != CommandStatus.Unsupported.ToString()
					&& fields[r, 1] != CommandStatus.NotSupported.ToString()
					&& fields[r, 1] != CommandStatus.InvalidParameters.ToString())
				{
					try {
						switch (fields[r, 0])
						{
							case "EncoderName":
								// The name is stored before Add. When Add throws on a duplicate
								// name, the following rows therefore still update the first entry
								// with that name.
								encoderName = fields[r, 1];
								allEncodersSettings.Add(encoderName, new EncoderSettings());
								allEncodersSettings[encoderName].EncoderName = encoderName;
								break;
							case "Source":
								allEncodersSettings[encoderName].SourceName = fields[r, 1];								
								break;
							case "Region":
								{
									// RemoveEmptyEntries drops empty pieces, so "1,,2,3,4" still
									// yields four parts. A lone "Default" fills all four region
									// parts with "Default". Fewer than four real parts makes the
									// indexing throw, which the catch counts as an error.
									string[] strRegion = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strRegion.Length == 1 && strRegion[0] == "Default")
										allEncodersSettings[encoderName].Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");									
									else
										allEncodersSettings[encoderName].Region = new EncoderSettings.EncoderRegion(strRegion[0], strRegion[1], strRegion[2], strRegion[3]);
								}
								break;
							case "FrameSize":
								{
									// Example: "640,480" sets FrameWidth to "640" and FrameHeight
									// to "480". A single part other than "Default" throws
									// IndexOutOfRangeException on index 1.
									string[] strFrameSize = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strFrameSize.Length == 1 && strFrameSize[0] == "Default")
									{
										allEncodersSettings[encoderName].FrameWidth = "Default";
										allEncodersSettings[encoderName].FrameHeight = "Default";
									}
									else
									{
										allEncodersSettings[encoderName].FrameWidth = strFrameSize[0];
										allEncodersSettings[encoderName].FrameHeight = strFrameSize[1];
									}
								}
								break;
							case "RateControlMode":
								// The ConvertLabelStringTo helpers map reply labels to settings
								// values. Anything one of them throws is caught below like any
								// other row failure.
								allEncodersSettings[encoderName].RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[r, 1]);								
								break;
							case "TargetBitRate":
								allEncodersSettings[encoderName].TargetBitRate = fields[r, 1];
								break;
							case "MaxBitRate":
								allEncodersSettings[encoderName].MaxBitRate = fields[r, 1];
								break;
							case "Quantization":
								{
									// Same two-part rule as FrameSize: the first part goes to
									// QpMin and the second to QpMax, and "Default" alone sets
									// both.
									string[] strQuantization = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strQuantization.Length == 1 && strQuantization[0] == "Default") 
									{
										allEncodersSettings[encoderName].QpMin = "Default";
										allEncodersSettings[encoderName].QpMax = "Default";
									}
									else
									{
										allEncodersSettings[encoderName].QpMin = strQuantization[0];
										allEncodersSettings[encoderName].QpMax = strQuantization[1];
									}								
								}
								break;
							case "Profile":
								allEncodersSettings[encoderName].H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[r, 1]);								
								break;
							case "GOP":
								{
									// The first part goes to IPeriod and the second to PPeriod;
									// "Default" alone sets both to "Default".
									string[] strGOP = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strGOP.Length == 1 && strGOP[0] == "Default")
									{
										allEncodersSettings[encoderName].IPeriod = "Default";
										allEncodersSettings[encoderName].PPeriod = "Default";
									}
									else
									{
										allEncodersSettings[encoderName].IPeriod = strGOP[0];
										allEncodersSettings[encoderName].PPeriod = strGOP[1];
									}
								}
								break;
							case "BitDepth":
								allEncodersSettings[encoderName].BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[r, 1]);								
								break;
							case "Chroma":
								allEncodersSettings[encoderName].Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[r, 1]);								
								break;						
							case "FrameRate":
								allEncodersSettings[encoderName].FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[r, 1]);								
								break;
							case "ShowCursor":
								// Only the exact, case-sensitive text "On" gives true. Any other
								// value, including "on", gives false.
								allEncodersSettings[encoderName].ShowCursor = fields[r, 1].Equals("On") ? true : false;								
								break;
							case "EncoderState":
								allEncodersSettings[encoderName].State = EncoderSettings.ConvertLabelStringToEncodingState(fields[r, 1]);								
								break;
							case "EncodingMode":
								allEncodersSettings[encoderName].Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[r, 1]);								
								break;
						}
					}
					catch
					{
						// The bare catch swallows every exception from this row, so the remaining
						// rows are still parsed. The failure surfaces only as InternalError at the
						// end.
						errorsFound = true;
					}
				}
			}

			// Once any row has failed, InternalError wins over OK, even though the dictionary is
			// returned filled.
			if (errorsFound)
				return CommandStatus.InternalError;

			status = CommandStatus.OK;
			return status;
		}

		/// <summary>
		/// Reads a single encoder with Encoder "name" and fills one EncoderSettings. Every row of
		/// this reply belongs to that encoder, so there is no EncoderName case: the name is taken
		/// from the argument. Skipped status values, value splitting and error counting follow the
		/// same rules as GetAllEncodersSettings.
		/// </summary>
		public CommandStatus GetEncoderSettings(string encoderName, out EncoderSettings settings)
		{
			// Callers see null only when the capability check fails. Past that check they always
			// receive an object, even when the reply maps to an error status.
			settings = null;

			CommandStatus status = capabilities.IsSupported(Capability.Encoder);
			if (status != CommandStatus.OK)
				return status;
			
			settings = new EncoderSettings();
			// CommandArgument strips quotes and line breaks so the name cannot close the quoted
			// argument early. A null name becomes empty text in the concatenation.
			string command = "Encoder \"" + CommandArgument(encoderName) + "\"";
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			if (status == CommandStatus.UnknownError) {
				// Replaces the instance created above with another fresh one. Only this second
				// object receives the parsed values.
				settings = new EncoderSettings();

				string[,] fields = GetFields(result);

				settings.EncoderName = encoderName;

				bool errorsFound = false;              

				// fields.Length counts every cell, so halving it gives the row count as long as
				// GetFields returns two columns. For example, 8 rows give a Length of 16 and 8
				// iterations.
				for (int lin=0; lin < fields.Length/2; lin++)
				{
					if (fields[lin, 1] != CommandStatus.Unsupported.ToString()
						&& fields[lin, 1] != CommandStatus.NotSupported.ToString()
						&& fields[lin, 1] != CommandStatus.InvalidParameters.ToString())
					{
						try {
							switch (fields[lin, 0])
							{
								case "Source":
									settings.SourceName = fields[lin, 1];
									break;
								case "Region":
								{
									string[] strRegion = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strRegion.Length == 1 && strRegion[0] == "Default")
										settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");									
									else
										settings.Region = new EncoderSettings.EncoderRegion(strRegion[0], strRegion[1], strRegion[2], strRegion[3]);
								}
								break;
								case "FrameSize":
								{
									string[] strFrameSize = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strFrameSize.Length == 1 && strFrameSize[0] == "Default")
									{
										settings.FrameWidth = "Default";
										settings.FrameHeight = "Default";
									}
									else
									{
										settings.FrameWidth = strFrameSize[0];
										settings.FrameHeight = strFrameSize[1];
									}
								}
								break;
								case "RateControlMode":
									settings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[lin, 1]);								
									break;
								case "TargetBitRate":
									settings.TargetBitRate = fields[lin, 1];
									break;
								case "MaxBitRate":
									settings.MaxBitRate = fields[lin, 1];
									break;
								case "Quantization":
								{
									string[] strQuantization = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strQuantization.Length == 1 && strQuantization[0] == "Default") 
									{
										settings.QpMin = "Default";
										settings.QpMax = "Default";
									}
									else
									{
										settings.QpMin = strQuantization[0];
										settings.QpMax = strQuantization[1];
									}
								}
								break;
								case "Profile":
									settings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[lin, 1]);								
									break;
								case "GOP":
								{
									string[] strGOP = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strGOP.Length == 1 && strGOP[0] == "Default")
									{
										settings.IPeriod = "Default";
										settings.PPeriod = "Default";
									}
									else
									{
										settings.IPeriod = strGOP[0];
										settings.PPeriod = strGOP[1];
									}
								}
								break;	
								case "BitDepth":
									settings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[lin, 1]);								
									break;
								case "Chroma":
									settings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[lin, 1]);
									break;						
								case "FrameRate":
									settings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[lin, 1]);
									break;
								case "ShowCursor":
									settings.ShowCursor = fields[lin, 1].Equals("On") ? true : false;
									break;
								case "EncoderState":
									settings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[lin, 1]);
									break;
								case "EncodingMode":
									settings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[lin, 1]);								
									break;
							}
						}
						catch
						{
							errorsFound = true;
						}
					}
				}

				if (errorsFound)
					return CommandStatus.InternalError;

				status = CommandStatus.OK;
			}

			return status;
		}
		#endregion

		#region RTSP Server Commands
		/// <summary>
		/// Sends, for example, CreateRtspServer "Cam1" "Enc1" and returns whatever ErrorFromResult
		/// maps from the reply, with no further checks.
		/// </summary>
		public CommandStatus CreateRtspServer(string rtspServerName, string encoderName)
		{
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;			

			string commandLine = @"CreateRtspServer ""{0}"" ""{1}""";
			string command = string.Format(commandLine, CommandArgument(rtspServerName), CommandArgument(encoderName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}

		/// <summary>
		/// Sends the old and new names, both quoted. The reply alone decides the returned status.
		/// </summary>
		public CommandStatus RenameRtspServer(string originalRtspServerName, string newRtspServerName)
		{
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;			

			string commandLine = @"RenameRtspServer ""{0}"" ""{1}""";
			string command = string.Format(commandLine, CommandArgument(originalRtspServerName), CommandArgument(newRtspServerName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}

		/// <summary>
		/// Sends DeleteRtspServer with the quoted name and returns the status mapped from the
		/// reply.
		/// </summary>
		public CommandStatus DeleteRtspServer(string rtspServerName)
		{
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;

			string commandLine = @"DeleteRtspServer ""{0}""";
			string command = string.Format(commandLine, CommandArgument(rtspServerName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}

		/// <summary>
		/// Lists RTSP server names from the reply to RtspServer, sorted so that GetRtspServer can
		/// binary-search them.
		/// </summary>
		public CommandStatus GetRtspServerNames(out string[] rtspServerNames)
		{
			// Stays null on every path except a data reply.
			rtspServerNames = null;
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;

			

			string result = SendCommand("RtspServer");
			status = ErrorFromResult(result);
			if (status == CommandStatus.UnknownError)
			{
				// Splitting on CR, LF and the double quote with empty entries removed turns
				// "A"\r\n"B"\r\n into the two names A and B.
				rtspServerNames = result.Split(new char[] {'\r', '\n', '"'}, StringSplitOptions.RemoveEmptyEntries);

				// Array.Sort uses the default string comparer. GetRtspServer searches this array
				// and needs it to be ordered.
				Array.Sort(rtspServerNames);
				status = CommandStatus.OK;
			}

			return status;
		}

		/// <summary>
		/// Returns an RtspServer object for a name only if the name appears in the current list
		/// from GetRtspServerNames. If the name query itself fails, that failure is reported as
		/// NotFound rather than as its own status.
		/// </summary>
		public CommandStatus GetRtspServer(string rtspServerName, out RtspServer rtspServer)
		{
			rtspServer = null;
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;

			status = CommandStatus.NotFound;
			string[] rtspServers;
			if (CommandStatus.OK == GetRtspServerNames(out rtspServers))
			{
				// support for case insensitive set operations
				System.Collections.CaseInsensitiveComparer cci = new System.Collections.CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
				// BinarySearch returns a non-negative index on a match and a negative value
				// otherwise. It compares without regard to case in the current culture, so "cam1"
				// finds "Cam1".
				if ( Array.BinarySearch(rtspServers, rtspServerName, cci) >= 0 )
				{   // if name is found in list of RTSP servers
					// The object is built from the caller's spelling of the name, not the spelling
					// found in the list.
					rtspServer = new RtspServer(this, rtspServerName);
					status = CommandStatus.OK;
				}
			}

			return status;
		}

		/// <summary>
		/// Applies the same scheme as GetAllEncodersSettings to the reply of RtspServer /All. Each
		/// RTSPServerName row opens a new RtspServerSettings entry. Server rows fill that entry
		/// directly, and encoder rows fill the object in its EncoderSettings property. A failing
		/// row is counted and skipped, and the rest are still parsed.
		/// </summary>
		public CommandStatus GetAllRtspServersSettings(out Dictionary<string, RtspServerSettings> allRtspServersSettings)
		{
			allRtspServersSettings = new Dictionary<string, RtspServerSettings>();

			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if (status != CommandStatus.OK)
				return status;

			string result = SendCommand("RtspServer /All");
			status = ErrorFromResult(result);
			if (status != CommandStatus.UnknownError)
				return status;

			string[,] fields = GetFields(result);

			// Empty until the first RTSPServerName row, so rows before it fail the lookup and are
			// counted as errors. A duplicate name makes Add throw, and later rows go on updating
			// the first entry of that name.
			string rtspServerName = string.Empty;
			bool errorsFound = false;

			for (int r = 0; r < fields.GetLength(0); r++)
			{
				if (fields[r, 1] != CommandStatus.Unsupported.ToString()
					&& fields[r, 1] != CommandStatus.NotSupported.ToString()
					&& fields[r, 1] != CommandStatus.InvalidParameters.ToString())
				{
					try
					{
						switch (fields[r, 0])
						{
							case "RTSPServerName":
								rtspServerName = fields[r, 1];
								allRtspServersSettings.Add(rtspServerName, new RtspServerSettings());
								allRtspServersSettings[rtspServerName].RtspServerName = rtspServerName;
								break;
							case "URL":
								allRtspServersSettings[rtspServerName].URL = fields[r, 1];
								break;
							case "RTSPState":
								allRtspServersSettings[rtspServerName].State = RtspServerSettings.ConvertLabelStringToState(fields[r, 1]);
								break;
							case "BasePort":
								// Convert.ToInt32 throws FormatException on non-numeric text and
								// OverflowException outside the Int32 range, for example
								// "99999999999". Both are caught and counted as errors.
								allRtspServersSettings[rtspServerName].BasePort = Convert.ToInt32(fields[r, 1]);
								break;
							case "Port":
								allRtspServersSettings[rtspServerName].RtspPort = Convert.ToInt32(fields[r, 1]);
								break;
							case "Suffix":
								allRtspServersSettings[rtspServerName].Suffix = fields[r, 1];
								break;
							case "RoutingScheme":
								allRtspServersSettings[rtspServerName].RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(fields[r, 1]);
								break;
							case "EncoderName":
								// Encoder rows write through the entry's EncoderSettings property,
								// so they need that property to be non-null.
								allRtspServersSettings[rtspServerName].EncoderSettings.EncoderName = fields[r, 1];
								break;
							case "MulticastAddress":
								allRtspServersSettings[rtspServerName].MulticastAddress = fields[r, 1];
								break;
							case "MCTTL":
								// MCTTL is read into TimeToLive, the same property that
								// SetRtspServerSettings sends back as /MCTTL.
								allRtspServersSettings[rtspServerName].TimeToLive = Convert.ToInt32(fields[r, 1]);
								break;
							case "Source":
								allRtspServersSettings[rtspServerName].EncoderSettings.SourceName = fields[r, 1];
								break;
							case "Region":
								{
									string[] strRegion = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strRegion.Length == 1 && strRegion[0] == "Default")
										allRtspServersSettings[rtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
									else
										allRtspServersSettings[rtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(strRegion[0], strRegion[1], strRegion[2], strRegion[3]);
								}
								break;
							case "FrameSize":
								{
									string[] strFrameSize = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strFrameSize.Length == 1 && strFrameSize[0] == "Default")
									{
										allRtspServersSettings[rtspServerName].EncoderSettings.FrameWidth = "Default";
										allRtspServersSettings[rtspServerName].EncoderSettings.FrameHeight = "Default";
									}
									else
									{
										allRtspServersSettings[rtspServerName].EncoderSettings.FrameWidth = strFrameSize[0];
										allRtspServersSettings[rtspServerName].EncoderSettings.FrameHeight = strFrameSize[1];
									}
								}
								break;
							case "RateControlMode":
								allRtspServersSettings[rtspServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[r, 1]);
								break;
							case "TargetBitRate":
								allRtspServersSettings[rtspServerName].EncoderSettings.TargetBitRate = fields[r, 1];
								break;
							case "MaxBitRate":
								allRtspServersSettings[rtspServerName].EncoderSettings.MaxBitRate = fields[r, 1];
								break;
							case "Quantization":
								{
									string[] strQuantization = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strQuantization.Length == 1 && strQuantization[0] == "Default")
									{
										allRtspServersSettings[rtspServerName].EncoderSettings.QpMin = "Default";
										allRtspServersSettings[rtspServerName].EncoderSettings.QpMax = "Default";
									}
									else
									{
										allRtspServersSettings[rtspServerName].EncoderSettings.QpMin = strQuantization[0];
										allRtspServersSettings[rtspServerName].EncoderSettings.QpMax = strQuantization[1];
									}
								}
								break;
							case "Profile":
								allRtspServersSettings[rtspServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[r, 1]);
								break;
							case "GOP":
								{
									string[] strGOP = fields[r, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strGOP.Length == 1 && strGOP[0] == "Default")
									{
										allRtspServersSettings[rtspServerName].EncoderSettings.IPeriod = "Default";
										allRtspServersSettings[rtspServerName].EncoderSettings.PPeriod = "Default";
									}
									else
									{
										allRtspServersSettings[rtspServerName].EncoderSettings.IPeriod = strGOP[0];
										allRtspServersSettings[rtspServerName].EncoderSettings.PPeriod = strGOP[1];
									}
								}
								break;
							case "BitDepth":
								allRtspServersSettings[rtspServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[r, 1]);
								break;
							case "Chroma":
								allRtspServersSettings[rtspServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[r, 1]);
								break;
							case "FrameRate":
								allRtspServersSettings[rtspServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[r, 1]);
								break;
							case "ShowCursor":
								allRtspServersSettings[rtspServerName].EncoderSettings.ShowCursor = fields[r, 1].Equals("On") ? true : false;
								break;
							case "EncoderState":
								allRtspServersSettings[rtspServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[r, 1]);
								break;
							case "EncodingMode":
								allRtspServersSettings[rtspServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[r, 1]);
								break;
						}
					}
					catch
					{
						errorsFound = true;
					}
				}
			}

			if (errorsFound)
				return CommandStatus.InternalError;

			status = CommandStatus.OK;
			return status;
		}

		/// <summary>
		/// Single-server counterpart of GetAllRtspServersSettings, reading the reply to RtspServer
		/// "name". The server name comes from the argument rather than from a row, and the
		/// remaining rows are parsed with the same rules.
		/// </summary>
		public CommandStatus GetRtspServerSettings(string rtspServerName, out RtspServerSettings settings)
		{
			settings = null;

			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;

			// Allocated before sending, so callers past the capability check get an object even
			// when the reply maps to an error status.
			settings = new RtspServerSettings();

			string command = String.Format(@"RtspServer ""{0}""", CommandArgument(rtspServerName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			if (status == CommandStatus.UnknownError)
			{	//  query result was successful so build settings
				string[,] fields = GetFields(result);
				settings.RtspServerName = rtspServerName;
				bool errorsFound = false;

				// Row count by halving the cell count, valid while GetFields returns two columns.
				for (int lin=0; lin < fields.Length/2; lin++)
				{   
					if (fields[lin,1] != CommandStatus.Unsupported.ToString() &&
						fields[lin,1] != CommandStatus.NotSupported.ToString() &&
						fields[lin,1] != CommandStatus.InvalidParameters.ToString())
					{
						try 
						{
							switch (fields[lin,0]) 
							{
								case "URL":
									settings.URL = fields[lin,1];
									break;
								case "RTSPState":
									settings.State = RtspServerSettings.ConvertLabelStringToState(fields[lin,1]);
									break;
								case "BasePort":								
									// Example: "5000" becomes 5000. An empty or non-numeric value
									// throws FormatException and is counted as an error.
									settings.BasePort = Convert.ToInt32(fields[lin, 1]); 
									break;
								case "Port":								
									settings.RtspPort = Convert.ToInt32(fields[lin, 1]);
									break;
								case "Suffix":
									settings.Suffix = fields[lin, 1];
									break;
								case "RoutingScheme":
									settings.RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(fields[lin, 1]);															
									break;
								case "EncoderName":
									settings.EncoderSettings.EncoderName = fields[lin, 1];								
									break;
								case "MulticastAddress":
									settings.MulticastAddress = fields[lin, 1];
									break;
								case "MCTTL":
									settings.TimeToLive = Convert.ToInt32(fields[lin, 1]);
									break;
								case "Source":
									settings.EncoderSettings.SourceName = fields[lin, 1];
									break;
								case "Region":
								{
									string[] strRegion = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strRegion.Length == 1 && strRegion[0] == "Default")
										settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
									else
										settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(strRegion[0], strRegion[1], strRegion[2], strRegion[3]);
								}
								break;
								case "FrameSize":
								{
									string[] strFrameSize = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strFrameSize.Length == 1 && strFrameSize[0] == "Default")
									{
										settings.EncoderSettings.FrameWidth = "Default";
										settings.EncoderSettings.FrameHeight = "Default";
									}
									else
									{
										settings.EncoderSettings.FrameWidth = strFrameSize[0];
										settings.EncoderSettings.FrameHeight = strFrameSize[1];
									}
								}
								break;
								case "RateControlMode":
									settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[lin, 1]);
									break;
								case "TargetBitRate":
									settings.EncoderSettings.TargetBitRate = fields[lin, 1];
									break;
								case "MaxBitRate":
									settings.EncoderSettings.MaxBitRate = fields[lin, 1];
									break;
								case "Quantization":
								{
									string[] strQuantization = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strQuantization.Length == 1 && strQuantization[0] == "Default")
									{
										settings.EncoderSettings.QpMin = "Default";
										settings.EncoderSettings.QpMax = "Default";
									}
									else
									{
										settings.EncoderSettings.QpMin = strQuantization[0];
										settings.EncoderSettings.QpMax = strQuantization[1];
									}
								}
								break;
								case "Profile":
									settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[lin, 1]);
									break;
								case "GOP":
								{
									string[] strGOP = fields[lin, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									if (strGOP.Length == 1 && strGOP[0] == "Default")
									{
										settings.EncoderSettings.IPeriod = "Default";
										settings.EncoderSettings.PPeriod = "Default";
									}
									else
									{
										settings.EncoderSettings.IPeriod = strGOP[0];
										settings.EncoderSettings.PPeriod = strGOP[1];
									}
								}
								break;
								case "BitDepth":
									settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[lin, 1]);
									break;
								case "Chroma":
									settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[lin, 1]);
									break;
								case "FrameRate":
									settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[lin, 1]);
									break;
								case "ShowCursor":
									settings.EncoderSettings.ShowCursor = fields[lin, 1].Equals("On") ? true : false;
									break;
								case "EncoderState":
									settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[lin, 1]);
									break;
								case "EncodingMode":
									settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[lin, 1]);
									break;
							}
						}
						catch
						{
							errorsFound = true;
						}
					}
				}

				if (errorsFound)
					return CommandStatus.InternalError;

				status = CommandStatus.OK;
			}

			return status;
		}

		/// <summary>
		/// Starts the named server. The result is only the status mapped from the reply.
		/// </summary>
		public CommandStatus StartRtspServer(string rtspServerName)
		{
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;

			string commandLine = @"StartRtspServer  ""{0}""";
			string command = string.Format(commandLine, CommandArgument(rtspServerName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}
				
		/// <summary>
		/// Stops the named server. The result is only the status mapped from the reply.
		/// </summary>
		public CommandStatus StopRtspServer(string rtspServerName)
		{
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if ( status != CommandStatus.OK )
				return status;

			string commandLine = @"StopRtspServer ""{0}""";
			string command = string.Format(commandLine, CommandArgument(rtspServerName));
			string result = SendCommand(command);
			
			status = ErrorFromResult(result);
			return status;
		}

		/// <summary>
		/// Sends one SetRtspServer line built from settings. Ports and routing are always sent. The
		/// encoder name and suffix are sent only when non-null. The multicast address and TTL are
		/// sent only for the multicast routing scheme, and the address only when non-null. settings
		/// must not be null, because its properties are read without a check.
		/// </summary>
		public CommandStatus SetRtspServerSettings(string rtspServerName, ref RtspServerSettings settings)
		{
			CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
			if (status != CommandStatus.OK)
				return status;


			status = CommandStatus.Unsupported;

			StringBuilder commandBuilder = new StringBuilder();
			StringBuilder propertyBuilder = new StringBuilder();
			// This trailing space and each option's leading space give output such as
			// SetRtspServer "Cam1"  /E:"Enc1" /BP:5000 /Port:554, followed by /Routing: and the
			// quoted label.
			commandBuilder.Append(@"SetRtspServer """ + CommandArgument(rtspServerName) + @""" ");

			// Checking both the EncoderSettings object and its name lets a missing encoder leave
			// out /E instead of throwing.
			if ((!(settings.EncoderSettings == null)) && (!(settings.EncoderSettings.EncoderName == null)))
				propertyBuilder.Append(" /E:\"" + CommandArgument(settings.EncoderSettings.EncoderName) + "\"");
			// Ports are written as plain integers without quotes.
			propertyBuilder.Append(" /BP:" + settings.BasePort.ToString());
			propertyBuilder.Append(" /Port:" + settings.RtspPort.ToString());

			if (!(settings.Suffix == null))
				propertyBuilder.Append(" /Suffix:\"" + CommandArgument(settings.Suffix) + "\"");

			// The routing scheme is written as the label from ConvertRoutingSchemeToLabelString,
			// which is the text form GetRtspServerSettings parses back with
			// ConvertLabelStringToRoutingScheme.
			propertyBuilder.Append(" /Routing:\"" + RtspServerSettings.ConvertRoutingSchemeToLabelString(settings.RoutingScheme) + "\"");
			// Only the multicast scheme adds /MC and /MCTTL. Other schemes leave both out, even if
			// the properties are set.
			if (settings.RoutingScheme == RtspServerSettings.RoutingSchemeValues.multicast)
			{
				if (!(settings.MulticastAddress == null))
					propertyBuilder.Append(" /MC:\"" + CommandArgument(settings.MulticastAddress) + "\"");
				propertyBuilder.Append(" /MCTTL:" + settings.TimeToLive.ToString());
			}

			string result;
			if (propertyBuilder.ToString().Length > 0)
			{
				commandBuilder.Append(propertyBuilder.ToString());
				result = SendCommand(commandBuilder.ToString());
				// Once the line is sent, the status mapped from the reply replaces the initial
				// Unsupported.
				status = ErrorFromResult(result);
			}

			return status;
		}		
		#endregion

		#region Streaming Server Commands
		/// <summary>
		/// Only the srt type consults the capability table. For any other type the status stays
		/// Unsupported and the method returns without sending anything.
		/// </summary>
		public CommandStatus CreateStreamingServer(string streamingServerName, string encoderName, StreamingServerSettings.StreamingServerType type)
		{

			CommandStatus status = CommandStatus.Unsupported;
			if (type == StreamingServerSettings.StreamingServerType.srt)
				status = capabilities.IsSupported(Capability.StreamingServer_SRT);

			if (status != CommandStatus.OK)
				return status;

			string commandLine = @"CreateStreamingServer ""{0}"" {1} ""{2}""";
			// The type label from ConvertTypeToLabelString goes unquoted between the two quoted
			// names.
			string command = string.Format(commandLine, CommandArgument(streamingServerName), StreamingServerSettings.ConvertTypeToLabelString(type), CommandArgument(encoderName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}

		public CommandStatus RenameStreamingServer(string originalStreamingServerName, string newStreamingServerName)
		{
			// Renaming, deleting and listing streaming servers all gate on the SRT streaming
			// capability, whatever the server's type.
			CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (status != CommandStatus.OK)
				return status;

			string commandLine = @"RenameStreamingServer ""{0}"" ""{1}""";
			string command = string.Format(commandLine, CommandArgument(originalStreamingServerName), CommandArgument(newStreamingServerName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}

		public CommandStatus DeleteStreamingServer(string streamingServerName)
		{
			CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (status != CommandStatus.OK)
				return status;

			string commandLine = @"DeleteStreamingServer ""{0}""";
			string command = string.Format(commandLine, CommandArgument(streamingServerName));
			string result = SendCommand(command);

			status = ErrorFromResult(result);
			return status;
		}

		/// <summary>
		/// Lists streaming server names the same way GetRtspServerNames lists RTSP servers.
		/// </summary>
		public CommandStatus GetStreamingServerNames(out string[] streamingServerNames)
		{
			streamingServerNames = null;
			CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
			if (status != CommandStatus.OK)
				return status;

			string result = SendCommand("StreamingServer");
			status = ErrorFromResult(result);
			if (status == CommandStatus.UnknownError)
			{
				// Split on CR, LF and double quotes with empty pieces dropped, then sorted with
				// the default comparer.
				streamingServerNames = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

				Array.Sort(streamingServerNames);
				status = CommandStatus.OK;
			}

			return status;
		}
		#endregion

		// quotes and line breaks would end a quoted argument or the command line itself
		static string CommandArgument(string value)
		{
			// A null value is passed through unchanged. string.Format and string concatenation
			// both render it as empty text, so the command carries an empty quoted argument.
			if (value == null)
				return value;
			// Example: My "Cam" followed by a line break becomes My Cam. Characters are removed
			// rather than escaped, so names differing only in these characters produce the same
			// command.
			return value.Replace("\"", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);
		}
	}
}
