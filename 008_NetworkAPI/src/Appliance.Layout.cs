using System;
using System.Collections.Generic;
using System.Drawing;

// Methods and properties for the StreamingWindow and Layout objects
namespace NetworkAPI
{
    public partial class Appliance
    {
        public class StreamingWindow
        {
            public int Index { get; set; }

            public Rectangle Position { get; set; }

            public Rectangle StreamingRegion { get; set; }

            public string Source { get; set; }

            public int Z { get; set; }

            public int Brightness { get; set; }

            public int Hue { get; set; }

            public int Contrast { get; set; }

            public int Saturation { get; set; }

            public static CommandStatus FromResult(int index, string result, out StreamingWindow window)
            {
                window = new StreamingWindow();
                window.Index = index;

                string[] position = GetField(result, "Position").Split(',');
                if (position.Length == 4)
                {
                    try
                    {
                        int left = Convert.ToInt32(position[0]);
                        int top = Convert.ToInt32(position[1]);
                        int width = Convert.ToInt32(position[2]) - left;
                        int height = Convert.ToInt32(position[3]) - top;

                        window.Position = new Rectangle(left, top, width, height);
                    }
                    catch (Exception)
                    {
                        return CommandStatus.InternalError;
                    }
                }
                else
                {
                    return CommandStatus.InternalError;
                }

                window.Source = GetField(result, "Source");

                if (window.Source == string.Empty)
                {
                    ErrorFromResult(result);
                }

                string z = GetField(result, "Z");
                if (z == string.Empty)
                {
                    window.Z = 0;
                }
                else
                {
                    window.Z = Convert.ToInt32(z);
                }

                string[] streamingRegion = GetField(result, "StreamingRegion").Split(',');
                if (streamingRegion.Length == 4)
                {
                    try
                    {
                        int left = Convert.ToInt32(streamingRegion[0]);
                        int top = Convert.ToInt32(streamingRegion[1]);
                        int width = Convert.ToInt32(streamingRegion[2]) - left;
                        int height = Convert.ToInt32(streamingRegion[3]) - top;

                        window.StreamingRegion = new Rectangle(left, top, width, height);
                    }
                    catch (Exception)
                    {
                        return CommandStatus.InternalError;
                    }
                }
                else
                {
                    window.StreamingRegion = new Rectangle(0, 0, 0, 0);
                }

                if (GetField(result, "Brightness") != string.Empty)
                {
                    window.Brightness = Convert.ToInt32(GetField(result, "Brightness"));
                    window.Hue = Convert.ToInt32(GetField(result, "Hue"));
                    window.Contrast = Convert.ToInt32(GetField(result, "Contrast"));
                    window.Saturation = Convert.ToInt32(GetField(result, "Saturation"));
                }

                return CommandStatus.OK;
            }
        }

        /// <summary>
        /// Layout class for controlling the Layout settings of an Appliance object
        /// </summary>
        public partial class Layout
        {
            private Appliance appliance;

            public Layout(Appliance appliance, string name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets the Name of the layout.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Renames the layout.
            /// </summary>
            /// <param name="newName">The new name of the layout.</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                CommandStatus status = ErrorFromResult(appliance.SendCommand("RenameLayout \"" + this.Name + "\" \"" + newName + "\""));
                if (status == CommandStatus.OK)
                    this.Name = newName;

                return status;
            }

            /// <summary>
            /// Copies a layout.
            /// </summary>
            /// <param name="newName">The new name of the copied layout.</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Copy(string newName)
            {
                return ErrorFromResult(appliance.SendCommand("CopyLayout \"" + this.Name + "\" \"" + newName + "\""));
            }

            /// <summary>
            /// Retrieves the client data registered to a layout using a client name parameter and value name parameter.
            /// </summary>
            /// <param name="clientName">The name of the client that registered the value.</param>
            /// <param name="valueName">The name of the value to get.</param>
            /// <param name="value">The value.</param>
            /// <returns>CommandStatus</returns>
            /// <note>This method does not deserialize the value. Serialization and deserialization of the value is the job of the client.</note>
            public CommandStatus GetLayoutClientData(string clientName, string valueName, out string value)
            {
                value = string.Empty;

                string command = "GetLayoutClientData \"" + this.Name + "\" \"" + clientName + "\" \"" + valueName + "\"";
                string result = appliance.SendCommand(command);

                if (result.StartsWith("\"") && result.EndsWith("\""))
                {
                    value = result.Remove(result.Length - 1, 1).Remove(0, 1);
                    return CommandStatus.OK;
                }

                return ErrorFromResult(result);
            }

            /// <summary>
            /// Sets the client data registered to a layout using a client name parameter and value name parameter.
            /// </summary>
            /// <param name="clientName">The name of the client that is registering the value.</param>
            /// <param name="valueName">The name of the value to set.</param>
            /// <param name="value">The value.</param>
            /// <returns>CommandStatus</returns>
            /// <note>This method does not serialize the value. Serialization and deserialization of the value is the job of the client.</note>
            public CommandStatus SetLayoutClientData(string clientName, string valueName, string value)
            {
                string command = "SetLayoutClientData \"" + this.Name + "\" \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

                return ErrorFromResult(appliance.SendCommand(command));
            }

            // Methods for the Layout object
            /// <summary>
            /// Retrieves the number of windows of a layout.
            /// </summary>
            /// <param name="numberOfWindows">Number of windows</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetNumberOfWindows(out int numberOfWindows)
            {
                numberOfWindows = 0; // zero-based number means 0 = 1 window!
                string result = appliance.SendCommand("Window \"" + this.Name + "\"");

                if (result.StartsWith("0-"))
                {
                    try
                    {
                        numberOfWindows = Convert.ToInt32(result.Substring(2)) + 1;
                        return CommandStatus.OK;
                    }
                    catch
                    {
                        return CommandStatus.InternalError;
                    }
                }

                return ErrorFromResult(result);
            }

            /// <summary>
            /// Retrieves information about a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to retrieve information about for layout</param>
            /// <param name="window">The Window info.</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetWindow(int windowIndex, out StreamingWindow window)
            {
                string result = appliance.SendCommand("Window \"" + this.Name + "\" " + windowIndex.ToString());

                return StreamingWindow.FromResult(windowIndex, result, out window);
            }

            /// <summary>
            /// Retrieves the position of a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to retrieve position of for layout</param>
            /// <param name="position">Portion of layout resolution that window takes</param>
            /// <returns>CommandStatus</returns>
            [Obsolete("Method is obsolete, use GetWindow(int windowIndex, out StreamingWindow window.Position instead")]
            public CommandStatus GetWindowPosition(int windowIndex, out Rectangle position)
            {
                string source;
                return this.GetWindow(windowIndex, out position, out source);
            }

            /// <summary>
            /// Retrieves the source of a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to retrieve source of for layout</param>
            /// <param name="source">Name of source in window</param>
            /// <returns>CommandStatus</returns>
            [Obsolete("Method is obsolete, use GetWindow(int windowIndex, out StreamingWindow window.Source instead")]
            public CommandStatus GetWindowSource(int windowIndex, out string source)
            {
                Rectangle position;
                return this.GetWindow(windowIndex, out position, out source);
            }

            /// <summary>
            /// Retrieves the position and source of a window of a layout. 
            /// </summary>
            /// <param name="windowIndex">Index of the window to retrieve position and source of for layout</param>
            /// <param name="position">Portion of layout resolution that window takes</param>
            /// <param name="source">Name of source in window</param>
            /// <returns>CommandStatus</returns>
            [Obsolete("This method is obsolete, use GetWindow(int WindowIndex, out Window window) instead")]
            public CommandStatus GetWindow(int windowIndex, out Rectangle position, out string source)
            {
                position = new Rectangle();
                source = string.Empty;

                string result = appliance.SendCommand("Window \"" + this.Name + "\" " + windowIndex.ToString());
                string[] coords = GetField(result, "Position").Split(',');
                if (coords.Length == 4)
                {
                    try
                    {
                        int left = Convert.ToInt32(coords[0]);
                        int top = Convert.ToInt32(coords[1]);
                        int width = Convert.ToInt32(coords[2]) - left;
                        int height = Convert.ToInt32(coords[3]) - top;

                        position = new Rectangle(left, top, width, height);
                    }
                    catch (Exception)
                    {
                        return CommandStatus.InternalError;
                    }
                }
                else
                    return CommandStatus.InternalError;

                source = GetField(result, "Source");
                if (source == string.Empty)
                    ErrorFromResult(result);

                return CommandStatus.OK;
            }

            /// <summary>
            /// Add a window to a layout.
            /// </summary>
            /// <param name="position">Position within the layout</param>
            /// <param name="source">Name of source to display in window</param>
            /// <param name="windowIndex">Index of the window for layout</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus AddWindow(Rectangle position, string source, out int windowIndex)
            {
                string coords = position.Left.ToString() + "," + position.Top.ToString() + "," + position.Right.ToString() + "," + position.Bottom.ToString();
                string result = appliance.SendCommand("AddWindow \"" + this.Name + "\" " + coords + (string.IsNullOrEmpty(source) ? string.Empty : " \"" + source + "\""));
                if (!int.TryParse(result, out windowIndex))
                    return ErrorFromResult(result);

                return CommandStatus.OK;
            }

            /// <summary>
            /// Deletes a window from a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to delete from the layout</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus DeleteWindow(int windowIndex)
            {
                return ErrorFromResult(appliance.SendCommand("DeleteWindow \"" + this.Name + "\" " + windowIndex.ToString()));
            }

            /// <summary>
            /// Sets settings for a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to set</param>
            /// <param name="position">Position within the layout for the window</param>
            /// <param name="source">Name of source for window</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindow(int windowIndex, Rectangle position, string source)
            {
                string coords = position.Left.ToString() + "," + position.Top.ToString() + "," + position.Right.ToString() + "," + position.Bottom.ToString();
                return ErrorFromResult(appliance.SendCommand("SetWindow \"" + this.Name + "\" " + windowIndex.ToString() + " /P:" + coords + " /S:\"" + source + "\""));
            }

            /// <summary>
            /// Sets the background color for a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to set</param>
            /// <param name="backgroundColor">Color of the background</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindowBackgroundColor(int windowIndex, string backgroundColor)
            {
                if (appliance.capabilities.IsSupported(Capability.Window_BackgroundColor) != CommandStatus.OK)
                    return CommandStatus.Unsupported;

                return ErrorFromResult(appliance.SendCommand("SetWindow \"" + this.Name + "\" " + windowIndex.ToString() + " /BC:" + backgroundColor));
            }

            /// <summary>
            /// Gets the ProcAmps for a window
            /// </summary>
            /// <param name="index">Index of the window to get</param>
            /// <param name="brightness">Brightness of the window</param>
            /// <param name="hue">Hue of the window</param>
            /// <param name="saturation">Saturation of the window</param>
            /// <param name="contrast">Contrast of the window</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetWindowProcAmps(int index, out int brightness, out int hue, out int saturation, out int contrast)
            {
                brightness = 50;
                hue = 0;
                saturation = 50;
                contrast = 50;

                if (appliance.capabilities.IsSupported_WindowProcamps == CommandStatus.OK)
                {
                    string result = appliance.SendCommand("Window \"" + this.Name + "\" " + index.ToString());
                    if (GetField(result, "Brightness") == string.Empty)
                        return ErrorFromResult(result);

                    brightness = Convert.ToInt32(GetField(result, "Brightness"));
                    hue = Convert.ToInt32(GetField(result, "Hue"));
                    saturation = Convert.ToInt32(GetField(result, "Saturation"));
                    contrast = Convert.ToInt32(GetField(result, "Contrast"));
                    return CommandStatus.OK;
                }

                return CommandStatus.Unsupported;
            }

            /// <summary>
            /// Sets the ProcAmps for a window in the layout
            /// </summary>
            /// <param name="windowIndex">Index of the window</param>
            /// <param name="brightness">Brightness of the window</param>
            /// <param name="hue">Hue of the window</param>
            /// <param name="saturation">Saturation of the window</param>
            /// <param name="contrast">Contrast of the window</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindowProcAmps(int windowIndex, int brightness, int hue, int saturation, int contrast)
            {
                if (appliance.capabilities.IsSupported_WindowProcamps == CommandStatus.OK)
                {
                    System.Text.StringBuilder command = new System.Text.StringBuilder("SetWindow ");

                    command.Append("\"" + this.Name + "\" ");
                    command.Append(windowIndex.ToString());
                    command.Append(" /B:" + brightness.ToString());
                    command.Append(" /CO:" + contrast.ToString());
                    command.Append(" /ST:" + saturation.ToString());
                    command.Append(" /H:" + hue.ToString());

                    return ErrorFromResult(appliance.SendCommand(command.ToString()));
                }

                return CommandStatus.Unsupported;
            }

            /// <summary>
            /// Sets the position of a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to set</param>
            /// <param name="position">Position within the layout for the window</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindow(int windowIndex, Rectangle position)
            {
                string coords = position.Left.ToString() + "," + position.Top.ToString() + "," + position.Right.ToString() + "," + position.Bottom.ToString();
                return ErrorFromResult(appliance.SendCommand("SetWindow \"" + this.Name + "\" " + windowIndex.ToString() + " /P:" + coords));
            }

            /// <summary>
            /// Sets the position and streaming region of a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to set</param>
            /// <param name="position">Position within the layout for the window</param>
            /// <param name="streamingRegion">Cropped region of the display</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindow(int windowIndex, Rectangle position, Rectangle streamingRegion)
            {
                string coords = position.Left.ToString() + "," + position.Top.ToString() + "," + position.Right.ToString() + "," + position.Bottom.ToString();
                return ErrorFromResult(appliance.SendCommand("SetWindow \"" + this.Name + "\" " + windowIndex.ToString() + " /P:" + coords +
                    " /R:" + streamingRegion.X.ToString() + "," + streamingRegion.Y.ToString() + "," + streamingRegion.Right.ToString() + "," + streamingRegion.Bottom.ToString()));
            }

            /// <summary>
            /// Sets the source of a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to set</param>
            /// <param name="source">Name of the source for the window</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindow(int windowIndex, string source)
            {
                return ErrorFromResult(appliance.SendCommand("SetWindow \"" + this.Name + "\" " + windowIndex.ToString() + " /S:\"" + source + "\""));
            }

            /// <summary>
            /// Sets the z-axis order of a window of a layout.
            /// </summary>
            /// <param name="windowIndex">Index of the window to set</param>
            /// <param name="z">The z-order for the window</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetWindow(int windowIndex, int z)
            {
                return ErrorFromResult(appliance.SendCommand("SetWindow \"" + this.Name + "\" " + windowIndex.ToString() + " /Z:" + z.ToString()));
            }

            /// <summary>
            /// Sets the Layout to use the specified audio track name
            /// </summary>
            /// <param name="audioTrackName">Name of the audio track for the layout</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetAudioTrack(string audioTrackName)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                return ErrorFromResult(appliance.SendCommand("SetLayout \"" + this.Name + "\" /A:\"" + audioTrackName + "\""));
            }

            /// <summary>
            /// Sets the Layout to use the specified audio track names
            /// </summary>
            /// <param name="audioTrackNames">List of audio tracks to set to layout</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetAudioTracks(List<string> audioTrackNames)
            {
                CommandStatus paramStatus = appliance.capabilities.IsSupported(Capability.Audio_Core);
                if (paramStatus != CommandStatus.OK)
                    return paramStatus;

                if (audioTrackNames.Count > 1)
                {
                    paramStatus = appliance.capabilities.IsSupported(Capability.AudioTracks_Single_Output);
                    if (paramStatus != CommandStatus.OK)
                        return paramStatus;
                }

                string audioTrackString = "SetLayout \"" + this.Name + "\" /A:\"";
                for (int i = 0; i < audioTrackNames.Count; i++)
                {
                    audioTrackString += audioTrackNames[i];
                    if (i < audioTrackNames.Count - 1)
                        audioTrackString += ",";
                }

                audioTrackString += "\"";

                return ErrorFromResult(appliance.SendCommand(audioTrackString));
            }

            // Methods and properties for the BackGroundColor and BackgroundImages object
            /// <summary>
            /// Gets the color of the background of a layout.
            /// </summary>
            /// <param name="color">Color of the background in 0xFFFFFF format</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetLayoutColor(out string color)
            {
                string result = appliance.SendCommand("Layout \"" + this.Name + "\" /W");

                color = GetField(result, "BackgroundColor");

                return CommandStatus.OK;
            }

            /// <summary>
            /// Sets the color of the background of a layout.
            /// </summary>
            /// <param name="color">Color of the background in 0xFFFFFF format</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetLayoutColor(string color)
            {
                return ErrorFromResult(appliance.SendCommand("SetLayoutColor \"" + this.Name + "\" " + color));
            }

            /// <summary>
            /// Gets the images used as background of a layout.
            /// </summary>
            /// <param name="images">Array of images</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus GetLayoutImages(out string[] images)
            {
                string result = appliance.SendCommand("Image");

                images = result.Split(new[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

                return CommandStatus.OK;
            }
        }
    }
}
