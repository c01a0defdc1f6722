using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// This is a utility class for handling overlays on a layout
        /// </summary>
        public class TextOverlay
        {
            /// <summary>
            /// Default constructor, defaults all parameters to default values
            /// </summary>
            public TextOverlay()
            {
                // Initialize does not set Message, so this constructor leaves it null. ToString
                // sends a null Message as empty text, and Equals and GetHashCode accept it.
                Initialize();
            }

            /// <summary>
            /// Constructor, defaults all parameters to default values, and sets the text
            /// </summary>
            /// <param name="message">The text message to be used, an empty string will clear the text</param>
            public TextOverlay(string message)
            {
                this.Message = message;
                Initialize();
            }

            /// <summary>
            /// Constructor, copies the values from one TextOverlay to another
            /// </summary>
            /// <param name="overlay">The TextOverlay to copy the values from</param>
            public TextOverlay(TextOverlay overlay)
            {
                // Every settable property is copied here. A new property must also be added to
                // FromString, ToString(Appliance), Equals and GetHashCode to keep them consistent.
                this.Message = overlay.Message;
                this.Alignment = overlay.Alignment;
                this.BackgroundColor = overlay.BackgroundColor;
                this.BackgroundMode = overlay.BackgroundMode;
                this.BlinkOff = overlay.BlinkOff;
                this.BlinkOn = overlay.BlinkOn;
                this.ScrollSpeed = overlay.ScrollSpeed;
                this.Font = overlay.Font;
                this.FontSize = overlay.FontSize;
                this.Proportional = overlay.Proportional;
                this.TextColor = overlay.TextColor;
                this.BlendingType = overlay.BlendingType;
                this.Alpha = overlay.Alpha;
                this.DestinationColorKey = overlay.DestinationColorKey;
            }

            /// <summary>
            /// The text message of the overlay
            /// </summary>
            public string Message
            {
                get;
                set;
            }

            /// <summary>
            /// How the overlay is aligned on the desktop
            /// </summary>
            public OverlayAlignment Alignment
            {
                get;
                set;
            }

            /// <summary>
            /// The text color in the format of 0xAARRGGBB. Default is 0xff000000
            /// </summary>
            public string TextColor
            {
                get;
                set;
            }

            /// <summary>
            /// Whether the background is transparent or opaque
            /// </summary>
            public BackgroundMode BackgroundMode
            {
                get;
                set;
            }

            /// <summary>
            /// The background color in the format of 0xAARRGGBB. Default is 0xffffffff
            /// </summary>
            public string BackgroundColor
            {
                get;
                set;
            }

            /// <summary>
            /// The name of the font to be used. Can be any font that is on the appliance, internal to the appliance, or a truetype file
            /// </summary>
            public string Font
            {
                get;
                set;
            }

            /// <summary>
            /// The point size of the font, not typographic points
            /// </summary>
            public int FontSize
            {
                get;
                set;
            }

            /// <summary>
            /// Whether to use proportional text or not
            /// </summary>
            public bool Proportional
            {
                get;
                set;
            }

            /// <summary>
            /// How much time, in seconds, to scroll the text faster. Setting this to 0 will disable the scroll speed and use the default scrolling.
            /// </summary>
            public int ScrollSpeed
            {
                get;
                set;
            }

            /// <summary>
            /// How much time, in seconds, for the blink on of the text. The blink is based off the appliance's internal clock. Setting this to 0 will disable the blink
            /// </summary>
            public int BlinkOn
            {
                get;
                set;
            }

            /// <summary>
            /// How much time, in seconds, for the blink off of the text. The blink is based off the appliance's internal clock. Setting this to 0 will disable the blink
            /// </summary>
            public int BlinkOff
            {
                get;
                set;
            }

            /// <summary>
            /// The blending type for the Text Overlay.
            /// </summary>
            public BlendingType BlendingType
            {
                get;
                set;
            }

            /// <summary>
            /// The alpha value of the text overlay.
            /// </summary>
            public int Alpha
            {
                get;
                set;
            }

            /// <summary>
            /// DestinationColorKey is only available for Windows on Layouts.  Sources don't have
            /// a background so the transparency can simply be set to make background transparent.
            /// This is present in the TextOverlay class because it is a convienience.  TextOverlays
            /// set on a Source do not utilize this field at all.
            /// </summary>
            public string DestinationColorKey
            {
                get;
                set;
            }

            /// <summary>
            /// A utility method to check if the two lists contain equal TextOverlays. This compares the contents of each
            /// member and must be in the same position for each list
            /// </summary>
            /// <param name="firstList">The first list of TextOverlays</param>
            /// <param name="secondList">The second list of TextOverlays</param>
            /// <returns>Returns true if the lists are the same, false if not</returns>
            public static bool CompareList(List<TextOverlay> firstList, List<TextOverlay> secondList)
            {
                if (firstList.Count != secondList.Count)
                {
                    return false;
                }
                // Both lists are sorted in place, so the caller's lists come back reordered by
                // Alignment, then by the other properties Equals compares. Ties are only overlays
                // that Equals treats as equal, so the positional match below is reliable.
                TextOverlay.SortList(ref firstList);
                TextOverlay.SortList(ref secondList);
                for (int i = 0; i < firstList.Count; i++)
                {
                    if (!firstList[i].Equals(secondList[i]))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// A utility method to sort an overlay list on overlay alignment. This way the CompareList method will work properly
            /// </summary>
            /// <param name="list">The list of TextOverlays</param>
            public static void SortList(ref List<TextOverlay> list)
            {
                // Orders by the numeric value of the Alignment enum, then by the other properties
                // that Equals compares.
                TextOverlay.SortOnPosition sortOnPosition = new SortOnPosition();
                list.Sort(sortOnPosition);
            }

            /// <summary>
            /// Splits an OverlayText value whose first parameter is the quoted message. The first
            /// character is taken as the opening quote, and everything up to the last quote is the
            /// message, so commas and quotes inside it survive. "Hi, there",TopLeft,... gives Hi,
            /// there, followed by the split remainder.
            /// </summary>
            public static string[] SplitTextOverlayParameters(string overlayString)
            {
                // Special care for the first quoted parameter
                List<string> splitParameters = new List<string>();
                var lastQuoteIndex = overlayString.LastIndexOf('"');

                // When there is no quote (index -1) or the only quote is at position 0, no message
                // is cut out. Substring(lastQuoteIndex + 1) then takes the whole string, or
                // everything after position 0.
                if (lastQuoteIndex > 0)
                {
                    // Just add the first quoted one
                    splitParameters.Add(overlayString.Substring(1, lastQuoteIndex - 1));

                    // Add the rest as a split string parameters
                    splitParameters.AddRange(Appliance.SplitParameters(overlayString.Substring(lastQuoteIndex + 1)));
                }
                else
                {
                    // Just split parameters if there are no quotes
                    splitParameters.AddRange(Appliance.SplitParameters(overlayString.Substring(lastQuoteIndex + 1)));
                }

                return splitParameters.ToArray();
            }

            /// <summary>
            /// Creates a new TextOverlay from the input string.
            /// </summary>
            /// <param name="overlayString">An OverlayText string from a Layout</param>
            /// <returns>A new TextOverlay object that represents the layouts OverlayText string</returns>
            public static TextOverlay FromString(string overlayString)
            {

                // Positions are fixed: 0 message, 1 alignment, 2 text color, 3 background mode, 4
                // background color, 5 font, 6 font size, 7 proportional. At least eight parameters
                // are required.
                string[] parameters = TextOverlay.SplitTextOverlayParameters(overlayString);

                TextOverlay overlay = new TextOverlay();
                overlay.Message = parameters[0];
                overlay.Alignment = Appliance.EnumTryParse<OverlayAlignment>(parameters[1], OverlayAlignment.TopLeft);
                overlay.TextColor = parameters[2];
                overlay.BackgroundMode = Appliance.EnumTryParse<BackgroundMode>(parameters[3], BackgroundMode.Transparent);
                overlay.BackgroundColor = parameters[4];
                overlay.Font = parameters[5];
                overlay.FontSize = int.Parse(parameters[6]);
                // Only the exact, case-sensitive text Proportional gives true; NonProportional and
                // anything else give false.
                overlay.Proportional = (parameters[7].Equals("Proportional")) ? true : false;
                // Scroll and blink are read only when 11 or more parameters are present. Otherwise
                // they are 0, which disables them.
                if (parameters.Length > 10)
                {
                    overlay.ScrollSpeed = Convert.ToInt32(parameters[8]);
                    overlay.BlinkOn = Convert.ToInt32(parameters[9]);
                    overlay.BlinkOff = Convert.ToInt32(parameters[10]);
                }
                else
                {
                    overlay.ScrollSpeed = 0;
                    overlay.BlinkOn = 0;
                    overlay.BlinkOff = 0;
                }
                // Blending needs 13 or more parameters, and the destination key is the optional
                // 14th.
                if (parameters.Length > 12)
                {
                    overlay.BlendingType = Appliance.EnumTryParse<BlendingType>(parameters[11], BlendingType.Default);
                    overlay.Alpha = Convert.ToInt32(parameters[12]);
                    overlay.DestinationColorKey = parameters.Length > 13 ? parameters[13] : "0x00000000";
                }
                else
                {
                    overlay.BlendingType = BlendingType.Default;
                    overlay.Alpha = 255;
                    overlay.DestinationColorKey = "0x00000000";
                }

                return overlay;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                TextOverlay overlay = obj as TextOverlay;
                if (overlay == null)
                {
                    return false;
                }
                // Colors are compared as hex numbers, so 0x00FFFFFF and 0x00ffffff are equal. They
                // must be hex digits with an optional 0x prefix, or Convert.ToInt32 throws
                // FormatException. Values above 0x7FFFFFFF, such as 0xFF000000, parse to negative
                // numbers rather than failing. Message and Font are compared case-sensitively.
                if (string.Equals(this.Message, overlay.Message) &&
                        this.Alignment.Equals(overlay.Alignment) &&
                        Convert.ToInt32(this.TextColor, 16) == Convert.ToInt32(overlay.TextColor, 16) &&
                        this.BackgroundMode.Equals(overlay.BackgroundMode) &&
                        Convert.ToInt32(this.BackgroundColor, 16) == Convert.ToInt32(overlay.BackgroundColor, 16) &&
                        this.Font.Equals(overlay.Font) &&
                        this.FontSize.Equals(overlay.FontSize) &&
                        this.Proportional.Equals(overlay.Proportional) &&
                        this.ScrollSpeed.Equals(overlay.ScrollSpeed) &&
                        this.BlinkOn.Equals(overlay.BlinkOn) &&
                        this.BlinkOff.Equals(overlay.BlinkOff) &&
                        this.BlendingType.Equals(overlay.BlendingType) &&
                        this.Alpha.Equals(overlay.Alpha) &&
                        Convert.ToInt32(this.DestinationColorKey, 16) == Convert.ToInt32(overlay.DestinationColorKey, 16))
                {
                    return true;
                }
                return false;
            }

            public override int GetHashCode()
            {
                // Uses the same numeric color conversion as Equals, so overlays that Equals treats
                // as equal also hash alike. Keep the two in step.
                return (this.Message == null ? 0 : this.Message.GetHashCode()) ^
                        this.Alignment.GetHashCode() ^
                        Convert.ToInt32(this.TextColor, 16).GetHashCode() ^
                        this.BackgroundMode.GetHashCode() ^
                        Convert.ToInt32(this.BackgroundColor, 16).GetHashCode() ^
                        this.Font.GetHashCode() ^
                        this.FontSize.GetHashCode() ^
                        this.Proportional.GetHashCode() ^
                        this.ScrollSpeed.GetHashCode() ^
                        this.BlinkOn.GetHashCode() ^
                        this.BlinkOff.GetHashCode() ^
                        this.BlendingType.GetHashCode() ^
                        this.Alpha.GetHashCode() ^
                        Convert.ToInt32(this.DestinationColorKey, 16).GetHashCode();
            }

            /// <summary>
            /// This creates a string that can be used in the tag AddOverlayText, SetOverlayText on an Appliance or SourceCore
            /// object
            /// </summary>
            /// <returns>The string version of the TextOverlay</returns>
            public string ToString(Appliance appliance)
            {
                StringBuilder sb = new StringBuilder();

                // Embedded quotes are doubled, so He said "hi" is sent as "He said ""hi""".
                string message = (this.Message ?? string.Empty).Replace("\"", "\"\"");
                // The output starts with a space so it can be appended straight after a window
                // index.
                sb.Append(" \"" + message + "\"");
                sb.Append(" /A:" + Alignment.ToString());
                sb.Append(" /C:" + TextColor);
                sb.Append(" /BM:" + BackgroundMode.ToString());
                sb.Append(" /BC:" + BackgroundColor);
                sb.Append(" /F:\"" + Font + "\"");
                sb.Append(" /FS:" + FontSize);
                NetworkAPICapabilities capabilities = appliance.capabilities;
                // Each optional switch is sent only when both the source and the window capability
                // are reported, because the same string serves both kinds of target.
                if (CommandStatus.OK == capabilities.IsSupported(Capability.Source_TextOverlay_ProportionalMode) &&
                    CommandStatus.OK == capabilities.IsSupported(Capability.Window_TextOverlay_ProportionalMode))
                {
                    sb.Append(" /P:" + ((Proportional) ? "Proportional" : "NonProportional"));
                }
                if (CommandStatus.OK == capabilities.IsSupported(Capability.Source_TextOverlay_ScrollSpeed) &&
                    CommandStatus.OK == capabilities.IsSupported(Capability.Window_TextOverlay_ScrollSpeed))
                {
                    sb.Append(" /S:" + ScrollSpeed.ToString());
                }
                if (CommandStatus.OK == capabilities.IsSupported(Capability.Source_TextOverlay_Blink) &&
                    CommandStatus.OK == capabilities.IsSupported(Capability.Window_TextOverlay_Blink))
                {
                    // Blink times go out as one switch, e.g. /BL:2,1 for two seconds on and one
                    // second off.
                    sb.Append(" /BL:" + BlinkOn.ToString());
                    sb.Append("," + BlinkOff.ToString());
                }
                // Blending other than DstColorKey needs only the source capability and always
                // sends alpha. DstColorKey needs three capabilities and adds /DCK. If the needed
                // capabilities are missing, no blending switch is sent.
                if (this.BlendingType != BlendingType.DstColorKey)
                {
                    if (CommandStatus.OK == capabilities.IsSupported(Capability.Source_TextOverlay_BlendingType))
                    {
                        sb.Append(" /BT:" + BlendingType.ToString());
                        sb.Append(" /BA:" + Alpha.ToString());
                    }
                }
                else
                {
                    if (CommandStatus.OK == capabilities.IsSupported(Capability.Source_TextOverlay_BlendingType_DstColorKey) &&
                        CommandStatus.OK == capabilities.IsSupported(Capability.Source_TextOverlay_DstColorKey) &&
                        CommandStatus.OK == capabilities.IsSupported(Capability.Window_TextOverlay_BlendingType_DstColorKey))
                    {
                        sb.Append(" /BT:" + BlendingType.ToString());
                        sb.Append(" /BA:" + Alpha.ToString());
                        sb.Append(" /DCK:" + DestinationColorKey);
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Used by the first two constructors. ScrollSpeed, BlinkOn and BlinkOff are not set
            /// here and keep the int default of 0, which disables them.
            /// </summary>
            private void Initialize()
            {
                // Set up the defaults
                this.Alignment = OverlayAlignment.MiddleCenter;
                this.TextColor = "0x00FFFFFF";
                this.BackgroundMode = BackgroundMode.Transparent;
                this.BackgroundColor = "0x00000000";
                this.Font = "Arial";
                this.FontSize = 24;
                this.Proportional = false;
                this.BlendingType = BlendingType.Default;
                this.DestinationColorKey = "0x00000000";
                this.Alpha = 255;
            }

            /// <summary>
            /// An internal class to sort a list of text overlays
            /// </summary>
            private class SortOnPosition : IComparer<TextOverlay>
            {
                public int Compare(TextOverlay first, TextOverlay second)
                {
                    if (first.Alignment > second.Alignment)
                    {
                        return 1;
                    }
                    else if (first.Alignment < second.Alignment)
                    {
                        return -1;
                    }
                    else
                    {
                        int c = string.CompareOrdinal(first.Message, second.Message);
                        if (c == 0) c = Convert.ToInt32(first.TextColor, 16).CompareTo(Convert.ToInt32(second.TextColor, 16));
                        if (c == 0) c = first.BackgroundMode.CompareTo(second.BackgroundMode);
                        if (c == 0) c = Convert.ToInt32(first.BackgroundColor, 16).CompareTo(Convert.ToInt32(second.BackgroundColor, 16));
                        if (c == 0) c = string.CompareOrdinal(first.Font, second.Font);
                        if (c == 0) c = first.FontSize.CompareTo(second.FontSize);
                        if (c == 0) c = first.Proportional.CompareTo(second.Proportional);
                        if (c == 0) c = first.ScrollSpeed.CompareTo(second.ScrollSpeed);
                        if (c == 0) c = first.BlinkOn.CompareTo(second.BlinkOn);
                        if (c == 0) c = first.BlinkOff.CompareTo(second.BlinkOff);
                        if (c == 0) c = first.BlendingType.CompareTo(second.BlendingType);
                        if (c == 0) c = first.Alpha.CompareTo(second.Alpha);
                        if (c == 0) c = Convert.ToInt32(first.DestinationColorKey, 16).CompareTo(Convert.ToInt32(second.DestinationColorKey, 16));
                        return c;
                    }
                }
            }
        }
    }
}
