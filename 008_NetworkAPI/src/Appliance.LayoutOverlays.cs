/*
 * Adds to each Layout the commands that read and change its background image, borders, window
 * overlays, streaming region, filtering, blending, client data, schedule items, date-time display
 * and audio tracks. Each setter builds one text command that names the layout by Name, and often a
 * window by index, sends it with appliance.SendCommand and turns the reply into a CommandStatus
 * with ErrorFromResult. Most getters first fill their out values with defaults, then send a
 * "Layout" or "Window" query, take one named field with GetField and split it on commas, so any
 * missing piece keeps its default. Flags from appliance.capabilities decide which options a
 * command carries, or whether it is sent at all.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        public partial class Layout
        {

            /// <summary>
            /// An empty image sends only the layout name; otherwise the location and the quoted
            /// image name follow, e.g. Name L1, (10,20) and logo.png give SetLayoutImage "L1" 10,20
            /// "logo.png". A null image is not equal to string.Empty, so it takes the second branch
            /// and goes out as an empty quoted name.
            /// </summary>
            public CommandStatus SetLayoutImage(string image, Point location)
            {
                string cmd;
                if (string.Empty == image)
                    cmd = "SetLayoutImage \"" + Name + "\"";
                else
                    cmd = "SetLayoutImage \"" + Name + "\" " + location.X.ToString() + "," + location.Y.ToString() + " \"" + image + "\"";

                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Builds the same command as the three-argument overload, with blending options added
            /// only when an image is given. If the appliance lacks the blending capabilities, the
            /// command is still sent, just without those options.
            /// </summary>
            public CommandStatus SetLayoutImage(string image, Point location, BlendingType blendingType, string sourceColorKey, int alpha)
            {
                StringBuilder cmd = new StringBuilder("SetLayoutImage \"" + Name + "\"");

                if (string.Empty != image)
                {
                    cmd.Append(" " + location.X.ToString() + "," + location.Y.ToString() + " \"" + image + "\"");

                    NetworkAPICapabilities capabilities = appliance.capabilities;
                    // Blending options are all or nothing: /BT, /BA and /SCK are appended together
                    // only when all three capabilities report OK, whatever blending type was
                    // passed.
                    if ((CommandStatus.OK == capabilities.IsSupported(Capability.LayoutImage_BlendingType))
                        && (CommandStatus.OK == capabilities.IsSupported(Capability.LayoutImage_BlendingType_Alpha))
                        && (CommandStatus.OK == capabilities.IsSupported(Capability.LayoutImage_BlendingType_SrcColorKey)))
                    {
                        cmd.Append(" /BT:" + blendingType.ToString());
                        cmd.Append(" /BA:" + alpha.ToString());
                        cmd.Append(" /SCK:" + sourceColorKey);
                    }
                }

                return ErrorFromResult(appliance.SendCommand(cmd.ToString()));
            }

            /// <summary>
            /// Calls the full overload and discards its blending values, keeping only image and
            /// location.
            /// </summary>
            public CommandStatus GetLayoutImage(out string image, out Point location)
            {
                BlendingType blendingType;
                string sourceColorKey;
                int alpha;
                return GetLayoutImage(out image, out location, out blendingType, out sourceColorKey, out alpha);
            }
            /// <summary>
            /// Parses the BackgroundImage field of the "Layout &lt;name&gt; /W" reply, split on
            /// commas with empty pieces dropped. Example: 10,20,"logo.png",Alpha,128,0x00FF00FF
            /// gives location (10,20), image logo.png, Alpha blending, alpha 128 and source key
            /// 0x00FF00FF.
            /// </summary>
            public CommandStatus GetLayoutImage(out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out int alpha)
            {
                // These defaults remain for any part the reply lacks, and the method still returns
                // OK when the field is absent.
                location = new Point(0, 0);
                image = string.Empty;
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                alpha = 255;

                string response = appliance.SendCommand("Layout \"" + Name + "\" /W");
                string[] parameters = GetField(response, "BackgroundImage").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Three pieces are enough for position and name; int.Parse throws if either of the
                // first two is not an integer.
                if (parameters.Length >= 3)
                {
                    location = new Point(int.Parse(parameters[0]), int.Parse(parameters[1]));
                    // The quotes around the image name are removed.
                    image = parameters[2].Replace("\"", string.Empty);
                }
                // Blending details are read only when at least six pieces arrive; EnumTryParse
                // gets Default as its fallback for the type, and Convert.ToInt32 throws on a
                // non-numeric alpha.
                if (parameters.Length >= 6)
                {
                    blendingType = EnumTryParse<BlendingType>(parameters[3], BlendingType.Default);
                    alpha = Convert.ToInt32(parameters[4]);
                    sourceColorKey = parameters[5];
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Reads VideoBorder from the same layout query. The field must split into exactly
            /// three pieces (type, thickness, color); otherwise thickness 3, color 0x00C0C0C0 and
            /// type None are returned. Either way the result is OK.
            /// </summary>
            public CommandStatus GetLayoutBorder(out VideoBorder type, out int thickness, out string color)
            {
                type = VideoBorder.None;

                string response = appliance.SendCommand("Layout \"" + Name + "\" /W");
                string[] parameters = GetField(response, "VideoBorder").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (3 == parameters.Length)
                {
                    type = EnumTryParse<VideoBorder>(parameters[0], VideoBorder.None);
                    thickness = Convert.ToInt32(parameters[1]);
                    color = parameters[2];
                }
                else
                {
                    thickness = 3;
                    color = "0x00C0C0C0";
                    type = VideoBorder.None;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Example: layout L1, type None, thickness 2 and color 0x00FF0000 give SetBorders "L1"
            /// /T:None /S:2 /C:0x00FF0000.
            /// </summary>
            public CommandStatus SetLayoutBorder(VideoBorder type, int thickness, string color)
            {
                string cmd = "SetBorders \"" + Name + "\" /T:" + type.ToString() + " /S:" + thickness.ToString() + " /C:" + color;
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Uses the same three-piece VideoBorder parsing and defaults as GetLayoutBorder, but
            /// reads the field from the "Window &lt;name&gt; &lt;index&gt;" reply for that one
            /// window.
            /// </summary>
            public CommandStatus GetWindowBorderOverride(int index, out VideoBorder type, out int thickness, out string color)
            {
                string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());
                string[] parameters = GetField(response, "VideoBorder").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (3 == parameters.Length)
                {
                    type = EnumTryParse<VideoBorder>(parameters[0], VideoBorder.None);
                    thickness = Convert.ToInt32(parameters[1]);
                    color = parameters[2];
                }
                else
                {
                    thickness = 3;
                    color = "0x00C0C0C0";
                    type = VideoBorder.None;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Window counterpart of SetLayoutBorder: the index sits between the quoted layout name
            /// and the /T, /S and /C options.
            /// </summary>
            public CommandStatus SetWindowBordersOverride(int index, VideoBorder type, int thickness, string color)
            {
                string cmd = "SetWindowBordersOverride \"" + Name + "\" " + index.ToString() + " /T:" + type.ToString() + " /S:" + thickness.ToString() + " /C:" + color;
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Calls the full overload and discards the blending values and both color keys.
            /// </summary>
            public CommandStatus GetWindowImageOverlay(int index, out string image, out Point location)
            {
                BlendingType blendingType;
                string sourceColorKey;
                string destinationColorKey;
                int alpha;
                return GetWindowImageOverlay(index, out image, out location, out blendingType, out sourceColorKey, out destinationColorKey, out alpha);
            }
            /// <summary>
            /// Parses OverlayImage from the window query with the same piece layout as
            /// GetLayoutImage, plus an optional seventh piece for the destination color key. With
            /// exactly six pieces, destinationColorKey keeps its default.
            /// </summary>
            public CommandStatus GetWindowImageOverlay(int index, out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
            {
                location = new Point(0, 0);
                image = string.Empty;
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;

                string response = appliance.SendCommand("window \"" + Name + "\" " + index.ToString());
                string[] parameters = GetField(response, "OverlayImage").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (parameters.Length >= 3)
                {
                    location = new Point(int.Parse(parameters[0]), int.Parse(parameters[1]));
                    image = parameters[2].Replace("\"", string.Empty);
                }
                if (parameters.Length >= 6)
                {
                    blendingType = EnumTryParse<BlendingType>(parameters[3], BlendingType.Default);
                    alpha = Convert.ToInt32(parameters[4]);
                    sourceColorKey = parameters[5];
                    if (parameters.Length >= 7)
                    {
                        destinationColorKey = parameters[6];
                    }
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// An empty image is sent at position 0,0 with an empty quoted name, and location is
            /// ignored; any other image sends the given position and quoted name.
            /// </summary>
            public CommandStatus SetWindowImageOverlay(int index, string image, Point location)
            {
                string cmd;
                if (string.Empty == image)
                    cmd = "SetWindowImageOverlay \"" + Name + "\" " + index.ToString() + " 0,0 \"\"";
                else
                    cmd = "SetWindowImageOverlay \"" + Name + "\" " + index.ToString() + " " + location.X.ToString() + "," + location.Y.ToString() + " \"" + image + "\"";

                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// The image part is built as in the three-argument overload. Blending options then
            /// depend on the type and the capabilities; an unsupported capability leaves the
            /// options out, but the command is still sent.
            /// </summary>
            public CommandStatus SetWindowImageOverlay(int index, string image, Point location, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
            {
                StringBuilder cmd = new StringBuilder("SetWindowImageOverlay \"" + Name + "\" " + index.ToString() + " ");

                if (string.Empty == image)
                {
                    cmd.Append("0,0 \"\"");
                }
                else
                {
                    cmd.Append(location.X.ToString() + "," + location.Y.ToString() + " \"" + image + "\"");
                }

                NetworkAPICapabilities capabilities = appliance.capabilities;

                // DstColorKey needs its own two capabilities; every other type needs only
                // Window_ImageOverlay_BlendingType.
                if (BlendingType.DstColorKey != blendingType)
                {
                    if (CommandStatus.OK == appliance.capabilities.IsSupported(Capability.Window_ImageOverlay_BlendingType))
                    {
                        cmd.Append(" /BT:" + blendingType.ToString());
                        // Only the values each type uses follow /BT. For example, SrcColorKeyAlpha
                        // with alpha 128 and key K appends /BT:SrcColorKeyAlpha /BA:128 /SCK:K,
                        // while Solid appends just /BT:Solid.
                        switch (blendingType)
                        {
                            case BlendingType.Undefined:
                            case BlendingType.Default:
                            case BlendingType.Solid:
                                break;
                            case BlendingType.Alpha:
                                cmd.Append(" /BA:" + alpha.ToString());
                                break;
                            case BlendingType.SrcColorKey:
                                cmd.Append(" /SCK:" + sourceColorKey);
                                break;
                            case BlendingType.SrcColorKeyAlpha:
                                cmd.Append(" /BA:" + alpha.ToString()+ " /SCK:" + sourceColorKey);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Both DstColorKey capabilities must be OK before /BT and /DCK are added;
                    // alpha and the source key are not sent on this path.
                    if ((CommandStatus.OK == capabilities.IsSupported(Capability.Window_ImageOverlay_BlendingType_DstColorKey))
                        && (CommandStatus.OK == capabilities.IsSupported(Capability.Window_ImageOverlay_DstColorKey)))
                    {
                        cmd.Append(" /BT:" + blendingType.ToString());
                        cmd.Append(" /DCK:" + destinationColorKey);
                    }
                }

                return ErrorFromResult(appliance.SendCommand(cmd.ToString()));
            }

            /// <summary>
            /// Collects every OverlayText field of the window reply, in reply order, each parsed by
            /// TextOverlay.FromString. A window with none yields an empty list and OK.
            /// </summary>
            public CommandStatus GetWindowTextOverlays(int index, out List<TextOverlay> textOverlays)
            {
                textOverlays = new List<TextOverlay>();

                string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());
                string[,] fields = GetFields(response);

                // The loop treats the array as two columns, name and value, so Length / 2 is the
                // row count; e.g. 5 fields give Length 10 and rows 0 to 4.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                    // Field names are matched without regard to case.
                    if (fields[i, 0].ToLower().Equals("overlaytext"))
                    {
                        textOverlays.Add(TextOverlay.FromString(fields[i, 1]));
                    }
                }

                return CommandStatus.OK;
            }

            public CommandStatus AddWindowTextOverlay(int index, TextOverlay textOverlay)
            {
                // TextOverlay.ToString(appliance) starts with a space and carries only the options
                // this appliance supports, so it can follow the index directly.
                string cmd = "AddWindowTextOverlay \"" + Name + "\" " + index.ToString() + textOverlay.ToString(appliance);
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            public CommandStatus ClearWindowOverlay(int index)
            {
                // Sends only the layout name and window index; no capability check is made.
                return ErrorFromResult(appliance.SendCommand("ClearWindowOverlay  \"" + Name + "\" " + index.ToString()));
            }

            public CommandStatus SetWindowStreamingRegion(int index, Rectangle streamingRegion)
            {
                // /R takes two corners, not a size: Rectangle(10,20,100,50) is sent as
                // /R:10,20,110,70, because Right is X + Width and Bottom is Y + Height.
                string cmd = "SetWindow \"" + Name + "\" " + index.ToString() + " /R:" + streamingRegion.X.ToString() + "," + streamingRegion.Y.ToString() + "," + streamingRegion.Right.ToString() + "," + streamingRegion.Bottom.ToString();
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            public CommandStatus SetWindowFiltering(int index, ScalingFiltering filtering)
            {
                // Checks support for this particular filtering mode; when it is not OK, that
                // status is returned and nothing is sent.
                var supportState = appliance.capabilities.IsSupported_WindowFiltering(filtering);
                if (supportState != CommandStatus.OK)
                    return supportState;
                string cmd = "SetWindow \"" + Name + "\" " + index.ToString() + " /F:" + filtering.ToString();
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            public CommandStatus GetWindowFiltering(int index, out ScalingFiltering filtering)
            {
                // Bilinear is both the starting value and the mode whose support is checked before
                // the query. A missing or unknown WindowFiltering field also yields Bilinear.
                filtering = ScalingFiltering.Bilinear;

                CommandStatus supportState = appliance.capabilities.IsSupported_WindowFiltering(filtering);
                if (supportState != CommandStatus.OK)
                    return supportState;

                string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());
                filtering = EnumTryParse<ScalingFiltering>(GetField(response, "WindowFiltering"), ScalingFiltering.Bilinear);

                return CommandStatus.OK;
            }

            /// <summary>
            /// Requires Window_BlendingType. The reply's BlendingOptions field is split by
            /// SplitParameters into type, alpha, source key and, when the DstColorKey capability is
            /// present, the destination key.
            /// </summary>
            public CommandStatus GetWindowBlending(int index, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
            {
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;

                NetworkAPICapabilities capabilities = appliance.capabilities;

                CommandStatus supportState = capabilities.IsSupported(Capability.Window_BlendingType);
                if (supportState != CommandStatus.OK)
                    return supportState;

                string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());

                // Parsing continues only when ErrorFromResult maps the reply to UnknownError; any
                // other status is returned with the defaults set above.
                if (ErrorFromResult(response) != CommandStatus.UnknownError)
                    return ErrorFromResult(response);

                string[] parameters = SplitParameters(GetField(response, "BlendingOptions"));

                // At least three pieces are needed, or four when the destination key is read;
                // fewer make the indexing throw, and Convert.ToInt32 throws on a non-numeric
                // alpha.
                blendingType = EnumTryParse<BlendingType>(parameters[0], BlendingType.Default);
                alpha = Convert.ToInt32(parameters[1]);
                sourceColorKey = parameters[2];
                if (capabilities.IsSupported(Capability.Window_BlendingType_DstColorKey) == CommandStatus.OK)
                {
                    destinationColorKey = parameters[3];
                }

                return CommandStatus.OK;
            }

            public CommandStatus SetWindowBlending(int index, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
            {
                // Unlike SetWindowImageOverlay, an unsupported capability stops this call, and its
                // status is returned without sending anything.
                NetworkAPICapabilities capabilities = appliance.capabilities;

                //capabilities can be different depending if we are setting setWindowBlendingTypeDstColor
                if (blendingType != BlendingType.DstColorKey)
                {
                    CommandStatus supportState = capabilities.IsSupported(Capability.Window_BlendingType);
                    if (supportState != CommandStatus.OK)
                        return supportState;
                }
                else
                {
                    CommandStatus supportState = capabilities.IsSupported(Capability.Window_BlendingType_DstColorKey);
                    if (supportState != CommandStatus.OK)
                        return supportState;
                }

                StringBuilder cmd = new StringBuilder();
                cmd.Append("SetWindow \"" + Name + "\" " + index.ToString());
                cmd.Append(" /BT:" + blendingType.ToString());

                // Example: DstColorKey with key K on window 2 of L1 gives SetWindow "L1" 2
                // /BT:DstColorKey /DCK:K. Undefined, Default and Solid send /BT only.
                switch (blendingType)
                {
                    case BlendingType.Alpha:
                        cmd.Append(" /BA:" + alpha.ToString());
                        break;
                    case BlendingType.SrcColorKey:
                        cmd.Append(" /SCK:" + sourceColorKey);
                        break;
                    case BlendingType.SrcColorKeyAlpha:
                        cmd.Append(" /BA:" + alpha.ToString()+ " /SCK:" + sourceColorKey);
                        break;
                    case BlendingType.DstColorKey:
                        cmd.Append(" /DCK:" + destinationColorKey);
                        break;
                    case BlendingType.Undefined:
                    case BlendingType.Default:
                    case BlendingType.Solid:
                        break;
                    default:
                        break;
                }

                return ErrorFromResult(appliance.SendCommand(cmd.ToString()));
            }

            public CommandStatus GetWindowClientData(int index, string clientName, string valueName, out string value)
            {
                value = string.Empty;

                // Client and value names are quoted but not escaped, unlike the value in
                // SetWindowClientData.
                string cmd = "GetWindowClientData \"" + Name + "\" " + index.ToString() + " \"" + clientName + "\" \"" + valueName + "\"";
                string response = appliance.SendCommand(cmd);

                //If response is quoted, then remove quotes and return response
                if (response.StartsWith("\"") && response.EndsWith("\""))
                {
                    // Removes the closing quote first and then the opening one: a reply of "abc"
                    // becomes abc, and any inner characters are kept as received.
                    value = response.Remove(response.Length - 1, 1).Remove(0, 1);   //get rid of leading and ending quotes
                    return CommandStatus.OK;
                }

                //otherwise, return command failueure status
                return ErrorFromResult(response);
            }

            public CommandStatus SetWindowClientData(int index, string clientName, string valueName, string value, bool noDatabaseSave = false)
            {
                // A null value is sent as empty, and each quote inside it is doubled, so a"b goes
                // out as "a""b". The NoDatabaseSave keyword is added at the end only when
                // requested.
                string cmd = "SetWindowClientData \"" + Name + "\" " + index.ToString() + " \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"" + (noDatabaseSave ? " NoDatabaseSave" : "");
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            public CommandStatus DeleteWindowClientData(int index, string clientName, string valueName)
            {
                // Uses the same name, index, client and value layout as GetWindowClientData.
                string cmd = "DeleteWindowClientData \"" + Name + "\" " + index.ToString() + " \"" + clientName + "\" \"" + valueName + "\"";
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Differs from DeleteAllWindowScheduleItems only in having no window index before /a.
            /// </summary>
            public CommandStatus DeleteAllScheduleItems()
            {
                //The scheduler may not be supported, check for this to avoid sending 
                //unsupported command
                var supportState = appliance.capabilities.IsSupported_Base_Scheduler;
                if (supportState != CommandStatus.OK)
                    return supportState;

                //Remove all schedule items
                string cmd = "DeleteScheduleItem \"" + Name + "\" /a";
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Sends one number after the name; the two-argument overload sends two, with the
            /// window index first.
            /// </summary>
            public CommandStatus DeleteScheduleItem(int itemIndex)
            {
                //The scheduler may not be supported, check for this to avoid sending 
                //unsupported command
                var supportState = appliance.capabilities.IsSupported_Base_Scheduler;
                if (supportState != CommandStatus.OK)
                    return supportState;

                //Remove schedule item
                string cmd = "DeleteScheduleItem \"" + Name + "\" " + itemIndex.ToString();
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// The window index comes before /a, so only that window's items are addressed.
            /// </summary>
            public CommandStatus DeleteAllWindowScheduleItems(int windowIndex)
            {
                //The scheduler may not be supported, check for this to avoid sending 
                //unsupported command
                var supportState = appliance.capabilities.IsSupported_Base_Scheduler;
                if (supportState != CommandStatus.OK)
                    return supportState;


                //Remove all schedule items
                string cmd = "DeleteScheduleItem \"" + Name + "\" " + windowIndex.ToString() + " /a";
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            public CommandStatus DeleteScheduleItem(int windowIndex, int itemIndex)
            {
                //The scheduler may not be supported, check for this to avoid sending 
                //unsupported command
                var supportState = appliance.capabilities.IsSupported_Base_Scheduler;
                if (supportState != CommandStatus.OK)
                    return supportState;


                //Remove schedule item
                string cmd = "DeleteScheduleItem \"" + Name + "\" " + windowIndex.ToString() + " " + itemIndex.ToString();
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// schedule is appended raw, neither quoted nor escaped, so the caller must pass it
            /// already in command form.
            /// </summary>
            public CommandStatus AppendScheduleItem(int windowIndex, string schedule)
            {
                //The scheduler may not be supported, check for this to avoid sending 
                //unsupported command
                var supportState = appliance.capabilities.IsSupported_Base_Scheduler;
                if (supportState != CommandStatus.OK)
                    return supportState;


                //Append Item
                string cmd = "SetScheduleItem \"" + Name + "\" " + windowIndex.ToString() + " Append " + schedule;
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Same as AppendScheduleItem, but with no window index after the layout name.
            /// </summary>
            public CommandStatus AppendScheduleItemToLayout(string schedule)
            {
                //The scheduler may not be supported, check for this to avoid sending 
                //unsupported command
                var supportState = appliance.capabilities.IsSupported_Base_Scheduler;
                if (supportState != CommandStatus.OK)
                    return supportState;


                //Append Item
                string cmd = "SetScheduleItem \"" + Name + "\" Append " + schedule;
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Any status other than OK from the Layout_DateTime check is reported as Unsupported.
            /// dateTimeWindow.ToString() supplies the arguments, so a null dateTimeWindow throws
            /// NullReferenceException.
            /// </summary>
            public CommandStatus ShowLayoutDateTime(DateTimeWindow dateTimeWindow)
            {
                //Check support state
                if (appliance.capabilities.IsSupported(Capability.Layout_DateTime) != CommandStatus.OK)
                    return CommandStatus.Unsupported;

                string cmd = "ShowLayoutDateTime \"" + Name + "\" " + dateTimeWindow.ToString();
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Shares the Layout_DateTime gate with ShowLayoutDateTime and sends only the layout
            /// name.
            /// </summary>
            public CommandStatus HideLayoutDateTime()
            {
                //Check support state
                if (appliance.capabilities.IsSupported(Capability.Layout_DateTime) != CommandStatus.OK)
                    return CommandStatus.Unsupported;

                string cmd = "HideLayoutDateTime \"" + Name + "\"";
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// dateTimeWindow stays null when the capability is missing or the plain Layout reply
            /// has no "DateTime Window" field, so callers must check for null even when the result
            /// is OK.
            /// </summary>
            public CommandStatus GetLayoutDateTime(out DateTimeWindow dateTimeWindow)
            {
                dateTimeWindow = null;

                //Check support state
                if (appliance.capabilities.IsSupported(Capability.Layout_DateTime) != CommandStatus.OK)
                    return CommandStatus.Unsupported;

                string response = GetField(appliance.SendCommand("Layout \"" + Name + "\""), "DateTime Window");
                if (response != string.Empty)
                {
                    dateTimeWindow = DateTimeWindow.FromString(response);
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Requires Audio_Core and returns Unsupported when AudioTracks_Single_Output is
            /// supported; otherwise the AudioTrack field text is returned unsplit.
            /// </summary>
            public CommandStatus GetLayoutAudioTrack(out string audioTrackName)
            {
                audioTrackName = string.Empty;

                //Ensure proper version of firmware to use this command
                CommandStatus status = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (status != CommandStatus.OK)
                    return status;

                status = appliance.capabilities.IsSupported(Capability.AudioTracks_Single_Output);
                if (CommandStatus.OK == status)
                {
                    return CommandStatus.Unsupported;
                }

                string response = appliance.SendCommand("Layout \"" + Name + "\"");
                audioTrackName = GetField(response, "AudioTrack");

                return CommandStatus.OK;
            }

            /// <summary>
            /// Only Audio_Core is required. The AudioTrack field is split on commas with empty
            /// pieces dropped, e.g. Main,Alt gives two names; with no pieces, the empty list
            /// created at the start is returned.
            /// </summary>
            public CommandStatus GetLayoutAudioTracks(out List<string> audioTrackNames)
            {
                audioTrackNames = new List<string>();

                //Ensure proper version of firmware to use this command
                CommandStatus status = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (status != CommandStatus.OK)
                    return status;

                string response = appliance.SendCommand("Layout \"" + Name + "\"");
                var audioTrackNamesStrings = GetField(response, "AudioTrack").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (audioTrackNamesStrings.Length > 0)
                {
                    audioTrackNames = new List<string>(audioTrackNamesStrings);
                }
                return CommandStatus.OK;
            }
        }
    }
}
