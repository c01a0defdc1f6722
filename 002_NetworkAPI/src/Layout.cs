using System;
using System.Drawing;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// This class refers to any operations related to an Appliance's Layout.
        /// </summary>
        public partial class Layout
        {
            private Appliance appliance;

            public Layout(Appliance appliance, String name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// The name of the layout.
            /// </summary>
            public String Name { get; private set; }

            /// <summary>
            /// Renames the Layout.
            /// </summary>
            /// <param name="newName">The new name of the Layout.</param>
            /// <returns>An appliance status inidicating error if any occured</returns>
            public Appliance.CommandStatus Rename(string newName)
            {
                // Name changes only when the device reports OK, so a failed rename leaves this
                // object pointing at the current layout.
                Appliance.CommandStatus status = Appliance.ErrorFromResult(appliance.SendCommand("RenameLayout \"" + this.Name + "\" \"" + newName + "\""));

                if (status == CommandStatus.OK)
                    this.Name = newName;

                return status;
            }

            /// <summary>
            /// Creates a new layout as a copy of this one
            /// </summary>
            /// <param name="newName">New name of the layout</param>
            /// <returns>An appliance status indicating error</returns>
            public Appliance.CommandStatus Copy(string newName)
            {
                // This object stays on the layout copied; the copy is reached by its new name.
                return Appliance.ErrorFromResult(appliance.SendCommand("CopyLayout \"" + this.Name + "\" \"" + newName + "\""));
            }

            /// <summary>
            /// Get the DataClient Name/Value pair
            /// </summary>
            /// <param name="clientName">Name of the client</param>
            /// <param name="valueName">Name of the value</param>
            /// <param name="value">Data that is stored in the Name/Value entry</param>
            /// <returns>An appliance status resulting from the command</returns>
            public Appliance.CommandStatus GetLayoutClientData(string clientName, string valueName, out string value)
            {
                // value is cleared first so it is empty on every failure path.
                value = string.Empty;
                // Every argument is wrapped in double quotes as it is, so none of them may contain
                // a double quote.
                string command = "GetLayoutClientData \"" + Name + "\" \"" + clientName + "\" \"" + valueName + "\"";

                string result = appliance.SendCommand(command);

                // successful result is strings surrounded by quotes.
                if (result.StartsWith("\"") && result.EndsWith("\""))
                {
                    // Drops the closing quote, then the opening one. For example, a quoted reply
                    // of red yields red.
                    value = result.Remove(result.Length - 1, 1).Remove(0, 1);
                    return Appliance.CommandStatus.OK;
                }

                return Appliance.ErrorFromResult(result);
            }

            /// <summary>
            /// Set the DataClient Name/Value pair
            /// </summary>
            /// <param name="clientName">Name of the client</param>
            /// <param name="valueName">Name of the value</param>
            /// <param name="value">Data that is stored in the Name/Value entry</param>
            /// <returns>An appliance status resulting from the command</returns>
            public Appliance.CommandStatus SetLayoutClientData(string clientName, string valueName, string value)
            {
                // The value is always sent in quotes, so an empty string goes out as an empty
                // quoted argument.
                string command = "SetLayoutClientData \"" + Name + "\" \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

                string result = appliance.SendCommand(command);

                return Appliance.ErrorFromResult(result);
            }

            /// <summary>
            ///  Gets the number of windows in the layout
            /// </summary>
            /// <param name="numberOfWindows">The number of windows</param>
            /// <returns>An appliance status resulting from the command</returns>
            public Appliance.CommandStatus GetNumberOfWindows(out int numberOfWindows)
            {
                numberOfWindows = 0;
                string result = appliance.SendCommand("Window \"" + Name + "\"");

                // The count query replies with the index range "0-<last>"; for example, "0-3"
                // means four windows. Any other reply goes to ErrorFromResult.
                if (result.StartsWith("0-"))
                {
                    try
                    {
                        // parse out the index 0-<index> to be used to get windows.
                        // this function works under the assumption that indices are sequential
                        numberOfWindows = Convert.ToInt32(result.Substring(2)) + 1;

                        return CommandStatus.OK;
                    }
                    catch
                    {
                        // A range end that is not an integer is reported as InternalError, and the
                        // count stays 0.
                        return CommandStatus.InternalError;
                    }

                }
                else
                {
                    return Appliance.ErrorFromResult(result);
                }
            }

            /// <summary>
            /// Gets a Window object in a specific indexed window of the layout.
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0</param>
            /// <param name="window">The window object to be filled with the Window settings</param>
            /// <returns>An appliance status resulting from the command</returns>
            public Appliance.CommandStatus GetWindow(int windowIndex, out StreamingWindow window)
            {                
                // No capability check is made. FromResult always assigns window, even when it
                // returns a failure status.
                string result = appliance.SendCommand("Window \"" + Name + "\" " + windowIndex);

                return StreamingWindow.FromResult(windowIndex, result, out window);
            }

            /// <summary>
            /// Gets the window position.
            /// </summary>
            /// <returns>An appliance status indicating error</returns>
            [Obsolete("Method is obsolete, use GetWindow(int windowIndex, out StreamingWindow window.Position instead")]
            public Appliance.CommandStatus GetWindowPosition(int windowIndex, out Rectangle position)
            {
                string source = string.Empty;
                // Delegates to the obsolete three-output overload, which sends its own Window
                // query.
                return GetWindow(windowIndex, out position, out source);
            }

            /// <summary>
            /// Gets the window source.
            /// </summary>
            /// <returns>An appliance status indicating error</returns>
            [Obsolete("Method is obsolete, use GetWindow(int windowIndex, out StreamingWindow window.Source instead")]
            public Appliance.CommandStatus GetWindowSource(int windowIndex, out string source)
            {
                Rectangle position = new Rectangle();
                return GetWindow(windowIndex, out position, out source);
            }

            /// <summary>
            /// Gets the  window position and Source.
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0</param>
            /// <param name="position">The position of the window.</param>
            /// <param name="source">The name of the source</param>
            /// <returns>An appliance status result</returns>
            [Obsolete("This method is obsolete, use GetWindow(int WindowIndex, out Window window) instead")]
            public Appliance.CommandStatus GetWindow(int windowIndex, out Rectangle position, out string source)
            {
                // new variables so if we do not able to retrieve stuff we zero out the data.
                position = new Rectangle();
                source = string.Empty;

                string windowResult = appliance.SendCommand("Window \"" + Name + "\" " + windowIndex);

                // Position must be four comma-separated numbers, left,top,right,bottom. For
                // example, "0,0,1920,1080" gives a 1920 by 1080 rectangle at the origin.
                string formatedPosition = Appliance.GetField(windowResult, "Position");
                string[] components = formatedPosition.Split(new char[] { ',' });

                if (components.Length == 4)
                {
                    try
                    {
                        int x = Convert.ToInt32(components[0]);
                        int y = Convert.ToInt32(components[1]);
                        int width = Convert.ToInt32(components[2]) - x;
                        int height = Convert.ToInt32(components[3]) - y;
                        position = new Rectangle(x, y, width, height);
                    }
                    catch
                    {
                        return Appliance.CommandStatus.InternalError;
                    }
                }
                else
                {
                    return Appliance.CommandStatus.InternalError;
                }

                // An empty Source still ends in an OK status.
                source = Appliance.GetField(windowResult, "Source");

                if (source == string.Empty)
                    Appliance.ErrorFromResult(windowResult);

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            ///   <para>Adds a window to the Layout.</para>
            /// </summary>
            /// <param name="position">The position of the window.</param>
            /// <param name="source">The name of the source that will be displayed in the window.</param>
            /// <param name="windowIndex">Window index is counted from 0. Call to get the actual window index added to Layout in the device.</param>
            /// <returns>An appliance status inidicating error if any occured</returns>
            public Appliance.CommandStatus AddWindow(Rectangle position, string source, out int windowIndex)
            {
                // The device takes left,top,right,bottom, so Rectangle(100, 50, 640, 360) is sent
                // as "100,50,740,410".
                string formattedPosition = position.Left + "," + position.Top + "," + position.Right + "," + position.Bottom;

                // The source argument is left out entirely when source is null or empty, so the
                // window is added with no source.
                string result = appliance.SendCommand("AddWindow \"" + Name + "\" " + formattedPosition + (String.IsNullOrEmpty(source) ? String.Empty : " \"" + source + "\""));

                // A numeric reply is the index the device assigned. Any other reply is an error
                // reply, and TryParse leaves windowIndex at 0.
                if (!Int32.TryParse(result, out windowIndex))
                    return Appliance.ErrorFromResult(result);

                return CommandStatus.OK;
            }

            /// <summary>
            ///   <para>Deletes a window from the Layout.</para>
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <returns>An appliance status resulting from the command</returns>
            public Appliance.CommandStatus DeleteWindow(int windowIndex)
            {

                return Appliance.ErrorFromResult(appliance.SendCommand("DeleteWindow \"" + Name + "\" " + windowIndex));
            }

            /// <summary>
            /// Sets both the position and source of a window.
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <param name="position">The position of the window.</param>
            /// <param name="source">The name of the source that will be displayed in the window.</param>
            /// <returns>The call returns TRUE if the window position and source were successfully applied; FALSE otherwise.</returns>
            public Appliance.CommandStatus SetWindow(int windowIndex, Rectangle position, string source)
            {
                string formatedPosition = position.Left + "," + position.Top + "," + position.Right + "," + position.Bottom;

                // Both /P and /S are always sent; an empty source goes out as an empty quoted
                // name.
                return Appliance.ErrorFromResult(appliance.SendCommand("SetWindow \"" + Name + "\" " + windowIndex + " /P:" + formatedPosition + " /S:\"" + source + "\""));
            }


            /// <summary>
            ///   <para>Sets window background color.</para>
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <param name="backgroundColor">The new window background color.</param>
            /// <returns>The call returns TRUE if the window background color was successfully applied; FALSE otherwise.</returns>
            public Appliance.CommandStatus SetWindowBackgroundColor(int windowIndex, string backgroundColor)
            {
                NetworkAPICapabilities supportedapis = appliance.capabilities;

                // The color is sent unquoted after /BC, so it must be a single token with no
                // spaces.
                if (supportedapis.IsSupported(Capability.Window_BackgroundColor) == CommandStatus.OK)
                {
                    string sCommand = "SetWindow \"" + Name + "\" " + windowIndex + " /BC:" + backgroundColor;

                    return Appliance.ErrorFromResult(appliance.SendCommand(sCommand));
                }
                else
                {
                    // Unsupported is returned without contacting the device.
                    return CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Gets the window ProcAmp settings.
            /// </summary>
            /// <returns>The call returns TRUE if the brightness, hue, saturation, and contrast were successfully retrieved.</returns>
            public Appliance.CommandStatus GetWindowProcAmps(int index, out int brightness, out int hue, out int saturation, out int contrast)
            {

                // Initialize the brightness value
                brightness = 50;

                // Initialize the hue value
                hue = 0;

                // Initialize the saturation value
                saturation = 50;

                // Initialize the contrast value
                contrast = 50;               

                // When ProcAmps are unsupported, the outputs keep the defaults set above:
                // brightness, saturation and contrast at 50, and hue at 0.
                NetworkAPICapabilities supportedapis = appliance.capabilities;

                if (supportedapis.IsSupported_WindowProcamps == CommandStatus.OK)
                {
                    // A reply with no Brightness field (an error reply) returns its status. The
                    // fields are converted without a try, so a non-numeric value throws to the
                    // caller instead of producing a status.
                    string commandResult = appliance.SendCommand("Window \"" + Name + "\" " + index);
                    if (Appliance.GetField(commandResult, "Brightness") == string.Empty)
                        return Appliance.ErrorFromResult(commandResult);

                    // Convert window's brightness value
                    brightness = Convert.ToInt32(Appliance.GetField(commandResult, "Brightness"));

                    // Convert window's hue value
                    hue = Convert.ToInt32(Appliance.GetField(commandResult, "Hue"));

                    // Convert window's saturation value
                    saturation = Convert.ToInt32(Appliance.GetField(commandResult, "Saturation"));

                    // Convert window's contrast value
                    contrast = Convert.ToInt32(Appliance.GetField(commandResult, "Contrast"));

                    return Appliance.CommandStatus.OK;
                }
                else
                {
                    return Appliance.CommandStatus.Unsupported;
                }
            }
            
            /// <summary>
            /// Sets the window ProcAmp settings.
            /// </summary>
            /// <returns>The call returns TRUE if the brightness, hue, saturation, and contrast were successfully applied; FALSE otherwise.</returns>
            public Appliance.CommandStatus SetWindowProcAmps(int windowIndex, int brightness, int hue, int saturation, int contrast)
            {
                NetworkAPICapabilities supportedapis = appliance.capabilities;

                if (supportedapis.IsSupported_WindowProcamps == CommandStatus.OK)
                {
                    StringBuilder command = new StringBuilder("SetWindow ");
                    command.Append("\"" + Name + "\" ");
                    command.Append(windowIndex);
                    command.Append(" /B:" + brightness);
                    command.Append(" /CO:" + contrast);
                    // Saturation uses /ST because /S in SetWindow selects the source, as in the
                    // source overloads.
                    command.Append(" /ST:" + saturation);
                    command.Append(" /H:" + hue);

                    return Appliance.ErrorFromResult(appliance.SendCommand(command.ToString()));
                }
                else
                {
                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Sets window position
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <param name="position">The position of the window.</param>
            /// <returns>An Appliance status resulting from the command</returns>
            public Appliance.CommandStatus SetWindow(int windowIndex, Rectangle position)
            {
                // Only /P is sent, so the source and the other window settings are left as they
                // are.
                string formatedPosition = position.Left + "," + position.Top + "," + position.Right + "," + position.Bottom;

                return Appliance.ErrorFromResult(appliance.SendCommand("SetWindow \"" + Name + "\" " + windowIndex + " /P:" + formatedPosition));
            }

            /// <summary>
            /// Sets window position and streaming region.
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <param name="position">The position of the window.</param>
            /// <param name="streamingRegion">The streaming region within the source to be displayed on the device.</param>
            /// <returns>The call returns TRUE if the window position and streaming region were successfully applied; FALSE otherwise.</returns>    
            public Appliance.CommandStatus SetWindow(int windowIndex, Rectangle position, Rectangle streamingRegion)
            {
                string formatedPosition = position.Left + "," + position.Top + "," + position.Right + "," + position.Bottom;

                // Both rectangles go out as left,top,right,bottom. In SetWindow, /R is the
                // streaming region, whereas SetSource uses /R for rotation.
                return Appliance.ErrorFromResult(appliance.SendCommand("SetWindow \"" + Name + "\" " + windowIndex + " /P:" + formatedPosition + " /R:" + streamingRegion.X + "," + streamingRegion.Y + "," + streamingRegion.Right + "," + streamingRegion.Bottom));
            }

            /// <summary>
            /// Sets window source.
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <param name="source">The name of the source that will be displayed in the window.</param>
            /// <returns>The call returns TRUE if the source was successfully applied to the window; FALSE otherwise.</returns>    
            public Appliance.CommandStatus SetWindow(int windowIndex, string source)
            {
                return Appliance.ErrorFromResult(appliance.SendCommand("SetWindow \"" + Name + "\" " + windowIndex + " /S:\"" + source + "\""));
            }

            /// <summary>
            /// Sets window Z order.
            /// </summary>
            /// <param name="windowIndex">Window index is counted from 0.</param>
            /// <param name="z">The Z order for the window.</param>
            /// <returns>The call returns TRUE if the Z order was successfully applied for the window; FALSE otherwise.</returns>    
            public Appliance.CommandStatus SetWindow(int windowIndex, int z)
            {
                // Only the Z order is sent, and the value goes out as given with no range check.
                return Appliance.ErrorFromResult(appliance.SendCommand("SetWindow \"" + Name + "\" " + windowIndex + " /Z:" + z));
            }

            /// <summary>
            /// Sets the audio track for a layout.
            /// </summary>
            /// <param name="audioTrackName">The name of the audio track that will be applied to the layout.</param>
            public Appliance.CommandStatus SetAudioTrack(string audioTrackName)
            {
                // Requires the Audio_Core capability; when it is missing, its status is returned
                // and no command is sent.
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Appliance.Capability.Audio_Core);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return Appliance.ErrorFromResult(appliance.SendCommand("SetLayout \"" + Name + "\" /A:\"" + audioTrackName + "\""));
            }

            /// <summary>
            /// Gets the layout background color.
            /// </summary>
            public Appliance.CommandStatus GetLayoutColor(out string color)
            {
                // Queries the layout from the appliance.
                string commandResult = appliance.SendCommand("Layout \"" + Name + "\" /W");

                // Sets the layout color to the actual value
                color = Appliance.GetField(commandResult, "BackgroundColor");

                // Returns the result
                return Appliance.CommandStatus.OK;

                
            }

            /// <summary>
            /// Sets the layout background color
            /// </summary>
            public Appliance.CommandStatus SetLayoutColor(string color)
            {
                // The color is sent unquoted, so it must be one token without spaces.
                return Appliance.ErrorFromResult(appliance.SendCommand("SetLayoutColor \"" + Name + "\" " + color));
            }

        }

    }
}
