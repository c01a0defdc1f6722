using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        #region Public Classes

        /// <summary>
        /// Class to store IPX configuration information
        /// </summary>
        public class IPXInfo
        {
            /// <summary>
            /// Get/Set the number of available video inputs
            /// </summary>
            public int VideoInputs { get; set; }

            /// <summary>
            /// Get/Set whether this unit is controlled by DHCP
            /// </summary>
            public bool UseDHCP { get; set; }

            /// <summary>
            /// Get/Set the MAC Address of this unit
            /// </summary>
            public string MacAddress { get; set; }

            /// <summary>
            /// Get/Set the temperature of this unit
            /// </summary>
            public string Temperature { get; set; }

            #region IPv4

            /// <summary>
            /// Get/Set the IPV4 IP address
            /// </summary>
            public string IPv4IPAddress { get; set; }

            /// <summary>
            /// Get/Set the IPV4 Subnet Mask
            /// </summary>
            public string IPv4SubnetMask { get; set; }

            /// <summary>
            /// Get/Set the IPV4 Gateway
            /// </summary>
            public string IPv4Gateway { get; set; }

            #endregion IPv4

            #region IPv6

            /// <summary>
            /// Get/Set the IPV6 IP address
            /// </summary>
            public string IPv6IPAddress { get; set; }

            /// <summary>
            /// Get/Set the IPV6 Prefix Length
            /// </summary>
            public string IPv6PrefixLength { get; set; }

            /// <summary>
            /// Get/Set the IPV6 Gateway
            /// </summary>
            public string IPv6Gateway { get; set; }

            #endregion IPv6

            /// <summary>
            /// Get/set the NameServer string.
            /// </summary>
            public string NameServer { get; set; }

            /// <summary>
            /// Get/Set the TimeServer string
            /// </summary>
            public string TimeServer { get; set; }

            /// <summary>
            /// Default constructor
            /// </summary>
            public IPXInfo()
            {
            }
        }

        /// <summary>
        /// Defines the structure of a Date/Time overlay.
        /// </summary>
        public class DateTimeWindow
        {
            /// <summary>
            /// Starts from the defaults in Initialize, so every string property is non-null and
            /// both colors parse as hex. Equals and GetHashCode depend on both.
            /// </summary>
            public DateTimeWindow()
            {
                Initialize();
            }

            /// <summary>
            /// Copies every property one by one instead of calling Initialize. A null argument
            /// throws NullReferenceException. All members are strings, enums or an int, so setting
            /// a property on either object later does not affect the other.
            /// </summary>
            public DateTimeWindow(DateTimeWindow dateTimeWindow)
            {
                this.DateFormat = dateTimeWindow.DateFormat;
                this.TimeFormat = dateTimeWindow.TimeFormat;
                this.Alignment = dateTimeWindow.Alignment;
                this.TextColor = dateTimeWindow.TextColor;
                this.BackgroundMode = dateTimeWindow.BackgroundMode;
                this.BackgroundColor = dateTimeWindow.BackgroundColor;
                this.Font = dateTimeWindow.Font;
                this.FontSize = dateTimeWindow.FontSize;
            }

            /// <summary>
            /// Defines the display format for the date portion of the overlay.
            /// </summary>
            public string DateFormat { get; set; }
            /// <summary>
            /// Defines the display format for the time portion of the overlay.
            /// </summary>
            public string TimeFormat { get; set; }
            /// <summary>
            /// Specifies where the overlay should be drawn relative to the source.
            /// </summary>
            public OverlayAlignment Alignment { get; set; }
            /// <summary>
            /// The color of the text.
            /// </summary>
            public string TextColor { get; set; }
            /// <summary>
            /// Selects how the text background is drawn. ToString writes it by member name.
            /// </summary>
            public BackgroundMode BackgroundMode { get; set; }
            /// <summary>
            /// The color of the text background.
            /// </summary>
            public string BackgroundColor { get; set; }
            /// <summary>
            /// The name of the font to use.
            /// </summary>
            public string Font { get; set; }
            /// <summary>
            /// The size of the font to be used when rendering a font.
            /// </summary>
            public int FontSize { get; set; }

            /// <summary>
            /// Returns the split parameters as a new array. FromString indexes it directly and
            /// needs at least eight entries in ToString's order.
            /// </summary>
            public static string[] SplitDateTimeWindowParameters(string windowString)
            {
                List<string> split = new List<string>();
                split.AddRange(SplitParameters(windowString));
                return split.ToArray();
            }

            /// <summary>
            /// Returns a DateTimeWindow object, from a string that has been
            /// output from DateTimeWindow.ToString().
            /// </summary>
            /// <param name="windowString">The string to generate from.</param>
            /// <returns></returns>
            public static DateTimeWindow FromString(string windowString)
            {
                // Values are read by position, in the order ToString writes them: 0 date, 1 time,
                // 2 alignment, 3 text color, 4 background mode, 5 background color, 6 font, 7 font
                // size. Fewer than eight parameters throws IndexOutOfRangeException, and a
                // non-numeric font size throws FormatException from int.Parse. Alignment and
                // background mode are given the same TopRight and Opaque values that Initialize
                // uses.
                string[] split = SplitDateTimeWindowParameters(windowString);
                return new DateTimeWindow
                {
                    DateFormat = split[0],
                    TimeFormat = split[1],
                    Alignment = EnumTryParse(split[2], OverlayAlignment.TopRight),
                    TextColor = split[3],
                    BackgroundMode = EnumTryParse(split[4], BackgroundMode.Opaque),
                    BackgroundColor = split[5],
                    Font = split[6],
                    FontSize = int.Parse(split[7])
                };
            }

            /// <summary>
            /// Compares equality against another DateTimeWindow object.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                DateTimeWindow compare = obj as DateTimeWindow;
                if (compare == null)
                    return false;

                // Colors are compared as base-16 numbers, not as text, so "0x00FFFFFF", "0xffffff"
                // and "FFFFFF" are equal (all 16777215). A color that is not hex throws
                // FormatException, and more than eight hex digits throws OverflowException. The
                // other strings compare ordinally and case-sensitively, so "Arial" and "arial"
                // differ. A null DateFormat, TimeFormat or Font on this instance throws
                // NullReferenceException.
                return DateFormat.Equals(compare.DateFormat)
                       && TimeFormat.Equals(compare.TimeFormat)
                       && Alignment.Equals(compare.Alignment)
                       && Convert.ToInt32(TextColor, 16) == Convert.ToInt32(compare.TextColor, 16)
                       && BackgroundMode.Equals(compare.BackgroundMode)
                       && Convert.ToInt32(BackgroundColor, 16) == Convert.ToInt32(compare.BackgroundColor, 16)
                       && Font.Equals(compare.Font) && FontSize.Equals(compare.FontSize);
            }

            /// <summary>
            /// Colors are hashed by their parsed value to stay consistent with Equals. Hashing the
            /// raw strings would give equal windows written as "0xFFFFFF" and "0x00FFFFFF"
            /// different hash codes. Parsing can throw exactly as it does in Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return DateFormat.GetHashCode()
                       ^ TimeFormat.GetHashCode()
                       ^ Alignment.GetHashCode()
                       ^ Convert.ToInt32(TextColor, 16).GetHashCode()
                       ^ BackgroundMode.GetHashCode()
                       ^ Convert.ToInt32(BackgroundColor, 16).GetHashCode()
                       ^ Font.GetHashCode()
                       ^ FontSize.GetHashCode();
            }

            /// <summary>
            /// Converts this DateTimeWindow object to a legal parameter string.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // With the defaults from Initialize this builds  /Date:"yyyy-MM-dd"
                // /Time:"HH:mm:ss" /A:TopRight /C:0x00FFFFFF /BM:Opaque /BC:0x00000000 /F:"Arial"
                // /FS:24. Every part begins with a space, so the result does too.
                StringBuilder windowCommand = new StringBuilder();

                // Date and Time are left out entirely when null or empty. Every switch below is
                // always written, even when its value is null or empty.
                if (!String.IsNullOrEmpty(DateFormat))
                    windowCommand.Append(" /Date:\"" + DateFormat + "\"");
                if (!String.IsNullOrEmpty(TimeFormat))
                    windowCommand.Append(" /Time:\"" + TimeFormat + "\"");

                // Alignment and BackgroundMode are written by enum member name. Renaming a member
                // of OverlayAlignment or BackgroundMode changes the command text sent to the
                // appliance.
                windowCommand.Append(" /A:" + Alignment);
                windowCommand.Append(" /C:" + TextColor);
                windowCommand.Append(" /BM:" + BackgroundMode);
                windowCommand.Append(" /BC:" + BackgroundColor);
                // Font, like Date and Time, is wrapped in quotes so a name with spaces stays one
                // value. The value itself is inserted unchanged.
                windowCommand.Append(" /F:\"" + Font + "\"");
                windowCommand.Append(" /FS:" + FontSize);
                return windowCommand.ToString();
            }

            #region Private Methods

            /// <summary>
            /// Initialize the DateTimeWindow object.
            /// </summary>
            private void Initialize()
            {
                // Colors are kept as "0x"-prefixed hex strings, which Equals and GetHashCode parse
                // in base 16.
                DateFormat = "yyyy-MM-dd";
                TimeFormat = "HH:mm:ss";
                Alignment = OverlayAlignment.TopRight;
                TextColor = "0x00FFFFFF";
                BackgroundMode = BackgroundMode.Opaque;
                BackgroundColor = "0x00000000";
                Font = "Arial";
                FontSize = 24;
            }

            #endregion
        }

        /// <summary>
        /// Holds one appliance's capability list and connection state as read at construction, and
        /// answers support queries from them without sending further commands. With the default
        /// constructor, IsSupported returns UnableToConnect for every capability.
        /// </summary>
        public class NetworkAPICapabilities
        {
            List<string> capabilities;
            bool supported;
            bool applianceConnected;

            /// <summary>
            /// Default constructor
            /// </summary>
            public NetworkAPICapabilities()
            {
                capabilities = new List<string>();
                supported = false;
                applianceConnected = false;
            }

            /// <summary>
            /// Overloaded constructor that will query for capabilities
            /// </summary>
            /// <param name="appliance"></param>
            public NetworkAPICapabilities(Appliance appliance)
            {
                // The connection state is read once here. Every later query answers from this
                // snapshot even if the appliance connects or disconnects afterwards, so build a
                // new instance after reconnecting.
                applianceConnected = appliance.IsConnected;

                // Try global capability first
                if (CommandStatus.OK == appliance.GetCapabilities(out capabilities))
                {
                    supported = true;
                }
                else
                {
                    supported = false;
                    // Try an API level capability
                    appliance.GetAPILevelCapabilities(out capabilities);
                }
            }

            /// <summary>
            /// Property to see if target appliance supports querying capabilities. 
            /// </summary>
            public bool Supported
            {
                // True only when the global GetCapabilities returned OK during construction. False
                // for the default constructor and when only the API level query was used.
                get { return supported; }
            }

            /// <summary>
            /// Convenience properties
            /// </summary>
            public CommandStatus IsSupported_Base_Scheduler
            {
                get
                {
                    // All three scheduler capabilities must be OK. If any is missing, one probe of
                    // Scheduler_Window decides the result. While disconnected every capability
                    // reports UnableToConnect, so any single capability is enough to tell
                    // disconnected from unsupported.
                    if ((CommandStatus.OK != IsSupported(Capability.Scheduler_Window) ||
                        CommandStatus.OK != IsSupported(Capability.Scheduler_Layout) ||
                        CommandStatus.OK != IsSupported(Capability.Scheduler_Control)))
                    {
                        if (IsSupported(Capability.Scheduler_Window) != CommandStatus.UnableToConnect)
                        {
                            return CommandStatus.Unsupported;
                        }
                        else
                        {
                            return CommandStatus.UnableToConnect;
                        }
                    }

                    else
                    {
                        return CommandStatus.OK;
                    }
                }
            }

            /// <summary>
            /// Convenience properties
            /// </summary>
            public CommandStatus IsSupported_WindowProcamps
            {
                get
                {
                    if (CommandStatus.OK == IsSupported(Capability.Window_Brightness) &&
                        CommandStatus.OK == IsSupported(Capability.Window_Contrast) &&
                        CommandStatus.OK == IsSupported(Capability.Window_Hue) &&
                        CommandStatus.OK == IsSupported(Capability.Window_Saturation))
                    {
                        return CommandStatus.OK;
                    }
                    else
                    {
                        if (IsSupported(Capability.Window_Brightness) != CommandStatus.UnableToConnect)
                        {
                            return CommandStatus.Unsupported;
                        }
                        else
                        {
                            return CommandStatus.UnableToConnect;
                        }
                    }
                }
            }

            /// <summary>
            /// Convenience properties
            /// </summary>
            public CommandStatus IsSupported_ClientData
            {
                get
                {
                    if (CommandStatus.OK == IsSupported(Capability.SourceClientData) &&
                        CommandStatus.OK == IsSupported(Capability.WindowClientData) &&
                        CommandStatus.OK == IsSupported(Capability.LayoutClientData) &&
                        CommandStatus.OK == IsSupported(Capability.ControllerClientData))
                    {
                        return CommandStatus.OK;
                    }
                    else
                    {
                        if (IsSupported(Capability.SourceClientData) != CommandStatus.UnableToConnect)
                        {
                            return CommandStatus.Unsupported;
                        }
                        else
                        {
                            return CommandStatus.UnableToConnect;
                        }
                    }
                }
            }

            /// <summary>
            /// Convenience properties
            /// </summary>
            public CommandStatus IsSupported_Blending
            {
                get
                {
                    // All six blending capabilities must be OK. The connection probe uses
                    // Window_BlendingType.
                    if (CommandStatus.OK == IsSupported(Capability.Window_BlendingType) &&
                        CommandStatus.OK == IsSupported(Capability.LayoutImage_BlendingType) &&
                        CommandStatus.OK == IsSupported(Capability.Window_ImageOverlay_BlendingType) &&
                        CommandStatus.OK == IsSupported(Capability.Window_TextOverlay_BlendingType) &&
                        CommandStatus.OK == IsSupported(Capability.Source_ImageOverlay_BlendingType) &&
                        CommandStatus.OK == IsSupported(Capability.Source_TextOverlay_BlendingType))
                    {
                        return CommandStatus.OK;
                    }
                    else
                    {
                        if (IsSupported(Capability.Window_BlendingType) != CommandStatus.UnableToConnect)
                        {
                            return CommandStatus.Unsupported;
                        }
                        else
                        {
                            return CommandStatus.UnableToConnect;
                        }
                    }
                }
            }

            /// <summary>
            /// Underlay and Overlay blending properties
            /// </summary>
            public CommandStatus IsSupported_ImageOverlay
            {
                get
                {
                    // Only the two image overlay blending types are required here. The text
                    // overlay types do not affect this result.
                    if (CommandStatus.OK == IsSupported(Capability.Window_ImageOverlay_BlendingType) &&
                        CommandStatus.OK == IsSupported(Capability.Source_ImageOverlay_BlendingType))
                    {
                        return CommandStatus.OK;
                    }
                    else
                    {
                        if (IsSupported(Capability.Window_ImageOverlay_BlendingType) != CommandStatus.UnableToConnect)
                        {
                            return CommandStatus.Unsupported;
                        }
                        else
                        {
                            return CommandStatus.UnableToConnect;
                        }
                    }
                }
            }

            /// <summary>
            /// Method to check support for a generic capability
            /// </summary>
            /// <param name="targetCapability"></param>
            /// <returns></returns>
            public CommandStatus IsSupported(Appliance.Capability targetCapability)
            {
                // Fail if we are not connected
                if (!applianceConnected)
                {
                    // This runs before Supported and the list are checked, so a disconnected
                    // instance answers UnableToConnect for every capability. The convenience
                    // properties rely on this to tell a lost connection from a missing feature.
                    return CommandStatus.UnableToConnect;
                }

                // OK needs the appliance to have listed this capability's enum name, from either
                // the global or the API level capability query, matched without regard to
                // case. Renaming a Capability member therefore changes which appliance string it
                // matches.
                if (capabilities != null && capabilities.Exists(s => s.Equals(targetCapability.ToString(), System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    return CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Method to check source procamp support - accounting for different interface on VLC sources
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_Source_Procamps(SourceSettings.SourceType sourceType)
            {
                switch (sourceType)
                {
                    case SourceSettings.SourceType.VLC:
                        if (CommandStatus.OK == IsSupported(Capability.Source_VLC_Brightness) &&
                           CommandStatus.OK == IsSupported(Capability.Source_VLC_Contrast) &&
                           CommandStatus.OK == IsSupported(Capability.Source_VLC_Hue) &&
                           CommandStatus.OK == IsSupported(Capability.Source_VLC_Saturation))
                        {
                            return CommandStatus.OK;
                        }
                        else
                        {
                            if (IsSupported(Capability.Source_VLC_Brightness) != CommandStatus.UnableToConnect)
                            {
                                return CommandStatus.Unsupported;
                            }
                            else
                            {
                                return CommandStatus.UnableToConnect;
                            }
                        }

                    case SourceSettings.SourceType.IPSource:
                        if (CommandStatus.OK == IsSupported(Capability.Source_IPSource_Brightness) &&
                           CommandStatus.OK == IsSupported(Capability.Source_IPSource_Contrast) &&
                           CommandStatus.OK == IsSupported(Capability.Source_IPSource_Hue) &&
                           CommandStatus.OK == IsSupported(Capability.Source_IPSource_Saturation))
                        {
                            return CommandStatus.OK;
                        }
                        else
                        {
                            if (IsSupported(Capability.Source_IPSource_Brightness) != CommandStatus.UnableToConnect)
                            {
                                return CommandStatus.Unsupported;
                            }
                            else
                            {
                                return CommandStatus.UnableToConnect;
                            }
                        }

                    case SourceSettings.SourceType.Input:
                        if (CommandStatus.OK == IsSupported(Capability.Source_Input_Brightness) &&
                           CommandStatus.OK == IsSupported(Capability.Source_Input_Contrast) &&
                           CommandStatus.OK == IsSupported(Capability.Source_Input_Hue) &&
                           CommandStatus.OK == IsSupported(Capability.Source_Input_Saturation))
                        {
                            return CommandStatus.OK;
                        }
                        else
                        {
                            if (IsSupported(Capability.Source_Input_Brightness) != CommandStatus.UnableToConnect)
                            {
                                return CommandStatus.Unsupported;
                            }
                            else
                            {
                                return CommandStatus.UnableToConnect;
                            }
                        }

                    // Other source types return Unsupported without a connection check. A
                    // disconnected caller gets Unsupported for them rather than UnableToConnect.
                    default:
                        return CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Method to check brightness support for a source
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_SourceBrightness(SourceSettings.SourceType sourceType)
            {
                // Types other than these three return Unsupported before any connection check,
                // even while disconnected.
                if (sourceType != SourceSettings.SourceType.VLC && sourceType != SourceSettings.SourceType.Input && sourceType != SourceSettings.SourceType.IPSource)
                {
                    return CommandStatus.Unsupported;
                }

                if ((sourceType == SourceSettings.SourceType.VLC && CommandStatus.OK == IsSupported(Capability.Source_VLC_Brightness)) ||
                     (sourceType == SourceSettings.SourceType.Input && CommandStatus.OK == IsSupported(Capability.Source_Input_Brightness)) ||
                     (sourceType == SourceSettings.SourceType.IPSource && CommandStatus.OK == IsSupported(Capability.Source_IPSource_Brightness)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    // The VLC capability is probed whatever sourceType is. Only the connection
                    // state matters here, and it does not depend on the capability.
                    if (IsSupported(Capability.Source_VLC_Brightness) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }

            /// <summary>
            /// Method to check contrast support for a source
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_SourceContrast(SourceSettings.SourceType sourceType)
            {
                if (sourceType != SourceSettings.SourceType.VLC && sourceType != SourceSettings.SourceType.Input && sourceType != SourceSettings.SourceType.IPSource)
                {
                    return CommandStatus.Unsupported;
                }

                if ((sourceType == SourceSettings.SourceType.VLC && CommandStatus.OK == IsSupported(Capability.Source_VLC_Contrast)) ||
                     (sourceType == SourceSettings.SourceType.Input && CommandStatus.OK == IsSupported(Capability.Source_Input_Contrast)) ||
                     (sourceType == SourceSettings.SourceType.IPSource && CommandStatus.OK == IsSupported(Capability.Source_IPSource_Contrast)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    if (IsSupported(Capability.Source_VLC_Contrast) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }

            /// <summary>
            /// Method to check hue support for a source
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_SourceHue(SourceSettings.SourceType sourceType)
            {
                if (sourceType != SourceSettings.SourceType.VLC && sourceType != SourceSettings.SourceType.Input && sourceType != SourceSettings.SourceType.IPSource)
                {
                    return CommandStatus.Unsupported;
                }

                if ((sourceType == SourceSettings.SourceType.VLC && CommandStatus.OK == IsSupported(Capability.Source_VLC_Hue)) ||
                     (sourceType == SourceSettings.SourceType.Input && CommandStatus.OK == IsSupported(Capability.Source_Input_Hue)) ||
                     (sourceType == SourceSettings.SourceType.IPSource && CommandStatus.OK == IsSupported(Capability.Source_IPSource_Hue)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    if (IsSupported(Capability.Source_VLC_Hue) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }

            /// <summary>
            /// Method to check saturation support for a source
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_SourceSaturation(SourceSettings.SourceType sourceType)
            {
                if (sourceType != SourceSettings.SourceType.VLC && sourceType != SourceSettings.SourceType.Input && sourceType != SourceSettings.SourceType.IPSource)
                {
                    return CommandStatus.Unsupported;
                }

                if ((sourceType == SourceSettings.SourceType.VLC && CommandStatus.OK == IsSupported(Capability.Source_VLC_Saturation)) ||
                     (sourceType == SourceSettings.SourceType.Input && CommandStatus.OK == IsSupported(Capability.Source_Input_Saturation)) ||
                     (sourceType == SourceSettings.SourceType.IPSource && CommandStatus.OK == IsSupported(Capability.Source_IPSource_Saturation)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    if (IsSupported(Capability.Source_VLC_Saturation) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }

            /// <summary>
            /// Method to check rotation support for a source
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_SourceRotation(SourceSettings.SourceType sourceType)
            {
                // RTSP and EdgeDevice return OK below without checking the connection or the
                // capability list, so they report OK even on a disconnected instance. Input and
                // IPSource need their own rotation capability. The plain VLC type is not accepted
                // and returns Unsupported.
                if (sourceType != SourceSettings.SourceType.RTSP && sourceType != SourceSettings.SourceType.EdgeDevice && sourceType != SourceSettings.SourceType.Input && sourceType != SourceSettings.SourceType.IPSource)
                {
                    return CommandStatus.Unsupported;
                }

                // VLC capabilities describe all VLC sources, but any VLC-supported source adaptor can be used
                if (sourceType == SourceSettings.SourceType.RTSP ||
                    sourceType == SourceSettings.SourceType.EdgeDevice ||
                    (sourceType == SourceSettings.SourceType.Input && CommandStatus.OK == IsSupported(Capability.Source_Input_Rotation)) ||
                    (sourceType == SourceSettings.SourceType.IPSource && CommandStatus.OK == IsSupported(Capability.Source_IPSource_Rotation)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    // This probe only separates a lost connection from Unsupported. The connection
                    // result is the same for every capability, so IPSource is probed whatever
                    // sourceType was.
                    if (IsSupported(Capability.Source_IPSource_Rotation) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }

            /// <summary>
            /// Method to check cropping support for a source
            /// </summary>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public CommandStatus IsSupported_SourceCropping(SourceSettings.SourceType sourceType)
            {
                if (sourceType != SourceSettings.SourceType.Input && sourceType != SourceSettings.SourceType.VLC &&
                     sourceType != SourceSettings.SourceType.Image && sourceType != SourceSettings.SourceType.HTML &&
                     sourceType != SourceSettings.SourceType.IPSource)
                {
                    return CommandStatus.Unsupported;
                }

                // Each of the five types needs its own cropping capability. Other types were
                // already rejected as Unsupported, even while disconnected.
                if ((sourceType == SourceSettings.SourceType.Input && CommandStatus.OK == IsSupported(Capability.Source_Input_Cropping)) ||
                     (sourceType == SourceSettings.SourceType.VLC && CommandStatus.OK == IsSupported(Capability.Source_VLC_Cropping)) ||
                     (sourceType == SourceSettings.SourceType.Image && CommandStatus.OK == IsSupported(Capability.Source_Image_Cropping)) ||
                     (sourceType == SourceSettings.SourceType.HTML && CommandStatus.OK == IsSupported(Capability.Source_HTML_Cropping)) ||
                     (sourceType == SourceSettings.SourceType.IPSource && CommandStatus.OK == IsSupported(Capability.Source_IPSource_Cropping)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    if (IsSupported(Capability.Source_Input_Cropping) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }

            /// <summary>
            /// Method to check a filtering mode is supported on window scaling
            /// </summary>
            /// <param name="filtering"></param>
            public CommandStatus IsSupported_WindowFiltering(ScalingFiltering filtering)
            {
                // && binds tighter than ||, so the unbracketed first clause groups like the
                // others. Each filtering value needs only its own capability. A value with no
                // clause here falls through to Unsupported or UnableToConnect.
                if (filtering == ScalingFiltering.Nearest && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Nearest)
                    || (filtering == ScalingFiltering.Bilinear && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Bilinear))
                    || (filtering == ScalingFiltering.Constant && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Constant))
                    || (filtering == ScalingFiltering.Gaussian && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Gaussian))
                    || (filtering == ScalingFiltering.Pyramidal && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Pyramidal))
                    || (filtering == ScalingFiltering.Anisotropic && CommandStatus.OK == IsSupported(Capability.Window_Filtering_Anisotropic)))
                {
                    return CommandStatus.OK;
                }
                else
                {
                    if (IsSupported(Capability.Window_Filtering_Nearest) != CommandStatus.UnableToConnect)
                    {
                        return CommandStatus.Unsupported;
                    }
                    else
                    {
                        return CommandStatus.UnableToConnect;
                    }
                }
            }
        }

        /// <summary>
        /// Each getter sends its own "Output" command and parses only its own field, so reading
        /// several settings costs one round trip each.
        /// </summary>
        public class OutputInfo
        {
            Appliance appliance;
            NetworkAPICapabilities capabilities = new NetworkAPICapabilities();

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="appliance"></param>
            public OutputInfo(Appliance appliance)
            {
                this.appliance = appliance;
            }
            /// <summary>
            /// Query the output layout of the display (how many islands/canvases/columns/rows are present).
            /// </summary>
            /// <param name="layoutSize"></param>
            /// <returns></returns>
            public CommandStatus GetOutputLayout(out Size layoutSize)
            {
                layoutSize = new Size();
                string data = appliance.SendCommand("Output");
                // UnknownError from ErrorFromResult is the value that lets parsing continue. Any
                // other status is returned as is, before parsing, with layoutSize left at 0x0.
                CommandStatus error = ErrorFromResult(data);
                if (CommandStatus.UnknownError != error)
                {
                    return error;
                }

                string layout = GetField(data, "OutputLayout");
                // Text such as "4x2" becomes Size(4, 2), with the first number as Width and the
                // second as Height. A value without 'x', or with a non-number, throws inside the
                // try and returns InternalError.
                string[] splitDims = layout.Split('x');
                try
                {
                    layoutSize = new Size(Convert.ToInt32(splitDims[0]), Convert.ToInt32(splitDims[1]));
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Query the total size of the output display.
            /// </summary>
            /// <param name="totalSize"></param>
            /// <returns></returns>
            public CommandStatus GetTotalSize(out Size totalSize)
            {
                totalSize = new Size();
                string data = appliance.SendCommand("Output");
                CommandStatus error = ErrorFromResult(data);
                if (CommandStatus.UnknownError != error)
                {
                    return error;
                }
                // If the new format "DisplayX = XxY/Position = 0,0/TotalSize = XxY/" is there then must
                // calculate window dimensions slightly differently
                string[] splitNewDims;
                List<Point> pointList;
                string TotSize;
                string[] splitDims;
                int posx, posy;
                int maxX, maxY, minX, minY;
                string[] splitAgain;
                string layout;

                if (data.Contains("Display"))
                {
                    //split it into an array of strings one for each Display (a top level)
                    splitNewDims = data.Split(new string[] { "Display" }, StringSplitOptions.RemoveEmptyEntries);
                    //create a list to store all pairs of points, min and max x and y values,
                    // including starting coords to take into consideration negative coords
                    pointList = new List<Point>();
                    //loop through all of the top level strings
                    foreach (string TopLevel in splitNewDims.Skip(data.StartsWith("Display") ? 0 : 1))
                    {
                        //get the position of this display first
                        TotSize = GetField(TopLevel, "Position");
                        splitDims = TotSize.Split(',');
                        // Text before the first "Display" is a header piece and is skipped. Each
                        // display piece must give a Position of exactly two comma-separated
                        // numbers, otherwise the whole query returns InternalError.
                        if (splitDims.Length == 2)
                        {
                            try
                            {
                                //get the position parameters
                                posx = Convert.ToInt32(splitDims[0]);
                                posy = Convert.ToInt32(splitDims[1]);
                                pointList.Add(new Point(posx, posy));
                                TotSize = GetField(TopLevel, "TotalSize");
                                splitAgain = TotSize.Split('x');
                                //get the window dims
                                maxX = posx + Convert.ToInt32(splitAgain[0]);
                                maxY = posy + Convert.ToInt32(splitAgain[1]);
                                pointList.Add(new Point(posx, posy));
                                pointList.Add(new Point(maxX, maxY));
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
                    // now loop through all of the pairs of coords in the list find the
                    // max and min to find the absolute total size of the output
                    minX = pointList[0].X;
                    // pointList is empty only when the reply has no display pieces, and then this
                    // index throws ArgumentOutOfRangeException.
                    minY = pointList[0].Y;
                    maxX = pointList[0].X;
                    maxY = pointList[0].Y;
                    // Example: displays at (-1920,0) and (0,0), each 1920x1080, give min (-1920,0)
                    // and max (1920,1080). The size is then maxX - minX by maxY - minY, so
                    // 1920-(-1920) by 1080-0 = 3840x1080.
                    foreach (Point pt in pointList)
                    {
                        maxX = Math.Max(maxX, pt.X);
                        maxY = Math.Max(maxY, pt.Y);
                        minX = Math.Min(minX, pt.X);
                        minY = Math.Min(minY, pt.Y);
                    }
                    // finally calculate and return the actual output size
                    totalSize = new Size(maxX - minX, maxY - minY);
                }
                else
                {
                    // Reached when the reply has no "Display" key. A single TotalSize of "WxH"
                    // gives the size directly, so "3840x2160" gives 3840x2160.
                    layout = GetField(data, "TotalSize");
                    
                    // An empty TotalSize falls back to display mode times layout below.
                    if (layout != string.Empty)
                    {
                        if (!data.Contains("Display"))
                        {
                            splitDims = layout.Split('x');
                            try
                            {
                                totalSize = new Size(Convert.ToInt32(splitDims[0]), Convert.ToInt32(splitDims[1]));
                            }
                            catch
                            {
                                return CommandStatus.InternalError;
                            }
                        }
                        else
                        {
                            //
                            // Similar calculation as for the new view API but setting the totalsize using only the dimensions
                            // of the active window(s) and the xy-position of the first display as the offset
                            //

                            string[] splitExtDims = data.Split(new String[] { "Display" }, StringSplitOptions.None);
                            string dims = string.Empty;
                            string pos = string.Empty;
                            int minWidth = 0;
                            int maxWidth = 0;
                            int minHeight = 0;
                            int maxHeight = 0;

                            foreach (string item in splitExtDims)
                            {
                                dims = GetField(item, "TotalSize");
                                pos = GetField(item, "Position");
                                if (dims != string.Empty && pos != string.Empty)
                                {
                                    splitDims = dims.Split('x');
                                    string[] splitPos = pos.Split(',');
                                    try
                                    {
                                        if (Convert.ToInt32(splitPos[0]) < minWidth)
                                        {
                                            minWidth = Convert.ToInt32(splitPos[0]);
                                        }
                                        if (Convert.ToInt32(splitPos[1]) < minHeight)
                                        {
                                            minHeight = Convert.ToInt32(splitPos[1]);
                                        }
                                        if (Convert.ToInt32(splitPos[0]) + Convert.ToInt32(splitDims[0]) > maxWidth)
                                        {
                                            maxWidth = Convert.ToInt32(splitPos[0]) + Convert.ToInt32(splitDims[0]);
                                        }
                                        if (Convert.ToInt32(splitPos[1]) + Convert.ToInt32(splitDims[1]) > maxHeight)
                                        {
                                            maxHeight = Convert.ToInt32(splitPos[1]) + Convert.ToInt32(splitDims[1]);
                                        }
                                    }
                                    catch
                                    {
                                        return CommandStatus.InternalError;
                                    }
                                }
                            }
                            totalSize = new Size(maxWidth - minWidth, maxHeight - minHeight);
                        }
                    }
                    else
                    {
                        Size displaySize;
                        int refresh;
                        // A failed mode query is returned unchanged and totalSize stays 0x0. The
                        // same holds for a failed layout query.
                        CommandStatus mode = appliance.GetMode(out displaySize, out refresh);
                        if (CommandStatus.OK != mode)
                        {
                            return mode;
                        }
                        Size layoutSize;
                        CommandStatus getLayout = GetOutputLayout(out layoutSize);
                        if (CommandStatus.OK != getLayout)
                        {
                            return getLayout;
                        }
                        // Example: a mode of 1920x1080 and a layout of 3x2 give 5760x2160. This
                        // path sends "Output" again through GetOutputLayout.
                        totalSize = new Size(layoutSize.Width * displaySize.Width, layoutSize.Height * displaySize.Height);
                    }
                }
                // OK!
                return CommandStatus.OK;
            }

            /// <summary>
            /// Query horizontal and vertical base compensation values.
            /// </summary>
            /// <param name="horizontalBezel"></param>
            /// <param name="verticalBezel"></param>
            /// <returns></returns>
            public CommandStatus GetBezels(out int horizontalBezel, out int verticalBezel)
            {
                horizontalBezel = 0;
                verticalBezel = 0;
                string data = appliance.SendCommand("Output");
                CommandStatus error = ErrorFromResult(data);
                if (CommandStatus.UnknownError != error)
                {
                    return error;
                }

                string horizontal = GetField(data, "HorizontalBezel");
                string vertical = GetField(data, "VerticalBezel");

                try
                {
                    // If the horizontal value parses and the vertical one does not, InternalError
                    // is returned with horizontalBezel already set and verticalBezel still 0. An
                    // empty field fails to parse.
                    horizontalBezel = Convert.ToInt32(horizontal);
                    verticalBezel = Convert.ToInt32(vertical);
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Query YUV format.
            /// </summary>
            public CommandStatus GetColorDecimation(out int colorDecimation)
            {
                // 444 is what colorDecimation holds whenever anything other than OK is returned.
                colorDecimation = 444;
                string data = appliance.SendCommand("Output");
                CommandStatus error = ErrorFromResult(data);
                if (CommandStatus.UnknownError != error)
                {
                    return error;
                }

                string field = GetField(data, "ColorDecimation");
                try
                {
                    // The field is read as a plain integer, so "422" gives 422.
                    colorDecimation = Convert.ToInt32(field);
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Query 10-bit flag.
            /// </summary>
            /// <param name="bitMode"></param>
            /// <returns></returns>
            public CommandStatus Get10BitMode(out bool bitMode)
            {
                bitMode = false;
                string data = appliance.SendCommand("Output");
                CommandStatus error = ErrorFromResult(data);
                if (CommandStatus.UnknownError != error)
                {
                    return error;
                }

                string field = GetField(data, "10BitMode");
                try
                {
                    // Only the exact, case-sensitive text "ON" gives true. "On", "on", "1" or an
                    // empty field give false. The catch is reached only when field is null.
                    if (field.Equals("ON"))
                        bitMode = true;
                    else
                        bitMode = false;
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                return CommandStatus.OK;
            }
        }

        //Network API v3.0 - 3.7
        /// <summary>
        /// Enum that defines the text overlay background mode.
        /// </summary>
        public enum BackgroundMode
        {
            /// <summary>
            /// Renders as transparent (text color is alpha blended with surrounding content
            /// instead of a solid background).
            /// </summary>
            Transparent,
            /// <summary>
            /// Draws behind the overlay text with the current BackgroundBlending setting.
            /// </summary>
            Opaque,
            /// <summary>
            /// Draws behind the overlay text across the entire width of the source.
            /// </summary>
            OpaqueFullWidth
        };

        /// <summary>
        /// Blending types for a window or layout.
        /// </summary>
        public enum BlendingType
        {
            /// <summary>
            /// Undefined = the current blending type has not been set.
            /// </summary>
            Undefined,
            /// <summary>
            /// Default = Use the default blending settings, which changes depending upon the
            /// current window or layout content.
            /// </summary>
            Default,
            /// <summary>
            /// Solid = Use solid blending, ignoring any alpha information in the window or layout.
            /// </summary>
            Solid,
            /// <summary>
            /// Alpha = Use alpha blending, with blend factors determined from an alpha channel.
            /// </summary>
            Alpha,
            /// <summary>
            /// SrcColorKey = Use the window / layout content to source as color key blending.
            /// </summary>
            SrcColorKey,
            /// <summary>
            /// SrcColorKeyAlpha = Use the window / layout content to destination color key blending with alpha blending.
            /// </summary>
            SrcColorKeyAlpha,
            /// <summary>
            /// DstColorKey = Use the window / layout content to destination color key blending.
            /// </summary>
            DstColorKey,
        };
        #endregion

    }
}
