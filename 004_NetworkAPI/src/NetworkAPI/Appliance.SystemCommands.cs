/*
 * Turns appliance operations into single text commands on the connection and turns the replies
 * back into CommandStatus values or parsed strings. Most public methods first ask the capabilities
 * object or IsReady whether the call is allowed, then go through SendCommand. SendCommand holds
 * lockObject, checks the connection, writes one CRLF-terminated line and reads until a '>' prompt
 * or a password request, stripping the echoed command and the prompt. ErrorFromResult, GetFields
 * and SplitParameters parse those replies. ConnectionInitialize creates connectionClient, which
 * SendCommand needs, and the legacy helpers build layout, window and monitor data from other
 * queries.
 */
namespace NetworkAPI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The Array Producer Appliance
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// Exception to be thrown when the TCP connection is lost.
        /// </summary>
        public class ConnectionLostException : Exception
        {
            /// <summary>
            /// Thrown by CheckConnection. SendCommand passes it on to its caller.
            /// </summary>
            public ConnectionLostException()
            { }
        }

        /// <summary>
        /// Source settings.
        /// </summary>
        public partial class SourceSettings : IEquatable<SourceSettings>
        {
            /// <summary>
            /// Picture adjustment values kept as plain ints, which start at 0 until something
            /// assigns them.
            /// </summary>
            int brightness;
            int contrast;
            int hue;
            int saturation;
        }

        #region Scheduler

			/// <summary>
			/// <para>Delete all schedule items.</para>
			/// </summary>
			public CommandStatus DeleteAllScheduleItems()
			{
				// Capability gate: any status other than OK from the capabilities object is
				// returned unchanged and no command is sent, so callers can tell an unsupported
				// feature from a failed command.
				CommandStatus status = capabilities.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;
				// The whole request is this fixed text with its /a switch, and the reply is mapped
				// by ErrorFromResult, so a reply that names no CommandStatus comes back as
				// UnknownError.
				string text = "DeleteScheduleItem /a";
				string result = SendCommand(text);
				return ErrorFromResult(result);
			}

			/// <summary>
			/// <para>Information on all schedule items.</para>
			/// </summary>
			/// <param name="result">All schedule items.</param>
			public CommandStatus GetScheduleItems(out string result)
			{
				// Assigned before the capability check because an out parameter must be set on
				// every return path; callers see an empty string when the scheduler is not
				// supported.
				result = string.Empty;
				CommandStatus status = capabilities.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;
				// The reply is handed back raw and the status is OK whatever it says; callers that
				// need to spot an error text in it must inspect result themselves.
				result = SendCommand("GetScheduleItems");
				return CommandStatus.OK;
			}

			/// <summary>
			/// <para>Append a schedule server.</para>
			/// <para>Schedule commands are especially useful when performed through the Telnet interface, since the normal time confirmation is skipped. In the absence of a time and date, the Schedule function will simply return a Schedule Confirmation to Telnet. Once the scheduled time is reached, the appliance will automatically execute the command.</para>
			/// </summary>
			/// <param name="schedule">schedule string</param>
			public CommandStatus AppendScheduleItem(string schedule)
			{
				CommandStatus status = capabilities.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;
				// The schedule string is appended verbatim after a single space, so its own
				// quoting and spacing must already be in the form the appliance reads; an empty
				// schedule sends the command with only a trailing space.
				string text = "SetScheduleItem Append " + schedule;
				string result = SendCommand(text);
				return ErrorFromResult(result);
			}
		#endregion

		/// <summary>
		/// <para>Gets the appliance system time.</para>
		/// </summary>
		/// <param name="dateTime">a <see cref="System.DateTime"/> object represending the system time</param>
		/// <returns>true, if no error occurred</returns>
		public bool GetSystemTime(out DateTime dateTime)
		{
			// Left at the default value when the appliance is not ready or the field does not
			// parse, so a false return always comes with that value.
			dateTime = new DateTime();

			// When IsReady is false no command is sent and the method returns false without
			// touching the connection.
			if(IsReady)
			{
				string result = SendCommand("Status");
				string dateTimeString = GetField(result, "SystemTime");

				// Only an exact match is accepted under the invariant culture: two-digit day,
				// two-digit month, four-digit year, then two-digit 24-hour hours and minutes; a
				// value with seconds or a one-digit day fails TryParseExact and the method returns
				// false.
				if(DateTime.TryParseExact(dateTimeString, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
					return true;
			}

			return false;
		}

		/// <summary>
		/// <para>Get the current system date and time.</para>
		/// </summary>
		/// <param name="dateTimeString">A <see cref="string"/> containing the time in W32 time Format, RFC 3399, (e.g”YYYY-MM-DDTHH:mm:ss” ex: 2010-07-01T12:00:00)</param>>
		public CommandStatus GetDateTime(out string dateTimeString)
		{
		    dateTimeString = string.Empty;
		    CommandStatus status = capabilities.IsSupported(Capability.DateTime);
		    if(status != CommandStatus.OK)
		        return status;
		    string result = SendCommand("GetDateTime");
		    // The string is taken from the SystemTime field as is, without parsing, and the
		    // returned status is the capability status, which is OK at this point whatever the
		    // reply contains.
		    dateTimeString = GetField(result, "SystemTime");
		    return status;
		}

		/// <summary>
		/// <para>Set the current system date and time.</para>
		/// </summary>
		/// <param name="dateTime">The time to set.</param>
		public CommandStatus SetDateTime(DateTime dateTime)
		{
            CommandStatus status = capabilities.IsSupported(Capability.DateTime);
            if (status != CommandStatus.OK)
                return status;
            // The date goes month first with dots, and the time uses an hour without a leading
            // zero, both under the invariant culture so the host locale never changes the
            // separators; a time of 9:05:00 becomes "/Time:9:05:00" and 21:05:00 becomes
            // "/Time:21:05:00".
            string text = "SetDateTime /Date:" + dateTime.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture)
                        + " /Time:" + dateTime.ToString("H:mm:ss", CultureInfo.InvariantCulture);
            string result = SendCommand(text);
            return ErrorFromResult(result);
		}

		/// <summary>
		/// <para>Get the current system timezone.</para>
		/// </summary>
		/// <param name="timeZoneString">the current timezone</param>
		public CommandStatus GetTimeZone(out string timeZoneString)
		{
    		timeZoneString = string.Empty;
    		CommandStatus status = capabilities.IsSupported(Capability.DateTime);
    		if(status != CommandStatus.OK)
       		 	return status;
    		// Unlike most methods here, the exchange is wrapped in a catch-all, so a
    		// ConnectionLostException from SendCommand or any failure in GetField is reported as
    		// InternalError instead of reaching the caller.
    		try
    		{
      		  	string result = SendCommand("GetDateTime");
       		 	// Reads the "Time Zone" field, space included, from the same GetDateTime reply
       		 	// that GetDateTime reads SystemTime from.
       		 	timeZoneString = GetField(result, "Time Zone");
    		}
    		catch
    		{
       		 	return CommandStatus.InternalError;
   		 	}

    		return CommandStatus.OK;
		}
		
		/// <summary>
		/// <para>Set the appliance system timezone.</para>
		/// </summary>
		/// <param name="timeZoneIndex">The zone to set.</param>
		public CommandStatus SetTimeZone(int timeZoneIndex)
		{
            CommandStatus status = capabilities.IsSupported(Capability.DateTime);
            if (status != CommandStatus.OK)
                return status;
            // The index is appended in decimal after one space; no range check is made here, so
            // whether the index is accepted is decided only by the reply, mapped through
            // ErrorFromResult.
            string text = "SetTimeZone " + timeZoneIndex;
            string result = SendCommand(text);
            return ErrorFromResult(result);
		}
		
		/// <summary>
		/// <para>Gets a list of all available timezone names as strings.</para>
		/// </summary>
		/// <returns>an array of timezone names</returns>
		public CommandStatus GetTimeZones(out string[] timeZoneStrings)
		{
    		// Null, not an empty array, on every failure return, so callers must check the status
    		// before using the array.
    		timeZoneStrings = null;
    		CommandStatus status = capabilities.IsSupported(Capability.DateTime);
    		if(status != CommandStatus.OK)
       		 	return status;
    		string result = SendCommand("GetTimeZones");
    		// A reply that ErrorFromResult maps to a named status is a bare status and is returned
    		// as is; only the fallback UnknownError, meaning the reply names no status, lets the
    		// reply be read as the list of zones.
    		CommandStatus errorStatus = ErrorFromResult(result);
    		if(errorStatus != CommandStatus.UnknownError)
       		 	return errorStatus;
    		try
    		{
        		// Splitting on CR and LF separately with empty entries removed makes each
        		// non-empty line one name, whether lines end in CRLF or a lone LF.
        		timeZoneStrings  = result.Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
    		}
    		catch
    		{
        		return CommandStatus.InternalError;
    		}
    		return CommandStatus.OK;	
		}

        /// <summary>
        /// <para>Gets the capabilities of the network API server</para>
        /// </summary>
        /// <param name="capabilities">The </param>
        public CommandStatus GetCapabilities(out List<string> capabilities)
        {
            // The out parameter shadows the capabilities field used by the other methods, so
            // inside this method the name always means the returned list; the field is reachable
            // only through this.capabilities.
            capabilities = new List<string>();
            string result = SendCommand("Capabilities");
            capabilities = new List<string>(result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            // A reply of more than one line is taken as the capability list; a single line, such
            // as a bare status word, goes to ErrorFromResult while the list still holds that one
            // line.
            if (capabilities.Count > 1)
                return CommandStatus.OK;
            else
                return ErrorFromResult(result);
        }

        /// <summary>
        /// <para>Gets the capabilities of the network API server in case "Capabilities" command is not supported by firmware (default: API level 1 (1.0.1))</para>
        /// </summary>
        /// <param name="capabilities">The List of capabilities</param>
        public CommandStatus GetAPILevelCapabilities(out List<string> capabilities)
        {
            // Builds the list locally from the API level instead of asking the server; the list
            // stays empty when the appliance is not ready.
            capabilities = new List<string>();
            if(IsReady)
            {
                // Get supported capabilities level
                SendCommand("Status");
                int level;
                GetAPILevel(out level);
                // Unsupported
                if (level >= 10)
                    return CommandStatus.Unsupported;

                // 1.0.1
                if (level >= 1 && level <= 9)
                {
                    // The groups are cumulative: each block adds its set when level is at or above
                    // its threshold and at most 9, so level 3 gets the first three blocks and
                    // level 9 gets all eight; a level of 0 or below matches no block and returns
                    // OK with an empty list.
                    capabilities.Add(Capability.NetInfo.ToString());
                    capabilities.Add(Capability.NetSetup_AutoIP.ToString());
                    capabilities.Add(Capability.NetSetup_AutoDns.ToString());
                    capabilities.Add(Capability.NetSetup_IPAddress.ToString());
                    capabilities.Add(Capability.NetSetup_SubNetMask.ToString());
                    capabilities.Add(Capability.NetSetup_Gateway.ToString());
                    capabilities.Add(Capability.NetSetup_DNS.ToString());
                    capabilities.Add(Capability.NetSetup_Host.ToString());
                    capabilities.Add(Capability.NetSetup_Domain.ToString());
                    capabilities.Add(Capability.Output.ToString());
                    capabilities.Add(Capability.OutputLayouts.ToString());
                    capabilities.Add(Capability.Modes.ToString());
                    capabilities.Add(Capability.Source.ToString());
                    capabilities.Add(Capability.Source_TextOverlay.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_Alignment.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_TextColor.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BackgroundMode.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BackgroundColor.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_FaceName.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_FontSize.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_ProportionalMode.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_x.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_y.ToString());
                    capabilities.Add(Capability.Window_TextOverlay.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_Alignment.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_TextColor.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BackgroundMode.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BackgroundColor.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_FaceName.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_FontSize.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_ProportionalMode.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_x.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_y.ToString());
                    capabilities.Add(Capability.LayoutColor.ToString());
                    capabilities.Add(Capability.LayoutImage.ToString());
                    capabilities.Add(Capability.ImageType_BMP.ToString());
                    capabilities.Add(Capability.ImageType_PNG.ToString());
                    capabilities.Add(Capability.Window_Position.ToString());
                    capabilities.Add(Capability.Window_Source.ToString());
                    capabilities.Add(Capability.WindowBorders.ToString());
                    capabilities.Add(Capability.WindowBorders_Type_None.ToString());
                    capabilities.Add(Capability.WindowBorders_Type_Solid.ToString());
                    capabilities.Add(Capability.WindowBorders_Type_Bumped.ToString());
                    capabilities.Add(Capability.WindowBordersOverride.ToString());
                    capabilities.Add(Capability.CustomFields.ToString());
                    capabilities.Add(Capability.Shutdown.ToString());
                    capabilities.Add(Capability.Reboot.ToString());
                    capabilities.Add(Capability.Password.ToString());
                    capabilities.Add(Capability.FaceNames.ToString());
                    capabilities.Add(Capability.Images.ToString());
                    capabilities.Add(Capability.Start_NoBackground.ToString());
                }

                // 1.0.2
                if (level >= 2 && level <= 9)
                {
                    capabilities.Add(Capability.Source_Input.ToString());
                    capabilities.Add(Capability.Source_Input_ColorDecimation.ToString());
                    capabilities.Add(Capability.Source_Input_Filtering.ToString());
                    capabilities.Add(Capability.Source_Input_Cropping.ToString());
                    capabilities.Add(Capability.Source_Input_Brightness.ToString());
                    capabilities.Add(Capability.Source_Input_Contrast.ToString());
                    capabilities.Add(Capability.Source_Input_Hue.ToString());
                    capabilities.Add(Capability.Source_Input_Saturation.ToString());
                    capabilities.Add(Capability.Source_Input_Rotation.ToString());
                    capabilities.Add(Capability.Source_Input_Format.ToString());
                    capabilities.Add(Capability.MonitorPosition.ToString());
                    capabilities.Add(Capability.Window_Zindex.ToString());
                }

                // 1.0.3
                if (level >= 3 && level <= 9)
                {
                    capabilities.Add(Capability.Source_TextOverlay_ScrollSpeed.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_Blink.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_ScrollSpeed.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_Blink.ToString());
                }

                // 1.0.4
                if (level >= 4 && level <= 9)
                {
                    capabilities.Add(Capability.Source_Input_AutoDetection.ToString());
                    capabilities.Add(Capability.Source_Input_Interlaced.ToString());
                    capabilities.Add(Capability.SourceClientData.ToString());
                    capabilities.Add(Capability.WindowClientData.ToString());
                    capabilities.Add(Capability.LayoutClientData.ToString());
                    capabilities.Add(Capability.ControllerClientData.ToString());
                    capabilities.Add(Capability.Window_BackgroundColor.ToString());
                    capabilities.Add(Capability.Start_WindowsAlwaysOnTop.ToString());
                }

                // 1.0.5
                if (level >= 5 && level <= 9)
                {
                    capabilities.Add(Capability.Source_VLC_Path.ToString());
                    capabilities.Add(Capability.Source_VLC_Cropping.ToString());
                    capabilities.Add(Capability.Source_VLC_Brightness.ToString());
                    capabilities.Add(Capability.Source_VLC_Contrast.ToString());
                    capabilities.Add(Capability.Source_VLC_Hue.ToString());
                    capabilities.Add(Capability.Source_VLC_Saturation.ToString());
                    capabilities.Add(Capability.Source_VLC_AudioVolume.ToString());
                    capabilities.Add(Capability.Source_VLC_State.ToString());
                    capabilities.Add(Capability.Source_VLC_VideoFormat.ToString());
                    capabilities.Add(Capability.Source_Application_Command.ToString());
                    capabilities.Add(Capability.Source_Image_Path.ToString());
                    capabilities.Add(Capability.Source_Image_Cropping.ToString());
                    capabilities.Add(Capability.Source_VLC.ToString());
                    capabilities.Add(Capability.Source_Application.ToString());
                    capabilities.Add(Capability.Source_Image.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BlendingType.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BlendingType_Default.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BlendingType_Solid.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BlendingType_Alpha.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_BlendingType_DstColorKey.ToString());
                    capabilities.Add(Capability.Source_TextOverlay_DstColorKey.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_Solid.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_Alpha.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKey.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKeyAlpha.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKeyRangeAlpha.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_DstColorKey.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_InverseSCKFlag.ToString());
                    capabilities.Add(Capability.Source_ImageOverlay_DstColorKey.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BlendingType.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BlendingType_Default.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BlendingType_Solid.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BlendingType_Alpha.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_BlendingType_DstColorKey.ToString());
                    capabilities.Add(Capability.Window_TextOverlay_InverseSourceColorKeyFlag.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_Solid.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_Alpha.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_SrcColorKey.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_SrcColorKeyRange.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_SrcColorKeyAlpha.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_SrcColorKeyRangeAlpha.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_BlendingType_DstColorKey.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_InverseSCKFlag.ToString());
                    capabilities.Add(Capability.Window_ImageOverlay_DstColorKey.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType_Solid.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType_Alpha.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKey.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKeyRange.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKeyAlpha.ToString());
                    capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKeyRangeAlpha.ToString());
                    capabilities.Add(Capability.LayoutImage_InverseSourceColorKeyFlag.ToString());
                    capabilities.Add(Capability.Window_BlendingType.ToString());
                    capabilities.Add(Capability.Window_BlendingType_Alpha.ToString());
                    capabilities.Add(Capability.Window_BlendingType_SrcColorKey.ToString());
                    capabilities.Add(Capability.Window_BlendingType_SrcColorKeyRange.ToString());
                    capabilities.Add(Capability.Window_BlendingType_SrcColorKeyAlpha.ToString());
                    capabilities.Add(Capability.Window_BlendingType_SrcColorKeyRangeAlpha.ToString());
                    capabilities.Add(Capability.Window_BlendingType_DstColorKey.ToString());
                    capabilities.Add(Capability.Window_InverseSourceColorKeyFlag.ToString());
                    capabilities.Add(Capability.Window_Filtering.ToString());
                    capabilities.Add(Capability.Window_Filtering_Nearest.ToString());
                    capabilities.Add(Capability.Window_Filtering_Bilinear.ToString());
                    capabilities.Add(Capability.Window_Filtering_Constant.ToString());
                    capabilities.Add(Capability.Window_Filtering_Gaussian.ToString());
                    capabilities.Add(Capability.Window_Filtering_Pyramidal.ToString());
                    capabilities.Add(Capability.Window_Filtering_Anisotropic.ToString());
                    capabilities.Add(Capability.Keyboard.ToString());
                    capabilities.Add(Capability.Mouse.ToString());
                    capabilities.Add(Capability.Focus.ToString());
                    capabilities.Add(Capability.GetInstalledApps.ToString());
                    capabilities.Add(Capability.Dir.ToString());
                    capabilities.Add(Capability.Scheduler_Window.ToString());
                    capabilities.Add(Capability.Scheduler_Layout.ToString());
                    capabilities.Add(Capability.Scheduler_Control.ToString());
                    capabilities.Add(Capability.Start_NoWindowsFrame.ToString());
                }

                // 1.0.6
                if (level >= 6 && level <= 9)
                {
                    capabilities.Add(Capability.Source_Input_InactiveAction.ToString());
                    capabilities.Add(Capability.Source_Input_PhaseAdjustment.ToString());
                    capabilities.Add(Capability.Source_Input_DetectionFilters.ToString());
                    capabilities.Add(Capability.Source_Input_CaptureOffsets.ToString());
                    capabilities.Add(Capability.Source_HTML_Path.ToString());
                    capabilities.Add(Capability.Source_HTML_Cropping.ToString());
                    capabilities.Add(Capability.Source_HTML_RenderSize.ToString());
                    capabilities.Add(Capability.Source_HTML_RenderMode.ToString());
                    capabilities.Add(Capability.Source_HTML.ToString());
                    // This source image overlay blending entry is added only from level 6, while
                    // the other source image overlay blending entries start at level 5.
                    capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKeyRange.ToString());
                    capabilities.Add(Capability.Transition_Position.ToString());
                    capabilities.Add(Capability.Transition_Source.ToString());
                    capabilities.Add(Capability.Transition_Crop.ToString());
                    capabilities.Add(Capability.Transition_GeometryPosition.ToString());
                    capabilities.Add(Capability.Transition_GeometryCenter.ToString());
                    capabilities.Add(Capability.Transition_GeometryAngle.ToString());
                    capabilities.Add(Capability.Transition_Zindex.ToString());
                    capabilities.Add(Capability.Transition_Alpha.ToString());
                    capabilities.Add(Capability.Transition_Brightness.ToString());
                    capabilities.Add(Capability.Transition_Contrast.ToString());
                    capabilities.Add(Capability.Transition_Hue.ToString());
                    capabilities.Add(Capability.Transition_Saturation.ToString());
                    capabilities.Add(Capability.Transition_AutoDelete.ToString());
                    capabilities.Add(Capability.Transition_StartAfter.ToString());
                    capabilities.Add(Capability.Transition_SuspendAutostart.ToString());
                    capabilities.Add(Capability.Transition_ResumeAutostart.ToString());
                    capabilities.Add(Capability.Window_GeometryPosition.ToString());
                    capabilities.Add(Capability.Window_GeometryCenter.ToString());
                    capabilities.Add(Capability.Window_GeometryAngle.ToString());
                    capabilities.Add(Capability.Proxy_Auto.ToString());
                    capabilities.Add(Capability.Proxy_ConfigFile.ToString());
                    capabilities.Add(Capability.Proxy_ProxyServer.ToString());
                    capabilities.Add(Capability.Proxy_Clear.ToString());
                    capabilities.Add(Capability.Start_StaticCapture.ToString());
                }

                // 1.0.7
                if (level >= 7 && level <= 9)
                {
                    capabilities.Add(Capability.Source_Input_ForceNoCopyProtect.ToString());
                    capabilities.Add(Capability.SourcePreview.ToString());
                    capabilities.Add(Capability.Window_Brightness.ToString());
                    capabilities.Add(Capability.Window_Contrast.ToString());
                    capabilities.Add(Capability.Window_Hue.ToString());
                    capabilities.Add(Capability.Window_Saturation.ToString());
                }

                // 1.0.8
                if (level >= 8 && level <= 9)
                {
                    capabilities.Add(Capability.Window_Caption.ToString());
                    capabilities.Add(Capability.Start_ShowID.ToString());
                }

                // Reached for any level below 10 once the appliance is ready; entries are
                // Capability names produced by ToString, in the order they were added.
                return CommandStatus.OK;
            }
            else
                return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// <para>Gets the Package version of the Telnet server</para>
        /// </summary>
        /// <param name="packageVersion">Telnet server package version string</param>
        public CommandStatus GetPackageVersion(out string packageVersion)
        {
            packageVersion = string.Empty;
            // InvalidCredential is returned whenever IsReady is false, without sending anything.
            if(IsReady)
            {
                string result = SendCommand("Status");
                packageVersion = GetField(result, "PackageVersion");
                // A missing or empty PackageVersion field is reported as Unsupported rather than
                // as an error status.
                if(string.IsNullOrEmpty(packageVersion))
                    return CommandStatus.Unsupported;
                else
                    return CommandStatus.OK;
            }
            else
                return CommandStatus.InvalidCredential;
        }

        /// <summary>
        /// Splits a comma-separated list in which double quotes group text that may hold commas.
        /// Tracing a,"b,c",,"x""y": a is cut at the first comma, the quoted b,c keeps its comma,
        /// the two bare commas add nothing because the buffer is empty, and the doubled quote in
        /// the last group is kept as two quote characters, giving three items a, b,c and x""y.
        /// Quotes that open or close a group are dropped, and spaces are never trimmed.
        /// </summary>
        static string[] SplitParameters(string input)
        {
            List<string> parts = new List<string>();
            StringBuilder buf = new StringBuilder();

            int i=0;
            bool inQuotes = false;

            // Returns an empty array for null or empty input before input[i] is read, since the
            // do-while indexes position 0 before testing the length.
            if (String.IsNullOrEmpty(input))
                return parts.ToArray();

            do
            {
                char c = input[i];

                if (c == '\"')
                {
                    if (inQuotes)
                    {
                        // A doubled quote inside a group is copied as both characters and the
                        // second is skipped by the extra increment, so it neither closes the group
                        // nor is collapsed to one quote.
                        if ((i + 1 < input.Length) && (input[i + 1] == '\"'))
                        {
                            buf.Append("\"\"");
                            i++;
                        }
                        else
                        {
                            // A closing quote ends the item at once even when the buffer is empty,
                            // so "" yields an empty string item; any text right after it, as in
                            // "a"b, starts a new item.
                            inQuotes = false;
                            parts.Add(buf.ToString());
                            buf.Remove(0, buf.Length);
                        }
                    }
                    else
                        inQuotes = true;
                }
                else if (c == ',')
                {
                    // Commas inside quotes are plain text; outside they end the current item only
                    // when it has content, so runs of commas and leading or trailing commas add no
                    // empty items.
                    if (inQuotes)
                        buf.Append(input[i]);
                    else if (buf.Length > 0)
                    {
                        parts.Add(buf.ToString());
                        buf.Remove(0, buf.Length);
                    }
                }
                else
                    buf.Append(input[i]);
                i++;
            } while (i < input.Length);

            // Keeps the last unquoted item, and also the text of a group whose closing quote never
            // came, which is returned without its opening quote.
            if (buf.Length > 0)
                parts.Add(buf.ToString());

            return parts.ToArray();
        }

	    /// <summary>
	    /// The reply text is given to EnumTryParse with UnknownError as the fallback value;
	    /// GetTimeZones relies on that fallback to tell a data reply from a status reply.
	    /// </summary>
	    static CommandStatus ErrorFromResult(string result)
	    {
	        CommandStatus error = EnumTryParse<CommandStatus>(result, CommandStatus.UnknownError);
	        return error;
	    }
		
		/// <summary>
		/// Builds a two-column table of name and value from a reply of "Name: value" lines; row i
		/// matches the i-th non-empty line. Only CRLF separates lines, so a reply that uses bare LF
		/// stays in one row.
		/// </summary>
		static string[,] GetFields(string text)
		{
  		  	string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
		    string[,] table = new string[lines.Length, 2];

		    for (int i = 0; i < lines.Length; i++)
		    {
		        // Splits at the first colon only, so a line such as "Start: 10:30" gives name
		        // "Start" and value "10:30" with the later colon kept; both parts are trimmed.
		        int pos = lines[i].IndexOf(':');
		        if (pos >= 0)
		        {
		            table[i, 0] = lines[i].Substring(0, pos).Trim();
		            table[i, 1] = lines[i].Substring(pos + 1).Trim();
		        }
		        else
		        {
		            // A line without a colon becomes a name with an empty value, never null, so
		            // every cell of the table is set.
		            table[i, 0] = lines[i].Trim();
		            table[i, 1] = string.Empty;
		        }
		    }

		    return table;
		}

	    /// <summary>
	    /// Guard run by SendCommand inside its lock before anything is sent; it returns silently
	    /// for a connected client and throws ConnectionLostException when connectionClient is null
	    /// or reports that it is not connected.
	    /// </summary>
	    void CheckConnection()
	    {
  		  	if (connectionClient != null && connectionClient.IsConnected)
  		  	    return;

  		  	if (connectionClient == null || !connectionClient.IsConnected)
  		      	throw new ConnectionLostException();
      	}

		/// <summary>
		/// <para>Send a command.</para>
		/// </summary>
		/// <param name="command"></param>
		/// <returns>The answer</returns>
		string SendCommand(string command)
		{
            // Called before the try, while its counterpart in the finally block runs once the try
            // is entered, whether the exchange completes or throws.
            n(this, new EventArgs());
            string result;
    		try
    		{
    		    // lockObject makes each send and its reply one unit, so two threads can't
    		    // interleave command lines or read each other's answers; the whole read loop runs
    		    // under the lock.
    		    lock (lockObject)
    		    {
    	            CheckConnection();

    		        // Each command is one line ended by CRLF, and this exact text is kept so the
    		        // echo can be recognised later.
    		        String sendText = command + "\r\n";

    		        // Send text
    		        connectionClient.Send(sendText);

    		        // Wait for answer
    		        StringBuilder buffer = new StringBuilder();
    		        // Reads chunks until a '>' appears anywhere in the buffer, the connection
    		        // drops, or the trimmed buffer ends with "Password:", so a password prompt
    		        // also ends the wait without any '>'. The body runs before the test, so each
    		        // command makes at least one Receive call.
    		        do
    		        {
    		            buffer.Append(connectionClient.Receive());
    		        }
    		        while ((!buffer.ToString().Contains(">")) && (connectionClient.IsConnected == true) && (!buffer.ToString().TrimEnd().EndsWith("Password:")));

    		        // Removes the echo only when the reply starts with exactly the sent text, CRLF
    		        // included; for example sending Status and receiving Status, CRLF,
    		        // "PackageVersion: x", CRLF, '>' leaves "PackageVersion: x", CRLF, '>' here.
    		        if (buffer.ToString().StartsWith(sendText))
    		            buffer.Remove(0, sendText.Length);

    		        // Drops one trailing prompt character; in the example above the field line and
    		        // its CRLF remain, and the trims then reduce them to "PackageVersion: x".
    		        if (buffer.ToString().EndsWith(">"))
    		            buffer.Remove(buffer.Length - 1, 1);

    		        result = buffer.ToString().TrimStart().TrimEnd();
    		    }
    		}
			finally 
			{
				// Runs whether the exchange finished or threw, ConnectionLostException included,
				// before any exception leaves this method.
				p(this, new EventArgs());
			}
                
            return result;
		}

		/// <summary>
		/// Reads a layout by name, then each of its windows by index from 0 to the window count
		/// minus one, building the list in index order.
		/// </summary>
		CommandStatus GetLayoutAndWindowsLegacy(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
		{
		    windowsList = new List<StreamingWindow>();

		    CommandStatus status = GetLayout(layoutName, out layout);

		    if (status != CommandStatus.OK)
		        return status;

		    int nbWindows;
		    status = layout.GetNumberOfWindows(out nbWindows);
		    // NoWindow from the count is not a failure here: the layout comes back with an empty
		    // window list and status OK.
		    if (status == CommandStatus.NoWindow)
		        return CommandStatus.OK;
		    else if (status != CommandStatus.OK && status != CommandStatus.NoWindow)
		        return status;

		    // Replaces the empty list with one whose capacity is nbWindows, so the loop adds
		    // without regrowth.
		    windowsList = new List<StreamingWindow>(nbWindows);
		    for (int windowIndex = 0; windowIndex < nbWindows; windowIndex++)
		    {
		        StreamingWindow streamingWindow;
		        status = layout.GetWindow(windowIndex, out streamingWindow);

		        // The first window that fails stops the loop and its status is returned, with
		        // windowsList holding only the windows read before it.
		        if (status != CommandStatus.OK)
		            return status;

		        windowsList.Add(streamingWindow);
		    }

		    return CommandStatus.OK;
		}

		/// <summary>
		/// Derives monitor rectangles from a single mode resolution and the output grid, giving
		/// every monitor that same size. For a mode of 1920x1080 and an output layout 2 wide and 2
		/// high, the result is four 1920x1080 rectangles at (0,0), (1920,0), (0,1080) and
		/// (1920,1080).
		/// </summary>
		CommandStatus GetMonitorPositionsLegacy(out List<Rectangle> monitorPositions)
		{
		    monitorPositions = new List<Rectangle>();

		    // Get the resoluton of a single monitor
		    Size monitorSingleResolution;
			int refreshRate;
		    CommandStatus status = GetMode(out monitorSingleResolution, out refreshRate);
		    if (status != CommandStatus.OK)
		        return status;

		    // Get the number of outputs
		    Size outputLayout;
		    status = GetOutputLayout(out outputLayout);
		    if (status != CommandStatus.OK)
		        return status;

		    int xT = 0;
		    int yT = 0;
		    // Rows go top to bottom and columns left to right within each row, so list index
		    // equals row times outputLayout.Width plus column; a zero width or height gives an
		    // empty list with OK.
		    for (int iVertical = 0; iVertical < outputLayout.Height; ++iVertical)
		    {
		        for (int iHorizontal = 0; iHorizontal < outputLayout.Width; ++iHorizontal)
		        {
		            monitorPositions.Add(new Rectangle(new Point(xT , yT), monitorSingleResolution));
		            xT += monitorSingleResolution.Width;
		        }
		        // Each new row starts back at x = 0, one monitor height further down.
		        xT = 0;
		        yT += monitorSingleResolution.Height;
		    }

		    return CommandStatus.OK;
		}

        /// <summary>
        /// Attached to the client's ReceiveEvent in ConnectionInitialize; passes the same arguments
        /// on to r with this appliance as sender, and does nothing when r is null.
        /// </summary>
        void ReceiveEvent_ReFire(object sender, DataTransmissionEventArgs e)
        {
            if (r != null)
                r(this, e);
        }

		/// <summary>
		/// Attached to the client's SendEvent in ConnectionInitialize; passes the same arguments on
		/// to q with this appliance as sender, and does nothing when q is null.
		/// </summary>
		void SendEvent_ReFire(object sender, DataTransmissionEventArgs e)
        {
            if (q != null)
                q(this, e);
        }

	    /// <summary>
	    /// Creates the connection client for the requested transport and wires it to this
	    /// appliance; SendCommand depends on the client set here, since CheckConnection throws
	    /// while connectionClient is null.
	    /// </summary>
	    void ConnectionInitialize(ConnectionType type)
		{
			switch (type)
			{
				case ConnectionType.Telnet:
					connectionClient = new TelnetClient();
					break;
				case ConnectionType.RS232:
                    connectionClient = new RS232Client();
					break;
			    case ConnectionType.HTTPs:
			        connectionClient = new HTTPsClient();
			        break;
			}

		    // Copies this appliance's IsIpv6 setting to the client; a client whose setter throws
		    // NotImplementedException is still used, just without that setting.
		    try
		    {
		        connectionClient.IsIpv6 = this.IsIpv6;
		    }
		    catch (NotImplementedException)
		    {
		    }

		    // Hooks the client's receive and send events to the two forwarding handlers, so
		    // callers listen on the appliance instead of on the client.
		    connectionClient.ReceiveEvent += ReceiveEvent_ReFire;
		    connectionClient.SendEvent += SendEvent_ReFire;
		}

	    /// <summary>
	    /// Checks a name against file-name style rules using one regular expression; a null name
	    /// makes Regex.IsMatch throw ArgumentNullException.
	    /// </summary>
	    static bool IsValidName(string name)
	    {
	        bool isValid = false;
	        // The lookahead rejects PRN, AUX, CLOCK$, NUL, CON, and COM or LPT followed by one
	        // digit, each alone or with an extension, plus any name that starts with a dot. The
	        // character class then requires at least one character and bans control characters
	        // 0x00-0x1f and \ ? * : " ; | / < >. So report.txt passes while COM1.txt, .hidden and
	        // a:b fail; matching is case-sensitive, so prn passes.
	        String pattern = @"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\\?*:\"";|/<>]+$";
	        isValid = Regex.IsMatch(name, pattern, RegexOptions.CultureInvariant);
	        return isValid;
	    }
    }
}
