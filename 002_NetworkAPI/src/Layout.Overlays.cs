/*
 * Builds text commands for a layout and its windows, sends each one through the owning appliance's
 * SendCommand, and turns the replies into out values or a CommandStatus. Setters pass the reply to
 * ErrorFromResult. Many getters ask for the layout or window description, pull one named field
 * with GetField, split it on commas and assign defaults first, so short fields leave known values.
 * Optional switches for blending, filtering, scheduling and date-time depend on the appliance's
 * capabilities object. Some methods use it to drop switches, and others return early without
 * sending. The layout Name is quoted into each layout or window command, and windows are addressed
 * by index.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections.Generic;


namespace NetworkAPI
{
	public partial class Appliance
	{
		public partial class Layout
		{
			/// <summary>
			/// Lists image names by splitting the Image reply on CR, LF and double quotes and
			/// dropping empty pieces. A reply of "a.png" and "b.png" on two quoted lines gives
			/// {a.png, b.png}. No call to ErrorFromResult is made, so the status is OK for any
			/// reply.
			/// </summary>
			public CommandStatus GetLayoutImages(out string[] images)
			{
				string response = this.appliance.SendCommand("Image");
				images = response.Split(new Char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);

				return Appliance.CommandStatus.OK;
			}

			/// <summary>
			/// An empty image sends only the quoted layout name, with no position. Otherwise the
			/// position and the quoted image follow: Name Main, image logo.png and location (10,20)
			/// give SetLayoutImage "Main" 10,20 "logo.png". Only String.Empty takes the first
			/// branch. A null image falls to the second and concatenates as an empty quoted name
			/// after the position.
			/// </summary>
			public CommandStatus SetLayoutImage(string image, Point location)
			{
				string cmd;

                if (String.Empty == image)
                {
                    cmd = "SetLayoutImage \"" + this.Name + "\"";
                }
				else
				{
                    cmd = "SetLayoutImage \"" + this.Name + "\" " + location.X + "," + location.Y + " \"" + image + "\"";
                }

                return ErrorFromResult(this.appliance.SendCommand(cmd));
			}
            /// <summary>
            /// Sends the same command as the three-argument overload. The blending switches are
            /// added only for a non-empty image, and only when all three layout-image blending
            /// capabilities report OK; otherwise the command goes out without them. For Alpha,
            /// alpha 128 and key 0x00FF00FF the tail is /BT:Alpha /BA:128 /SCK:0x00FF00FF.
            /// </summary>
            public CommandStatus SetLayoutImage(string image, Point location, BlendingType blendingType, string sourceColorKey, int alpha)
            {
                StringBuilder cmd = new StringBuilder("SetLayoutImage \"" + this.Name + "\"");

                if (String.Empty != image)
                {
                    cmd.Append(" " + location.X + "," + location.Y + " \"" + image + "\"");

                    NetworkAPICapabilities caps = this.appliance.capabilities;
                    if (
                        ((int)(caps.IsSupported(Capability.LayoutImage_BlendingType)) == (int)CommandStatus.OK) &&
                        (((int)caps.IsSupported(Capability.LayoutImage_BlendingType_Alpha)) == (int)CommandStatus.OK) &&
                        (((int)caps.IsSupported(Capability.LayoutImage_BlendingType_SrcColorKey)) == (int)CommandStatus.OK)
                    )
                    {
                        cmd.Append(" /BT:" + blendingType.ToString());
                        cmd.Append(" /BA:" + alpha.ToString());
                        cmd.Append(" /SCK:" + sourceColorKey);
                    }
                }
                return ErrorFromResult(this.appliance.SendCommand(cmd.ToString()));
            }

			/// <summary>
			/// Runs the full query and discards the blending outputs.
			/// </summary>
			public CommandStatus GetLayoutImage(out string image, out Point location)
			{
                BlendingType blendingType;
                string sourceColorKey;
                int alpha;

                return GetLayoutImage(out image, out location, out blendingType, out sourceColorKey, out alpha);                
			}

            /// <summary>
            /// Defaults are assigned first, so parts missing from the reply leave known values. The
            /// BackgroundImage field of the layout's /W description is split on commas. Parts 0 and
            /// 1 are X and Y, and part 2 is the image with its quotes removed. With six or more
            /// parts, the blending type, alpha and source color key follow. For
            /// 10,20,"logo.png",Alpha,128,0x00FF00FF this yields (10,20), logo.png, Alpha, 128 and
            /// 0x00FF00FF. Fewer than three parts keep every default.
            /// </summary>
            public CommandStatus GetLayoutImage(out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out int alpha)
            {
                location = new Point(0, 0);
                image = string.Empty;
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                alpha = 255;

                string response = appliance.SendCommand("Layout \"" + Name + "\" /W");
                string backgroundImage = GetField(response, "BackgroundImage");

                string[] parameters = backgroundImage.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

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
                }

                return CommandStatus.OK;
            }


            /// <summary>
            /// The VideoBorder field must split into exactly three comma parts: type, thickness and
            /// color. A field ending in ,5,0x00FF0000 gives thickness 5 and that color string. Any
            /// other count, more parts included, returns None with thickness 3 and color
            /// 0x00C0C0C0.
            /// </summary>
            public CommandStatus GetLayoutBorder(out VideoBorder type, out int thickness, out string color)
            {
                type = VideoBorder.None;

                string response = appliance.SendCommand("Layout \"" + Name + "\" /W");
                string videoBorder = GetField(response, "VideoBorder");

                string[] parameters = videoBorder.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (parameters.Length == 3)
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
            /// Sends the type name, thickness and color as the /T, /S and /C switches, as in
            /// SetBorders "Main" /T:&lt;type name&gt; /S:3 /C:0x00C0C0C0. The color string is
            /// passed through unchanged.
            /// </summary>
            public CommandStatus SetLayoutBorder(VideoBorder type, int thickness, string color)
            {
                string cmd = "SetBorders \"" + Name + "\" /T:" + type.ToString() + " /S:" + thickness.ToString() + " /C:" + color;
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Parses the border the same way as GetLayoutBorder, but reads the VideoBorder field
            /// of one window's description, chosen by index, instead of the layout's.
            /// </summary>
            public CommandStatus GetWindowBorderOverride(int index, out VideoBorder type, out int thickness, out string color)
            {
                string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());
                string videoBorder = GetField(response, "VideoBorder");

                string[] parameters = videoBorder.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (parameters.Length == 3)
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
            /// Writes a per-window border with the same /T, /S and /C switches as SetLayoutBorder,
            /// placing the window index after the quoted layout name.
            /// </summary>
            public CommandStatus SetWindowBordersOverride(int index, VideoBorder type, int thickness, string color)
            {
                string cmd = "SetWindowBordersOverride \"" + Name + "\" " + index.ToString() + " /T:" + type.ToString() + " /S:" + thickness.ToString() + " /C:" + color;
                return ErrorFromResult(appliance.SendCommand(cmd));
            }

			/// <summary>
			/// Runs the full query and discards the blending and color key outputs.
			/// </summary>
			public CommandStatus GetWindowImageOverlay(int index, out string image, out Point location)
			{
                BlendingType blendingType;
                string sourceColorKey;
                string destinationColorKey;
                int alpha;

                return GetWindowImageOverlay(index, out image, out location, out blendingType, out sourceColorKey,
                                             out destinationColorKey, out alpha);
			}

            /// <summary>
            /// Parses the window's OverlayImage field the same way GetLayoutImage parses
            /// BackgroundImage, with one optional extra part. The destination color key at part 6
            /// is read only when at least seven comma parts are present. Exactly six parts leave
            /// the destination key at its 0x00000000 default.
            /// </summary>
            public CommandStatus GetWindowImageOverlay(int index, out string image, out Point location,
                                                       out BlendingType blendingType, out string sourceColorKey,
                                                       out string destinationColorKey, out int alpha)
            {
                location = new Point(0, 0);
                image = string.Empty;
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;

                string response = appliance.SendCommand("window \"" + Name + "\" " + index.ToString());
                string overlayImage = GetField(response, "OverlayImage");

                string[] parameters = overlayImage.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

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
			/// Unlike SetLayoutImage, an empty image still sends an explicit 0,0 position and an
			/// empty quoted name, as in SetWindowImageOverlay "Main" 2 0,0 "". A non-empty image
			/// sends its own position, as in SetWindowImageOverlay "Main" 2 10,20 "logo.png".
			/// </summary>
			public CommandStatus SetWindowImageOverlay(int index, string image, Point location)
			{
				string cmd;
                if (string.Empty == image)
                {
                    cmd = "SetWindowImageOverlay \"" + Name + "\" " + index.ToString() + " 0,0 \"\"";
                }
                else
                {
                    cmd = "SetWindowImageOverlay \"" + Name + "\" " + index.ToString() + " " + location.X + "," + location.Y + " \"" + image + "\"";
                }

                return ErrorFromResult(appliance.SendCommand(cmd));
			}
            /// <summary>
            /// Position and image are written as in the three-argument overload, and the blending
            /// switches then depend on the type. DstColorKey needs both destination-key
            /// capabilities and adds /BT and /DCK. Any other type needs the window overlay blending
            /// capability and adds /BT, plus /BA for Alpha, /SCK for SrcColorKey, or both for
            /// SrcColorKeyAlpha. Types outside the switch send /BT alone. When a needed capability
            /// is missing, the command still goes out, only without blending switches.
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

                NetworkAPICapabilities caps = appliance.capabilities;

                if (blendingType != BlendingType.DstColorKey)
                {
                    if (((int)(caps.IsSupported(Capability.Window_ImageOverlay_BlendingType)) == (int)CommandStatus.OK))
                    {
                        cmd.Append(" /BT:" + blendingType.ToString());
                        switch (blendingType)
                        {
                            case BlendingType.Alpha:
                                cmd.Append(" /BA:" + alpha.ToString());
                                break;
                            case BlendingType.SrcColorKey:
                                cmd.Append(" /SCK:" + sourceColorKey);
                                break;
                            case BlendingType.SrcColorKeyAlpha:
                                cmd.Append(" /BA:" + alpha.ToString());
                                cmd.Append(" /SCK:" + sourceColorKey);
                                break;
                        }
                    }
                }
                else
                {
                    if ((((int)caps.IsSupported(Capability.Window_ImageOverlay_BlendingType_DstColorKey)) == (int)CommandStatus.OK) &&
                       (((int)caps.IsSupported(Capability.Window_ImageOverlay_DstColorKey)) == (int)CommandStatus.OK))
                    {
                        cmd.Append(" /BT:" + blendingType.ToString());
                        cmd.Append(" /DCK:" + destinationColorKey);
                    }
                }
                return ErrorFromResult(appliance.SendCommand(cmd.ToString()));
            }

			/// <summary>
			/// The code indexes GetFields' result as rows of name and value. Length counts every
			/// cell, so Length / 2 is the row count. Each row whose name matches overlaytext in any
			/// letter case is parsed with TextOverlay.FromString, and reply order is kept. A window
			/// with no such rows gives an empty list and OK.
			/// </summary>
			public CommandStatus GetWindowTextOverlays(int index, out List<Appliance.TextOverlay> textOverlays)
			{
                textOverlays = new List<Appliance.TextOverlay>();

				string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());
				string[,] fields = GetFields(response);

				for (int i = 0; i < fields.Length / 2; i++)
				{
					if (fields[i, 0].ToLower().Equals("overlaytext"))
					{
						textOverlays.Add(Appliance.TextOverlay.FromString(fields[i, 1]));
					}
				}

				return CommandStatus.OK;
			}

			/// <summary>
			/// No space is added after the index because TextOverlay.ToString(appliance) begins its
			/// output with one. That method also chooses which optional switches to send, based on
			/// the appliance's capabilities.
			/// </summary>
			public CommandStatus AddWindowTextOverlay(int index, Appliance.TextOverlay textOverlay)
			{
                string cmd = "AddWindowTextOverlay \"" + Name + "\" " + index.ToString() + textOverlay.ToString(appliance);

				return ErrorFromResult(appliance.SendCommand(cmd));
			}

			public CommandStatus ClearWindowOverlay(int index)
			{
                return ErrorFromResult(appliance.SendCommand("ClearWindowOverlay  \"" + Name + "\" " + index.ToString()));
            }

			/// <summary>
			/// The /R switch takes two corners, not a size. Rectangle(10,20,100,50) is sent as
			/// /R:10,20,110,70, because Right is X + Width and Bottom is Y + Height.
			/// </summary>
			public CommandStatus SetWindowStreamingRegion(int index, Rectangle streamingRegion)
			{
                string cmd = "SetWindow \"" + Name + "\" " + index.ToString() +
                             " /R:" + streamingRegion.X + "," + streamingRegion.Y + "," + streamingRegion.Right + "," +
                             streamingRegion.Bottom;

				return ErrorFromResult(appliance.SendCommand(cmd));
			}

			/// <summary>
			/// Support is checked for the requested filtering value. A non-OK status is returned as
			/// is, without sending anything.
			/// </summary>
			public CommandStatus SetWindowFiltering(int index, ScalingFiltering filtering)
			{
				NetworkAPICapabilities caps = this.appliance.capabilities;
				CommandStatus status = caps.IsSupported_WindowFiltering(filtering);
				if(status != CommandStatus.OK)
					return status;

				string cmd =
					"SetWindow \"" + this.Name + "\"" + " " +
					index.ToString() + " " +
					"/F:" + filtering.ToString();

                return ErrorFromResult(appliance.SendCommand(cmd));
			}

			/// <summary>
			/// Support is checked for Bilinear, the default assigned just above, before the window
			/// is queried. The WindowFiltering field is then parsed, with Bilinear passed to
			/// EnumTryParse as the fallback.
			/// </summary>
			public CommandStatus GetWindowFiltering(int index, out ScalingFiltering filtering)
			{
				filtering = ScalingFiltering.Bilinear;

				NetworkAPICapabilities caps = this.appliance.capabilities;
				CommandStatus status = caps.IsSupported_WindowFiltering(filtering);
				if(status != CommandStatus.OK)
					return status;

				String response = appliance.SendCommand("Window \"" + this.Name + "\" " + index.ToString());

                filtering = EnumTryParse<ScalingFiltering>(GetField(response, "WindowFiltering"), ScalingFiltering.Bilinear);
				return CommandStatus.OK;
			}

			/// <summary>
			/// Defaults are set before the capability check, so a call on an appliance without the
			/// capability returns with default blending outputs. The BlendingOptions field gives
			/// the blending type, alpha and source color key at positions 0 to 2. Position 3, the
			/// destination key, is read only when the window destination-key capability reports OK.
			/// </summary>
			public CommandStatus GetWindowBlending(int index, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
			{
				blendingType = BlendingType.Default;
				sourceColorKey = "0x00000000";
				destinationColorKey = "0x00000000";
				alpha = 255;

				NetworkAPICapabilities caps = appliance.capabilities;
				CommandStatus status = caps.IsSupported(Capability.Window_BlendingType);
				if(status != CommandStatus.OK)
					return status;

				string response = appliance.SendCommand("Window \"" + Name + "\" " + index.ToString());

                var commandStatus = ErrorFromResult(response);
                if (commandStatus != CommandStatus.UnknownError)
                    return commandStatus;
                
                string field = GetField(response, "BlendingOptions");
				string[] parameters = SplitParameters(field);

                blendingType = EnumTryParse<BlendingType>(parameters[0], BlendingType.Default);
				alpha = Convert.ToInt32(parameters[1]);
				sourceColorKey = parameters[2];
				if ((int)caps.IsSupported(Capability.Window_BlendingType_DstColorKey) == (int) CommandStatus.OK)
				{
					destinationColorKey = parameters[3];
				}

				return CommandStatus.OK;
			}

			/// <summary>
			/// The capability checked depends on the type: DstColorKey needs the window
			/// destination-key capability, and any other type needs the general window blending
			/// capability. If the needed one is missing, its status is returned before anything is
			/// sent. The switch then adds only the values that type uses. SrcColorKeyAlpha with
			/// alpha 128 and key 0x00FF00FF on window 2 of Main gives SetWindow "Main" 2
			/// /BT:SrcColorKeyAlpha /BA:128 /SCK:0x00FF00FF.
			/// </summary>
			public CommandStatus SetWindowBlending(int index, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
			{
				NetworkAPICapabilities caps = appliance.capabilities;

				if (blendingType != BlendingType.DstColorKey)
				{
					CommandStatus status = caps.IsSupported(Capability.Window_BlendingType);
					if (status != CommandStatus.OK)
						return status;
				}
				else
				{
					CommandStatus status = caps.IsSupported(Capability.Window_BlendingType_DstColorKey);
					if (status != CommandStatus.OK)
						return status;
				}

				StringBuilder cmd = new StringBuilder();
				cmd.Append("SetWindow \"" + Name + "\" " + index.ToString());
                cmd.Append(" /BT:" + blendingType.ToString());

			    switch (blendingType)
			    {
				case BlendingType.Alpha:
					cmd.Append(" /BA:" + alpha.ToString());
					break;
				case BlendingType.SrcColorKey:
					cmd.Append(" /SCK:" + sourceColorKey);
					break;
				case BlendingType.SrcColorKeyAlpha:
					cmd.Append(" /BA:" + alpha.ToString() + " /SCK:" + sourceColorKey);
					break;
				case BlendingType.DstColorKey:
					cmd.Append(" /DCK:" + destinationColorKey);
					break;
			    }
			    
				return ErrorFromResult(appliance.SendCommand(cmd.ToString()));
			}

			/// <summary>
			/// A value is recognised by a reply that starts and ends with a double quote. The two
			/// outer quotes are cut off and OK is returned. Any other reply goes to
			/// ErrorFromResult. Doubled quotes inside the value are left as they arrive.
			/// </summary>
			public CommandStatus GetWindowClientData(int index, string clientName, string valueName, out string value)
			{
				value = string.Empty;

				string cmd = 
					"GetWindowClientData \"" + this.Name + "\" " + index.ToString() + " " +
					"\"" + clientName + "\" " +
					"\"" + valueName + "\"";

				string response = this.appliance.SendCommand(cmd);

				if (response.StartsWith("\"") && response.EndsWith("\""))
				{
					// remove quotation marks at begining and end of
					// returned value
					value = response.Remove(response.Length - 1, 1).Remove(0, 1);
					return CommandStatus.OK;
				}
				return ErrorFromResult(response);
			}

			/// <summary>
			/// All four arguments are wrapped in quotes. Only quotes inside the value are
			/// doubled.
			/// </summary>
			public CommandStatus SetWindowClientData(int index, string clientName, string valueName, string value)
			{
				// A null value is sent as an empty quoted string, and He said "hi" is sent as "He
				// said ""hi""". Client and value names are quoted but not escaped.
				string cmd =
										"SetWindowClientData " +
										"\"" + this.Name + "\" " + index.ToString() + " " +
										"\"" + clientName + "\" " +
										"\"" + valueName + "\" " +
										"\"" + (value ?? string.Empty).Replace("\"", "\"\"") +"\"";

				return ErrorFromResult(this.appliance.SendCommand(cmd));
			}

			/// <summary>
			/// Removes one named value for a client on a window, using the same quoted argument
			/// layout as the get and set calls.
			/// </summary>
			public CommandStatus DeleteWindowClientData(int index, string clientName, string valueName)
			{
				string cmd =
										"DeleteWindowClientData " +
										"\"" + this.Name + "\" " + index.ToString() + " " +
										"\"" + clientName + "\" " +
										"\"" + valueName + "\"";

				return ErrorFromResult(this.appliance.SendCommand(cmd));
			}

            #region Base
            /// <summary>
            /// Deletes every layout-level schedule item with the /a switch and no window index.
            /// Like each scheduler method here, it returns the Base_Scheduler capability status
            /// unchanged when that status is not OK.
            /// </summary>
            public CommandStatus DeleteAllScheduleItems()
            {
                NetworkAPICapabilities caps = this.appliance.capabilities;
                CommandStatus status = caps.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                    return status;

                string cmd =
                    "DeleteScheduleItem \"" + this.Name + "\" /a";

                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// With a single integer, the item index is layout-level. The two-integer overload
            /// below takes a window index first.
            /// </summary>
            public CommandStatus DeleteScheduleItem(int itemIndex)
            {
				NetworkAPICapabilities caps = this.appliance.capabilities;
				CommandStatus status = caps.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;

                string cmd =
                    "DeleteScheduleItem \"" + this.Name + "\" " + itemIndex.ToString();

                return ErrorFromResult(appliance.SendCommand(cmd));
            }
            #endregion Base

            #region Scheduler
            /// <summary>
            /// Window-level form of DeleteAllScheduleItems: the window index comes before the /a
            /// switch.
            /// </summary>
            public CommandStatus DeleteAllWindowScheduleItems(int windowIndex)
            {
                NetworkAPICapabilities caps = this.appliance.capabilities;
                CommandStatus status = caps.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                    return status;

                string cmd =
                    "DeleteScheduleItem \"" + this.Name + "\" " + windowIndex.ToString() + " /a";

                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// Sends the window index, then the item index, as in DeleteScheduleItem "Main" 2 0.
            /// </summary>
            public CommandStatus DeleteScheduleItem(int windowIndex, int itemIndex)
            {
				NetworkAPICapabilities caps = this.appliance.capabilities;
				CommandStatus status = caps.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;

                string cmd =
                    "DeleteScheduleItem \"" + this.Name + "\" " + windowIndex.ToString() + " " + itemIndex.ToString();

                return ErrorFromResult(appliance.SendCommand(cmd));
            }

            /// <summary>
            /// The schedule text is appended raw after Append, with no quoting, so the caller must
            /// already supply it in the appliance's argument form.
            /// </summary>
            public CommandStatus AppendScheduleItem(int windowIndex, string schedule)
            {
				NetworkAPICapabilities caps = this.appliance.capabilities;
				CommandStatus status = caps.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;

                string cmd =
                    "SetScheduleItem \"" + this.Name + "\" " + windowIndex.ToString() + " Append " + schedule;

                return ErrorFromResult(appliance.SendCommand(cmd));
            }
            #endregion

            #region DateTime
            /// <summary>
            /// Layout-level form of AppendScheduleItem, with no window index between the layout
            /// name and Append.
            /// </summary>
            public CommandStatus AppendScheduleItemToLayout(string schedule)
            {
				NetworkAPICapabilities caps = this.appliance.capabilities;
				CommandStatus status = caps.IsSupported_Base_Scheduler;
				if(status != CommandStatus.OK)
					return status;

                string cmd =
                    "SetScheduleItem \"" + this.Name + "\" Append " + schedule;

                return ErrorFromResult(appliance.SendCommand(cmd));
            }

			/// <summary>
			/// Any non-OK capability status is reported as Unsupported rather than passed on. Every
			/// argument after the layout name comes from DateTimeWindow.ToString.
			/// </summary>
			public CommandStatus ShowLayoutDateTime(DateTimeWindow dateTimeWindow)
			{
                NetworkAPICapabilities caps = this.appliance.capabilities;
                CommandStatus status = caps.IsSupported(Capability.Layout_DateTime);
                if (status != CommandStatus.OK)
                    return Appliance.CommandStatus.Unsupported;

                String cmd = 
					"ShowLayoutDateTime \"" + this.Name + "\" " +
					dateTimeWindow.ToString();

                return ErrorFromResult(this.appliance.SendCommand(cmd));
			}

			/// <summary>
			/// Uses the same capability mapping as ShowLayoutDateTime and sends only the layout
			/// name.
			/// </summary>
			public CommandStatus HideLayoutDateTime()
			{
                NetworkAPICapabilities caps = this.appliance.capabilities;
                CommandStatus status = caps.IsSupported(Capability.Layout_DateTime);
                if (status != CommandStatus.OK)
                    return Appliance.CommandStatus.Unsupported;

                String cmd = "HideLayoutDateTime \"" + this.Name + "\"";

                return ErrorFromResult(this.appliance.SendCommand(cmd));
			}


			/// <summary>
			/// The out value stays null when the capability is missing or the DateTime Window field
			/// is empty; otherwise DateTimeWindow.FromString parses the field. This reads the plain
			/// layout description, without the /W switch that the image and border getters use.
			/// </summary>
			public CommandStatus GetLayoutDateTime(out DateTimeWindow dateTimeWindow)
			{
				dateTimeWindow = null;

                NetworkAPICapabilities caps = this.appliance.capabilities;
                CommandStatus status = caps.IsSupported(Capability.Layout_DateTime);
                if (status != CommandStatus.OK)
                    return Appliance.CommandStatus.Unsupported;

				string response = appliance.SendCommand("Layout \"" + Name + "\"");
                string dateTimeWindowString = GetField(response, "DateTime Window");
                if (dateTimeWindowString != string.Empty)
                {
                    dateTimeWindow = DateTimeWindow.FromString(dateTimeWindowString);
                }

				return CommandStatus.OK;
			}
            #endregion

            #region Audio
            /// <summary>
            /// When the capability status is not OK, it is returned as is and the track name stays
            /// empty. Otherwise the AudioTrack field is returned unparsed.
            /// </summary>
            public CommandStatus GetLayoutAudioTrack(out string audioTrackName)
            {
                audioTrackName = string.Empty;

                CommandStatus status = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                string response = appliance.SendCommand("Layout \"" + Name + "\"");

                audioTrackName = GetField(response, "AudioTrack");

                return CommandStatus.OK;
            }
            #endregion
		}
	}
}
