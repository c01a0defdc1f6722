using System;

namespace NetworkAPI
{
  public partial class Appliance
  {
    #region RTSP servers

    /// <summary>
    /// Get the settings of a RTSP server.
    /// </summary>
    /// <param name="rtspServerName">Name of the RTSP server to obtain the settings from.</param>
    /// <param name="settings">Settings of the RTSP server.
    /// null if <paramref name="rtspServerName"/> is not found or if an error occurs.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus GetRtspServerSettings(string rtspServerName, out RtspServerSettings settings)
    {
      // Settings stays null only when the capability check fails. Once the command is sent, a
      // non-null object is returned even when the device reports an error status.
      settings = null;
      // Every method here checks the capability before sending anything, so an unsupported
      // appliance returns its status without any network traffic.
      CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
      if (status != CommandStatus.OK)
        return status;

      // The object is created before the reply is parsed, so a device error still leaves an empty
      // settings instance in the out parameter.
      settings = new RtspServerSettings();
      // get rtsp server settings
      string command = "RtspServer" + " \"" + rtspServerName + "\"";
      string result = SendCommand(command);
      status = ErrorFromResult(result);

      // A reply that maps to no known status is treated as a settings listing, not as a failure.
      // Parsing turns it into OK or InternalError.
      if (status == CommandStatus.UnknownError)
      {
        string[,] fields = GetFields(result);

        settings.RtspServerName = rtspServerName;

        bool parseError = false;
        // The fields array has two columns (name, value), so Length / 2 is the row count. For
        // example, 5 rows give a Length of 10, which yields 5 iterations.
        for (int i = 0; i < fields.Length / 2; ++i)
        {
          // A value equal to one of these status names means the appliance does not report that
          // field. The row is skipped and the property keeps its default.
          if (fields[i, 1] != CommandStatus.Unsupported.ToString() && fields[i, 1] != CommandStatus.NotSupported.ToString() && fields[i, 1] != CommandStatus.InvalidParameters.ToString())
          {
            // The try sits inside the loop so that one malformed value only flags a parse error.
            // The remaining fields are still read, and the caller gets a partly filled object with
            // InternalError.
            try
            {
              switch (fields[i, 0])
              {
                case "URL":
                  settings.URL = fields[i, 1];
                  break;
                case "RTSPState":
                  settings.State = RtspServerSettings.ConvertLabelStringToState(fields[i, 1]);
                  break;
                case "BasePort":
                  // Convert.ToInt32 throws on non-numeric text, and the catch below turns that
                  // into a parse error.
                  settings.BasePort = Convert.ToInt32(fields[i, 1]);
                  break;
                case "DynamicBasePort":
                  // This is an exact, case-sensitive match. Any value other than "On" means a
                  // fixed base port.
                  settings.DynamicBasePort = fields[i, 1] == "On";
                  break;
                case "Port":
                  settings.RtspPort = Convert.ToInt32(fields[i, 1]);
                  break;
                case "Suffix":
                  settings.Suffix = fields[i, 1];
                  break;
                case "RoutingScheme":
                  settings.RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(fields[i, 1]);
                  break;
                case "EncoderName":
                  settings.EncoderSettings.EncoderName = fields[i, 1];
                  break;
                case "MulticastAddress":
                  settings.MulticastAddress = fields[i, 1];
                  break;
                case "MCTTL":
                  settings.TimeToLive = Convert.ToInt32(fields[i, 1]);
                  break;
                case "Source":
                  settings.EncoderSettings.SourceName = fields[i, 1];
                  break;
                case "Region":
                  // The region is either the single word "Default" or four comma-separated values.
                  // RemoveEmptyEntries drops blanks, so "1,,2,3" yields only three parts. Reading
                  // the fourth part then throws, and the row counts as a parse error.
                  string[] regionData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (regionData.Length == 1 && regionData[0] == "Default")
                    settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                  else
                    settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionData[0], regionData[1], regionData[2], regionData[3]);
                  break;
                case "FrameSize":
                  // The frame size is "Default" or "width,height". A single number that is not
                  // "Default" throws on index 1 and is reported as a parse error.
                  string[] frameSizeData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (frameSizeData.Length == 1 && frameSizeData[0] == "Default")
                  {
                    settings.EncoderSettings.FrameWidth = "Default";
                    settings.EncoderSettings.FrameHeight = "Default";
                  }
                  else
                  {
                    settings.EncoderSettings.FrameWidth = frameSizeData[0];
                    settings.EncoderSettings.FrameHeight = frameSizeData[1];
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
                  // Quantization follows the same "Default" or "min,max" pair rule as the frame
                  // size.
                  string[] quantizationData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (quantizationData.Length == 1 && quantizationData[0] == "Default")
                  {
                    settings.EncoderSettings.QpMin = "Default";
                    settings.EncoderSettings.QpMax = "Default";
                  }
                  else
                  {
                    settings.EncoderSettings.QpMin = quantizationData[0];
                    settings.EncoderSettings.QpMax = quantizationData[1];
                  }
                  break;
                case "Profile":
                  settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                  break;
                case "GOP":
                  // GOP follows the same "Default" or "I,P" pair rule. The periods are kept as
                  // text, unparsed.
                  string[] gopData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (gopData.Length == 1 && gopData[0] == "Default")
                  {
                    settings.EncoderSettings.IPeriod = "Default";
                    settings.EncoderSettings.PPeriod = "Default";
                  }
                  else
                  {
                    settings.EncoderSettings.IPeriod = gopData[0];
                    settings.EncoderSettings.PPeriod = gopData[1];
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
                  // Only the exact text "On" enables the cursor. "on" or "ON" read as off.
                  settings.EncoderSettings.ShowCursor = fields[i, 1].Equals("On") == true;
                  break;
                case "EncoderState":
                  settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                  break;
                case "EncodingMode":
                  settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                  break;
                case "EncoderNameAudio":
                  settings.AudioEncoderSettings.AudioEncoderName = fields[i, 1];
                  break;
                case "SourceAudio":
                  settings.AudioEncoderSettings.SourceName = fields[i, 1];
                  break;
                case "AudioBitRate":
                  settings.AudioEncoderSettings.BitRate = fields[i, 1];
                  break;
                case "AudioStreamFormat":
                  settings.AudioEncoderSettings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(fields[i, 1]);
                  break;
                case "AudioAudioProfile":
                case "AudioProfile":
                  settings.AudioEncoderSettings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(fields[i, 1]);
                  break;
                case "AudioQualityLevel":
                  settings.AudioEncoderSettings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(fields[i, 1]);
                  break;
                case "AudioTNS":
                  settings.AudioEncoderSettings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(fields[i, 1]);
                  break;
                case "AudioMaxLatency":
                  settings.AudioEncoderSettings.MaxLatency = fields[i, 1];
                  break;
                case "EncoderStateAudio":
                  settings.AudioEncoderSettings.State = AudioEncoderSettings.ConvertLabelStringToState(fields[i, 1]);
                  break;
              }
            }
            catch
            {
              // The exception is swallowed on purpose. The flag is examined once, after all rows
              // are processed.
              parseError = true;
            }
          }
        }

        // OK here means every reported field parsed. It does not mean that every property was
        // present in the reply.
        if (parseError)
          status = CommandStatus.InternalError;
        else
          status = CommandStatus.OK;
      }

      return status;
    }

    /// <summary>
    /// Starts a RTSP server. This server is either stopped or stopping but not yet stopped.
    /// </summary>
    /// <param name="rtspServerName">Name of the RTSP server to be started.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus StartRtspServer(string rtspServerName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
      if (status != CommandStatus.OK)
        return status;

      // The server name is wrapped in double quotes so that names containing spaces travel as a
      // single argument.
      string command = "StartRtspServer " + " \"" + rtspServerName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Stops a RTSP sever. This server is either started or starting but not yet started.
    /// </summary>
    /// <param name="rtspServerName">Name of the RTSP server to be stopped.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus StopRtspServer(string rtspServerName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
      if (status != CommandStatus.OK)
        return status;

      string command = "StopRtspServer" + " \"" + rtspServerName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Sets RTSP server settings.
    /// </summary>
    /// <param name="rtspServerName">Name of the RTSP server to which we apply the settings.</param>
    /// <param name="settings">Settings to set.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus SetRtspServerSettings(string rtspServerName, ref RtspServerSettings settings)
    {
      CommandStatus status = capabilities.IsSupported(Capability.RTSPServer);
      if (status != CommandStatus.OK)
        return status;

      // This is the value returned if nothing is sent to the appliance.
      status = CommandStatus.Unsupported;
      System.Text.StringBuilder command = new System.Text.StringBuilder();
      // Switches are gathered separately so the command is only sent when at least one switch was
      // produced.
      System.Text.StringBuilder optionalParams = new System.Text.StringBuilder();

      // url not mentioned since it is read only
      // rtsp Server name is constant (for settings->rtspServerName is set during construction and shall not be changed post construction)
      command.Append("SetRtspServer" + " \"" + rtspServerName + "\" ");

      // encoder name
      if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null) // if not a single parameter of previous object is set, than we don't have to set it
      {
        // The encoder is only reassigned when a name is given. A null name leaves the server's
        // current encoder untouched.
        optionalParams.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
      }

      // audio encoder name
      if (settings.AudioEncoderSettings != null && settings.AudioEncoderSettings.AudioEncoderName != null) // if not a single parameter of previous object is set, than we don't have to set it
      {
        optionalParams.Append(" /A:\"" + settings.AudioEncoderSettings.AudioEncoderName + "\"");
      }

      // With a dynamic base port, the literal "Default" is sent instead of the number. In that
      // case the BasePort value is ignored.
      string baseport = settings.DynamicBasePort ? "Default" : settings.BasePort.ToString();
      optionalParams.Append(" /BP:" + baseport);
      // The port is always sent, so a settings object left at its default port writes that value
      // to the appliance.
      optionalParams.Append(" /Port:" + settings.RtspPort.ToString());
      if (settings.Suffix != null) // optional
        optionalParams.Append(" /Suffix:\"" + settings.Suffix + "\"");

      // routing scheme: unicast
      // set unicast parameters or destinaion address + port correct, Mc > unicast -> unicast parameters setting shall be overwritten
      // routing scheme: multicast
      // set mc parameters or destination address + port correct, unicast > multicast -> multicast parameters setting shall be overwritten
      optionalParams.Append(" /Routing:\"" + RtspServerSettings.ConvertRoutingSchemeToLabelString(settings.RoutingScheme) + "\"");

      // The multicast address and TTL are only sent for multicast routing. For unicast, the stored
      // values are not transmitted.
      if (settings.RoutingScheme == RtspServerSettings.RtspRoutingScheme.Rtsp_Multicast)
      {
        if (settings.MulticastAddress != null) // optional
          optionalParams.Append(" /MC:\"" + settings.MulticastAddress + "\"");
        // The TTL is sent even when no multicast address is given, so the device keeps its address
        // but takes this TTL.
        optionalParams.Append(" /MCTTL:" + settings.TimeToLive.ToString());
      }

      // Without switches there is nothing to change, and the Unsupported value set above is
      // returned.
      if (optionalParams.ToString().Length > 0) // if only one base parameter is set, there is nothing to assemble
      {
        command.Append(optionalParams.ToString());
        status = ErrorFromResult(SendCommand(command.ToString()));
      }

      return status;
    }
    #endregion // RTSP servers

    #region Streaming servers
    #region SRT servers
    /// <summary>
    /// Create a SRT streaming server
    /// </summary>
    /// <param name="streamingServerName">SRT Streaming server to create.</param>
    /// <param name="encoderName">Encoder name to add to the new created streaming server.</param>
    /// <param name="type">Streaming server type</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus CreateStreamingServer(string streamingServerName, string encoderName, StreamingServerSettings.StreamingServerType type)
    {
      // Only SRT has a capability mapping here. Any other server type stays Unsupported and is
      // never sent to the appliance.
      CommandStatus status = CommandStatus.Unsupported;
      if (type == StreamingServerSettings.StreamingServerType.Stream_SRT)
        status = capabilities.IsSupported(Capability.StreamingServer_SRT); 
        
      if (status != CommandStatus.OK)
        return status;

      // Command layout: name in quotes, the type label unquoted, then the encoder name in quotes.
      string command = "CreateStreamingServer" + " \"" + streamingServerName + "\" " + StreamingServerSettings.ConvertTypeToLabelString(type) + " \"" + encoderName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Renames a streaming server.
    /// </summary>
    /// <param name="originalStreamingServerName">Name of the streaming server to be renamed.</param>
    /// <param name="newStreamingServerName">New name assigned.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus RenameStreamingServer(string originalStreamingServerName, string newStreamingServerName)
    {
      // Rename, delete, list and get are all gated on the SRT capability, since SRT is the only
      // streaming server type these methods check.
      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      string command = "RenameStreamingServer" + " \"" + originalStreamingServerName + "\" \"" + newStreamingServerName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Deletes a streaming server.
    /// </summary>
    /// <param name="streamingServerName">Name of the streaming server to be deleted.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus DeleteStreamingServer(string streamingServerName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      string command = "DeleteStreamingServer" + " \"" + streamingServerName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Obtiens the names of the different streaming servers.
    /// </summary>
    /// <param name="streamingServerNames">String array containing names of streaming serversnames. null if an error occurs.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus GetStreamingServerNames(out string[] streamingServerNames)
    {
      streamingServerNames = null;

      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      string command = "StreamingServer";
      string result = SendCommand(command);
      status = ErrorFromResult(result);

      if (status == CommandStatus.UnknownError)
      {
        // The list reply is split on line breaks and quotes. For example, "\"a\"\r\n\"b\"" yields
        // {"a", "b"}. A name containing a quote character would therefore be split into pieces.
        char[] sep = { '\r', '\n', '"' };
        streamingServerNames = result.Split(sep, StringSplitOptions.RemoveEmptyEntries);
        // The names are sorted so that GetStreamingServer can binary-search them.
        Array.Sort(streamingServerNames);
        status = CommandStatus.OK;
      }

      return status;
    }

    /// <summary>
    /// Obtiens a streaming server object by its name.
    /// </summary>
    /// <param name="streamingServerName">Name of the streaming server to obtain.</param>
    /// <param name="streamingServer">Streaming server object. null if <paramref name="streamingServerName"/> is not found or if an error occurs.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus GetStreamingServer(string streamingServerName, out StreamingServer streamingServer)
    {
      streamingServer = null;

      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      // NotFound is also returned when the name list itself cannot be fetched, because that status
      // is not passed through.
      status = CommandStatus.NotFound;
      string[] streamingServerNames;
      // This issues a full list command on every lookup, so each GetStreamingServer call costs one
      // round trip.
      if (GetStreamingServerNames(out streamingServerNames) == CommandStatus.OK)
      {
        System.Collections.CaseInsensitiveComparer comparer = new System.Collections.CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
        // The binary search relies on the order produced by Array.Sort in GetStreamingServerNames.
        // The name match ignores case under the current culture.
        if (Array.BinarySearch(streamingServerNames, streamingServerName, comparer) >= 0)
        {
          // The returned object keeps the caller's spelling of the name, not the appliance's
          // spelling.
          streamingServer = new StreamingServer(this, streamingServerName);
          status = CommandStatus.OK;
        }
      }

      return status;
    }

    /// <summary>
    /// Get the settings of all SRT streaming servers. This command is much faster than calling <see cref="GetStreamingServerSettings"/> for each streaming server.
    /// </summary>
    /// <param name="allStreamingServersSettings">Dictionary mapping from a SRT streaming server name to its encoder settings and AudioEncoder settings. If an error occurs
    /// this parameter will contain null.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus GetAllStreamingServersSettings(out System.Collections.Generic.Dictionary<string, StreamingServerSettings> allStreamingServersSettings) // outputs already parsed responses
    {
      // The dictionary is created first, so the out value is an empty dictionary rather than null
      // when the capability check or command fails.
      allStreamingServersSettings = new System.Collections.Generic.Dictionary<string, StreamingServerSettings>();

      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      string command = "StreamingServer /All";
      string result = SendCommand(command);

      CommandStatus commandStatus = ErrorFromResult(result);
      // Only a reply that maps to no known status is a listing. Any recognised status, including
      // OK, is returned as-is with an empty dictionary.
      if (commandStatus != CommandStatus.UnknownError)
        return commandStatus;

      string[,] fields = GetFields(result);
      bool parseError = false;
      // Rows that arrive before the first "StreamingServer" row look up this empty key, throw
      // KeyNotFoundException and are counted as a parse error.
      string currentStreamingServerName = string.Empty;
      // GetLength(0) is the row count, the same value as Length / 2 in the single-server parsers.
      for (int i = 0; i < fields.GetLength(0); i++)
      {
        if (fields[i, 1] != CommandStatus.Unsupported.ToString() && fields[i, 1] != CommandStatus.NotSupported.ToString() && fields[i, 1] != CommandStatus.InvalidParameters.ToString())
        {
          try
          {
            switch (fields[i, 0])
            {
              // A "StreamingServer" row opens a new entry. All following rows belong to it until
              // the next such row appears.
              case "StreamingServer":
                currentStreamingServerName = fields[i, 1];
                // Add throws on a repeated server name. The catch marks a parse error, and later
                // rows update the entry that already exists.
                allStreamingServersSettings.Add(currentStreamingServerName, new StreamingServerSettings());
                allStreamingServersSettings[currentStreamingServerName].StreamingServerName = currentStreamingServerName;
                StreamingServerSettings.StreamingServerType type;
                // The row after the server name carries the type in its name column. "Stream_" is
                // prefixed and parsed ignoring case, so a name column of "srt" maps to the
                // Stream_SRT member. The ++i consumes that row so the loop does not parse it
                // again.
                if (!Enum.TryParse<StreamingServerSettings.StreamingServerType>("Stream_" + fields[++i, 0], true, out type))
                  return CommandStatus.UnknownError;
                allStreamingServersSettings[currentStreamingServerName].Type = type;
                break;
              case "URL":
                allStreamingServersSettings[currentStreamingServerName].URL = fields[i, 1];
                break;
              case "BasePort":
                // The base port is kept as text here, unlike the RTSP parser, which converts it to
                // an integer.
                allStreamingServersSettings[currentStreamingServerName].BasePort = fields[i, 1];
                break;
              case "DestinationAddress":
                allStreamingServersSettings[currentStreamingServerName].DestinationAddress = fields[i, 1];
                break;
              case "Latency":
                allStreamingServersSettings[currentStreamingServerName].Latency = fields[i, 1];
                break;
              case "KeyLength":
                allStreamingServersSettings[currentStreamingServerName].KeyLength = StreamingServerSettings.ConvertLabelStringToKeyLength(fields[i, 1]);
                break;
              case "Passphrase":
                // The reported passphrase lands in NewPassphrase. Passing these settings back to
                // SetStreamingServerSettings therefore resends it as a new passphrase.
                allStreamingServersSettings[currentStreamingServerName].NewPassphrase = fields[i, 1];
                break;
              case "State":
                allStreamingServersSettings[currentStreamingServerName].State = StreamingServerSettings.ConvertLabelStringToState(fields[i, 1]);
                break;
              case "EncoderName":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.EncoderName = fields[i, 1];
                break;
              case "Source":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.SourceName = fields[i, 1];
                break;
              case "Region":
                string[] regionData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // The same "Default" or four-part region rule applies as in the RTSP parser. A
                // short list throws and is flagged as a parse error.
                if (regionData.Length == 1 && regionData[0] == "Default")
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                else
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionData[0], regionData[1], regionData[2], regionData[3]);
                break;
              case "FrameSize":
                string[] frameSizeData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (frameSizeData.Length == 1 && frameSizeData[0] == "Default")
                {
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.FrameWidth = "Default";
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.FrameHeight = "Default";
                }
                else
                {
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.FrameWidth = frameSizeData[0];
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.FrameHeight = frameSizeData[1];
                }
                break;
              case "RateControlMode":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                break;
              case "TargetBitRate":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.TargetBitRate = fields[i, 1];
                break;
              case "MaxBitRate":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.MaxBitRate = fields[i, 1];
                break;
              case "Quantization":
                string[] quantizationData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (quantizationData.Length == 1 && quantizationData[0] == "Default")
                {
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.QpMin = "Default";
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.QpMax = "Default";
                }
                else
                {
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.QpMin = quantizationData[0];
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.QpMax = quantizationData[1];
                }
                break;
              case "Profile":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                break;
              case "GOP":
                string[] gopData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (gopData.Length == 1 && gopData[0] == "Default")
                {
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.IPeriod = "Default";
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.PPeriod = "Default";
                }
                else
                {
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.IPeriod = gopData[0];
                  allStreamingServersSettings[currentStreamingServerName].EncoderSettings.PPeriod = gopData[1];
                }
                break;
              case "BitDepth":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                break;
              case "Chroma":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                break;
              case "FrameRate":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                break;
              case "ShowCursor":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.ShowCursor = fields[i, 1].Equals("On") == true;
                break;
              case "EncoderState":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                break;
              case "EncodingMode":
                allStreamingServersSettings[currentStreamingServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                break;
            }
          }
          catch
          {
            parseError = true;
          }
        }
      }

      // InternalError still returns every entry that parsed. Callers can use the partial
      // dictionary if they accept gaps.
      if (parseError)
        status = CommandStatus.InternalError;
      else
        status = CommandStatus.OK;

      return status;
    }

    /// <summary>
    /// Get the settings of a SRT streaming server.
    /// </summary>
    /// <param name="streamingServerName">Name of the SRT streaming server to obtain the settings from.</param>
    /// <param name="settings">Settings of the SRT streaming server. null if <paramref name="streamingServerName"/> is not found or if an error occurs.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus GetStreamingServerSettings(string streamingServerName, out StreamingServerSettings settings)
    {
      settings = null;

      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      // As with RTSP, the object exists once the command is sent, even if the device returns an
      // error status.
      settings = new StreamingServerSettings();

      // get streaming server settings
      string command = "StreamingServer" + " \"" + streamingServerName + "\"";
      string result = SendCommand(command);
      status = ErrorFromResult(result);

      // A reply that maps to no known status is treated as this server's field listing.
      if (status == CommandStatus.UnknownError)
      {
        string[,] fields = GetFields(result);

        settings.StreamingServerName = streamingServerName;

        bool parseError = false;
        // Two columns per row, so half the total element count is the number of rows.
        for (int i = 0; i < fields.Length / 2; ++i)
        {
          if (fields[i, 1] != CommandStatus.Unsupported.ToString() && fields[i, 1] != CommandStatus.NotSupported.ToString() && fields[i, 1] != CommandStatus.InvalidParameters.ToString())
          {
            try
            {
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
                  // Storing the read passphrase in NewPassphrase means an unchanged round trip
                  // through SetStreamingServerSettings sends it back as a new passphrase.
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
                  string[] regionData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (regionData.Length == 1 && regionData[0] == "Default")
                    settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
                  else
                    settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(regionData[0], regionData[1], regionData[2], regionData[3]);
                  break;
                case "FrameSize":
                  // Frame size must be "Default" or two comma-separated values. Anything shorter
                  // throws and counts as a parse error.
                  string[] frameSizeData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (frameSizeData.Length == 1 && frameSizeData[0] == "Default")
                  {
                    settings.EncoderSettings.FrameWidth = "Default";
                    settings.EncoderSettings.FrameHeight = "Default";
                  }
                  else
                  {
                    settings.EncoderSettings.FrameWidth = frameSizeData[0];
                    settings.EncoderSettings.FrameHeight = frameSizeData[1];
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
                  string[] quantizationData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (quantizationData.Length == 1 && quantizationData[0] == "Default")
                  {
                    settings.EncoderSettings.QpMin = "Default";
                    settings.EncoderSettings.QpMax = "Default";
                  }
                  else
                  {
                    settings.EncoderSettings.QpMin = quantizationData[0];
                    settings.EncoderSettings.QpMax = quantizationData[1];
                  }
                  break;
                case "Profile":
                  settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                  break;
                case "GOP":
                  string[] gopData = fields[i, 1].Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                  if (gopData.Length == 1 && gopData[0] == "Default")
                  {
                    settings.EncoderSettings.IPeriod = "Default";
                    settings.EncoderSettings.PPeriod = "Default";
                  }
                  else
                  {
                    settings.EncoderSettings.IPeriod = gopData[0];
                    settings.EncoderSettings.PPeriod = gopData[1];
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
                  settings.EncoderSettings.ShowCursor = fields[i, 1].Equals("On") == true;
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
              // The parse error is recorded and the loop goes on, so later fields are still filled
              // in.
              parseError = true;
            }
          }
        }

        if (parseError)
          status = CommandStatus.InternalError;
        else
          status = CommandStatus.OK;
      }

      return status;
    }

    /// <summary>
    /// Starts a SRT streaming server.  This server is either stopped or stopping but not yet stopped.
    /// </summary>
    /// <param name="streamingServerName">Name of the SRT streaming server to be started.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus StartStreamingServer(string streamingServerName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      string command = "StartStreamingServer " + " \"" + streamingServerName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Stops a SRT streaming sever. This server is either started or starting but not yet started.
    /// </summary>
    /// <param name="streamingServerName">Name of the SRT streaming server to be stopped.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus StopStreamingServer(string streamingServerName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.StreamingServer_SRT);
      if (status != CommandStatus.OK)
        return status;

      string command = "StopStreamingServer" + " \"" + streamingServerName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Sets SRT streaming server settings.
    /// </summary>
    /// <param name="streamingServerName">Name of the SRT streaming server to which we apply the settings.</param>
    /// <param name="settings">Settings to set. Parameters returned by StreamingServerSettings.GetStreamingServerSettings</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus SetStreamingServerSettings(string streamingServerName, ref StreamingServerSettings settings)
    {
      // Only the SRT type passes the capability gate. Every other type returns Unsupported without
      // contacting the appliance.
      CommandStatus status = CommandStatus.Unsupported;

      if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
        status = capabilities.IsSupported(Capability.StreamingServer_SRT);

      if (status != CommandStatus.OK)
        return status;

      // This reset gives the value that is returned if no switch ends up being sent.
      status = CommandStatus.Unsupported;
      System.Text.StringBuilder command = new System.Text.StringBuilder();
      System.Text.StringBuilder optionalParams = new System.Text.StringBuilder();

      // url not mentioned since it is read only
      command.Append("SetStreamingServer" + " \"" + streamingServerName + "\" " + StreamingServerSettings.ConvertTypeToLabelString(settings.Type) + " ");

      // encoder name
      if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null) // if not a single parameter of previous object is set, than we don't have to set it
      {
        optionalParams.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
      }

      // A null base port leaves the appliance's value unchanged. The string is sent unquoted and
      // unvalidated.
      if (settings.BasePort != null) // optional
        optionalParams.Append(" /BP:" + settings.BasePort);

      if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
      {
        if (settings.DestinationAddress != null) // optional
          optionalParams.Append(" /DA:\"" + settings.DestinationAddress + "\"");
        if (settings.Latency != null) // optional
          optionalParams.Append(" /L:" + settings.Latency);
        // The key length is always sent for SRT, so it is rewritten even when only other fields
        // were meant to change.
        optionalParams.Append(" /KL:" + StreamingServerSettings.ConvertKeyLengthToLabelString(settings.KeyLength));
        // A null NewPassphrase leaves the passphrase alone. An empty string is still sent as a new
        // value.
        if (settings.NewPassphrase != null) // optional
        {
          // The current passphrase is only added when it is non-empty and a new passphrase is
          // being set. It is never sent by itself.
          if (!string.IsNullOrEmpty(settings.CurrentPassphrase))
          {
            optionalParams.Append(" /CurrentPassphrase:\"" + settings.CurrentPassphrase + "\"");
          }
          // The passphrase values are appended in quotes, so one containing spaces reaches the
          // appliance as a single argument.
          optionalParams.Append(" /NewPassphrase:\"" + settings.NewPassphrase + "\"");
        }
      }

      // If no switch was built, nothing is sent and Unsupported is returned.
      if (optionalParams.ToString().Length > 0) // if only one base parameter is set, there is nothing to assemble
      {
        command.Append(optionalParams.ToString());
        status = ErrorFromResult(SendCommand(command.ToString()));
      }

      return status;
    }
    #endregion // SRT servers
    #endregion // Streaming servers

    #region Recordings
    /// <summary>
    /// Create a recording.
    /// </summary>
    /// <param name="recordingName">Recording to create.</param>
    /// <param name="encoderName">Encoder name to add to the new created recording.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus CreateRecording(string recordingName, string encoderName, string filePath, string fileName, string username = null, string password = null)
    {
      CommandStatus status = capabilities.IsSupported(Capability.Recording);
      if (status != CommandStatus.OK)
        return status;

      // The four positional arguments are each quoted, in this order: name, encoder, path, file
      // name.
      string command = "CreateRecording" + " \"" + recordingName + "\" \"" + encoderName + "\" \"" + filePath + "\" \"" + fileName + "\"";
      // The credentials are optional switches. Only a null value omits one, so an empty string is
      // still sent as an empty quoted value.
      if (username != null)
        command = command + " /Username:\"" + username + "\"";
      if (password != null)
        command = command + " /Password:\"" + password + "\"";

      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Rename a recording.
    /// </summary>
    /// <param name="originalRecordingName">Recording to be renamed.</param>
    /// <param name="newRecordingName">New name assigned.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus RenameRecording(string originalRecordingName, string newRecordingName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.Recording);
      if (status != CommandStatus.OK)
        return status;

      string command = "RenameRecording" + " \"" + originalRecordingName + "\" \"" + newRecordingName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Delete a recording.
    /// </summary>
    /// <param name="recordingName">Recording to be deleted.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus DeleteRecording(string recordingName)
    {
      CommandStatus status = capabilities.IsSupported(Capability.Recording);
      if (status != CommandStatus.OK)
        return status;

      string command = "DeleteRecording" + " \"" + recordingName + "\"";
      status = ErrorFromResult(SendCommand(command));

      return status;
    }

    /// <summary>
    /// Get the names of the different recordings.
    /// </summary>
    /// <param name="recordingNames">String array containing names of recordings. null if an error occurs.</param>
    /// <returns>A command status value, OK if the operation succeeded.</returns>
    public CommandStatus GetRecordingNames(out string[] recordingNames)
    {
      recordingNames = null;

      CommandStatus status = capabilities.IsSupported(Capability.Recording);
      if (status != CommandStatus.OK)
        return status;

      string command = "Recording";
      string result = SendCommand(command);
      status = ErrorFromResult(result);

      if (status == CommandStatus.UnknownError)
      {
        // The same split rule as the streaming server list applies: line breaks and quotes
        // separate names, and empty pieces are dropped.
        char[] sep = { '\r', '\n', '"' };
        recordingNames = result.Split(sep, StringSplitOptions.RemoveEmptyEntries);
        // The names are returned sorted, not in the order the appliance listed them.
        Array.Sort(recordingNames);
        status = CommandStatus.OK;
      }

      return status;
    }
    #endregion // Recordings
  }
}
