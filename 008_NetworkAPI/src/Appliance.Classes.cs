using System;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using System.Collections.Generic;

namespace NetworkAPI
{
    /// <summary>
    /// This class is used to communicate with a IP connected Appliance. 
    /// Call methods in order to control the values of the appliance.
    /// In order to use the methods, you must first the establish a Network Manager and set up a connection with the appliance.
    /// After that, create a object of this class and pass the device ID as the identifier.
    /// </summary>
    public partial class Appliance
    {
        #region Enums

        /// <summary>
        /// Contains enumerations used to set the background mode.
        /// </summary>
        public enum BackgroundMode
        {
            /// <summary>
            /// Set the background mode to Transparent.
            /// </summary>
            Transparent = 0,

            /// <summary>
            /// Set the background mode to Opaque.
            /// </summary>
            Opaque = 1,

            /// <summary>
            /// Set the background mode to OpaqueFullWidth.
            /// </summary>
            OpaqueFullWidth = 2
        };

        /// <summary>
        /// Contains enumerations used to set the blending type.
        /// </summary>
        public enum BlendingType
        {
            /// <summary>
            /// Blending is not defined.
            /// </summary>
            Undefined = 0,

            /// <summary>
            /// Blending is Default.
            /// </summary>
            Default = 1,

            /// <summary>
            /// Blending is Solid.
            /// </summary>
            Solid = 2,

            /// <summary>
            /// Blending is Alpha.
            /// </summary>
            Alpha = 3,

            /// <summary>
            /// Blending is Source Color Key.
            /// </summary>
            SrcColorKey = 4,

            /// <summary>
            /// Blending is Source Color Key with alpha.
            /// </summary>
            SrcColorKeyAlpha = 5,

            /// <summary>
            /// Blending is Destination Color Key.
            /// </summary>
            DstColorKey = 6
        }

        #endregion

        #region Classes
        /// <summary>
        /// The IPX Appliance may either operative in IPv4 mode, IPv6 mode, or dual stack mode.
        /// The IPXInfoinfo class provides information about the IPX Appliance, including the
        /// Appliance's IP configuration, and current resource usage (all IPX Appliances are headless and do not
        /// provide a graphical user interface), the IPXInfo class provides diagnostic information about the
        /// appliance. Information such as the current IP settings of the appliance, CPU load, etc. Use a IPXInfo
        /// instance in conjunction with the Appliance instance to obtain useful
        /// </summary>
        public partial class IPXInfo
        {
            /********* IPv4 Only Fields **************/
            
            /// <summary>
            /// The IPv4 Gateway is set to the IPv4 Appliance's default gateway used when communicating with IPv4 hosts.    
            /// </summary>
            public string IPv4Gateway { get; set; }

            /*********** IPv6 Only Fields ***********/

            /// <summary>
            /// The IPv6 IPAddress holds the Appliance's IPv6 address.
            /// </summary>
            public string IPv6IPAddress { get; set; }

            /// <summary>
            /// The IPv6 PrefixLength - the length of the IP address prefix in bits used to UID the host's net address and subnet address
            /// </summary>
            public string IPv6PrefixLength { get; set; }

            /// <summary>
            /// The IPv6 Gateway used when communicating with IPv6 hosts
            /// </summary>
            public string IPv6Gateway { get; set; }

            /********** General Fields ***********/

            /// <summary>
            /// The NameServer is set to the hostname of the Name Server (DNS) used to resolve fully qualified hostnames (i.e. www.google.com) to IP addresses.
            /// </summary>
            public string NameServer { get; set; }

            /// <summary>
            /// The TimeServer is set to the hostname of the Time Server (NTP) used to synchronize the appliance's system time.
            /// </summary>
            public string TimeServer { get; set; }

            /// <summary>
            /// The CPUusage provides statistics on the current utilization of the IPX Appliance's CPU resources
            /// </summary>
            public string CPUUsage { get; set; }

            /// <summary>
            /// The MemoryUsage provides statistics on the current utilization of the IPX Appliance's memory resources
            /// </summary>
            public string MemoryUsage { get; set; }

            /// <summary>
            /// The VideoCodecUsage provides statistics on the IPX Appliance's video CODEC resource utilization.
            /// </summary>
            public string VideoCodecUsage { get; set; }

            /// <summary>
            /// Allowed values: All | IPv4 | IPv6.
            /// Description: All causes the IPX to operate in dual stack mode with both IPv4 and IPv6 enabled.
            /// IPv4 causes the IPX to only be operative on the IPv4 network.
            /// IPv6 causes the appliance to only be operative on the IPv6 network.
            /// NOTE: Some property fields will only be available if they apply to the current mode of the Appliance.
            /// For example, if the Appliance is in IPv4 mode, the IPv6 address property will be blank since it does not apply.
            /// </summary>
            public enum IPMode { All, IPv4, IPv6 }

            /// <summary>
            /// Current protocol IP Mode. Valid values are All, IPv4, IPv6.
            /// </summary>
            public IPMode IpMode { get; set; }
        }

        /// <summary>
        /// Used to configure the data line in the ON SCREEN DISPLAY (OSD) window.
        /// The default is of the form:
        /// yyyy-MM-dd HH:mm:ss
        ///
        /// Description: The default string is yyyy-MM-dd HH:mm:ss, where yyyy represents the year (e.g, 2013), 
        /// MM represents the month numerically(e.g., 10 for OCT), dd represents the numerical date (e.g, 15 for 
        /// the 15th of the month), HH represents the hours in the 24 hour format (e.g, 13 for 1:00PM), mm 
        /// represent the minutes (e.g, 05 for 5 minutes after the hour), and ss represents the seconds of 
        /// the current time (e.g., 23 for 23 seconds after the minute).  
        /// The following symbols may be substituted with case insensitive results: ddd (Wed) for day of the week, 
        /// yy (13) for two digit year, mm (1-12) for month of the year, tt (AM/PM) and hh (1-12) for 12 hour version 
        /// of the hour of the day.
        /// </summary>
        public class DateTimeWindow
        {
            #region Constructors

            /// <summary>
            /// Default Constructor
            /// </summary>
            public DateTimeWindow()
            {
                // Every new window starts from the documented defaults, so a caller only needs to
                // set the fields it changes.
                Initialize();
            }
            
            /// <summary>
            /// Returns a DateTimeWindow whose properties match the one passed in.
            /// </summary>
            /// <param name="dateTimeWindow">A valid DateTimeWindow object.</param>
            public DateTimeWindow(DateTimeWindow dateTimeWindow)
            {
                // All eight properties are copied without calling Initialize. A property added to
                // this class must also be added here, in Initialize, FromString, Equals,
                // GetHashCode and ToString. Passing null throws NullReferenceException.
                this.DateFormat = dateTimeWindow.DateFormat;
                this.TimeFormat = dateTimeWindow.TimeFormat;
                this.Alignment = dateTimeWindow.Alignment;
                this.TextColor = dateTimeWindow.TextColor;
                this.BackgroundMode = dateTimeWindow.BackgroundMode;
                this.BackgroundColor = dateTimeWindow.BackgroundColor;
                this.Font = dateTimeWindow.Font;
                this.FontSize = dateTimeWindow.FontSize;
            }

            #endregion

            #region Properties

            /// <summary>
            /// MS DotNet date format. http://msdn.microsoft.com/en-us/library/8kb3ddd4(v=vs.110).aspx
            /// Default - yyyy-MM-dd
            /// </summary>
            public string DateFormat { get; set; }

            /// <summary>
            /// MS DotNet time format. http://msdn.microsoft.com/en-us/library/8kb3ddd4(v=vs.110).aspx
            /// Default - HH:mm:ss
            /// </summary>
            public string TimeFormat { get; set; }

            /// <summary>
            /// How to align the window. (allowed 'OverlayAlignment' - default TopRight).
            /// </summary>
            public OverlayAlignment Alignment { get; set; }

            /// <summary>
            /// Text color (ARGB, e.g: 0x0AARRGGBB - default 0x00FFFFFF).
            /// </summary>
            public string TextColor { get; set; }

            /// <summary>
            /// Background fill opacity and full window width. Used only with date/time window. (default Opaque).
            /// Valid values are: Transparent, Opaque, OpaqueFullWidth.
            /// </summary>
            public BackgroundMode BackgroundMode { get; set; }

            /// <summary>
            /// Background color (ARGB, e.g 0x00AARRGGBB - default 0x00000000).
            /// </summary>
            public string BackgroundColor { get; set; }

            /// <summary>
            /// Font type to use. Only system fonts are supported.
            /// </summary>
            public string Font { get; set; }

            /// <summary>
            /// Size of font in pixels.
            /// </summary>
            public int FontSize { get; set; }

            #endregion

            #region Methods

            /// <summary>
            /// Return a string array that contains all the date time window properties in the string.
            /// </summary>
            /// <param name="windowString">String of date time window properties.</param>
            /// <returns>String array of date time window properties.</returns>
            static public string[] SplitDateTimeWindowParameters(string windowString)
            {
                List<string> parameterList = new List<string>();

                parameterList.AddRange(SplitParameters(windowString));
                return parameterList.ToArray();
            }

            /// <summary>
            /// Create a DateTimeWindow object from a string.
            /// </summary>
            /// <param name="windowString">Date Time window string from the device.</param>
            /// <returns>DateTimeWindow object.</returns>
            static public DateTimeWindow FromString(string windowString)
            {
                // Parameters are positional: date, time, alignment, text colour, background mode,
                // background colour, font, font size. Fewer than eight throws
                // IndexOutOfRangeException and a non-numeric size throws FormatException. Neither
                // is caught here.
                string[] parameters = SplitDateTimeWindowParameters(windowString);

                // The object initializer runs after the default constructor, so Initialize's
                // defaults are set first and then every one is overwritten.
                return new DateTimeWindow
                {
                    DateFormat = parameters[0],
                    TimeFormat = parameters[1],
                    Alignment = EnumTryParse(parameters[2], OverlayAlignment.TopRight),
                    TextColor = parameters[3],
                    BackgroundMode = EnumTryParse(parameters[4], BackgroundMode.Opaque),
                    BackgroundColor = parameters[5],
                    Font = parameters[6],
                    FontSize = int.Parse(parameters[7])
                };
            }

            /// <summary>
            /// Determines whether the specified System.Object is equal to the current NetworkAPI.DateTimeWindow object.
            /// </summary>
            /// <param name="obj">The System.Object to compare with the current NetworkAPI.DateTimeWindow object.</param>
            /// <returns>true if the specified System.Object is equal to the current NetworkAPI.DateTimeWindow object;
            /// otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                DateTimeWindow dateTimeWindow = obj as DateTimeWindow;
                if (dateTimeWindow == null)
                    return false;

                // Colours are compared as hexadecimal numbers, so "0x00FFFFFF" and "0xFFFFFF" are
                // equal. A colour that is not valid hex, or has more than eight digits, throws
                // instead of returning false. A null DateFormat, TimeFormat or Font on this
                // instance throws NullReferenceException.
                return this.DateFormat.Equals(dateTimeWindow.DateFormat) &&
                    this.TimeFormat.Equals(dateTimeWindow.TimeFormat) &&
                    this.Alignment.Equals(dateTimeWindow.Alignment) &&
                    (Convert.ToInt32(this.TextColor, 16) == Convert.ToInt32(dateTimeWindow.TextColor, 16)) &&
                    this.BackgroundMode.Equals(dateTimeWindow.BackgroundMode) &&
                    (Convert.ToInt32(this.BackgroundColor, 16) == Convert.ToInt32(dateTimeWindow.BackgroundColor, 16)) &&
                    this.Font.Equals(dateTimeWindow.Font) &&
                    this.FontSize.Equals(dateTimeWindow.FontSize);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <returns>A hash code for this instance.</returns>
            public override int GetHashCode()
            {
                // The colours are hashed through the same numeric conversion as Equals, so windows
                // that compare equal also hash equal. Keep the two methods in step.
                return DateFormat.GetHashCode() ^
                       TimeFormat.GetHashCode() ^
                       Alignment.GetHashCode() ^
                       Convert.ToInt32(TextColor, 16).GetHashCode() ^
                       BackgroundMode.GetHashCode() ^
                       Convert.ToInt32(BackgroundColor, 16).GetHashCode() ^
                       Font.GetHashCode() ^
                       FontSize.GetHashCode();
            }

            /// <summary>
            ///  Returns a string that represents the current window.
            /// </summary>
            /// <returns>A string that represents the current window.</returns>
            public override string ToString()
            {
                // Builds command switches, each with a leading space so the result can be appended
                // directly after a command name.
                StringBuilder stringBuilder = new StringBuilder();
                // The Date and Time switches are left out when null or empty. All the other
                // switches are always written, even when their value is null.
                if (!string.IsNullOrEmpty(DateFormat))
                    stringBuilder.Append(" /Date:\"" + DateFormat + "\"");
                if (!string.IsNullOrEmpty(TimeFormat))
                    stringBuilder.Append(" /Time:\"" + TimeFormat + "\"");
                // Enum names are written as text, so renaming an OverlayAlignment or
                // BackgroundMode member changes what is sent.
                stringBuilder.Append(" /A:" + Alignment.ToString());
                stringBuilder.Append(" /C:" + TextColor);
                stringBuilder.Append(" /BM:" + BackgroundMode.ToString());
                stringBuilder.Append(" /BC:" + BackgroundColor);
                stringBuilder.Append(" /F:\"" + Font + "\"");
                stringBuilder.Append(" /FS:" + FontSize.ToString());
                return stringBuilder.ToString();
            }

            #endregion

            private void Initialize()
            {
                // These match the defaults documented on each property and the fallbacks that
                // FromString passes to EnumTryParse.
                DateFormat = "yyyy-MM-dd";
                TimeFormat = "HH:mm:ss";
                Alignment = OverlayAlignment.TopRight;
                TextColor = "0x00FFFFFF";
                BackgroundMode = BackgroundMode.Opaque;
                BackgroundColor = "0x00000000";
                Font = "Arial";
                FontSize = 24;
            }
        }

        /// <summary>
        /// Contains current display layout information.
        /// </summary>
        public class OutputInfo
        {
            /// <summary>
            /// Appliance object.
            /// </summary>
            Appliance appliance;
            
            /// <summary>
            /// List of appliance Network API capabilities.
            /// </summary>
            NetworkAPICapabilities capabilities = new NetworkAPICapabilities();

            /// <summary>
            /// Initializes a new instance of the OutputInfo class with the specified Appliance object.
            /// </summary>
            /// <param name="appliance">Appliance object.</param>
            public OutputInfo(Appliance appliance)
            {
                this.appliance = appliance;
            }

            /// <summary>
            /// Get the layout 2D grid size. Layout could be NxN or Nx1.
            /// </summary>
            /// <param name="layoutSize">the layout 2D grid size.</param>
            /// <returns></returns>
            public CommandStatus GetOutputLayout(out Size layoutSize)
            {
                // The out parameter is set first, so callers get an empty Size on every failure
                // path.
                layoutSize = new Size();
                string outputLayout = appliance.SendCommand("Output");
                // Parsing continues only when ErrorFromResult returns UnknownError, which is taken
                // to mean no error was found in the reply. Any other status is passed straight
                // back with layoutSize left empty.
                CommandStatus result = ErrorFromResult(outputLayout);
                if (CommandStatus.UnknownError != result)
                {
                    return result;
                }

                // Expects an "NxM" value such as "3x2", giving Width 3 and Height 2.
                string[] outSizeFields = GetField(outputLayout, "OutputLayout").Split('x');

                try
                {
                    // A value without an 'x' leaves a single element and indexing [1] throws. That
                    // and any non-numeric part are caught and reported as InternalError.
                    layoutSize = new Size(Convert.ToInt32(outSizeFields[0]), Convert.ToInt32(outSizeFields[1]));
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }
            /// <summary>
            /// Gets the overall resolution of the combined display/video ouput. This is a correct, but
            /// dynamic calculation which takes into account the current bezel settings.
            /// </summary>
            /// <param name="totalSize">total output size.</param>
            /// <returns></returns>
            public CommandStatus GetTotalSize(out Size totalSize)
            {
                // totalSize stays empty unless one of the paths below completes.
                totalSize = new Size();
                string outputInfo = appliance.SendCommand("Output");
                CommandStatus result = ErrorFromResult(outputInfo);
                if (CommandStatus.UnknownError != result)
                {
                    return result;
                }
                // Two reply formats are handled: per-display blocks, each with its own Position
                // and TotalSize, or one TotalSize for the whole output. The marker test is
                // case-sensitive.
                if (outputInfo.Contains("Display"))
                {
                    // Each chunk after a "Display" marker describes one display. The text before
                    // the first marker is skipped. Every display chunk must carry a two-part
                    // Position, otherwise the whole call returns InternalError.
                    string[] outputInfoPerDisplay = outputInfo.Split(new string[] { "Display" }, StringSplitOptions.RemoveEmptyEntries);

                    List<Point> boundary = new List<Point>();
                    foreach (string displayInfo in System.Linq.Enumerable.Skip(outputInfoPerDisplay, outputInfo.StartsWith("Display") ? 0 : 1))
                    {
                        string[] posFields = GetField(displayInfo, "Position").Split(',');
                        if (posFields.Length == 2)
                        {
                            try
                            {
                                int posX = Convert.ToInt32(posFields[0]);
                                int posY = Convert.ToInt32(posFields[1]);
                                boundary.Add(new Point(posX, posY));

                                // The bottom-right corner is position plus that display's size.
                                // For example, position 1920,0 with TotalSize 1920x1080 gives
                                // 3840,1080.
                                string[] totalSizeFields = GetField(displayInfo, "TotalSize").Split('x');
                                int currentBottomRightX = posX + Convert.ToInt32(totalSizeFields[0]);
                                int currentBottomRightY = posY + Convert.ToInt32(totalSizeFields[1]);
                                boundary.Add(new Point(posX, posY));
                                boundary.Add(new Point(currentBottomRightX, currentBottomRightY));
                            }
                            catch
                            {
                                return CommandStatus.InternalError;
                            }
                        }
                        else
                        {
                            return CommandStatus.InternalError;
                        }
                    }
                    // The bounds are seeded from the first recorded point rather than from zero,
                    // so they come only from reported corners.
                    int minimumX = boundary[0].X;
                    int minimumY = boundary[0].Y;
                    int maximumX = boundary[0].X;
                    int maximumY = boundary[0].Y;

                    foreach (Point outlineBoundary in boundary)
                    {
                        maximumX = Math.Max(maximumX, outlineBoundary.X);
                        maximumY = Math.Max(maximumY, outlineBoundary.Y);
                        minimumX = Math.Min(minimumX, outlineBoundary.X);
                        minimumY = Math.Min(minimumY, outlineBoundary.Y);
                    }

                    // Worked example: two 1920x1080 displays at 0,0 and 1920,0 give X from 0 to
                    // 3840 and Y from 0 to 1080, so the result is 3840x1080. The size is always
                    // max minus min, so a display at -100,0 adds 100 to the largest right edge.
                    totalSize = new Size(maximumX - minimumX, maximumY - minimumY);
                }
                else
                {
                    // This is reached only when the reply has no "Display" marker, so the single
                    // TotalSize field describes the whole output.
                    string outSize = GetField(outputInfo, "TotalSize");
                    if (outSize != string.Empty)
                    {
                        //not Display
                        if (outputInfo.Contains("Display") == false)
                        {
                            // The value has the same "WxH" form as OutputLayout, e.g. "3840x2160".
                            string[] outSizeFields = outSize.Split('x');

                            try
                            {
                                totalSize = new Size(Convert.ToInt32(outSizeFields[0]), Convert.ToInt32(outSizeFields[1]));
                            }
                            catch
                            {
                                return CommandStatus.InternalError;
                            }
                        }
                        else // Display
                        {
                            string[] seperators = { "Display" };
                            string[] displayBlocks = outputInfo.Split(seperators, StringSplitOptions.None);

                            string outputTotalSize = string.Empty;
                            string outputPositionSize = string.Empty;

                            int minX = 0, minY = 0, maxX = 0, maxY = 0;

                            foreach (string displayInfo in displayBlocks)
                            {
                                outputTotalSize = GetField(displayInfo, "TotalSize");
                                outputPositionSize = GetField(displayInfo, "Position");

                                if (outputTotalSize != string.Empty && outputPositionSize != string.Empty)
                                {
                                    string[] totalFields = outputTotalSize.Split('x');
                                    string[] posFields = outputPositionSize.Split(',');

                                    try
                                    {
                                        if (Convert.ToInt32(posFields[0]) < minX)
                                        {
                                            minX = Convert.ToInt32(posFields[0]);
                                        }

                                        if (Convert.ToInt32(posFields[1]) < minY)
                                        {
                                            minY = Convert.ToInt32(posFields[1]);
                                        }

                                        if (Convert.ToInt32(posFields[0]) + Convert.ToInt32(totalFields[0]) > maxX)
                                        {
                                            maxX = Convert.ToInt32(posFields[0]) + Convert.ToInt32(totalFields[0]);
                                        }

                                        if (Convert.ToInt32(posFields[1]) + Convert.ToInt32(totalFields[1]) > maxY)
                                        {
                                            maxY = Convert.ToInt32(posFields[1]) + Convert.ToInt32(totalFields[1]);
                                        }
                                    }
                                    catch
                                    {
                                        return CommandStatus.InternalError;
                                    }
                                }
                            }
                            totalSize = new Size(maxX - minX, maxY - minY);
                        }
                    }
                    else //fall back to mode
                    {
                        // With no TotalSize reported, the size is estimated as one output mode
                        // times the layout grid. Bezels are not added on this path.
                        Size size;
                        int refreshRate;
                        result = appliance.GetMode(out size, out refreshRate);
                        if (CommandStatus.OK != result)
                        {
                            return result;
                        }
                        Size layoutSize;
                        // GetOutputLayout sends its own "Output" command, so this path makes
                        // another request to the appliance.
                        result = GetOutputLayout(out layoutSize);
                        if (CommandStatus.OK != result)
                        {
                            return result;
                        }
                        // Worked example: a 2x2 layout in 1920x1080 mode gives 3840x2160.
                        totalSize = new Size(layoutSize.Width * size.Width, layoutSize.Height * size.Height);
                    }
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Gets the bezel sizes.
            /// </summary>
            /// <param name="horizontalBezel">bezel width in pixels.</param>
            /// <param name="verticalBezel">bezel height in pixels.</param>
            /// <returns></returns>
            public CommandStatus GetBezels(out int horizontalBezel, out int verticalBezel)
            {
                // Both values are zeroed first. If the horizontal value parses and the vertical
                // one does not, horizontalBezel keeps its parsed value while the call returns
                // InternalError.
                horizontalBezel = 0;
                verticalBezel = 0;
                string bezels = appliance.SendCommand("Output");
                CommandStatus result = ErrorFromResult(bezels);
                if (CommandStatus.UnknownError != result)
                {
                    return result;
                }

                string horizontalBezelField = GetField(bezels, "HorizontalBezel");
                string verticalBezelField = GetField(bezels, "VerticalBezel");

                try
                {
                    // An empty or non-numeric field throws FormatException here and is reported as
                    // InternalError.
                    horizontalBezel = Convert.ToInt32(horizontalBezelField);
                    verticalBezel = Convert.ToInt32(verticalBezelField);
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Gets the display color decimation 444 (YCbCr 4:4:4) or 422 (YCbCr 4:2:2).
            /// </summary>
            /// <param name="colorDecimation">the decimation value (444 or 422).</param>
            /// <returns></returns>
            public CommandStatus GetColorDecimation(out int colorDecimation)
            {
                // The 444 preset stays in place on every failure path, so check the status before
                // using the value.
                colorDecimation = 444;
                string output = appliance.SendCommand("Output");
                CommandStatus result = ErrorFromResult(output);
                if (CommandStatus.UnknownError != result)
                {
                    return result;
                }

                string decimationField = GetField(output, "ColorDecimation");

                try
                {
                    // Any integer the device reports is accepted. Values other than 444 or 422 are
                    // not rejected here.
                    colorDecimation = Convert.ToInt32(decimationField);
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Get the display 10-bit color mode (On or Off).
            /// </summary>
            /// <param name="bitMode">true if in 10-bit mode. False otherwise.</param>
            /// <returns></returns>
            public CommandStatus Get10BitMode(out bool bitMode)
            {
                bitMode = false;
                string output = appliance.SendCommand("Output");
                CommandStatus result = ErrorFromResult(output);
                if (CommandStatus.UnknownError != result)
                {
                    return result;
                }

                string tenBitModeField = GetField(output, "10BitMode");

                try
                {
                    // Only the exact, case-sensitive text "ON" means 10-bit mode. "On", "on" or
                    // any other value reads as false. The catch turns a null field into
                    // InternalError instead of an exception.
                    if (tenBitModeField.Equals("ON"))
                    {
                        bitMode = true;
                    }
                    else
                    {
                        bitMode = false;
                    }
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }
        }

        /// <summary>
        /// Contains Network API Capabilities.
        /// </summary>
        public class NetworkAPICapabilities
        {
            /// <summary>
            /// List of Network API capability strings.
            /// </summary>
            private List<string> capabilities;

            /// <summary>
            /// Enables or disables Network API support.
            /// </summary>
            private bool supported;

            /// <summary>
            /// is used to determine in the appliance is Connected or not.
            /// </summary>
            private bool applianceConnected;

            /// <summary>
            /// Default Constructor.
            /// </summary>
            public NetworkAPICapabilities()
            {
                // An instance built this way reports UnableToConnect for every capability, and
                // Supported is false.
                capabilities = new List<string>();
                supported = false;
                applianceConnected = false;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="appliance">Appliance Object.</param>
            public NetworkAPICapabilities(Appliance appliance)
            {
                // The connection state is read once here and never refreshed, so every IsSupported
                // call on this instance answers from this snapshot. Build a new instance after
                // connecting or reconnecting.
                applianceConnected = appliance.IsConnected;

                // Only a successful GetCapabilities sets supported. When the fallback below runs,
                // supported stays false, but IsSupported still answers from the list the fallback
                // fills in.
                if (CommandStatus.OK == appliance.GetCapabilities(out capabilities))
                {
                    supported = true;
                }
                else
                {
                    supported = false;
                    appliance.GetAPILevelCapabilities(out capabilities);
                }
            }

            /// <summary>
            /// Gets a value that indicates if Network API is supported.
            /// </summary>
            public bool Supported
            {
                get
                {
                    return supported;
                }
            }

            /// <summary>
            /// Get the Network API base support Scheduler status.
            /// </summary>
            public CommandStatus IsSupported_Base_Scheduler
            {
                get
                {
                    // All three scheduler capabilities must be present. On failure, re-testing
                    // only Scheduler_Window separates UnableToConnect from Unsupported, because
                    // the connection state is the same for every capability of this instance.
                    if (CommandStatus.OK != this.IsSupported(Capability.Scheduler_Window) ||
                        CommandStatus.OK != this.IsSupported(Capability.Scheduler_Layout) ||
                        CommandStatus.OK != this.IsSupported(Capability.Scheduler_Control))
                    {
                        if (CommandStatus.UnableToConnect != this.IsSupported(Capability.Scheduler_Window))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
            }

            /// <summary>
            /// Get the Network API support procamps window status.
            /// </summary>
            public CommandStatus IsSupported_WindowProcamps
            {
                get
                {
                    // All four window procamps are required; the single re-test of brightness
                    // separates a lost connection from a missing capability.
                    if (CommandStatus.OK != this.IsSupported(Capability.Window_Brightness) ||
                        CommandStatus.OK != this.IsSupported(Capability.Window_Contrast) ||
                        CommandStatus.OK != this.IsSupported(Capability.Window_Hue) ||
                        CommandStatus.OK != this.IsSupported(Capability.Window_Saturation))
                    {
                        if (CommandStatus.UnableToConnect != this.IsSupported(Capability.Window_Brightness))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
            }

            /// <summary>
            /// Get the Network API support Layout source window data.
            /// </summary>
            public CommandStatus IsSupported_ClientData
            {
                get
                {
                    // Client data counts as supported only when source, window, layout and
                    // controller client data are all advertised.
                    if (CommandStatus.OK != this.IsSupported(Capability.SourceClientData) ||
                        CommandStatus.OK != this.IsSupported(Capability.WindowClientData) ||
                        CommandStatus.OK != this.IsSupported(Capability.LayoutClientData) ||
                        CommandStatus.OK != this.IsSupported(Capability.ControllerClientData))
                    {
                        if (CommandStatus.UnableToConnect != this.IsSupported(Capability.SourceClientData))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
            }

            /// <summary>
            /// Get the Network API Support blending type.
            /// </summary>
            public CommandStatus IsSupported_Blending
            {
                get
                {
                    // All six blending capabilities are required: window, layout image, and the
                    // image and text overlays on both windows and sources. A device advertising
                    // only some of them reports Unsupported.
                    if (CommandStatus.OK != this.IsSupported(Capability.Window_BlendingType) ||
                        CommandStatus.OK != this.IsSupported(Capability.LayoutImage_BlendingType) ||
                        CommandStatus.OK != this.IsSupported(Capability.Window_ImageOverlay_BlendingType) ||
                        CommandStatus.OK != this.IsSupported(Capability.Window_TextOverlay_BlendingType) ||
                        CommandStatus.OK != this.IsSupported(Capability.Source_ImageOverlay_BlendingType) ||
                        CommandStatus.OK != this.IsSupported(Capability.Source_TextOverlay_BlendingType))
                    {
                        if (CommandStatus.UnableToConnect != this.IsSupported(Capability.Window_BlendingType))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
            }

            /// <summary>
            /// Get the Network API support image overlay type.
            /// </summary>
            public CommandStatus IsSupported_ImageOverlay
            {
                get
                {
                    // This is a subset of the blending check: both window and source image overlay
                    // blending must be present.
                    if (CommandStatus.OK != this.IsSupported(Capability.Window_ImageOverlay_BlendingType) ||
                        CommandStatus.OK != this.IsSupported(Capability.Source_ImageOverlay_BlendingType))
                    {
                        if (CommandStatus.UnableToConnect != this.IsSupported(Capability.Window_ImageOverlay_BlendingType))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
            }

            /// <summary>
            /// Check if Network API support the target Capability.
            /// </summary>
            /// <param name="targetCapability">target Network API Capability to check.</param>
            /// <returns>enum data indicating whether the Network API support the target capability.</returns>
            public CommandStatus IsSupported(Capability targetCapability)
            {
                // This is checked before the list, so a disconnected instance reports
                // UnableToConnect for every capability and a connected one never does. The
                // aggregate checks below rely on this: re-testing any single capability is enough
                // to tell a lost connection from a missing capability.
                if (!applianceConnected)
                {
                    return CommandStatus.UnableToConnect;
                }

                // The stored capability strings are compared with the Capability member name,
                // ignoring case and culture. Renaming a Capability member changes which device
                // string it matches. Duplicates in the list make no difference.
                if (capabilities != null &&
                    (capabilities.Exists(s => s.Equals(targetCapability.ToString(), StringComparison.InvariantCultureIgnoreCase))))
                {
                    return CommandStatus.OK;
                }

                return CommandStatus.Unsupported;
            }

            /// <summary>
            /// Check if Network API support the  capability for input source procamps.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type.</returns>
            public CommandStatus IsSupported_Source_Procamps(SourceSettings.SourceType sourceType)
            {
                // Each source type maps to its own four procamp capabilities. A type other than
                // VLC, IPSource and Input falls through to Unsupported without the connection
                // being consulted, so it reports Unsupported even when disconnected.
                if (SourceSettings.SourceType.VLC == sourceType)
                {
                    if (CommandStatus.OK != IsSupported(Capability.Source_VLC_Brightness) ||
                        CommandStatus.OK != IsSupported(Capability.Source_VLC_Contrast) ||
                        CommandStatus.OK != IsSupported(Capability.Source_VLC_Hue) ||
                        CommandStatus.OK != IsSupported(Capability.Source_VLC_Saturation))
                    {
                        if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_VLC_Brightness))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
                else if (SourceSettings.SourceType.IPSource == sourceType)
                {
                    if (CommandStatus.OK != IsSupported(Capability.Source_IPSource_Brightness) ||
                        CommandStatus.OK != IsSupported(Capability.Source_IPSource_Contrast) ||
                        CommandStatus.OK != IsSupported(Capability.Source_IPSource_Hue) ||
                        CommandStatus.OK != IsSupported(Capability.Source_IPSource_Saturation))
                    {
                        if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_IPSource_Brightness))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
                else if (SourceSettings.SourceType.Input == sourceType)
                {
                    if (CommandStatus.OK != IsSupported(Capability.Source_Input_Brightness) ||
                        CommandStatus.OK != IsSupported(Capability.Source_Input_Contrast) ||
                        CommandStatus.OK != IsSupported(Capability.Source_Input_Hue) ||
                        CommandStatus.OK != IsSupported(Capability.Source_Input_Saturation))
                    {
                        if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_Input_Brightness))
                        {
                            return CommandStatus.Unsupported;
                        }
                        return CommandStatus.UnableToConnect;
                    }
                    return CommandStatus.OK;
                }
                return CommandStatus.Unsupported;

            }

            /// <summary>
            /// Check if Network API support the Source Brightness capability.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type brightness.</returns>
            public CommandStatus IsSupported_SourceBrightness(SourceSettings.SourceType sourceType)
            {
                // This type filter runs before any capability lookup, so an unlisted type returns
                // Unsupported even when disconnected.
                if (SourceSettings.SourceType.VLC != sourceType &&
                    SourceSettings.SourceType.Input != sourceType &&
                    SourceSettings.SourceType.IPSource != sourceType)
                {
                    return CommandStatus.Unsupported;
                }
                if ((SourceSettings.SourceType.VLC == sourceType && CommandStatus.OK != IsSupported(Capability.Source_VLC_Brightness)) ||
                    (SourceSettings.SourceType.Input == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Input_Brightness)) ||
                    (SourceSettings.SourceType.IPSource == sourceType && CommandStatus.OK != IsSupported(Capability.Source_IPSource_Brightness)))
                {
                    // The VLC capability is re-tested whatever the source type. This only
                    // distinguishes connection loss, which applies to all capabilities alike, so
                    // the type does not matter here.
                    if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_VLC_Brightness))
                    {
                        return CommandStatus.Unsupported;
                    }
                    return CommandStatus.UnableToConnect;
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Check if Network API support the Source Contrast capability.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type Contrast.</returns>
            public CommandStatus IsSupported_SourceContrast(SourceSettings.SourceType sourceType)
            {
                // As with brightness, an unlisted type returns Unsupported before the connection
                // is considered.
                if (SourceSettings.SourceType.VLC != sourceType &&
                    SourceSettings.SourceType.Input != sourceType &&
                    SourceSettings.SourceType.IPSource != sourceType)
                {
                    return CommandStatus.Unsupported;
                }
                if ((SourceSettings.SourceType.VLC == sourceType && CommandStatus.OK != IsSupported(Capability.Source_VLC_Contrast)) ||
                    (SourceSettings.SourceType.Input == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Input_Contrast)) ||
                    (SourceSettings.SourceType.IPSource == sourceType && CommandStatus.OK != IsSupported(Capability.Source_IPSource_Contrast)))
                {
                    // Re-tests the VLC capability for every type, which is enough to detect a lost
                    // connection.
                    if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_VLC_Contrast))
                    {
                        return CommandStatus.Unsupported;
                    }
                    return CommandStatus.UnableToConnect;
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Check if Network API support the Source Hue capability.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type Hue.</returns>
            public CommandStatus IsSupported_SourceHue(SourceSettings.SourceType sourceType)
            {
                if (SourceSettings.SourceType.VLC != sourceType &&
                    SourceSettings.SourceType.Input != sourceType &&
                    SourceSettings.SourceType.IPSource != sourceType)
                {
                    return CommandStatus.Unsupported;
                }
                if ((SourceSettings.SourceType.VLC == sourceType && CommandStatus.OK != IsSupported(Capability.Source_VLC_Hue)) ||
                    (SourceSettings.SourceType.Input == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Input_Hue)) ||
                    (SourceSettings.SourceType.IPSource == sourceType && CommandStatus.OK != IsSupported(Capability.Source_IPSource_Hue)))
                {
                    // Re-tests the VLC capability for every type, which is enough to detect a lost
                    // connection.
                    if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_VLC_Hue))
                    {
                        return CommandStatus.Unsupported;
                    }
                    return CommandStatus.UnableToConnect;
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Check if Network API support the Source Saturation capability.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type Saturation.</returns>
            public CommandStatus IsSupported_SourceSaturation(SourceSettings.SourceType sourceType)
            {
                if (SourceSettings.SourceType.VLC != sourceType &&
                    SourceSettings.SourceType.Input != sourceType &&
                    SourceSettings.SourceType.IPSource != sourceType)
                {
                    return CommandStatus.Unsupported;
                }
                if ((SourceSettings.SourceType.VLC == sourceType && CommandStatus.OK != IsSupported(Capability.Source_VLC_Saturation)) ||
                    (SourceSettings.SourceType.Input == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Input_Saturation)) ||
                    (SourceSettings.SourceType.IPSource == sourceType && CommandStatus.OK != IsSupported(Capability.Source_IPSource_Saturation)))
                {
                    // Re-tests the VLC capability for every type, which is enough to detect a lost
                    // connection.
                    if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_VLC_Saturation))
                    {
                        return CommandStatus.Unsupported;
                    }
                    return CommandStatus.UnableToConnect;
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Check if Network API support the source Rotation capability.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type Rotation.</returns>
            public CommandStatus IsSupported_SourceRotation(SourceSettings.SourceType sourceType)
            {
                // RTSP and EdgeDevice pass this filter but have no capability test below. For them
                // the method returns OK without consulting the capability list, even when
                // disconnected.
                if (SourceSettings.SourceType.RTSP != sourceType &&
                    SourceSettings.SourceType.EdgeDevice != sourceType &&
                    SourceSettings.SourceType.Input != sourceType &&
                    SourceSettings.SourceType.IPSource != sourceType)
                {
                    return CommandStatus.Unsupported;
                }
                if ((SourceSettings.SourceType.Input == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Input_Rotation)) ||
                    (SourceSettings.SourceType.IPSource == sourceType && CommandStatus.OK != IsSupported(Capability.Source_IPSource_Rotation)))
                {
                    // Only Input and IPSource reach this check, and the IPSource re-test stands
                    // for both, since the connection state is shared.
                    if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_IPSource_Rotation))
                    {
                        return CommandStatus.Unsupported;
                    }
                    return CommandStatus.UnableToConnect;
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Check if Network API support the Source Cropping capability.
            /// </summary>
            /// <param name="sourceType">input source type.</param>
            /// <returns>enum data indicating whether the Network API support source type Cropping.</returns>
            public CommandStatus IsSupported_SourceCropping(SourceSettings.SourceType sourceType)
            {
                // Five source types can be cropped, each with its own capability; any other type
                // is Unsupported even when disconnected.
                if (SourceSettings.SourceType.Input != sourceType &&
                    SourceSettings.SourceType.VLC != sourceType &&
                    SourceSettings.SourceType.Image != sourceType &&
                    SourceSettings.SourceType.HTML != sourceType &&
                    SourceSettings.SourceType.IPSource != sourceType)
                {
                    return CommandStatus.Unsupported;
                }
                if ((SourceSettings.SourceType.Input == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Input_Cropping)) ||
                    (SourceSettings.SourceType.VLC == sourceType && CommandStatus.OK != IsSupported(Capability.Source_VLC_Cropping)) ||
                    (SourceSettings.SourceType.Image == sourceType && CommandStatus.OK != IsSupported(Capability.Source_Image_Cropping)) ||
                    (SourceSettings.SourceType.HTML == sourceType && CommandStatus.OK != IsSupported(Capability.Source_HTML_Cropping)) ||
                    (SourceSettings.SourceType.IPSource == sourceType && CommandStatus.OK != IsSupported(Capability.Source_IPSource_Cropping)))
                {
                    if (CommandStatus.UnableToConnect != IsSupported(Capability.Source_Input_Cropping))
                    {
                        return CommandStatus.Unsupported;
                    }
                    return CommandStatus.UnableToConnect;
                }
                return CommandStatus.OK;
            }

            /// <summary>
            /// Check if Network API support the window Filtering capability.
            /// </summary>
            /// <param name="filtering">window filtering type.</param>
            /// <returns>enum data indicating whether the Network API support window filtering.</returns>
            public CommandStatus IsSupported_WindowFiltering(ScalingFiltering filtering)
            {
                // OK is returned only when the requested filter's own capability is present. Any
                // other filter value, or a missing capability, falls through to the connection
                // re-test. So unlike the source checks, a disconnected instance reports
                // UnableToConnect even for an unlisted filter.
                if ((ScalingFiltering.Nearest == filtering && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Nearest)) ||
                    (ScalingFiltering.Bilinear == filtering && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Bilinear)) ||
                    (ScalingFiltering.Constant == filtering && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Constant)) ||
                    (ScalingFiltering.Gaussian == filtering && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Gaussian)) ||
                    (ScalingFiltering.Pyramidal == filtering && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Pyramidal)) ||
                    (ScalingFiltering.Anisotropic == filtering && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Anisotropic)))
                {
                    return CommandStatus.OK;
                }
                if (CommandStatus.UnableToConnect != IsSupported(Capability.Window_Filtering_Nearest))
                {
                    return CommandStatus.Unsupported;
                }
                return CommandStatus.UnableToConnect;
            }
        }

        #endregion
    }
}
