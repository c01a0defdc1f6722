using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Thrown by CheckConnection when the client is missing or disconnected. SendCommand passes
        /// it on to its caller.
        /// </summary>
        public class ConnectionLostException : Exception
        {
            public ConnectionLostException()
            {
            }
        }

         #region Other Settings

        /// <summary>
        /// Source Settings for image
        /// </summary>
        public partial class SourceSettings : IEquatable<Appliance.SourceSettings>
        {
            int brightness;     // Brightness of the source
            int contrast;  // Contrast of the source
            int hue;    // Hue of the source      
            int saturation; //Saturation of the source
        }
        #endregion

        #region DeleteAllScheduleItems
        /// <summary>
        /// Delete all schedule item entries
        /// </summary>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>

        public CommandStatus DeleteAllScheduleItems()
        {
            CommandStatus assumption = capabilities.IsSupported_Base_Scheduler;
            if (assumption != CommandStatus.OK)
                return assumption;

            // The /a switch asks the appliance to delete every entry. Success needs the reply to
            // be exactly a status name.
            String message = "DeleteScheduleItem /a";

            // Send command to appliance and return parsed result
            return ErrorFromResult(SendCommand(message));
        }
        #endregion

        #region GetScheduleItems
        /// <summary>
        /// Gets all schedule items.
        /// </summary>
        /// <param name="result">out parameter containing schedule items, one one each line.</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus GetScheduleItems(out string result)
        {
            result = String.Empty;
            CommandStatus assumption = capabilities.IsSupported_Base_Scheduler;
            if (assumption != CommandStatus.OK)
                return assumption;

            string message = "GetScheduleItems";
                // The raw reply is returned with OK whatever it holds. An empty string can mean
                // either no items or a failed send.
                result = SendCommand(message);

            return CommandStatus.OK;
        }
        #endregion

        #region AppendScheduleItem
        /// <summary>
        /// Append a schedule item for a layout.
        /// </summary>
        /// <param name="schedule">format: layout shcedule</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>

        public CommandStatus AppendScheduleItem(string schedule)
        {
            CommandStatus assumption = capabilities.IsSupported_Base_Scheduler;
            if (assumption != CommandStatus.OK)
                return assumption;

            // The schedule text is appended as is, with no quoting. Concatenating a null gives an
            // empty string, so a null sends the command with nothing after Append.
            String message = "SetScheduleItem Append " + schedule;

            // Send command to appliance and return parsed result
            return ErrorFromResult(SendCommand(message));
        }
        #endregion

        #region GetSystemTime
        /// <summary>
        /// Get the System Time .
        /// </summary>
        /// <param name="dateTime">Pointer to Datetime object to return the system time via the API.</param>
        /// <returns>true if the system time could be read and parsed, otherwise false.</returns>
        public bool GetSystemTime(out DateTime dateTime)
        {
            dateTime = new DateTime();
            bool retVal = false;

            // When the appliance isn't ready, no command is sent and the result is false.
            if (IsReady)
            {
                string status = SendCommand("Status");
                string timeValue = GetField(status, "SystemTime");

                // The reply must be day first, then month, then year, with a 24-hour time and no
                // seconds. Anything else returns false with dateTime left as the default value.
                if (DateTime.TryParseExact(timeValue, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }

            }
            return retVal;
        }
        #endregion

        #region DateTime and TimeZone

        #region GetDateTime

        /// <summary>
        /// Get current Date and Time
        /// </summary>
        /// <param name="dateTimeString">Date and Time value as a string, use format "MM.dd.yyyy" for date and "H:mm:ss" for the time</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus GetDateTime(out String dateTimeString)
        {
            dateTimeString = String.Empty;
            CommandStatus assumption = capabilities.IsSupported(Capability.DateTime);
            if (assumption != CommandStatus.OK)
                return assumption;

            String getDateTimeMessage = "GetDateTime";

            // Send command to appliance and return parsed result
            dateTimeString = SendCommand(getDateTimeMessage);
            // The time is taken from the "SystemTime" field of the GetDateTime reply. OK is
            // returned even when that field is missing or the send failed.
            dateTimeString = GetField(dateTimeString, "SystemTime");

            return assumption;
        }

        #endregion

        #region SetDateTime

        /// <summary>
        /// Set appliance Date and Time .
        /// </summary>
        /// <param name="dateTime">DateTime value used to set appliance datetime, use format "MM.dd.yyyy" for date and "H:mm:ss" for the time</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus SetDateTime(DateTime dateTime)
        {
            CommandStatus assumption = capabilities.IsSupported(Capability.DateTime);
            if (assumption != CommandStatus.OK)
                return assumption;

            // The invariant culture is passed, so ':' in "H:mm:ss" stays a colon and the year is
            // Gregorian. The hour isn't padded: 9:05:07 is sent as /Time:9:05:07. Month and day
            // are always two digits, with the month first.
            String setDateTimeMessage = "SetDateTime " +
                "/Date:" + dateTime.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + " /Time:" + dateTime.ToString("H:mm:ss", CultureInfo.InvariantCulture);

            // Send command to appliance and return parsed result
            return ErrorFromResult(SendCommand(setDateTimeMessage));
        }

        #endregion

        #region GetTimeZone

        /// <summary>
        /// Get the current Timezone.
        /// </summary>
        /// <param name="timeZoneString">string containing the time zone.</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus GetTimeZone(out String timeZoneString)
        {
            timeZoneString = String.Empty;
            CommandStatus assumption = capabilities.IsSupported(Capability.DateTime);
            if (assumption != CommandStatus.OK)
                return assumption;

            try
            {
                // Send command to appliance and return parsed result
                string result = SendCommand("GetDateTime");
                // The field name here contains a space, unlike "SystemTime". The catch also turns a
                // failed send into InternalError.
                timeZoneString = GetField(result, "Time Zone");
            }
            catch
            {
                return CommandStatus.InternalError;
            }
            return CommandStatus.OK;
        }

        #endregion

        #region SetTimeZone
        /// <summary>
        /// Set appliance Timezone.
        /// </summary>
        /// <param name="timeZoneIndex">Take from the list returned by GetTimeZones</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus SetTimeZone(int timeZoneIndex)
        {
            CommandStatus assumption = capabilities.IsSupported(Capability.DateTime);
            if (assumption != CommandStatus.OK)
                return assumption;

            // The index is the /i value from a GetTimeZones entry, such as 261. It is sent as a
            // plain integer with no range check.
            String setTimeZoneMessage = "SetTimeZone " + timeZoneIndex;

            // Send command to appliance and return parsed result
            return ErrorFromResult(SendCommand(setTimeZoneMessage));
        }

        #endregion

        #region GetTimeZones

        /// <summary>
        /// Get a list of available timezones.
        /// </summary>
        /// <param name="timeZoneStrings">string containing the set of time zones. Eg: 
        /// [TimeZone]  /i:261 /r:"GMT  " /d:"Greenwich Mean Time: Dublin, Edinburgh, Lisbon, London"/b
        /// [TimeZone]  /i:262 /r:"UTC  " /d:"Universal Co-ordinated Time
        /// </param>
        public CommandStatus GetTimeZones(out String[] timeZoneStrings)
        {
            timeZoneStrings = null;
            CommandStatus assumption = capabilities.IsSupported(Capability.DateTime);
            if (assumption != CommandStatus.OK)
                return assumption;


            String resultString = SendCommand("GetTimeZones");
            // A real time zone list doesn't parse as a status name, so UnknownError is the path
            // that goes on to split the list. Any reply that does parse as a status is returned as
            // is, and the out array stays null.
            CommandStatus returnValue = ErrorFromResult(resultString);
            if (returnValue != CommandStatus.UnknownError)
                return returnValue;
            try
            {
                // This splits on CR and LF separately and drops empty entries, so each CRLF pair
                // leaves no blank line. Each entry is one "[TimeZone] /i:... /r:... /d:..." line,
                // and its /i value is what SetTimeZone takes.
                timeZoneStrings = resultString.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
                return CommandStatus.InternalError;
            }
            return CommandStatus.OK;
        }
        #endregion

        #endregion

        #region GetCapabilities
        /// <summary>
        /// Send the Capabilities command and retrieve a list of capabilities
        /// </summary>
        /// <param name="capabilities">Capabilities List</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus GetCapabilities(out List<String> capabilities)
        {
            capabilities = new List<String>();
           string resultString = SendCommand("Capabilities");
            // The first list is replaced here. Lines are split on CRLF only.
            capabilities = new List<string>(resultString.Split(new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries));
                
            // A single line is returned if the API request is unsuccessful; convert to enum and return
            if (capabilities.Count > 1)
                return CommandStatus.OK;

            return ErrorFromResult(resultString);
        }

        /// <summary>
        /// Builds the feature list from the API level alone rather than asking the appliance. Names
        /// are the Capability enum names as strings. The result is InvalidCredential when the
        /// appliance isn't ready.
        /// </summary>
        public CommandStatus GetAPILevelCapabilities(out List<string> capabilities)
        {
            const int MIN_LEVEL = 1;
            const int MAX_LEVEL = 9;

            CommandStatus retVal = CommandStatus.OK;

            capabilities = new List<string>();

            if (IsReady)
            {
                SendCommand("Status");
                int level;
                GetAPILevel(out level);

                // MIN_LEVEL + MAX_LEVEL is 10, so only levels 10 and up are Unsupported. A level
                // of 0 or below skips every block and returns OK with an empty list.
                if (level >= MIN_LEVEL + MAX_LEVEL)
                {
                    retVal = CommandStatus.Unsupported;
                }
                else
                {
                    // The blocks are cumulative. Each adds the features that first appear at its
                    // level, and a level passes every block up to itself. For example, level 3
                    // gets the level 1, 2 and 3 lists, and level 9 gets all of them.
                    if (level >= 1 && level <= 9)
                    {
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
                    if (level >= 3 && level <= 9)
                    {
                        capabilities.Add(Capability.Source_TextOverlay_ScrollSpeed.ToString());
                        capabilities.Add(Capability.Source_TextOverlay_Blink.ToString());
                        capabilities.Add(Capability.Window_TextOverlay_ScrollSpeed.ToString());
                        capabilities.Add(Capability.Window_TextOverlay_Blink.ToString());
                    }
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


                        // Support for Application source
                        capabilities.Add(Capability.Source_Application_Command.ToString());

                        // Support for Image source
                        capabilities.Add(Capability.Source_Image_Path.ToString());
                        capabilities.Add(Capability.Source_Image_Cropping.ToString());

                        capabilities.Add(Capability.Source_VLC.ToString());
                        capabilities.Add(Capability.Source_Application.ToString());
                        capabilities.Add(Capability.Source_Image.ToString());

                        // Support for Blending Type in text overlay
                        capabilities.Add(Capability.Source_TextOverlay_BlendingType.ToString());
                        capabilities.Add(Capability.Source_TextOverlay_BlendingType_Default.ToString());
                        capabilities.Add(Capability.Source_TextOverlay_BlendingType_Solid.ToString());
                        capabilities.Add(Capability.Source_TextOverlay_BlendingType_Alpha.ToString());

                        capabilities.Add(Capability.Source_TextOverlay_BlendingType_DstColorKey.ToString());


                        capabilities.Add(Capability.Source_TextOverlay_DstColorKey.ToString());
                        // Support for Blending Type in image overlay
                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_Solid.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_Alpha.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKey.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKeyAlpha.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKeyRangeAlpha.ToString());

                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_DstColorKey.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_InverseSCKFlag.ToString());
                        capabilities.Add(Capability.Source_ImageOverlay_DstColorKey.ToString());



                        // Support for Blending Type in window text overlay
                        capabilities.Add(Capability.Window_TextOverlay_BlendingType.ToString());
                        capabilities.Add(Capability.Window_TextOverlay_BlendingType_Default.ToString());
                        capabilities.Add(Capability.Window_TextOverlay_BlendingType_Solid.ToString());
                        capabilities.Add(Capability.Window_TextOverlay_BlendingType_Alpha.ToString());

                        capabilities.Add(Capability.Window_TextOverlay_BlendingType_DstColorKey.ToString());
                        capabilities.Add(Capability.Window_TextOverlay_InverseSourceColorKeyFlag.ToString());




                        // Support for Blending Type in window image overlay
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



                        // Support for Blending Type

                        //Layout
                        capabilities.Add(Capability.LayoutImage_BlendingType.ToString());
                        capabilities.Add(Capability.LayoutImage_BlendingType_Solid.ToString());
                        capabilities.Add(Capability.LayoutImage_BlendingType_Alpha.ToString());
                        capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKey.ToString());
                        capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKeyRange.ToString());
                        capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKeyAlpha.ToString());
                        capabilities.Add(Capability.LayoutImage_BlendingType_SrcColorKeyRangeAlpha.ToString());

                        capabilities.Add(Capability.LayoutImage_InverseSourceColorKeyFlag.ToString());

                        //Window
                        capabilities.Add(Capability.Window_BlendingType.ToString());
                        capabilities.Add(Capability.Window_BlendingType_Alpha.ToString());
                        capabilities.Add(Capability.Window_BlendingType_SrcColorKey.ToString());
                        capabilities.Add(Capability.Window_BlendingType_SrcColorKeyRange.ToString());
                        capabilities.Add(Capability.Window_BlendingType_SrcColorKeyAlpha.ToString());
                        capabilities.Add(Capability.Window_BlendingType_SrcColorKeyRangeAlpha.ToString());
                        capabilities.Add(Capability.Window_BlendingType_DstColorKey.ToString());
                        capabilities.Add(Capability.Window_InverseSourceColorKeyFlag.ToString());

                        // Support for Filtering mode in Window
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
                    if (level >= 6 && level <= 9)
                    {
                        // Support for Inactive Actions
                        capabilities.Add(Capability.Source_Input_InactiveAction.ToString());
                        capabilities.Add(Capability.Source_Input_PhaseAdjustment.ToString());
                        capabilities.Add(Capability.Source_Input_DetectionFilters.ToString());
                         capabilities.Add(Capability.Source_Input_CaptureOffsets.ToString());
                        // Support for the HTML Source
                        capabilities.Add(Capability.Source_HTML_Path.ToString());
                        capabilities.Add(Capability.Source_HTML_Cropping.ToString());
                        capabilities.Add(Capability.Source_HTML_RenderSize.ToString());
                        capabilities.Add(Capability.Source_HTML_RenderMode.ToString());
                        capabilities.Add(Capability.Source_HTML.ToString());


                                        // This blending type joins the source image overlay list
                                        // at level 6, one level after the rest of that list.
                                        capabilities.Add(Capability.Source_ImageOverlay_BlendingType_SrcColorKeyRange.ToString());
                        
                        //Support for Transitions
                        // Supported Attributes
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

                        // Support for Geometry
                        capabilities.Add(Capability.Window_GeometryPosition.ToString());
                        capabilities.Add(Capability.Window_GeometryCenter.ToString());
                        capabilities.Add(Capability.Window_GeometryAngle.ToString());

                        //Proxy
                        capabilities.Add(Capability.Proxy_Auto.ToString());
                        capabilities.Add(Capability.Proxy_ConfigFile.ToString());
                        capabilities.Add(Capability.Proxy_ProxyServer.ToString());
                        capabilities.Add(Capability.Proxy_Clear.ToString());
                        capabilities.Add(Capability.Start_StaticCapture.ToString());
                    }
                    if (level >= 7 && level <= 9)
                    {
                        capabilities.Add(Capability.Source_Input_ForceNoCopyProtect.ToString());
                        capabilities.Add(Capability.SourcePreview.ToString());

                        // Support for Brightness Context and Saturation in Window
                        capabilities.Add(Capability.Window_Brightness.ToString());
                        capabilities.Add(Capability.Window_Contrast.ToString());
                        capabilities.Add(Capability.Window_Hue.ToString());
                        capabilities.Add(Capability.Window_Saturation.ToString());

                    }
                    if (level >= 8 && level <= 9)
                    {
                        // Support for window captions
                        capabilities.Add(Capability.Window_Caption.ToString());
                        capabilities.Add(Capability.Start_ShowID.ToString());
                    }
                }
                return retVal;
            }
            else
            {
                retVal = CommandStatus.InvalidCredential;
            }

            return retVal;
        }

        #endregion

        #region DeviceInfo

        #region GetPackageVersion
        /// <summary>
        /// Retrieve the package version of the appliance
        /// </summary>
        /// <param name="packageVersion">Package version pointer</param>
        /// <returns>CommandStatus Ok if success otherwise failure reason.</returns>
        /// <returns>Error message if failure.</returns>
        public CommandStatus GetPackageVersion(out String packageVersion)
        {
            packageVersion = string.Empty;

            if (IsReady)
            {
                string result = SendCommand("Status");
                packageVersion = GetField(result, "PackageVersion");
                // An empty or missing PackageVersion field, which includes a failed send, is
                // reported as Unsupported.
                if (String.IsNullOrEmpty(packageVersion))
                    return CommandStatus.Unsupported;
                else
                    return CommandStatus.OK;
            }
            // When the appliance isn't ready, InvalidCredential is returned and nothing is sent.
            return CommandStatus.InvalidCredential;
            
        }
        
        #endregion
        #endregion
        #region Helper methods
        /// <summary>
        /// Split an input string into separate parameters. This method will handle removing
        /// either single (') and double (") quotes surrounding parameters. It specifically
        /// checks the first character to determine whether it was single or double quotes.
        /// </summary>
        /// <param name="input">The input string to split into parameters</param>
        /// <returns>An array of parameters extracted from input</returns>
        private static string[] SplitParameters(string input)
        {
            // Splits on commas outside double quotes. Empty fields between commas are dropped, and
            // a quoted "" inside quotes is kept as two quote characters. For example, a,"b,c",,d
            // gives three parameters: a, b,c and d. Single quotes get no special handling here.
            List<string> parameters = new List<string>();
            StringBuilder builder = new StringBuilder();
            int i = 0;
            bool inQuotes = false;
            if (String.IsNullOrEmpty(input))
                return parameters.ToArray();
            do
            {
                switch (input[i])
                {
                    case (char)'"':
                        if (inQuotes)
                        {
                            if (((i + 1) < input.Length) && (input[i + 1] == '"'))
                            {
                                builder.Append("\"\"");
                                i++;
                            } 
                            else
                            {
                                // A closing quote ends the parameter even when it is empty, so ""
                                // adds an empty string. Text between a closing quote and the next
                                // comma starts the next parameter.
                                inQuotes = false;
                                parameters.Add(builder.ToString());
                                builder.Remove(0, builder.Length);
                            }
                        } 
                        else
                            inQuotes = true;
                        break;
                    case (char)',':
                        if (inQuotes)
                            builder.Append(input[i]);
                        else if (builder.Length > 0)
                        {
                            parameters.Add(builder.ToString());
                            builder.Remove(0, builder.Length);
                        }
                        break;
                    default:
                        builder.Append(input[i]);
                        break;
                }
                i++;
            } while (i < input.Length);

            // Handle last parameter remaining in the buffer
            if (builder.Length > 0)
                parameters.Add(builder.ToString());

            return parameters.ToArray();
        }

        /// <summary>
        /// Parse global status from result string
        /// </summary>
        /// <param name="result">String response from API</param>
        /// <returns>CommandStatus parsed from provided result.</returns>
        private static CommandStatus ErrorFromResult(String result)
        {
            // The whole reply must match a CommandStatus name. Any other text, including extra
            // lines, gives UnknownError.
            return Appliance.EnumTryParse<CommandStatus>(result, CommandStatus.UnknownError);
        }


        /// <summary>
        /// Return an array of parsed name/value pairs from comma delimited text string
        /// </summary>
        /// <param name="text">Message result from API</param>
        /// <returns>2 d array of [rownumber][0] = field name [rownumber][1] = field value</returns>
        static string[,] GetFields(string text)
        {
            // Lines are split only on CRLF, so a bare LF stays inside a line. Each line is cut at
            // its first colon, so values may hold more colons: "Time: 10:30" gives name "Time" and
            // value "10:30". A line with no colon becomes a name with an empty value.
            string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            string[,] retVal = new string[lines.Length, 2];
            for (int i = 0; i < lines.Length; ++i)
            {
                int offset = lines[i].IndexOf(':');
                if (offset >= 0)
                {
                    retVal[i, 0] = lines[i].Substring(0, offset).Trim();
                    retVal[i, 1] = lines[i].Substring(offset + 1).Trim();
                }
                else
                {
                    retVal[i, 0] = lines[i].Trim();
                    retVal[i, 1] = String.Empty;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Verify that the connection to the appliance is still alive.
        /// The method will throw a ConnectionLostException if the client is missing or disconnected.
        /// </summary>
        private void CheckConnection()
        {

                if (connectionClient != null && connectionClient.IsConnected)
                {
                    return;
                }
                if (connectionClient == null || !connectionClient.IsConnected)
                {
                    // Let the caller know this instance is no longer valid
                    throw new ConnectionLostException();
                }

            
        }


        /// <summary>
        /// Send a command and return the expected results block.
        /// </summary>
        /// <param name="command">command to send</param>
        /// <returns>string containing the collected result until the commandprompt is returned.</returns>
        private String SendCommand(String command)
        {
            // This is raised before the lock is taken, so with several threads it can fire while
            // another command is still waiting for its reply.
            commandSending(this, new EventArgs());
            String resultString;

            try
            {
                // The lock keeps one command and its reply together, so two threads can't
                // interleave their sends and reads on the shared client.
                lock (lockObject)
                {
                    // CheckConnection throws ConnectionLostException when there is no live client.
                    // That, and any send or receive failure, reaches the caller.
                    CheckConnection();
                    String messageTerminated = command + "\r\n";
                    connectionClient.Send(messageTerminated);
                    StringBuilder messageBuffer = new StringBuilder();
                    do
                    {
                        messageBuffer.Append(connectionClient.Receive());
                    }
                    // The read loop ends at the first '>' anywhere in the buffer, when the link
                    // drops, or when the reply ends in a "Password:" prompt. An empty char array
                    // passed to TrimEnd trims white space, so trailing blanks after "Password:"
                    // don't stop that match.
                    while (!messageBuffer.ToString().Contains(">") &&
                        connectionClient.IsConnected && !messageBuffer.ToString().TrimEnd(new char[0]).EndsWith("Password:"));

                    // Check to see if the message returned echoes the original command
                    if (messageBuffer.ToString().StartsWith(messageTerminated))
                        messageBuffer.Remove(0, messageTerminated.Length);

                    // Remove any leftover prompt, if present
                    if (messageBuffer.ToString().EndsWith(">"))
                        messageBuffer.Remove(messageBuffer.Length - 1, 1);

                    resultString = messageBuffer.ToString().TrimStart(new char[0]).TrimEnd(new char[0]);
                }
            }
            finally
            {
                // This runs in finally, so listeners get the after-send signal even when the
                // command failed.
                commandSent2(this, new EventArgs());
            }
            return resultString;
        }

        private CommandStatus GetLayoutAndWindowsLegacy(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            windowsList = new List<StreamingWindow>();
            CommandStatus retVal = GetLayout(layoutName, out layout);
            if (retVal != CommandStatus.OK)
                return retVal;

            // Get number of windows
            int windowCount;
            retVal = layout.GetNumberOfWindows(out windowCount);

            // A layout with no windows counts as success, and the window list stays empty.
            if (retVal == CommandStatus.NoWindow)
            {
                // No window isn't an error, so clear the status and return success
                    return CommandStatus.OK;
            }
            else if (retVal != CommandStatus.OK && retVal != CommandStatus.NoWindow)
                return retVal;

            // Create window instances for each window in the layout and store in the windows collection.
            windowsList = new List<StreamingWindow>(windowCount);
            for (int i = 0; i < windowCount; i++)
            {
                StreamingWindow window;
                // Windows are fetched by index from 0 to count - 1. On the first failure the list
                // holds the windows read so far, and layout is already set.
                retVal = layout.GetWindow(i, out window);
                if (retVal != CommandStatus.OK)
                    return retVal;

                windowsList.Add(window);
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// The list is left empty when reading the mode or the output layout fails. The status from
        /// that call is returned.
        /// </summary>
        private CommandStatus GetMonitorPositionsLegacy(out List<Rectangle> monitorPositions)
        {
            // Create list of monitor locations
            monitorPositions = new List<Rectangle>();

            // The following uses the value of (0,0) to position the first monitor.
            Size modeSize;
            int modeRefresh;
            CommandStatus retVal = GetMode(out modeSize, out modeRefresh);
            if (retVal != CommandStatus.OK)
                return retVal;

            Size layout;    // layout size
            retVal = GetOutputLayout(out layout);

            if (retVal != CommandStatus.OK)
                return retVal;

            // Monitors are laid out row by row from (0,0), each one mode size apart. layout.Width
            // counts columns and layout.Height counts rows. A 2 by 2 layout at 1920x1080 gives
            // (0,0), (1920,0), (0,1080) and (1920,1080).
            int rx = 0;
            int ry = 0;
            for (int j = 0; j < layout.Height; j++)
            {
                for (int w = 0; w < layout.Width; ++w)
                {
                    monitorPositions.Add(new Rectangle(new Point(rx, ry), modeSize));
                    rx += modeSize.Width;
                }
                rx = 0;
                    ry += modeSize.Height;
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// Forward the receive event signal api instance
        /// </summary>
        private void ReceiveEvent_ReFire(object sender, DataTransmissionEventArgs e)
        {
            // The sender is replaced with this instance before the event is forwarded. Nothing is
            // raised when there are no subscribers.
            if(receiveEventDelegate!=null)
            receiveEventDelegate(this,e);
        }

        /// <summary>
        /// Forward the send event signal api instance
        /// </summary>
        private void SendEvent_ReFire(object sender, DataTransmissionEventArgs e)
        {
            if (commandSent != null)
                commandSent(this, e);
        }

        private void ConnectionInitialize(ConnectionType type)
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


            try
            {
                // Clients that don't implement IsIpv6 throw NotImplementedException, and that is
                // ignored so the client can still be used.
                connectionClient.IsIpv6 = IsIpv6;
            }
            catch (NotImplementedException) { }

            // Client events are re-raised with this Appliance as sender, so subscribers never see
            // the transport client.
            connectionClient.ReceiveEvent += new ReceiveEventHandler(ReceiveEvent_ReFire);
            connectionClient.SendEvent += new SendEventHandler(SendEvent_ReFire);
        }


        /// <summary>
        /// Ensures the name is in a valid format
        /// </summary>
        private static bool IsValidName(String name)
        {

            bool retVal = false;
            // Rejects names that are reserved device names (with or without an extension), that
            // start with a dot, or that contain control characters 0x00 to 0x1F or any of \ ? * :
            // " ; | / < >. COM and LPT match only with one digit.
            string invalidNameRegEx = @"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\\?*:\"";|/<>]+$";
            // Regex.IsMatch throws ArgumentNullException for a null name.
            retVal = System.Text.RegularExpressions.Regex.IsMatch(name, invalidNameRegEx, RegexOptions.CultureInvariant);

            return retVal;
        }


        #endregion
    }
}
