/*
 * Sends text commands to an appliance over a connection client and turns the text replies into
 * CommandStatus values and out parameters. The public queries each send Status and read named
 * fields from the reply through GetField. They only report success when the relevant field is
 * present, and some also require the State field to be Started. SendCommand runs one
 * request/response exchange at a time under lockObject, waits for the prompt, and strips the
 * echoed command. ConnectionInitialize must create connectionClient before any command is sent, or
 * CheckConnection throws ConnectionLostException. Legacy helpers rebuild layouts and monitor
 * geometry from other calls, and SourceSettings holds a source's values with clamped picture
 * adjustments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Security.Cryptography;

namespace NetworkAPI
{
    /// <summary>
    /// This is the entry point of using the network API.
    /// All communication methods are defined here.
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// Gets the list of capabilities supported by the appliance's API level.
        /// </summary>
        public CommandStatus GetAPILevelCapabilities(out List<string> capabilities)
        {
            // The out list is created before any check, so every return path, failures included,
            // hands the caller a non-null list.
            capabilities = new List<string>();
            // Without ready credentials no command is sent, and the caller gets InvalidCredential
            // with an empty list.
            if (!IsReady)
                return CommandStatus.InvalidCredential;

            SendCommand("Status");
            int apiLevel;
            // The value left in apiLevel decides which capability blocks below are added.
            GetAPILevel(out apiLevel);
            // Levels of 10 and above are refused outright, leaving the list empty and returning
            // Unsupported, which is why every block below has an upper bound of 9.
            if (apiLevel >= 10)
                return CommandStatus.Unsupported;

            // Blocks are cumulative: a level N gets each block whose lower bound is at most N, so
            // level 3 receives the level 1, 2 and 3 blocks and nothing from 4 upward. A level of 0
            // or below matches no block and still returns OK with an empty list.
            if (apiLevel >= 1 && apiLevel <= 9)
            {
                // Each capability is added as its enum member name through ToString, so callers
                // compare strings against Capability names rather than numeric values.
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

            // Level 2 adds input source adjustments, monitor positions and window stacking order
            // on top of the level 1 set.
            if (apiLevel >= 2 && apiLevel <= 9)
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

            // Level 3 adds scroll speed and blinking for text overlays, on both sources and
            // windows.
            if (apiLevel >= 3 && apiLevel <= 9)
            {
                capabilities.Add(Capability.Source_TextOverlay_ScrollSpeed.ToString());
                capabilities.Add(Capability.Source_TextOverlay_Blink.ToString());
                capabilities.Add(Capability.Window_TextOverlay_ScrollSpeed.ToString());
                capabilities.Add(Capability.Window_TextOverlay_Blink.ToString());
            }

            // Level 4 adds input auto detection, interlacing, client data on sources, windows,
            // layouts and the controller, and window background color.
            if (apiLevel >= 4 && apiLevel <= 9)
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

            // Level 5 is the largest block: VLC, application and image sources, blending types for
            // overlays, layout images and windows, window filtering, keyboard, mouse, focus,
            // directory listing and the schedulers.
            if (apiLevel >= 5 && apiLevel <= 9)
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

            if (apiLevel >= 6 && apiLevel <= 9)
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
                // This blending type is listed here, so it appears from level 6, one level after
                // the other source image overlay blending types added at level 5.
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

            // Level 7 adds source previews, forcing no copy protection on inputs, and picture
            // adjustments on windows.
            if (apiLevel >= 7 && apiLevel <= 9)
            {
                capabilities.Add(Capability.Source_Input_ForceNoCopyProtect.ToString());
                capabilities.Add(Capability.SourcePreview.ToString());
                capabilities.Add(Capability.Window_Brightness.ToString());
                capabilities.Add(Capability.Window_Contrast.ToString());
                capabilities.Add(Capability.Window_Hue.ToString());
                capabilities.Add(Capability.Window_Saturation.ToString());
            }

            // Level 8 and level 9 add the same final entries, window captions and showing IDs at
            // start.
            if (apiLevel >= 8 && apiLevel <= 9)
            {
                capabilities.Add(Capability.Window_Caption.ToString());
                capabilities.Add(Capability.Start_ShowID.ToString());
            }

            // Reaching this return means the level was below 10; the list can still be empty when
            // the level was not positive.
            return CommandStatus.OK;
        }

        /// <summary>
        /// Gets the role of the appliance.
        /// </summary>
        public CommandStatus GetApplianceRole(out string applianceRole)
        {
            // Default is the value left in the out parameter whenever the role cannot be read,
            // including the not-ready and not-started paths.
            applianceRole = "Default";
            if (!IsReady)
                return CommandStatus.InvalidCredential;

            string status = SendCommand("Status");
            // An appliance that is not Started yields OK with Default here, whereas
            // GetCurrentDistributedWallName reports NotStarted in the same case.
            if (!GetField(status, "State").Equals("Started"))
                return CommandStatus.OK;

            applianceRole = GetField(status, "ApplianceRole");
            // A Started appliance with no ApplianceRole field is treated as not supporting roles,
            // and the out value is reset to Default so callers never receive an empty role.
            if (string.IsNullOrEmpty(applianceRole))
            {
                applianceRole = "Default";
                return CommandStatus.Unsupported;
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// Gets the name of the current distributed wall.
        /// </summary>
        public CommandStatus GetCurrentDistributedWallName(out string distributedWallName)
        {
            // Empty string is the wall name returned on every failure path.
            distributedWallName = string.Empty;
            if (!IsReady)
                return CommandStatus.InvalidCredential;

            string status = SendCommand("Status");
            // Unlike GetApplianceRole, a stopped appliance is reported as NotStarted here instead
            // of as success.
            if (!GetField(status, "State").Equals("Started"))
                return CommandStatus.NotStarted;

            // The ApplianceRole field serves as the marker of distributed wall support: without it
            // the wall name is not read and Unsupported is returned.
            if (string.IsNullOrEmpty(GetField(status, "ApplianceRole")))
                return CommandStatus.Unsupported;

            // The wall name is returned as the field holds it, so OK can come with an empty name.
            distributedWallName = GetField(status, "DistributedWallName");
            return CommandStatus.OK;
        }

        /// <summary>
        /// Indicates whether the live bezel mode is currently on.
        /// </summary>
        public bool IsLiveBezelModeOn()
        {
            bool isOn = false;
            // Not being ready gives false rather than an error status, so callers cannot tell an
            // unready appliance from one with the mode off.
            if (IsReady)
            {
                string status = SendCommand("Status");
                // The mode is recognised only when the appliance is Started and its current layout
                // is named DistributedWallPatternLayout; both comparisons are exact and
                // case-sensitive.
                isOn = GetField(status, "State").Equals("Started") && GetField(status, "CurrentLayout").Equals("DistributedWallPatternLayout");
            }
            return isOn;
        }

        /// <summary>
        /// Gets the package version of the appliance.
        /// </summary>
        public CommandStatus GetPackageVersion(out string packageVersion)
        {
            packageVersion = string.Empty;
            if (!IsReady)
                return CommandStatus.InvalidCredential;

            string status = SendCommand("Status");
            // The package version and appliance type are read without checking the State field, so
            // they are available whether or not the appliance is started.
            packageVersion = GetField(status, "PackageVersion");
            // An absent or empty PackageVersion field is reported as Unsupported, with an empty
            // out value.
            if (string.IsNullOrEmpty(packageVersion))
                return CommandStatus.Unsupported;
            return CommandStatus.OK;
        }

        /// <summary>
        /// Gets the type of the appliance.
        /// </summary>
        public CommandStatus GetApplianceType(out string applianceType)
        {
            applianceType = string.Empty;
            if (!IsReady)
                return CommandStatus.InvalidCredential;

            string status = SendCommand("Status");
            applianceType = GetField(status, "Appliance");
            // An absent or empty Appliance field is reported as Unsupported, with an empty out
            // value.
            if (string.IsNullOrEmpty(applianceType))
                return CommandStatus.Unsupported;
            return CommandStatus.OK;
        }

        /// <summary>
        /// Splits a comma-separated parameter string in which double-quoted sections may contain
        /// commas; the quote characters themselves are not kept. Example: a,"b,c",,d gives three
        /// parameters, a, b,c and d, because the empty field between the two commas is dropped.
        /// </summary>
        private static string[] SplitParameters(string input)
        {
            List<string> parameters = new List<string>();
            StringBuilder current = new StringBuilder();
            bool inQuotes = false;

            // Null or empty input returns an empty array instead of being scanned.
            if (string.IsNullOrEmpty(input))
                return parameters.ToArray();

            for (int index = 0; index < input.Length; index++)
            {
                char character = input[index];
                if (character == '"')
                {
                    if (!inQuotes)
                    {
                        inQuotes = true;
                    }
                    else if (index + 1 < input.Length && input[index + 1] == '"')
                    {
                        // Inside quotes a doubled quote counts as an escaped quote: both
                        // characters are kept and the index skips the second so it is not read as
                        // the closing quote. Example: "say ""hi""" yields the parameter say
                        // ""hi"".
                        current.Append("\"\"");
                        index++;
                    }
                    else
                    {
                        // The closing quote ends the parameter at once, even when nothing was
                        // collected, so "" yields one empty parameter and any text after the quote
                        // starts a new one.
                        inQuotes = false;
                        parameters.Add(current.ToString());
                        current.Remove(0, current.Length);
                    }
                }
                else if (character == ',')
                {
                    if (inQuotes)
                    {
                        current.Append(character);
                    }
                    else if (current.Length > 0)
                    {
                        // An unquoted comma only ends a parameter when something was collected,
                        // which also keeps a comma right after a closing quote from adding an
                        // empty entry.
                        parameters.Add(current.ToString());
                        current.Remove(0, current.Length);
                    }
                }
                else
                {
                    current.Append(character);
                }
            }

            // Text after the last comma is kept here; an unterminated quoted section also lands
            // here, without its opening quote and with its commas intact.
            if (current.Length > 0)
                parameters.Add(current.ToString());

            return parameters.ToArray();
        }

        /// <summary>
        /// Turns a reply word into the matching CommandStatus member, passing UnknownError to
        /// EnumTryParse as the value to use when the text names no member.
        /// </summary>
        private static CommandStatus ErrorFromResult(string result)
        {
            return EnumTryParse<CommandStatus>(result, CommandStatus.UnknownError);
        }

        /// <summary>
        /// Parses a reply into a rows-by-two array of name and value, one row per non-empty
        /// CRLF-separated line, in reply order.
        /// </summary>
        private static string[,] GetFields(string text)
        {
            string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[,] fields = new string[lines.Length, 2];
            for (int index = 0; index < lines.Length; index++)
            {
                // Only the first colon separates name from value, so the line Name: a:b gives the
                // name Name and the value a:b; both parts are trimmed.
                int separator = lines[index].IndexOf(':');
                if (separator >= 0)
                {
                    fields[index, 0] = lines[index].Substring(0, separator).Trim();
                    fields[index, 1] = lines[index].Substring(separator + 1).Trim();
                }
                else
                {
                    // A line without a colon becomes a name with an empty value, so every row
                    // still has both cells filled.
                    fields[index, 0] = lines[index].Trim();
                    fields[index, 1] = string.Empty;
                }
            }
            return fields;
        }

        /// <summary>
        /// Throws ConnectionLostException when there is no client or it reports being disconnected;
        /// SendCommand calls it inside its lock, so the check and the send use the same client.
        /// </summary>
        private void CheckConnection()
        {
            if (connectionClient == null || !connectionClient.IsConnected)
                throw new ConnectionLostException();
        }

        /// <summary>
        /// Sends one command line and returns the reply with the echoed command and trailing prompt
        /// removed. Example: sending Status and receiving Status, CRLF, State: Started, CRLF, &gt;
        /// returns State: Started.
        /// </summary>
        private string SendCommand(string command)
        {
            // The begin event is raised before the lock is taken, and the finally block raises the
            // end event even when the connection check or a receive throws, so each begin
            // notification is followed by an end.
            SendingCommandBegin(this, new EventArgs());
            try
            {
                // The lock serialises whole request/response exchanges, so concurrent callers
                // cannot interleave their commands or read each other's replies.
                lock (lockObject)
                {
                    CheckConnection();
                    // Each command is terminated with CRLF, the same line ending that GetFields
                    // splits replies on.
                    string request = command + "\r\n";
                    connectionClient.Send(request);

                    StringBuilder response = new StringBuilder();
                    // Chunks are appended until the prompt (a new line followed by >) has arrived,
                    // the client disconnects, or the reply ends with a Password: request, because
                    // one reply may arrive over several receives.
                    do
                    {
                        response.Append(connectionClient.Receive());
                    }
                    while (!response.ToString().Contains(Environment.NewLine + ">")
                        && connectionClient.IsConnected
                        && !response.ToString().TrimEnd().EndsWith("Password:"));

                    // The echoed command, terminator included, is removed only when the reply
                    // starts with it exactly.
                    if (response.ToString().StartsWith(request))
                        response.Remove(0, request.Length);

                    // A trailing prompt character is stripped; a reply that stopped at a Password:
                    // request keeps that text.
                    if (response.ToString().EndsWith(">"))
                        response.Remove(response.Length - 1, 1);

                    // Trimming removes the line breaks left around the reply after the echo and
                    // prompt are gone.
                    return response.ToString().Trim();
                }
            }
            finally
            {
                SendingCommandEnd(this, new EventArgs());
            }
        }

        /// <summary>
        /// Reads a layout by name and then each of its windows by index through the layout's own
        /// calls.
        /// </summary>
        private CommandStatus GetLayoutAndWindowsLegacy(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            windowsList = new List<StreamingWindow>();
            // Any failure reading the layout is returned as is, with an empty window list.
            CommandStatus status = GetLayout(layoutName, out layout);
            if (status != CommandStatus.OK)
                return status;

            int numberOfWindows;
            status = layout.GetNumberOfWindows(out numberOfWindows);
            // NoWindow counts as a successful empty layout, not as an error.
            if (status == CommandStatus.NoWindow)
                return CommandStatus.OK;
            if (status != CommandStatus.OK)
                return status;

            // The list is recreated with the known window count as its capacity.
            windowsList = new List<StreamingWindow>(numberOfWindows);
            for (int index = 0; index < numberOfWindows; index++)
            {
                StreamingWindow window;
                status = layout.GetWindow(index, out window);
                // A failing window read stops the loop and returns that status; windowsList then
                // holds the windows read before it.
                if (status != CommandStatus.OK)
                    return status;
                windowsList.Add(window);
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// Builds monitor rectangles from the mode resolution and the output grid, giving every
        /// monitor the same size and placing them edge to edge.
        /// </summary>
        private CommandStatus GetMonitorPositionsLegacy(out List<Rectangle> monitorPositions)
        {
            monitorPositions = new List<Rectangle>();
            Size resolution;
            Size outputLayout;
            int refreshRate;

            // The refresh rate is required by GetMode but not used in the geometry.
            CommandStatus status = GetMode(out resolution, out refreshRate);
            if (status != CommandStatus.OK)
                return status;

            status = GetOutputLayout(out outputLayout);
            if (status != CommandStatus.OK)
                return status;

            // Rows come from outputLayout.Height and columns from Width, filled row by row.
            // Example: a 1920x1080 resolution and a 2x2 layout give origins (0,0), (1920,0),
            // (0,1080) and (1920,1080), each 1920x1080.
            int x = 0;
            int y = 0;
            for (int row = 0; row < outputLayout.Height; row++)
            {
                for (int column = 0; column < outputLayout.Width; column++)
                {
                    monitorPositions.Add(new Rectangle(new Point(x, y), resolution));
                    x += resolution.Width;
                }
                // x returns to 0 for each new row while y advances by one monitor height.
                x = 0;
                y += resolution.Height;
            }
            return CommandStatus.OK;
        }

        /// <summary>
        /// Forwards the client's receive notification with this Appliance as the sender, so
        /// subscribers attach to the Appliance rather than to the connection client.
        /// </summary>
        private void ReceiveEvent_ReFire(object sender, DataTransmissionEventArgs e)
        {
            // The null check skips forwarding when nothing is subscribed.
            if (ReceiveEvent != null)
                ReceiveEvent(this, e);
        }

        /// <summary>
        /// Same forwarding as ReceiveEvent_ReFire, for data the client sends.
        /// </summary>
        private void SendEvent_ReFire(object sender, DataTransmissionEventArgs e)
        {
            if (SendEvent != null)
                SendEvent(this, e);
        }

        /// <summary>
        /// Creates the client for the chosen transport and wires its events; it must run before
        /// SendCommand, whose connection check needs connectionClient set and connected.
        /// </summary>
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
                // The IPv6 setting is passed on, and a client that throws NotImplementedException
                // for it is kept and used without the setting.
                connectionClient.IsIpv6 = IsIpv6;
            }
            catch (NotImplementedException)
            {
            }

            // These subscriptions route all client traffic through the re-fire handlers, so the
            // Appliance's own events report it.
            connectionClient.ReceiveEvent += new ReceiveEventHandler(ReceiveEvent_ReFire);
            connectionClient.SendEvent += new SendEventHandler(SendEvent_ReFire);
        }

        /// <summary>
        /// Checks that a name can be used as an item name on the appliance, judged only by the
        /// pattern below.
        /// </summary>
        private static bool IsValidName(string name)
        {
            // Accepts a non-empty name with no control characters from 0x00 to 0x1f and none of \
            // ? * : " ; | / < >, that does not start with a dot and is not PRN, AUX, CLOCK$, NUL,
            // CON, COM or LPT plus one digit, with or without an extension. Matching is
            // case-sensitive, so CON and CON.txt fail while con and CONSOLE pass.
            string pattern = "^(?!^(PRN|AUX|CLOCK\\$|NUL|CON|COM\\d|LPT\\d|\\..*)(\\..+)?$)[^\\x00-\\x1f\\\\?*:\\\";|/<>]+$";
            // Regex.IsMatch throws ArgumentNullException for a null name.
            return Regex.IsMatch(name, pattern, RegexOptions.CultureInvariant);
        }

        #region Enums
        /// <summary>
        /// Thrown by CheckConnection when there is no client or it is disconnected, so it can
        /// surface from any method that calls SendCommand.
        /// </summary>
        public class ConnectionLostException : Exception
        { }

        #region Source Setting classes

        /// <summary>
        /// Contains all of a source's settings except color temperature. An application can use a source setting object to read from or write to a source.
        /// </summary>
        [Serializable()]
        [DefaultProperty("Type")]
        public partial class SourceSettings : IEquatable<SourceSettings>
        {
            /// <summary>
            /// Backing fields for the four clamped picture adjustments; the copy constructor reads
            /// them directly.
            /// </summary>
            private int brightness;
            private int contrast;
            private int hue;
            private int saturation;

            /// <summary>
            /// When decimation is on, the brightness and contrast
            /// automatically adjust to the color quality of the source.
            /// </summary>
            public bool ColorDecimation { get; set; }

            /// <summary>
            /// The inactive stream action.
            /// </summary>
            public InactiveStreamAction InactiveStream { get; set; }

            /// <summary>
            /// The brightness of the source.
            /// </summary>
            public int Brightness
            {
                get { return brightness; }
                // Values are clamped into 0 to 100 instead of rejected, so 150 is stored as 100
                // and -5 as 0.
                set { brightness = Math.Min(100, Math.Max(0, value)); }
            }

            /// <summary>
            /// The contrast of the source.
            /// </summary>
            public int Contrast
            {
                get { return contrast; }
                // Clamped into 0 to 100, the same range as Brightness.
                set { contrast = Math.Min(100, Math.Max(0, value)); }
            }

            /// <summary>
            /// The hue of the source.
            /// </summary>
            public int Hue
            {
                get { return hue; }
                // Hue is the only signed range, -180 to 180, so 200 is stored as 180 and -200 as
                // -180.
                set { hue = Math.Min(180, Math.Max(-180, value)); }
            }

            /// <summary>
            /// The saturation of the source.
            /// </summary>
            public int Saturation
            {
                get { return saturation; }
                // Clamped into 0 to 100, like Brightness and Contrast.
                set { saturation = Math.Min(100, Math.Max(0, value)); }
            }

            /// <summary>
            /// Initializes a new instance of the Appliance.SourceSettings class with default values.
            /// </summary>
            public SourceSettings()
            {
                // Enumerations start at Undefined, except DetectionFilter, which starts at
                // DEFAULT; counters and sizes start at zero, while AttemptDelay and
                // RecoveryAttempts start at 1.
                this.Type = SourceSettings.SourceType.Undefined;
                this.Active = true;
                this.Decoder = SourceSettings.DecoderType.Undefined;
                this.Protocol = SourceSettings.ProtocolType.Undefined;
                this.ConnectionType = SourceSettings.SourceConnectionType.Undefined;
                this.Format = SourceSettings.InputSourceFormat.Undefined;
                this.Filtering = SourceSettings.FilteringType.Undefined;
                this.Interlaced = false;
                this.AudioVolume = 0;
                this.Path = string.Empty;
                this.Command = string.Empty;
                this.State = SourceSettings.StreamState.Undefined;
                // These assignments go through the clamping setters, with defaults at the middle
                // of each range, or 0 for Hue.
                this.Brightness = 50;
                this.Contrast = 50;
                this.Hue = 0;
                this.Saturation = 50;
                this.RenderingMode = SourceSettings.RenderingModeType.Undefined;
                this.DetectionFilter = SourceSettings.DetectionFilterType.DEFAULT;
                // A fresh InactiveStreamAction is created so each settings object owns its own.
                this.InactiveStream = new SourceSettings.InactiveStreamAction();
                this.CaptureOffsets = new Point();
                this.URL = string.Empty;
                // Passphrase, Channel and IPAddress start as null, whereas Path, Command and URL
                // start as empty strings.
                this.Passphrase = null;
                this.AutoRecovery = false;
                this.AttemptDelay = 1;
                this.RecoveryAttempts = 1;
                this.MultiCast = false;
                this.Connected = false;
                this.ColorDecimation = false;
                this.Rotation = 0;
                this.Width = 0;
                this.Height = 0;
                this.CaptureRate = 0;
                this.RenderRate = 0;
                this.Channel = null;
                this.IPAddress = null;
                this.Port = 0;
                this.CroppingRectangle = new Rectangle();
                this.PhaseAdjustment = 0;
                this.AudioTrack = false;
                this.LowLatency = false;
                this.IsDecodeUsingGpu = false;
                this.RTSPInterleaved = false;
            }

            /// <summary>
            /// Initializes a new instance of the Appliance.SourceSettings class by using values from a different source setting object.
            /// </summary>
            /// <param name="settings">the other source settings object.</param>
            public SourceSettings(SourceSettings settings)
            {
                // A null argument leaves the new object at the language defaults of zero, false
                // and null, not at the values the parameterless constructor sets, since that
                // constructor is not chained.
                if (settings == null) return;

                // The backing fields are copied directly, skipping the clamping setters, so the
                // values arrive exactly as stored in the other object.
                this.brightness = settings.brightness;
                this.contrast = settings.contrast;
                this.hue = settings.hue;
                this.saturation = settings.saturation;
                this.Filtering = settings.Filtering;
                this.ColorDecimation = settings.ColorDecimation;
                this.Type = settings.Type;
                this.IPAddress = settings.IPAddress;
                this.Port = settings.Port;
                this.Decoder = settings.Decoder;
                this.Protocol = settings.Protocol;
                this.Channel = settings.Channel;
                this.RenderRate = settings.RenderRate;
                this.CaptureRate = settings.CaptureRate;
                this.Height = settings.Height;
                this.Width = settings.Width;
                this.Active = settings.Active;
                this.ConnectionType = settings.ConnectionType;
                this.Format = settings.Format;
                this.Rotation = settings.Rotation;
                this.Interlaced = settings.Interlaced;
                // Rectangle and Point are value types, so CroppingRectangle here and
                // CaptureOffsets below are independent copies.
                this.CroppingRectangle = settings.CroppingRectangle;
                this.AudioVolume = settings.AudioVolume;
                this.Path = settings.Path;
                this.Command = settings.Command;
                this.State = settings.State;
                this.RenderingMode = settings.RenderingMode;
                this.DetectionFilter = settings.DetectionFilter;
                this.PhaseAdjustment = settings.PhaseAdjustment;
                // InactiveStream is copied into a new object, so the two settings do not share it.
                this.InactiveStream = settings.InactiveStream == null ? null : new InactiveStreamAction(settings.InactiveStream);
                this.CaptureOffsets = new Point(settings.CaptureOffsets.X, settings.CaptureOffsets.Y);
                this.URL = settings.URL;
                this.Passphrase = settings.Passphrase;
                this.AttemptDelay = settings.AttemptDelay;
                this.AutoRecovery = settings.AutoRecovery;
                this.RecoveryAttempts = settings.RecoveryAttempts;
                this.MultiCast = settings.MultiCast;
                this.Connected = settings.Connected;
                this.AudioTrack = settings.AudioTrack;
                this.LowLatency = settings.LowLatency;
                this.IsDecodeUsingGpu = settings.IsDecodeUsingGpu;
                this.RTSPInterleaved = settings.RTSPInterleaved;
            }
        }
        #endregion Source Setting classes

        #endregion Enums
    }
}
