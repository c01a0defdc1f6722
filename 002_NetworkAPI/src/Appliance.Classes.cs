/*
 * These nested types of Appliance hold device settings and answer questions about what a connected
 * appliance can do. DateTimeWindow keeps date, time, color, alignment and font settings with
 * defaults. It builds itself from positional parameters, writes itself back as slash options and
 * compares colors by their hex value. NetworkAPICapabilities captures the appliance's capability
 * names and connection state once, when it is built, and each support query reduces to a
 * case-insensitive lookup in that snapshot. OutputInfo sends the "Output" command through its
 * Appliance on each query and parses named fields of the reply into sizes, bezels, color
 * decimation and the 10-bit flag. IPXInfo only stores network and status values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

namespace NetworkAPI
{
    public partial class Appliance
    {
        #region Public types

        /// <summary>
        /// IPXInfo class.  This will store the network and status settings of an IP input device.
        /// </summary>
        public partial class IPXInfo
        {
            #region Properties

            /// <summary>
            /// Every member is an auto-property with no checks, so values are stored exactly as
            /// callers set them. Addresses, masks, prefix length and servers stay as text and are
            /// not parsed or validated here.
            /// </summary>
            public int VideoInputs { get; set; }
            public bool UseDHCP { get; set; }
            public string MacAddress { get; set; }
            public string Temperature { get; set; }

            public string IPv4IPAddress { get; set; }
            public string IPv4SubnetMask { get; set; }
            public string IPv4Gateway { get; set; }

            public string IPv6IPAddress { get; set; }
            public string IPv6PrefixLength { get; set; }
            public string IPv6Gateway { get; set; }

            public string NameServer { get; set; }
            public string TimeServer { get; set; }
            #endregion
        }

        /// <summary>
        /// DateTimeWindow class.  This will store the settings for the DateTime window.
        /// </summary>
        public class DateTimeWindow
        {

            #region Constructor

            /// <summary>
            /// Fills every property from initialize, so a new window is complete and can be
            /// compared, hashed or written out at once without null fields.
            /// </summary>
            public DateTimeWindow()
            {
                initialize();
            }

            /// <summary>
            /// Copies all eight properties from the given window, and a null argument throws
            /// NullReferenceException on the first read. The string fields share the same immutable
            /// strings, so later assignments on either window do not affect the other.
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

            #endregion

            #region Properties

            public string DateFormat { get; set; }
            public string TimeFormat { get; set; }
            public OverlayAlignment Alignment { get; set; }
            public string TextColor { get; set; }
            public BackgroundMode BackgroundMode { get; set; }
            public string BackgroundColor { get; set; }

            public string Font { get; set; }
            public int FontSize { get; set; }
            #endregion
            #region Public

            /// <summary>
            /// Returns the pieces produced by SplitParameters as a new array, which FromString
            /// reads strictly by position.
            /// </summary>
            public static string[] SplitDateTimeWindowParameters(string windowString)
            {

                List<string> parameters = new List<string>();

                parameters.AddRange(SplitParameters(windowString));
                return parameters.ToArray();
            }

            /// <summary>
            /// Positions are 0 date format, 1 time format, 2 alignment, 3 text color, 4 background
            /// mode, 5 background color, 6 font and 7 font size. Fewer than eight pieces throw
            /// IndexOutOfRangeException, and a font size that is not an integer makes int.Parse
            /// throw. Alignment and background mode go through EnumTryParse, which is passed
            /// TopRight and Opaque as defaults. Every other piece is taken as given.
            /// </summary>
            public static DateTimeWindow FromString(string windowString)
            {
                string[] parameters = SplitDateTimeWindowParameters(windowString);

                DateTimeWindow window = new DateTimeWindow
                {
                    DateFormat = parameters[0],
                    TimeFormat = parameters[1],
                    Alignment = EnumTryParse<OverlayAlignment>(parameters[2], OverlayAlignment.TopRight),
                    TextColor = parameters[3],
                    BackgroundMode = EnumTryParse<BackgroundMode>(parameters[4], BackgroundMode.Opaque),
                    BackgroundColor = parameters[5],
                    Font = parameters[6],
                    FontSize = int.Parse(parameters[7])
                };
                return window;
            }

            /// <summary>
            /// Two windows are equal when the formats, alignment, mode, font and size match and
            /// both colors have the same value read as base-16 integers. Because Convert.ToInt32
            /// with base 16 accepts an optional 0x prefix, "0x00FFFFFF" and "FFFFFF" compare equal.
            /// A color that is not valid hex makes Convert throw instead of returning false.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                DateTimeWindow window = obj as DateTimeWindow;

                if (window == null)
                    return false;


                // The string comparisons here are ordinal and case-sensitive, so fonts "Arial" and
                // "arial" differ even though colors are compared by value. A null DateFormat,
                // TimeFormat or Font on this instance throws NullReferenceException.
                if (  this.DateFormat.Equals(window.DateFormat) &&
                      this.TimeFormat.Equals(window.TimeFormat) &&
                      this.Alignment.Equals(window.Alignment) &&
                      (Convert.ToInt32(this.TextColor,16) == Convert.ToInt32(window.TextColor,16)) &&
                      this.BackgroundMode.Equals(window.BackgroundMode) &&
                      (Convert.ToInt32(this.BackgroundColor, 16) == Convert.ToInt32(window.BackgroundColor, 16)) &&
                      this.Font.Equals(window.Font) &&
                      this.FontSize.Equals(window.FontSize))

                    return true;
                else
                    return false;

            }

            /// <summary>
            /// Combines the same fields that Equals compares, with the colors hashed as their
            /// parsed integers. Two windows that Equals treats as equal therefore get the same
            /// hash, for example with colors "0x00FFFFFF" and "FFFFFF". A null string field or a
            /// color that is not hex throws, just as in Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return this.DateFormat.GetHashCode() ^
                       this.TimeFormat.GetHashCode() ^
                       this.Alignment.GetHashCode() ^
                       Convert.ToInt32(this.TextColor,16).GetHashCode() ^
                       this.BackgroundMode.GetHashCode() ^
                       Convert.ToInt32(this.BackgroundColor, 16).GetHashCode() ^
                       this.Font.GetHashCode() ^
                       this.FontSize.GetHashCode();
            }

            /// <summary>
            /// Each setting becomes a space-led slash option. Date and time are left out when null
            /// or empty, and every other field is always written. With the defaults the result is:
            /// /Date:"yyyy-MM-dd" /Time:"HH:mm:ss" /A:TopRight /C:0x00FFFFFF /BM:Opaque
            /// /BC:0x00000000 /F:"Arial" /FS:24, with one leading space.
            /// </summary>
            public override string ToString()
            {
                StringBuilder windowString = new StringBuilder();

                if (!String.IsNullOrEmpty(this.DateFormat))
                    windowString.Append(" /Date:\"" + DateFormat + "\"");

                if (!String.IsNullOrEmpty(this.TimeFormat))
                    windowString.Append(" /Time:\"" + TimeFormat + "\"");

                // Alignment and BackgroundMode are enums, so concatenation writes their member
                // names, such as TopRight or Opaque, not their numeric values.
                windowString.Append(" /A:" + this.Alignment);
                windowString.Append(" /C:" + this.TextColor);

                windowString.Append(" /BM:" + this.BackgroundMode);
                windowString.Append(" /BC:" + this.BackgroundColor);

                windowString.Append(" /F:\"" + this.Font + "\"");
                windowString.Append(" /FS:" + this.FontSize);

                return windowString.ToString();
            }
            #endregion

            #region Private

            /// <summary>
            /// Colors are kept as 0x-prefixed hex text so that Equals and GetHashCode can parse
            /// them with base 16, and the formats use .NET custom date and time patterns.
            /// </summary>
            private void initialize()
            {
                this.DateFormat = "yyyy-MM-dd";
                this.TimeFormat = "HH:mm:ss";
                this.Alignment = OverlayAlignment.TopRight;
                this.TextColor = "0x00FFFFFF";
                this.BackgroundMode = BackgroundMode.Opaque;
                this.BackgroundColor = "0x00000000";
                this.Font = "Arial";
                this.FontSize = 24;
            }

            #endregion
        }

        /// <summary>
        /// The fields are set only in the constructors. Each answer therefore reflects the
        /// appliance as it was when the instance was built, and reconnecting the appliance does not
        /// change an existing instance.
        /// </summary>
        public class NetworkAPICapabilities
        {
            #region Constructors

            /// <summary>
            /// With no appliance the list is empty and applianceConnected is false. IsSupported and
            /// every query built on it then answer UnableToConnect, apart from the rotation check
            /// for RTSP and EdgeDevice and the early Unsupported returns for source types outside a
            /// query's list.
            /// </summary>
            public NetworkAPICapabilities()
            {
                this.capabilities = new List<string>();
                this.supported = false;
                this.applianceConnected = false;
            }

            /// <summary>
            /// IsConnected is read once, before capabilities are requested, and that stored value,
            /// not the live connection, decides later answers.
            /// </summary>
            public NetworkAPICapabilities(Appliance appliance)
            {
                this.applianceConnected = appliance.IsConnected;
                // A reply other than OK leaves supported false. IsSupported then answers from the
                // list filled by GetAPILevelCapabilities.
                if ((appliance.GetCapabilities(out capabilities)) == Appliance.CommandStatus.OK)
                {
                    this.supported = true;
                }
                else
                {
                    this.supported = false;
                    appliance.GetAPILevelCapabilities(out capabilities);
                }
            }
            #endregion

            #region Properties

            /// <summary>
            /// True only when GetCapabilities answered OK in the constructor. It has no effect on
            /// IsSupported, which consults the list in either case.
            /// </summary>
            public bool Supported
            {
                get { return supported; }
            }

            /// <summary>
            /// The grouped properties share one pattern: OK only when every listed capability is
            /// OK, otherwise UnableToConnect if the first one reports it, else Unsupported.
            /// IsSupported returns UnableToConnect exactly when applianceConnected is false, so
            /// checking one capability is enough to tell the two failures apart. This group needs
            /// the window, layout and control scheduler capabilities together.
            /// </summary>
            public Appliance.CommandStatus IsSupported_Base_Scheduler
            {
                get
                {
                    // The && chain stops at the first capability that is not OK, so on a
                    // disconnected instance a single lookup runs before the fallback check.
                    bool supportSched = ((IsSupported(Appliance.Capability.Scheduler_Window)== CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Scheduler_Layout) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Scheduler_Control) == CommandStatus.OK));
                    if (!supportSched)
                    {
                        if (IsSupported(Appliance.Capability.Scheduler_Window) == Appliance.CommandStatus.UnableToConnect)
                            return CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                    else
                        return Appliance.CommandStatus.OK;
                }
            }

            /// <summary>
            /// Needs window brightness, contrast, hue and saturation together, and missing any one
            /// gives Unsupported even when the other three are listed.
            /// </summary>
            public Appliance.CommandStatus IsSupported_WindowProcamps
            {
                get
                {
                    bool supportProcAmps = ((IsSupported(Appliance.Capability.Window_Brightness) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Window_Contrast) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Window_Hue) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Window_Saturation) == CommandStatus.OK));
                    if (!supportProcAmps)
                    {
                        if (IsSupported(Appliance.Capability.Window_Brightness) == Appliance.CommandStatus.UnableToConnect)
                            return CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                    else
                        return Appliance.CommandStatus.OK;
                }
            }

            /// <summary>
            /// Needs client data capabilities for sources, windows, layouts and controllers
            /// together. With only three of the four listed, the answer is Unsupported.
            /// </summary>
            public Appliance.CommandStatus IsSupported_ClientData
            {
                get
                {
                    bool supportClientData = ((IsSupported(Appliance.Capability.SourceClientData) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.WindowClientData) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.LayoutClientData) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.ControllerClientData) == CommandStatus.OK));
                    if (!supportClientData)
                    {
                        if (IsSupported(Appliance.Capability.SourceClientData) == Appliance.CommandStatus.UnableToConnect)
                            return CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                    else
                        return Appliance.CommandStatus.OK;
                }
            }

            /// <summary>
            /// Needs all six blending capabilities, covering windows, layout images and the image
            /// and text overlays of windows and sources. A list holding five of them answers
            /// Unsupported.
            /// </summary>
            public Appliance.CommandStatus IsSupported_Blending
            {
                get
                {
                    bool supportBlending = ((IsSupported(Appliance.Capability.Window_BlendingType) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.LayoutImage_BlendingType) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Window_ImageOverlay_BlendingType) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Window_TextOverlay_BlendingType) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_ImageOverlay_BlendingType) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_TextOverlay_BlendingType) == CommandStatus.OK));
                    if (!supportBlending)
                    {
                        if (IsSupported(Appliance.Capability.Window_BlendingType) == Appliance.CommandStatus.UnableToConnect)
                            return CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                    else
                        return Appliance.CommandStatus.OK;
                }
            }

            /// <summary>
            /// Checks only the two image overlay blending capabilities, so it can answer OK while
            /// IsSupported_Blending answers Unsupported for the same list.
            /// </summary>
            public Appliance.CommandStatus IsSupported_ImageOverlay
            {
                get
                {
                    bool supportImageOverlay = ((IsSupported(Appliance.Capability.Window_ImageOverlay_BlendingType) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_ImageOverlay_BlendingType) == CommandStatus.OK));
                    if (!supportImageOverlay)
                    {
                        if (IsSupported(Appliance.Capability.Window_ImageOverlay_BlendingType) == Appliance.CommandStatus.UnableToConnect)
                            return CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                    else
                        return Appliance.CommandStatus.OK;
                }
            }
            #endregion

            #region Public Methods

            /// <summary>
            /// The disconnected check comes first, so even a filled list answers UnableToConnect.
            /// Otherwise the enum member's name is matched against the list ignoring case, so an
            /// entry "scheduler_window" satisfies Capability.Scheduler_Window. A null list or a
            /// missing name gives Unsupported, and duplicate entries change nothing.
            /// </summary>
            public Appliance.CommandStatus IsSupported(Appliance.Capability targetCapability)
            {
                if (!applianceConnected)
                    return Appliance.CommandStatus.UnableToConnect;
                else if (capabilities != null && capabilities.Exists(delegate(String s)
                {
                    // targetCapability.ToString() yields the member name, so capability strings
                    // from the appliance must spell member names exactly, apart from case, to be
                    // recognised.
                    return s.Equals(targetCapability.ToString(), StringComparison.InvariantCultureIgnoreCase);
                }))
                    return Appliance.CommandStatus.OK;

                return Appliance.CommandStatus.Unsupported;
            }

            /// <summary>
            /// Picks the four procamp capabilities for VLC, IPSource or Input and applies the
            /// all-or-nothing pattern of the grouped properties. Any other source type answers
            /// Unsupported at once, without checking the connection.
            /// </summary>
            public Appliance.CommandStatus IsSupported_Source_Procamps(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType == Appliance.SourceSettings.SourceType.VLC)
                {
                    bool supportProcAmps = ((IsSupported(Appliance.Capability.Source_VLC_Brightness) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_VLC_Contrast) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_VLC_Hue) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_VLC_Saturation) == CommandStatus.OK));

                    if (supportProcAmps)
                        return Appliance.CommandStatus.OK;
                    else
                    {
                        if (IsSupported(Appliance.Capability.Source_VLC_Brightness) == Appliance.CommandStatus.UnableToConnect)
                            return Appliance.CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                }
                else if (sourceType == Appliance.SourceSettings.SourceType.IPSource)
                {
                    bool supportProcAmps = ((IsSupported(Appliance.Capability.Source_IPSource_Brightness) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_IPSource_Contrast) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_IPSource_Hue) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_IPSource_Saturation) == CommandStatus.OK));

                    if (supportProcAmps)
                        return Appliance.CommandStatus.OK;
                    else
                    {
                        if (IsSupported(Appliance.Capability.Source_IPSource_Brightness) == Appliance.CommandStatus.UnableToConnect)
                            return Appliance.CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                }
                else if (sourceType == Appliance.SourceSettings.SourceType.Input)
                {
                    bool supportProcAmps = ((IsSupported(Appliance.Capability.Source_Input_Brightness) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_Input_Contrast) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_Input_Hue) == CommandStatus.OK)
                      && (IsSupported(Appliance.Capability.Source_Input_Saturation) == CommandStatus.OK));

                    if (supportProcAmps)
                        return Appliance.CommandStatus.OK;
                    else
                    {
                        if (IsSupported(Appliance.Capability.Source_Input_Brightness) == Appliance.CommandStatus.UnableToConnect)
                            return Appliance.CommandStatus.UnableToConnect;

                        return Appliance.CommandStatus.Unsupported;
                    }
                }
                else
                    return Appliance.CommandStatus.Unsupported;
            }

            /// <summary>
            /// Source types other than VLC, Input and IPSource are rejected first with Unsupported,
            /// without a connection check. For the three accepted types only the capability that
            /// matches the given type counts. For example, an Input source gets Unsupported when
            /// the list holds Source_VLC_Brightness but not Source_Input_Brightness.
            /// </summary>
            public Appliance.CommandStatus IsSupported_SourceBrightness(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType != Appliance.SourceSettings.SourceType.VLC &&
                    sourceType != Appliance.SourceSettings.SourceType.Input &&
                    sourceType != Appliance.SourceSettings.SourceType.IPSource)
                    return Appliance.CommandStatus.Unsupported;

                if ((((sourceType == Appliance.SourceSettings.SourceType.VLC) && (IsSupported(Appliance.Capability.Source_VLC_Brightness) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.Input) && (IsSupported(Appliance.Capability.Source_Input_Brightness) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.IPSource) && (IsSupported(Appliance.Capability.Source_IPSource_Brightness) == CommandStatus.OK))))
                    return Appliance.CommandStatus.OK;
                else
                {
                    // The VLC capability here only tells whether the instance is disconnected. Any
                    // capability would give the same UnableToConnect, so this holds for Input and
                    // IPSource sources too.
                    if (IsSupported(Appliance.Capability.Source_VLC_Brightness) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Same shape as IsSupported_SourceBrightness, using the contrast capability that
            /// matches the given source type.
            /// </summary>
            public Appliance.CommandStatus IsSupported_SourceContrast(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType != Appliance.SourceSettings.SourceType.VLC &&
                    sourceType != Appliance.SourceSettings.SourceType.Input &&
                    sourceType != Appliance.SourceSettings.SourceType.IPSource)
                    return Appliance.CommandStatus.Unsupported;

                if ((((sourceType == Appliance.SourceSettings.SourceType.VLC) && (IsSupported(Appliance.Capability.Source_VLC_Contrast) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.Input) && (IsSupported(Appliance.Capability.Source_Input_Contrast) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.IPSource) && (IsSupported(Appliance.Capability.Source_IPSource_Contrast) == CommandStatus.OK))))
                    return Appliance.CommandStatus.OK;
                else
                {
                    if (IsSupported(Appliance.Capability.Source_VLC_Contrast) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Same shape as IsSupported_SourceBrightness, using the hue capability that matches
            /// the given source type.
            /// </summary>
            public Appliance.CommandStatus IsSupported_SourceHue(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType != Appliance.SourceSettings.SourceType.VLC &&
                    sourceType != Appliance.SourceSettings.SourceType.Input &&
                    sourceType != Appliance.SourceSettings.SourceType.IPSource)
                    return Appliance.CommandStatus.Unsupported;

                if ((((sourceType == Appliance.SourceSettings.SourceType.VLC) && (IsSupported(Appliance.Capability.Source_VLC_Hue) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.Input) && (IsSupported(Appliance.Capability.Source_Input_Hue) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.IPSource) && (IsSupported(Appliance.Capability.Source_IPSource_Hue) == CommandStatus.OK))))
                    return Appliance.CommandStatus.OK;
                else
                {
                    if (IsSupported(Appliance.Capability.Source_VLC_Hue) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Same shape as IsSupported_SourceBrightness, using the saturation capability that
            /// matches the given source type.
            /// </summary>
            public Appliance.CommandStatus IsSupported_SourceSaturation(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType != Appliance.SourceSettings.SourceType.VLC &&
                    sourceType != Appliance.SourceSettings.SourceType.Input &&
                    sourceType != Appliance.SourceSettings.SourceType.IPSource)
                    return Appliance.CommandStatus.Unsupported;

                if ((((sourceType == Appliance.SourceSettings.SourceType.VLC) && (IsSupported(Appliance.Capability.Source_VLC_Saturation) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.Input) && (IsSupported(Appliance.Capability.Source_Input_Saturation) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.IPSource) && (IsSupported(Appliance.Capability.Source_IPSource_Saturation) == CommandStatus.OK))))
                    return Appliance.CommandStatus.OK;
                else
                {
                    if (IsSupported(Appliance.Capability.Source_VLC_Saturation) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// RTSP and EdgeDevice answer OK without looking at the list or the connection, so they
            /// report OK even on an instance built while disconnected. Input and IPSource each need
            /// their own rotation capability, and any other type gives Unsupported.
            /// </summary>
            public Appliance.CommandStatus IsSupported_SourceRotation(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType != Appliance.SourceSettings.SourceType.RTSP &&
                    sourceType != Appliance.SourceSettings.SourceType.EdgeDevice &&
                    sourceType != Appliance.SourceSettings.SourceType.Input &&
                    sourceType != Appliance.SourceSettings.SourceType.IPSource)
                    return Appliance.CommandStatus.Unsupported;

                if ((sourceType == Appliance.SourceSettings.SourceType.RTSP) ||
                    (sourceType == Appliance.SourceSettings.SourceType.EdgeDevice) ||
                    (((sourceType == Appliance.SourceSettings.SourceType.Input) && (IsSupported(Appliance.Capability.Source_Input_Rotation) == CommandStatus.OK))
                            || ((sourceType == Appliance.SourceSettings.SourceType.IPSource) && (IsSupported(Appliance.Capability.Source_IPSource_Rotation) == CommandStatus.OK))))
                    return Appliance.CommandStatus.OK;
                else
                {
                    if (IsSupported(Appliance.Capability.Source_IPSource_Rotation) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Accepts five source types, each tied to its own cropping capability, so an HTML
            /// source needs Source_HTML_Cropping. Types outside the five give Unsupported without a
            /// connection check.
            /// </summary>
            public Appliance.CommandStatus IsSupported_SourceCropping(Appliance.SourceSettings.SourceType sourceType)
            {
                if (sourceType != Appliance.SourceSettings.SourceType.Input &&
                    sourceType != Appliance.SourceSettings.SourceType.VLC &&
                    sourceType != Appliance.SourceSettings.SourceType.Image &&
                    sourceType != Appliance.SourceSettings.SourceType.HTML &&
                    sourceType != Appliance.SourceSettings.SourceType.IPSource)
                    return Appliance.CommandStatus.Unsupported;

                if ((((sourceType == Appliance.SourceSettings.SourceType.Input) && (IsSupported(Appliance.Capability.Source_Input_Cropping) == CommandStatus.OK))
                        || ((sourceType == Appliance.SourceSettings.SourceType.VLC) && (IsSupported(Appliance.Capability.Source_VLC_Cropping) == CommandStatus.OK))
                        || ((sourceType == Appliance.SourceSettings.SourceType.Image) && (IsSupported(Appliance.Capability.Source_Image_Cropping) == CommandStatus.OK))
                        || ((sourceType == Appliance.SourceSettings.SourceType.HTML) && (IsSupported(Appliance.Capability.Source_HTML_Cropping) == CommandStatus.OK))
                        || ((sourceType == Appliance.SourceSettings.SourceType.IPSource) && (IsSupported(Appliance.Capability.Source_IPSource_Cropping) == CommandStatus.OK))))
                    return Appliance.CommandStatus.OK;
                else
                {
                    if (IsSupported(Appliance.Capability.Source_Input_Cropping) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }

            /// <summary>
            /// Maps each of the six filtering values to its window capability. A value outside
            /// those six never matches and ends in the fallback, which gives UnableToConnect when
            /// disconnected and Unsupported otherwise.
            /// </summary>
            public Appliance.CommandStatus IsSupported_WindowFiltering(Appliance.ScalingFiltering filtering)
            {
                if ((filtering == Appliance.ScalingFiltering.Nearest && IsSupported(Appliance.Capability.Window_Filtering_Nearest) == CommandStatus.OK) ||
                    (filtering == Appliance.ScalingFiltering.Bilinear && IsSupported(Appliance.Capability.Window_Filtering_Bilinear) == CommandStatus.OK) ||
                    (filtering == Appliance.ScalingFiltering.Constant && IsSupported(Appliance.Capability.Window_Filtering_Constant) == CommandStatus.OK) ||
                    (filtering == Appliance.ScalingFiltering.Gaussian && IsSupported(Appliance.Capability.Window_Filtering_Gaussian) == CommandStatus.OK) ||
                    (filtering == Appliance.ScalingFiltering.Pyramidal && IsSupported(Appliance.Capability.Window_Filtering_Pyramidal) == CommandStatus.OK) ||
                    (filtering == Appliance.ScalingFiltering.Anisotropic && IsSupported(Appliance.Capability.Window_Filtering_Anisotropic) == CommandStatus.OK))
                    return Appliance.CommandStatus.OK;
                else
                {
                    if (IsSupported(Appliance.Capability.Window_Filtering_Nearest) == Appliance.CommandStatus.UnableToConnect)
                        return Appliance.CommandStatus.UnableToConnect;

                    return Appliance.CommandStatus.Unsupported;
                }
            }
            #endregion

            #region Private

            /// <summary>
            /// IsSupported treats a null list as one with no entries.
            /// </summary>
            private List<string> capabilities;
            private bool supported;
            /// <summary>
            /// The connection state captured at construction, checked before the list on every
            /// IsSupported call.
            /// </summary>
            private bool applianceConnected;
            #endregion
        }


        /// <summary>
        /// Each method sends its own Output command and nothing is cached, so values read by
        /// separate calls may come from different replies.
        /// </summary>
        public class OutputInfo
        {

            #region Constructor

            public OutputInfo(Appliance appliance)
            {
                this.appliance = appliance;
            }

            #endregion

            #region Public

            /// <summary>
            /// Reads the OutputLayout field as two integers joined by 'x', so "3x2" gives Width 3
            /// and Height 2. Only an UnknownError result from ErrorFromResult lets parsing go on,
            /// and any other status is returned with layoutSize still empty. A field without an
            /// 'x', or with parts that are not numbers, gives InternalError.
            /// </summary>
            public Appliance.CommandStatus GetOutputLayout(out Size layoutSize)
            {
                // The out parameter is set before the command so that it holds an empty size on
                // every early return.
                layoutSize = new Size();
                string response = this.appliance.SendCommand("Output");


                Appliance.CommandStatus status = Appliance.ErrorFromResult(response);

                //If there was no error, then we can continue...
                if (status != Appliance.CommandStatus.UnknownError)
                    return status; //Otherwise, exit!

                string output = Appliance.GetField(response, "OutputLayout");
                string[] layout = output.Split(new char[] { 'x' });
                try
                {
                    layoutSize = new Size(Convert.ToInt32(layout[0]), Convert.ToInt32(layout[1]));
                }
                catch
                {
                    return Appliance.CommandStatus.InternalError;
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// When the reply lists displays, the result is the smallest rectangle that covers all
            /// of them. Otherwise a single TotalSize field is used, and when that field is empty
            /// the mode size is multiplied by the output layout. A parse failure returns
            /// InternalError with totalSize left empty.
            /// </summary>
            public Appliance.CommandStatus GetTotalSize(out Size totalSize)
            {
                totalSize = new Size();
                string response = this.appliance.SendCommand("Output");

                Appliance.CommandStatus status = Appliance.ErrorFromResult(response);

                //If there was no error, then we can continue...
                if (status != Appliance.CommandStatus.UnknownError)
                    return status; //Otherwise, exit!

                // Per-display sections take priority over any top-level TotalSize field in the
                // same reply.
                if (response.Contains("Display"))
                {
                    // RemoveEmptyEntries drops only empty pieces. Any text before the first
                    // "Display" is a header piece and is skipped. Each display piece must carry a
                    // two-part "x,y" Position or the whole call returns InternalError.
                    string[] displays = response.Split(new string[] { "Display" }, StringSplitOptions.RemoveEmptyEntries);
                    List<Point> points = new List<Point>();

                    foreach (string display in displays.Skip(response.StartsWith("Display") ? 0 : 1))
                    {
                        string output = Appliance.GetField(display, "Position");
                        string[] position = output.Split(new char[] { ',' });
                        if (position.Length == 2)
                        {
                            try
                            {
                                int x = Convert.ToInt32(position[0]);
                                int y = Convert.ToInt32(position[1]);

                                points.Add(new Point(x, y));

                                // A display's size is added to its position to give its far
                                // corner. For example, position 1920,0 with TotalSize 1920x1080
                                // gives the corner 3840,1080.
                                output = Appliance.GetField(display, "TotalSize");
                                string[] size = output.Split(new char[] { 'x' });
                                int width = x + Convert.ToInt32(size[0]);
                                int height = y + Convert.ToInt32(size[1]);

                                points.Add(new Point(x, y));
                                points.Add(new Point(width, height));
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
                    }

                    // Min and max are seeded from the first point, not from zero, so negative
                    // positions, such as a display to the left of the origin, are kept.
                    Point point = points[0];
                    int MinX = point.X;
                    point = points[0];
                    int MinY = point.Y;
                    point = points[0];
                    int MaxX = point.X;
                    int MaxY = points[0].Y;

                    // Every display adds its top-left and bottom-right corners, so the extremes
                    // found here bound all screens whatever order they appear in.
                    foreach (Point point1 in points)
                    {
                        MaxX = Math.Max(MaxX, point1.X);
                        MaxY = Math.Max(MaxY, point1.Y);
                        MinX = Math.Min(MinX, point1.X);
                        MinY = Math.Min(MinY, point1.Y);
                    }
                    // The size is the maximum minus the minimum. For example, displays at (-1920,0)
                    // and (0,0), each 1920x1080, give min (-1920,0) and max (1920,1080), so the
                    // size is 3840x1080.
                    totalSize = new Size(MaxX - MinX, MaxY - MinY);
                }
                else
                {
                    // Without per-display sections, a TotalSize field such as "3840x2160" gives
                    // the size directly.
                    string output = Appliance.GetField(response, "TotalSize");
                    if (output != string.Empty)
                    {
                        if (!response.Contains("Display"))
                        {
                            string[] total = output.Split(new char[] { 'x' });
                            try
                            {
                                totalSize = new Size(Convert.ToInt32(total[0]), Convert.ToInt32(total[1]));
                            }
                            catch
                            {
                                return Appliance.CommandStatus.InternalError;
                            }
                        }
                        else
                        {
                            //If Displays are being used...
                            string[] DISPLAY = { "Display" };
                            string[] displays = response.Split(DISPLAY, System.StringSplitOptions.None);

                            string totalsize = string.Empty;
                            string position = string.Empty;
                            int minx = 0;
                            int maxx = 0;
                            int miny = 0;
                            int maxy = 0;
                            foreach (string display in displays)
                            {
                                totalsize = Appliance.GetField(display, "TotalSize");
                                position = Appliance.GetField(display, "Position");

                                if (totalsize != string.Empty && position != string.Empty)
                                {
                                    string[] total = totalsize.Split(new char[] { 'x' });
                                    string[] pos = position.Split(new char[] { ',' });

                                    try
                                    {
                                        if (Convert.ToInt32(pos[0]) < minx)
                                            minx = Convert.ToInt32(pos[0]);

                                        if (Convert.ToInt32(pos[1]) < miny)
                                            miny = Convert.ToInt32(pos[1]);

                                        if ((Convert.ToInt32(pos[0]) + Convert.ToInt32(total[0])) > maxx)
                                            maxx = Convert.ToInt32(pos[0]) + Convert.ToInt32(total[0]);

                                        if ((Convert.ToInt32(pos[1]) + Convert.ToInt32(total[1])) > maxy)
                                            maxy = Convert.ToInt32(pos[1]) + Convert.ToInt32(total[1]);
                                    }
                                    catch
                                    {
                                        return Appliance.CommandStatus.InternalError;
                                    }
                                }
                            }
                            totalSize = new Size(maxx - minx, maxy - miny);
                        }
                    }
                    else
                    {
                        // When the reply has no TotalSize, the size is derived, so a 1920x1080
                        // mode on a 2x2 layout gives 3840x2160. GetMode and GetOutputLayout each
                        // send their own command, and a status other than OK from either is
                        // returned unchanged.
                        Size modeSize;
                        int refreshRate;
                        status = appliance.GetMode(out modeSize, out refreshRate);
                        if (status != Appliance.CommandStatus.OK)
                            return status;

                        Size layoutSize;
                        status = GetOutputLayout(out layoutSize);
                        if (status != Appliance.CommandStatus.OK)
                            return status;

                        totalSize = new Size(layoutSize.Width * modeSize.Width, layoutSize.Height * modeSize.Height);
                    }
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// Both bezel fields must parse as integers. If the vertical one fails after the
            /// horizontal one has parsed, InternalError is returned while horizontalBezel keeps its
            /// parsed value.
            /// </summary>
            public Appliance.CommandStatus GetBezels(out int horizontalBezel, out int verticalBezel)
            {
                horizontalBezel = 0;
                verticalBezel = 0;

                string response = this.appliance.SendCommand("Output");

                Appliance.CommandStatus status = Appliance.ErrorFromResult(response);

                //If there was no error, then we can continue...
                if (status != Appliance.CommandStatus.UnknownError)
                    return status; //Otherwise, exit!

                string output1 = Appliance.GetField(response, "HorizontalBezel");
                string output2 = Appliance.GetField(response, "VerticalBezel");

                try
                {
                    horizontalBezel = Convert.ToInt32(output1);
                    verticalBezel = Convert.ToInt32(output2);
                }
                catch
                {
                    return Appliance.CommandStatus.InternalError;
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// colorDecimation starts at 444 and keeps that value on every return other than OK. A
            /// field that is not an integer, such as empty text, gives InternalError.
            /// </summary>
            public Appliance.CommandStatus GetColorDecimation(out int colorDecimation)
            {    
                colorDecimation = 444;

                string response = this.appliance.SendCommand("Output");

                Appliance.CommandStatus status = Appliance.ErrorFromResult(response);

                //If there was no error, then we can continue...
                if (status != Appliance.CommandStatus.UnknownError)
                    return status; //Otherwise, exit!

                string output = Appliance.GetField(response, "ColorDecimation");
                
                try
                {
                    colorDecimation = Convert.ToInt32(output);
                }
                catch
                {
                    return Appliance.CommandStatus.InternalError;
                }

                return Appliance.CommandStatus.OK;
            }

            /// <summary>
            /// The match is exact and case-sensitive: only "ON" gives true, while "on", "OFF" or
            /// empty text give false with status OK. The try block turns the NullReferenceException
            /// that a null field would raise into InternalError.
            /// </summary>
            public Appliance.CommandStatus Get10BitMode(out bool bitMode)
            {
                bitMode = false;

                string response = this.appliance.SendCommand("Output");

                Appliance.CommandStatus status = Appliance.ErrorFromResult(response);

                //If there was no error, then we can continue...
                if (status != Appliance.CommandStatus.UnknownError)
                    return status; //Otherwise, exit!

                string output = Appliance.GetField(response, "10BitMode");

                try
                {
                    if (output.Equals("ON"))
                        bitMode = true;
                    else
                        bitMode = false;
                }
                catch
                {
                    return Appliance.CommandStatus.InternalError;
                }

                return Appliance.CommandStatus.OK;
            }

            #endregion

            #region Private

            private Appliance appliance;
            /// <summary>
            /// Built with the parameterless constructor, so its IsSupported answers UnableToConnect
            /// for every capability.
            /// </summary>
            private Appliance.NetworkAPICapabilities capabilities = new Appliance.NetworkAPICapabilities();
            #endregion
        }
        #endregion

        /// <summary>
        /// Members take the implicit values 0 to 6 in declaration order, with Undefined as 0, so
        /// reordering them changes any numeric value stored or sent.
        /// </summary>
        public enum BlendingType
        {
            Undefined,
            Default,
            Solid,
            Alpha,
            SrcColorKey,
            SrcColorKeyAlpha,
            DstColorKey
        }

        /// <summary>
        /// Transparent is 0 and the others follow as 1 and 2. DateTimeWindow writes these by name
        /// in its /BM option and passes Opaque to EnumTryParse in FromString.
        /// </summary>
        public enum BackgroundMode
        {
            Transparent = 0,
            Opaque,
            OpaqueFullWidth
        }
    }
}
