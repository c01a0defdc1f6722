using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

namespace NetworkAPI
{
    public partial class Appliance
    {
        public partial class Layout
        {
            /// <summary>
            /// Gets a list of layout images available on the appliance
            /// </summary>
            /// <param name="images">An empty array that will be populated with the available layout image names</param>
            /// <returns><b>CommandStatus.OK</b> on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus GetLayoutImages(out string[] images)
            {
                // Sends the bare Image command. The status returned below is always OK and is
                // taken from no part of the reply.
                string result = appliance.SendCommand("Image");
                
                // Splitting on CR, LF and the quote mark, with empty entries dropped, turns a
                // reply such as "a.jpg"\r\n"my logo.png" into the two names a.jpg and my logo.png.
                // Spaces are not separators, so names containing spaces stay whole.
                string[] separators = new string[] { "\r", "\n", "\"" };
                images = result.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Sets the background image that is to be used for the current layout on the appliance. If the string is empty,
            /// any existing image will be removed.
            /// </summary>
            /// <param name="image">The name of the image as listed on the appliance that should be used</param>
            /// <param name="location">The x,y coordinates on the desktop where the image will be placed. It will be cropped if it does not fit on the desktop</param>
            /// <returns><b>CommandStatus.OK</b> on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus SetLayoutImage(string image, Point location)
            {
                // An empty image sends only the layout name, which removes the current background,
                // and the location is then ignored. Otherwise, for layout Main at (10,20) with
                // logo.png, the command is SetLayoutImage "Main" 10,20 "logo.png". A null image is
                // not equal to string.Empty, so it takes the placement branch.
                string command = string.Empty == image ?
                    "SetLayoutImage \"" + Name + "\"" :
                    "SetLayoutImage \"" + Name + "\" " + location.X + "," + location.Y + " \"" + image + "\"";

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Sets the background image for the layout including the blending type which will be in effect.
            /// If the image string is empty then the remaining parameters are ignored, and the existing view backdrop is removed.
            /// </summary>
            /// <param name="image">The name of the image as listed on the appliance that should be used</param>
            /// <param name="location">The x,y coordinates on the desktop where the image will be placed. It will be cropped if it does not fit on the desktop</param>
            /// <param name="blendingType">The blending of the image</param>
            /// <param name="sourceColorKey">If the blending type is set to Source Color Key, the pixels in the image that have this color will be made transparent. (#AARRGGBB format)</param>
            /// <param name="alpha">If the blending type is set to Alpha, this is the alpha blending percentage of the image</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus SetLayoutImage(string image, Point location, Appliance.BlendingType blendingType, string sourceColorKey, int alpha)
            {
                StringBuilder sb = new StringBuilder("SetLayoutImage \"" + Name + "\"");
                // With an empty image no position or blending is sent, so every other argument is
                // ignored and the background is removed.
                if (string.Empty != image)
                {
                    sb.Append(" " + location.X + "," + location.Y + " \"" + image + "\"");
                    NetworkAPICapabilities capabilities = appliance.capabilities;
                    // Blending switches go out only when the appliance reports all three
                    // capabilities. Otherwise the image is still set without them, and no
                    // Unsupported status is returned.
                    if (CommandStatus.OK == capabilities.IsSupported(Capability.LayoutImage_BlendingType) &&
                        CommandStatus.OK == capabilities.IsSupported(Capability.LayoutImage_BlendingType_Alpha) &&
                        CommandStatus.OK == capabilities.IsSupported(Capability.LayoutImage_BlendingType_SrcColorKey))
                    {
                        // All three switches are sent together whatever the blending type, e.g.
                        // /BT:Alpha /BA:128 /SCK:0x00000000. Alpha and sourceColorKey must
                        // therefore hold values the appliance accepts even when the type does not
                        // use them.
                        sb.Append(" /BT:" + blendingType.ToString());
                        sb.Append(" /BA:" + alpha.ToString());
                        sb.Append(" /SCK:" + sourceColorKey);
                    }
                }

                return Appliance.ErrorFromResult(appliance.SendCommand(sb.ToString()));
            }

            /// <summary>
            /// Gets the background image that is currently being used for the current layout on the appliance.
            /// If no image is used, then the returned string will be empty.
            /// </summary>
            /// <param name="image">Returns the name of the image as listed on the appliance that is currently being used</param>
            /// <param name="location">Returns the x,y coordinates on the desktop where the image is being placed</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus GetLayoutImage(out string image, out Point location)
            {
                // The blending outputs are required by the full overload and are discarded here.
                BlendingType blendingType;
                string sourceColorKey;
                int alpha;
                return this.GetLayoutImage(out image, out location, out blendingType, out sourceColorKey, out alpha);
            }

            /// <summary>
            /// Gets the background image that is currently being used for the current layout on the appliance.
            /// If no image is used, then the returned string will be empty.
            /// </summary>
            /// <param name="image">Returns the name of the image as listed on the appliance that is currently being used</param>
            /// <param name="location">Returns the x,y coordinates on the desktop where the image is being placed</param>
            /// <param name="blendingType">The blending of the image</param>
            /// <param name="sourceColorKey">If the blending type is set to Source Color Key, the pixels in the image that have this color will be made transparent. (#AARRGGBB format)</param>
            /// <param name="alpha">If the blending type is set to Alpha, this is the alpha blending percentage of the image</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus GetLayoutImage(out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out int alpha)
            {
                // The caller gets these defaults when the layout has no background image or the
                // field has fewer than three comma-separated parts.
                location = new Point(0,0);
                image = string.Empty;
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                alpha = 255;

                // The /W form of the Layout query is used here and in GetLayoutBorder.
                // GetLayoutDateTime and GetLayoutAudioTrack query without it.
                string result = appliance.SendCommand("Layout \"" + this.Name + "\" /W");
                string backgroundImageString = Appliance.GetField(result, "BackgroundImage");

                // The field is read as x,y,"name"[,type,alpha,sourceKey], e.g.
                // 10,20,"logo.png",Alpha,128,0x00000000. Splitting on every comma means the name
                // is taken to contain none.
                string[] parts = backgroundImageString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // int.Parse throws FormatException if either coordinate is not an integer.
                if (parts.Length >= 3)
                {
                    // There is a position and image name
                    location = new Point(int.Parse(parts[0]), int.Parse(parts[1]));
                    image = parts[2].Replace("\"", string.Empty);
                }
                // Blending is read only when all three trailing values are present. With four or
                // five parts the blending defaults remain.
                if (parts.Length >= 6)
                {
                    // There are blending parameters too
                    blendingType = Appliance.EnumTryParse<BlendingType>(parts[3], BlendingType.Default);
                    // Alpha comes before the source key in the reply, the same order as /BA then
                    // /SCK when setting.
                    alpha = Convert.ToInt32(parts[4]);
                    sourceColorKey = parts[5];
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Gets the border settings for the current layout.
            /// </summary>
            /// <param name="type">Returns the type of border used for the current layout.</param>
            /// <param name="thickness">Returns a count of desktop pixels for the border thickness, not including glow.</param>
            /// <param name="color">Returns the color in #AARRGGBB format for the current layout border.</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed.</returns>
            /// Example: GetLayoutBorder returns:
            /// None,3,0x00C0C0C0
            public Appliance.CommandStatus GetLayoutBorder(out Appliance.VideoBorder type, out int thickness, out string color)
            {
                type = Appliance.VideoBorder.None;

                // Border settings come from the VideoBorder field of the same /W layout query,
                // e.g. None,3,0x00C0C0C0.
                string result = appliance.SendCommand("Layout \"" + this.Name + "\" /W");
                string videoBorder = Appliance.GetField(result, "VideoBorder");
                string[] parts = videoBorder.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Anything other than exactly three parts, including an empty field, falls back to
                // None, 3 and 0x00C0C0C0. Both branches assign every out parameter because C#
                // requires that before returning.
                if (parts.Length == 3)
                {
                    type = (Appliance.VideoBorder)Appliance.EnumTryParse<VideoBorder>(parts[0], VideoBorder.None);
                    thickness = Convert.ToInt32(parts[1]);
                    color = parts[2];
                }
                else
                {
                    thickness = 3;
                    color = "0x00C0C0C0";
                    type = Appliance.VideoBorder.None;
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Sets the border settings for the current layout.
            /// </summary>
            /// <param name="type">The type of border to use for the current layout.</param>
            /// <param name="thickness">The pixel thickness, not including glow.</param>
            /// <param name="color">The color in #AARRGGBB format.</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed.</returns>
            public Appliance.CommandStatus SetLayoutBorder(Appliance.VideoBorder type, int thickness, string color)
            {
                // Example: SetBorders "Main" /T:None /S:3 /C:0x00C0C0C0. The color is sent
                // verbatim.
                string command = "SetBorders \"" + this.Name + "\" " + 
                    "/T:" + type.ToString() + " " +
                    "/S:" + thickness.ToString() + " " +
                    "/C:" + color;

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Gets the border settings for the window at the index.
            /// </summary>
            /// <param name="index">The index of the window within the layout. Zero based index.</param>
            /// <param name="type">Returns the type of border used for the current layout.</param>
            /// <param name="thickness">Returns a count of desktop pixels for the border thickness, not including glow.</param>
            /// <param name="color">Returns the color in #AARRGGBB format for the current layout border.</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed.</returns>
            /// Example: GetWindowBorderOverride 0 returns:
            /// None,3,0x00C0C0C0
            public Appliance.CommandStatus GetWindowBorderOverride(int index, out Appliance.VideoBorder type, out int thickness, out string color)
            {
                // Window borders come from the Window query for one window index. Parsing and
                // fallbacks match GetLayoutBorder.
                string result = appliance.SendCommand("Window \"" + this.Name + "\" " + index.ToString());
                string videoBorder = Appliance.GetField(result, "VideoBorder");
                string[] parts = videoBorder.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length == 3)
                {
                    type = (Appliance.VideoBorder)Appliance.EnumTryParse<VideoBorder>(parts[0], VideoBorder.None);
                    thickness = Convert.ToInt32(parts[1]);
                    color = parts[2];
                }
                else
                {
                    thickness = 3;
                    color = "0x00C0C0C0";
                    type = Appliance.VideoBorder.None;
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Sets the border settings for the window at the index.
            /// </summary>
            /// <param name="index">The index of the window within the layout.</param>
            /// <param name="type">The type of border to use for the current layout.</param>
            /// <param name="thickness">The pixel thickness, not including glow.</param>
            /// <param name="color">The color in #AARRGGBB format.</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed.</returns>
            public Appliance.CommandStatus SetWindowBordersOverride(int index, Appliance.VideoBorder type, int thickness, string color)
            {
                // Same switches as SetBorders, with the window index after the layout name, e.g.
                // SetWindowBordersOverride "Main" 1 /T:None /S:3 /C:0x00C0C0C0.
                string command = "SetWindowBordersOverride \"" + this.Name + "\" " + index.ToString() + " " +
                    "/T:" + type.ToString() + " " +
                    "/S:" + thickness.ToString() + " " +
                    "/C:" + color;

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Gets the image overlay for a Window in the Layout
            /// </summary>
            /// <param name="index">Window index, zero based</param>
            /// <param name="image">Returns the name of the image as listed on the appliance that is currently being used</param>
            /// <param name="location">Returns the x,y coordinates on the desktop where the image is being placed</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus GetWindowImageOverlay(int index, out string image, out Point location)
            {                
                // These outputs of the full overload are discarded here.
                BlendingType blendingType;
                string sourceColorKey, destinationColorKey;
                int alpha;
                return this.GetWindowImageOverlay(index, out image, out location, out blendingType, out sourceColorKey, out destinationColorKey, out alpha);               
            }

            /// <summary>
            /// Gets the image overlay for a Window in the Layout
            /// </summary>
            /// <param name="index">Window index, zero based</param>
            /// <param name="image">Returns the name of the image as listed on the appliance that is currently being used</param>
            /// <param name="location">Returns the x,y coordinates on the desktop where the image is being placed</param>
            /// <param name="blendingType">The blending of the image</param>
            /// <param name="sourceColorKey">If the blending type is set to Source Color Key, the pixels in the image that have this color will be made transparent. (#AARRGGBB format)</param>
            /// <param name="destinationColorKey">If the blending type is set to Destination Color Key, the image will only show where the destination (background) color matches (#AARRGGBB format)</param>
            /// <param name="alpha">If the blending type is set to Alpha, this is the alpha blending percentage of the image</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus GetWindowImageOverlay(int index, out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
            {
                // The caller gets these defaults when the window has no overlay image or the field
                // is too short.
                location = new Point(0,0);
                image = string.Empty;
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;

                string result = appliance.SendCommand("window \"" + this.Name + "\" " + index.ToString());

                string overlayImageString = Appliance.GetField(result, "OverlayImage");
                // The field is read as x,y,"name"[,type,alpha,sourceKey[,destinationKey]], with
                // the same comma rule as the layout background.
                string[] parameters = overlayImageString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (parameters.Length >= 3)
                {
                    // There is a position and image name
                    location = new Point(int.Parse(parameters[0]), int.Parse(parameters[1]));
                    image = parameters[2].Replace("\"", string.Empty);
                }
                if (parameters.Length >= 6)
                {
                    // There are blending parameters too
                    blendingType = Appliance.EnumTryParse<BlendingType>(parameters[3], BlendingType.Default);
                    alpha = Convert.ToInt32(parameters[4]);
                    sourceColorKey = parameters[5];
                    // The destination key is the optional seventh part. Without it the default
                    // stays.
                    if (parameters.Length >= 7)
                    {
                        destinationColorKey = parameters[6];
                    }
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Sets an image overlay for the window at the given index. To remove the current overlay, pass in a 
            /// blank string for the image name.
            /// </summary>
            /// <param name="image">The name of the image as listed on the appliance that should be used</param>
            /// <param name="location">The x,y coordinates on the desktop where the image will be placed. It will be cropped if it does not fit on the window</param>
            /// <returns><b>CommandStatus.OK</b> on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus SetWindowImageOverlay(int index, string image,  Point location)
            {
                string command;
                if (string.Empty == image)
                {
                    // Unlike SetLayoutImage, removal still sends a position and an empty quoted
                    // name, 0,0 "", and the location argument is ignored.
                    command = "SetWindowImageOverlay \"" + this.Name + "\" " + index.ToString() + " " + "0,0 \"\"";
                }
                else
                {
                    command = "SetWindowImageOverlay \"" + this.Name + "\" " + index.ToString() + " " +
                    location.X + "," + location.Y + " \"" + image + "\"";
                }

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Sets an image overlay for the window at the given index. To remove the current overlay, pass in a 
            /// blank string for the image name.
            /// </summary>
            /// <param name="image">The name of the image as listed on the appliance that should be used</param>
            /// <param name="location">The x,y coordinates on the desktop where the image will be placed. It will be cropped if it does not fit on the window</param>
            /// <param name="blendingType">The blending of the image</param>
            /// <param name="sourceColorKey">If the blending type is set to Source Color Key, the pixels in the image that have this color will be made transparent. (#AARRGGBB format)</param>
            /// <param name="destinationColorKey">If the blending type is set to Destination Color Key, the image will only show where the destination (background) color matches (#AARRGGBB format)</param>
            /// <param name="alpha">If the blending type is set to Alpha, this is the alpha blending percentage of the image</param>
            /// <returns><b>CommandStatus.OK</b> on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus SetWindowImageOverlay(int index, string image, Point location, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
            {
                StringBuilder sb = new StringBuilder("SetWindowImageOverlay \"" + this.Name + "\" " + index.ToString() + " ");
                if (string.Empty == image)
                {
                    sb.Append("0,0 \"\"");
                }
                else
                {
                    sb.Append(location.X.ToString() + "," + location.Y.ToString() + " \"" + image + "\"");
                }

                NetworkAPICapabilities capabilities = appliance.capabilities;
                // DstColorKey needs its own pair of capabilities, and every other type needs only
                // Window_ImageOverlay_BlendingType. When the needed capability is missing the
                // overlay is still set, just without /BT and its values.
                if (blendingType != BlendingType.DstColorKey)
                {
                    if (CommandStatus.OK == capabilities.IsSupported(Capability.Window_ImageOverlay_BlendingType))
                    {
                        sb.Append(" /BT:" + blendingType.ToString());
                        // Only the values the chosen type uses are sent. Alpha adds /BA,
                        // SrcColorKey adds /SCK, SrcColorKeyAlpha adds both, and any other type
                        // sends /BT alone.
                        switch (blendingType)
                        {
                            case BlendingType.Alpha:
                                sb.Append(" /BA:" + alpha.ToString());
                                break;
                            case BlendingType.SrcColorKey:
                                sb.Append(" /SCK:" + sourceColorKey);
                                break;
                            case BlendingType.SrcColorKeyAlpha:
                                sb.Append(" /BA:" + alpha.ToString() + " /SCK:" + sourceColorKey);
                                break;
                        }
                    }
                }
                else
                {
                    if (CommandStatus.OK == capabilities.IsSupported(Capability.Window_ImageOverlay_BlendingType_DstColorKey) &&
                        CommandStatus.OK == capabilities.IsSupported(Capability.Window_ImageOverlay_DstColorKey))
                    {
                        // Destination key blending sends no alpha, so the alpha argument is
                        // ignored for this type.
                        sb.Append(" /BT:" + blendingType.ToString());
                        sb.Append(" /DCK:" + destinationColorKey);
                    }
                }

                return Appliance.ErrorFromResult(appliance.SendCommand(sb.ToString()));
            }

            /// <summary>
            /// Gets the list of TextOverlays on a window
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="overlays">The list of overlays on the specified window</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus GetWindowTextOverlays(int index, out List<Appliance.TextOverlay> textOverlays)
            {
                // The list is created before the query, so the caller gets an empty list rather
                // than null when the window has no text overlays.
                textOverlays = new List<TextOverlay>();

                string result = appliance.SendCommand("Window \"" + this.Name + "\" " + index.ToString());

                // GetFields yields an n-by-2 array of name and value pairs.
                string[,] parameters = Appliance.GetFields(result);                

                // Length of a two-dimensional array counts every element, so Length / 2 is the
                // number of pairs. For example, three fields give a Length of 6 and three rows.
                for (int i = 0; i < parameters.Length / 2; i++)
                {
                    // Names are matched case-insensitively. Each OverlayText field adds one
                    // overlay, in reply order.
                    if (parameters[i, 0].ToLower().Equals("overlaytext"))
                    {
                        textOverlays.Add(Appliance.TextOverlay.FromString(parameters[i,1]));
                    }
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Adds a text overlay to a window in the current layout
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="textOverlay">The text overlay to show on the window</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus AddWindowTextOverlay(int index, Appliance.TextOverlay textOverlay)
            {
                // No space is added after the index because TextOverlay.ToString(Appliance) starts
                // its output with one, e.g. AddWindowTextOverlay "Main" 0 "Hi" /A:MiddleCenter ...
                string command = "AddWindowTextOverlay \"" + this.Name + "\" " + index.ToString() + textOverlay.ToString(this.appliance);

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Clears all of the overlays (text or image) that are currently on a window. This does not affect the border of the window
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus ClearWindowOverlay(int index)
            {
                return Appliance.ErrorFromResult(appliance.SendCommand("ClearWindowOverlay  \"" + this.Name + "\" " + index.ToString()));
            }

            /// <summary>
            /// Sets the window capture region which is a portion of the capture source to capture and display inside the window
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="topLeft">A Rectangle that is the portion of the capture source that should be used for this window. If the Rectangle's height and width are 0, then the full frame will be used. If the region is bigger than the capture source, it will be bounded to fit.</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed</returns>
            public Appliance.CommandStatus SetWindowStreamingRegion(int index, Rectangle streamingRegion)
            {
                // The region goes out as left,top,right,bottom, not width and height.
                // Rectangle(100,50,640,480) becomes /R:100,50,740,530, and an empty rectangle at
                // the origin becomes /R:0,0,0,0.
                string command = "SetWindow \"" + this.Name + "\" " + index.ToString() + " " + 
                    "/R:" + streamingRegion.X.ToString() + "," +
                    streamingRegion.Y.ToString() + "," +
                    streamingRegion.Right.ToString() + "," +
                    streamingRegion.Bottom.ToString();

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Sets the Window capture region filtering
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="filtering">The filtering method to apply to the window capture region</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.Unsupported if the appliance does not support the command</returns>
            public Appliance.CommandStatus SetWindowFiltering(int index, ScalingFiltering filtering)
            {
                // Support is checked for the requested filtering value. Any non-OK result is
                // handed back unchanged and nothing is sent.
                Appliance.NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_WindowFiltering(filtering);
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                string command = "SetWindow \"" + this.Name + "\" " + index.ToString() +
                    " /F:" + filtering.ToString();

                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Gets the Window capture region filtering
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="filtering">The current filtering method for the specified window</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.UnsupportedCommand if the appliance does not support the command</returns>
            public Appliance.CommandStatus GetWindowFiltering(int index, out ScalingFiltering filtering)
            {
                // Assigned first so the out value is Bilinear on early return. The support check
                // below also uses this value, so it gates the query as a whole rather than any one
                // mode.
                filtering = ScalingFiltering.Bilinear;

                Appliance.NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_WindowFiltering(filtering);
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                string result = appliance.SendCommand("Window \"" + this.Name + "\" " + index.ToString());
                // The WindowFiltering field is parsed with Bilinear as the fallback value.
                filtering = EnumTryParse<ScalingFiltering>(Appliance.GetField(result, "WindowFiltering"), ScalingFiltering.Bilinear);
                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Gets the window blending.
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="blendingType">The blending type of the window</param>
            /// <param name="sourceColorKey">The source color key of the window</param>
            /// <param name="destinationColorKey">The destination color key of the window</param>
            /// <param name="alpha">The alpha setting of that window. 0 to 255</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.Unsupported if the appliance does not support the command</returns>
            public Appliance.CommandStatus GetWindowBlending(int index, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
            {
                // The caller receives these defaults on every early return.
                blendingType = BlendingType.Default;
                sourceColorKey = ("0x00000000");
                destinationColorKey = ("0x00000000");
                alpha = 255;

                NetworkAPICapabilities capabilites = appliance.capabilities;
                // status is OK past this check, which the DstColorKey test below relies on.
                var status = capabilites.IsSupported(Capability.Window_BlendingType);
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                string commandReturn = appliance.SendCommand("Window \"" + this.Name + "\" " + index.ToString());
                if (ErrorFromResult(commandReturn) != CommandStatus.UnknownError)
                {
                    return ErrorFromResult(commandReturn);
                }

                string result = Appliance.GetField(commandReturn, "BlendingOptions");
                // The BlendingOptions value is expected to split into type, alpha and source key,
                // in that order, followed by the destination key when destination keys are
                // supported.
                string[] parameterList = SplitParameters(result);

                blendingType = EnumTryParse<BlendingType>(parameterList[0], BlendingType.Default);
                alpha = Convert.ToInt32(parameterList[1]);
                sourceColorKey = parameterList[2];
                // status holds OK here, so the fourth value is read only when the appliance
                // supports DstColorKey window blending.
                if (status == capabilites.IsSupported(Capability.Window_BlendingType_DstColorKey))
                {
                    destinationColorKey = parameterList[3];
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Sets the blending for a window (video layer). Available on >4.8.6 builds
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="blendingType">This specifies how a window's pixels are blended with the desktop. Multiple window layouts (like a quad) may allow blending. Note that setting this option to our optimized settings (Default, Alpha, or SrcColorKey) is sometimes can improve performance on a lower powered appliance. See the Remarks for more information.</param>
            /// <param name="sourceColorKey">Applies only when the BlendingType is set to SrcColorKey or SrcColorKeyAlpha. This is defined as 0xAARRGGBB, but the AA portion of the color does not matter. Any Source pixels that match the specified color will be replaced with the window's 0-alpha color. The XX represents ummutable alpha bits.</param>
            /// <param name="destinationColorKey">Applies only when the BlendingType is set to DstColorKey. This is defined as 0xAARRGGBB, but the AA portion of the color does not matter. Only works on multiple window layout styles like quad. Matching Destination pixels are NOT blended with the source. This allows windows behind a desktop to pop through, like when using a cut-out jpg. The XX represents ummutable alpha bits.</param>
            /// <param name="alpha">Applies only when the BlendingType is set to Alpha or SrcColorKeyAlpha. This combined with the 8-bit alpha of the window pixels to determine how to blend with the destination pixels.</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.Unsupported if the appliance does not support the command</returns>
            public Appliance.CommandStatus SetWindowBlending(int index, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status;
                // DstColorKey is gated only by its own capability, and every other type only by
                // Window_BlendingType. An unsupported result is returned before anything is sent.
                if (blendingType != BlendingType.DstColorKey)
                {
                    status = capabilites.IsSupported(Capability.Window_BlendingType);
                    if (status != CommandStatus.OK)
                    {
                        return status;
                    }
                }
                else
                {
                    status = capabilites.IsSupported(Capability.Window_BlendingType_DstColorKey);
                    if (status != CommandStatus.OK)
                    {
                        return status;
                    }
                }

                StringBuilder sb = new StringBuilder();
                sb.Append("SetWindow \"" + this.Name + "\" " + index.ToString());
                sb.Append(" /BT:" + blendingType.ToString());
                // Each type sends only the values it uses, and Default sends /BT alone. Example:
                // SetWindow "Main" 0 /BT:Alpha /BA:128.
                switch (blendingType)
                {
                    case BlendingType.SrcColorKey:
                        sb.Append(" /SCK:" + sourceColorKey);
                        break;
                    case BlendingType.DstColorKey:
                        sb.Append(" /DCK:" + destinationColorKey);
                        break;
                    case BlendingType.Alpha:
                        sb.Append(" /BA:" + alpha.ToString());
                        break;
                    case BlendingType.SrcColorKeyAlpha:
                        sb.Append(" /BA:" + alpha.ToString() + " /SCK:" + sourceColorKey);
                        break;
                }

                return Appliance.ErrorFromResult(appliance.SendCommand(sb.ToString()));
            }

            /// <summary>
            /// Gets the client persistent data for the window
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="clientName">The name for the client, typically like "<i>CompanyName</i> <i>APIApplicationName</i>"</param>
            /// <param name="valueName">The name of the value in the clientName to retreive. For example, "LogoFileName"</param>
            /// <param name="value">An empty value to be populated with the requested data</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.Unsupported if the appliance does not support the command</returns>
            public Appliance.CommandStatus GetWindowClientData(int index, string clientName, string valueName, out string value)
            {
                value = string.Empty;
                string command = "GetWindowClientData \"" + this.Name + "\" " + index.ToString() + " \"" + clientName + "\" \"" + valueName + "\"";
                // A success reply is the value wrapped in quotes; any other reply is mapped to a
                // status by ErrorFromResult. The reply "logo.png" yields logo.png. The last
                // character is removed before the first so the original length still indexes it.
                string result = appliance.SendCommand(command);
                // result should either be an error, or the value surrounded by quotes.
                if (result.StartsWith("\"") && result.EndsWith("\""))
                {
                    // This is the return value
                    value = result.Remove(result.Length - 1, 1).Remove(0, 1);
                    return CommandStatus.OK;
                }
                else
                {
                    return Appliance.ErrorFromResult(result);
                }
            }

            /// <summary>
            /// Sets client persistent data for the window
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="clientName">The name for the client, typically like "<i>CompanyName</i> <i>APIApplicationName</i>"</param>
            /// <param name="valueName">The name of the value in the clientName to set. For example, "LogoFileName"</param>
            /// <param name="value">The value to set with the valueName string</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.Unsupported if the appliance does not support the command</returns>
            public Appliance.CommandStatus SetWindowClientData(int index, string clientName, string valueName, string value)
            {
                // clientName, valueName and value are each sent in quotes, so they may contain
                // spaces, e.g. SetWindowClientData "Main" 0 "My Tool" "LogoFileName" "logo.png".
                string command = "SetWindowClientData \"" + this.Name + "\" " + index.ToString() + " \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Deletes client persistent data for the window
            /// </summary>
            /// <param name="index">The index of the window, 0-based</param>
            /// <param name="clientName">The name for the client, typically like "<i>CompanyName</i> <i>APIApplicationName</i>". This cannot be an empty string</param>
            /// <param name="valueName">The name of the value in the clientName to delete. This cannot be an empty string</param>
            /// <returns>CommandStatus.OK on success or CommandStatus.UnknownError if the command failed or CommandStatus.Unsupported if the appliance does not support the command</returns>
            /// <remarks>The clientName and valueName properties must match exactly what was sent when SetWindowClientData was called. It is suggested to call GetWindowClientData first and verify a return of CommandStatus.OK, and then call DeleteWindowClientData</remarks>
            public Appliance.CommandStatus DeleteWindowClientData(int index, string clientName, string valueName)
            {
                // Both names are sent exactly as given. Per the remarks above, they must match the
                // strings used with SetWindowClientData.
                string command = "DeleteWindowClientData \"" + this.Name + "\" " + index.ToString() + " \"" + clientName + "\" \"" + valueName + "\"";
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Deletes all schedule items on the current layout
            /// </summary>
            public Appliance.CommandStatus DeleteAllScheduleItems()
            {
                // Every schedule method checks the base scheduler capability first and returns its
                // status unchanged, without sending a command.
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                // /a after only the layout name deletes every item on the layout.
                string command = "DeleteScheduleItem \"" + this.Name + "\" /a";
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Deletes a schedule item on the current layout
            /// </summary>
            /// <param name="itemIndex">The index of the item on the layout</param>
            public Appliance.CommandStatus DeleteScheduleItem(int itemIndex)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                // With one integer and no /a, the number is an item index on the layout. Compare
                // DeleteAllWindowScheduleItems, where one integer followed by /a is a window
                // index.
                string command = "DeleteScheduleItem \"" + this.Name + "\" " + itemIndex.ToString();
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Deletes all schedule items on a window of the current layout
            /// </summary>
            /// <param name="windowIndex">The index of the window in the layout. This used to be called videoIndex.</param>
            public Appliance.CommandStatus DeleteAllWindowScheduleItems(int windowIndex)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                // A window index followed by /a deletes every item on that window, e.g.
                // DeleteScheduleItem "Main" 2 /a.
                string command = "DeleteScheduleItem \"" + this.Name + "\" " + windowIndex.ToString() + " /a";
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Deletes a schedule item on a window of the current layout
            /// </summary>
            /// <param name="windowIndex">The index of the window in the layout. This used to be called videoIndex.</param>
            /// <param name="itemIndex">The index of the item on the window</param>
            public Appliance.CommandStatus DeleteScheduleItem(int windowIndex, int itemIndex)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                // Window index, then item index: DeleteScheduleItem "Main" 2 0 deletes item 0 on
                // window 2.
                string command = "DeleteScheduleItem \"" + this.Name + "\" " + windowIndex.ToString() + " " + itemIndex.ToString();
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Appends a schedule item to the the window at the given index
            /// </summary>
            /// <param name="windowIndex">The index of the window in the layout. This used to be called videoIndex.</param>
            /// <param name="schedule">A string that describes the schedule item</param>
            public Appliance.CommandStatus AppendScheduleItem(int windowIndex, string schedule)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                // The schedule text is appended unquoted and unchanged, so it must already be in
                // the appliance's argument form.
                string command = "SetScheduleItem \"" + this.Name + "\" " + windowIndex.ToString() + " " + "Append " + schedule;
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Appends a schedule item to the Layout
            /// </summary>
            /// <param name="schedule">A string that describes the schedule item</param>
            /// <returns></returns>
            public Appliance.CommandStatus AppendScheduleItemToLayout(string schedule)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported_Base_Scheduler;
                if (status != CommandStatus.OK)
                {
                    return status;
                }

                // Same as AppendScheduleItem but without a window index, so the item goes on the
                // layout itself.
                string command = "SetScheduleItem \"" + this.Name + "\" " + "Append " + schedule;
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Shows the date and/or time of the current layout
            /// </summary>
            /// <param name="dateTimeWindow">The DateTimeWindow object that should be used for the current date and time overlay</param>
            /// <returns><b>CommandStatus.OK</b> on success or <b>CommandStatus.Unsupported</b> if not supported or <b>CommandStatus.UnknownError</b> if the command failed</returns>
            public Appliance.CommandStatus ShowLayoutDateTime(DateTimeWindow dateTimeWindow)
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                // Any non-OK capability result is reported as Unsupported, whereas the scheduler
                // methods pass the status through.
                CommandStatus status = capabilites.IsSupported(Capability.Layout_DateTime);
                if (status != CommandStatus.OK)
                {
                    return CommandStatus.Unsupported;
                }

                // DateTimeWindow.ToString supplies every argument after the layout name.
                string command = "ShowLayoutDateTime \"" + this.Name + "\" " + dateTimeWindow.ToString();
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Hides the date/time on this Layout
            /// </summary>
            /// <returns><b>CommandStatus.OK</b> on success or <b>CommandStatus.Unsupported</b> if not supported or <b>CommandStatus.UnknownError</b> if the command failed</returns>
            public Appliance.CommandStatus HideLayoutDateTime()
            {
                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported(Capability.Layout_DateTime);
                if (status != CommandStatus.OK)
                {
                    return CommandStatus.Unsupported;
                }

                string command = "HideLayoutDateTime \"" + this.Name + "\"";
                return Appliance.ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Gets the current date and/or time of the current layout
            /// </summary>
            /// <param name="dateTimeWindow">The DateTimeWindow object that is be used for the current date and time overlay</param>
            /// <returns><b>CommandStatus.OK</b> on success or <b>CommandStatus.Unsupported</b> if not supported or <b>CommandStatus.UnknownError</b> if the command failed</returns>
            public Appliance.CommandStatus GetLayoutDateTime(out DateTimeWindow dateTimeWindow)
            {
                // Stays null when the feature is unsupported or the layout shows no date and time.
                dateTimeWindow = null;

                NetworkAPICapabilities capabilites = appliance.capabilities;
                CommandStatus status = capabilites.IsSupported(Capability.Layout_DateTime);
                if (status != CommandStatus.OK)
                {
                    return CommandStatus.Unsupported;
                }

                string command = "Layout \"" + this.Name + "\"";
                string result = appliance.SendCommand(command);
                // The field name contains a space.
                string dateTimeResult = Appliance.GetField(result, "DateTime Window");

                // An empty field means no date and time is shown, so no object is built.
                if (dateTimeResult != string.Empty)
                {
                    dateTimeWindow = DateTimeWindow.FromString(dateTimeResult);
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Gets the layout audio track
            /// </summary>
            /// <param name="audioTrackName">sets to the name of the audio track for hte layout, empty string if one is not set.</param>
            /// <returns><b>CommandStatus.OK</b> on success or <b>CommandStatus.Unsupported</b> if not supported or <b>CommandStatus.UnknownError</b> if the command failed</returns>
            public Appliance.CommandStatus GetLayoutAudioTrack(out string audioTrackName)
            {
                audioTrackName = string.Empty;

                // When Audio_Core is unsupported the status is returned unchanged and
                // audioTrackName stays empty.
                CommandStatus status = appliance.capabilities.IsSupported(Appliance.Capability.Audio_Core);
                if (status != CommandStatus.OK)
                {
                    // This capability depends on this
                    return status;
                }

                string command = "Layout \"" + this.Name + "\"";
                string result = appliance.SendCommand(command);
                audioTrackName = Appliance.GetField(result, "AudioTrack");

                return CommandStatus.OK;
            }
        }
    }
}
