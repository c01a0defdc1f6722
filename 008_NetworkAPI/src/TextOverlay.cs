/*
 * Holds one text overlay's settings and converts them between the appliance's reply text and
 * command arguments. FromString reads a reply entry by position, and ToString(appliance) writes
 * the options back, leaving out any that the appliance's capabilities do not support. Equals,
 * GetHashCode and SortOnPosition compare the three color strings as hexadecimal numbers, so those
 * strings must parse that way or these calls throw. CompareList sorts both lists with SortList and
 * then compares them with Equals, so order in the lists does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Colors and the destination key are kept as hexadecimal strings such as 0x00FFFFFF, in
        /// the same form they are sent and received.
        /// </summary>
        public class TextOverlay
        {
            /// <summary>
            /// Orders overlays by alignment first, then by the other properties that Equals
            /// compares, so equal lists always sort the same.
            /// </summary>
            private class SortOnPosition : IComparer<TextOverlay>
            {
                #region IComparer<TextOverlay> Members

                /// <summary>
                /// Example: two TopLeft overlays with the same message and TextColor 0xFF versus
                /// 0x0100 compare as 255 against 256 and give -1, although an ordinal string
                /// compare would order them the other way.
                /// </summary>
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
                    int c = string.CompareOrdinal(first.Message, second.Message);
                    // Colors are parsed as base-16 numbers, so 0x00FFFFFF and 0xFFFFFF tie here,
                    // just as they are equal in Equals.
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
                #endregion
            }

            /// <summary>
            /// Message stays null, and ScrollSpeed, BlinkOn and BlinkOff stay 0, because Initialize
            /// does not set them.
            /// </summary>
            public TextOverlay()
            {
                Initialize();
            }

            /// <summary>
            /// Construct a text overlay where the specified parameter is used along with all other default values
            /// </summary>
            /// <param name="message">Text to display</param>
            public TextOverlay(string message)
            {
                // Initialize does not touch Message, so the message set here survives the call.
                Message = message;
                Initialize();
            }

            /// <summary>
            /// Copy constructor
            /// </summary>
            public TextOverlay(TextOverlay overlay)
            {
                // Copies all fourteen properties directly and does not call Initialize; a null
                // overlay throws NullReferenceException.
                Message = overlay.Message;
                Alignment = overlay.Alignment;
                BackgroundColor = overlay.BackgroundColor;
                BackgroundMode = overlay.BackgroundMode;              
                BlinkOff = overlay.BlinkOff;
                BlinkOn = overlay.BlinkOn;
                ScrollSpeed = overlay.ScrollSpeed;
                Font = overlay.Font;
                FontSize = overlay.FontSize;
                Proportional = overlay.Proportional;
                TextColor = overlay.TextColor;

                BlendingType = overlay.BlendingType;
                Alpha = overlay.Alpha;
                DestinationColorKey = overlay.DestinationColorKey;
            }

            public string Message { get; set; }
            public OverlayAlignment Alignment { get; set; }
            /// <summary>
            /// TextColor, BackgroundColor and DestinationColorKey must be text that
            /// Convert.ToInt32(value, 16) accepts, with or without a 0x prefix, because Equals,
            /// GetHashCode and the sorter parse them.
            /// </summary>
            public string TextColor { get; set; }
            public BackgroundMode BackgroundMode { get; set; }
            public string BackgroundColor { get; set; }
            public string Font { get; set; }
            public int FontSize { get; set; }
            public bool Proportional { get; set; }
            public int ScrollSpeed { get; set; }
            /// <summary>
            /// BlinkOn and BlinkOff are sent together as /BL:on,off.
            /// </summary>
            public int BlinkOn { get; set; }
            public int BlinkOff { get; set; }
            public BlendingType BlendingType { get; set; }
            public int Alpha { get; set; }
            public string DestinationColorKey { get; set; }
            /// <summary>
            /// Lists of different lengths are unequal at once. Both lists are sorted in place, so
            /// the caller's lists change order. Ties on alignment are ordered by the other
            /// properties, so two lists holding the same overlays always compare equal.
            /// </summary>
            public static bool CompareList(List<TextOverlay> firstList, List<TextOverlay> secondList)
            {
                if (firstList.Count != secondList.Count)
                {
                    return false;
                }

                //pre-sorting aids comparison
                SortList(ref firstList);
                SortList(ref secondList);

                // With both lists sorted by the same order, equal collections line up index by
                // index.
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
            /// List.Sort is not stable, but SortOnPosition only ties overlays that Equals also
            /// treats as equal, so CompareList's result does not depend on the order of ties.
            /// </summary>
            public static void SortList(ref List<TextOverlay> list)
            {
                SortOnPosition sort = new SortOnPosition();
                list.Sort(sort);
            }

            /// <summary>
            /// The message runs from the second character to the last quote. For example, "Hi,
            /// there" TopLeft ... has its last quote at index 10, so Substring(1, 9) gives Hi,
            /// there, and the rest goes to SplitParameters. Quotes inside the message are kept as
            /// received.
            /// </summary>
            public static string[] SplitTextOverlayParameters(string overlayString)
            {
                List<string> parameters = new List<string>();
                int quoteIndex = overlayString.LastIndexOf('"');

                if (quoteIndex > 0)
                {
                    parameters.Add(overlayString.Substring(1, quoteIndex - 1)); //add message without extra quotes
                    parameters.AddRange(SplitParameters(overlayString.Substring(quoteIndex + 1)));
                }
                else
                {
                    // With no quote, LastIndexOf gives -1 and the whole string is split; a single
                    // quote at position 0 also lands here, and that first character is skipped.
                    parameters.AddRange(SplitParameters(overlayString.Substring(quoteIndex + 1)));
                }

                return parameters.ToArray();
            }

            public static TextOverlay FromString(string overlayString)
            {
                // Expected positions: 0 message, 1 alignment, 2 text color, 3 background mode, 4
                // background color, 5 font, 6 size, 7 proportional flag, 8 to 10 scroll and blink,
                // 11 to 13 blending, alpha and destination key. Fewer than eight pieces make the
                // indexing throw.
                string[] parameters = SplitTextOverlayParameters(overlayString);

                TextOverlay textOverlay = new TextOverlay();

                textOverlay.Message = parameters[0];
                textOverlay.Alignment = EnumTryParse<OverlayAlignment>(parameters[1], OverlayAlignment.TopLeft);
                textOverlay.TextColor = parameters[2];
                textOverlay.BackgroundMode = EnumTryParse<BackgroundMode>(parameters[3], BackgroundMode.Transparent);
                textOverlay.BackgroundColor = parameters[4];
                textOverlay.Font = parameters[5];
                // int.Parse throws if the font size piece is not a whole number.
                textOverlay.FontSize = int.Parse(parameters[6]);
                // Only the exact, case-sensitive word Proportional gives true; NonProportional or
                // anything else gives false.
                textOverlay.Proportional = parameters[7].Equals("Proportional") ? true : false;

                // More than ten means at least eleven pieces, so scroll speed and both blink times
                // are read together or not at all.
                if (parameters.Length > 10)
                {
                    textOverlay.ScrollSpeed = Convert.ToInt32(parameters[8]);
                    textOverlay.BlinkOn = Convert.ToInt32(parameters[9]);
                    textOverlay.BlinkOff = Convert.ToInt32(parameters[10]);
                }
                else //if parameters for scroll speed and blink, will not be there
                {
                    textOverlay.ScrollSpeed = 0;
                    textOverlay.BlinkOn = 0;
                    textOverlay.BlinkOff = 0;
                }

                //Since this is an added portion of textOverlay command
                if (parameters.Length > 12)
                {
                    // At least thirteen pieces give blending type and alpha; the destination key
                    // needs a fourteenth piece and otherwise gets the default.
                    textOverlay.BlendingType = EnumTryParse<BlendingType>(parameters[11], BlendingType.Default);
                    textOverlay.Alpha = Convert.ToInt32(parameters[12]);
                    textOverlay.DestinationColorKey = ((parameters.Length > 13) ? parameters[13] : "0x00000000");
                }
                else //if parameters for blend type, alpha and dck, will not be there
                {
                    textOverlay.BlendingType = BlendingType.Default;
                    textOverlay.Alpha = 255;
                    textOverlay.DestinationColorKey = "0x00000000";
                }

                return textOverlay;
            }

            /// <summary>
            /// Two overlays are equal when all fourteen properties match, with colors compared by
            /// numeric value, e.g. TextColor 0x00FFFFFF equals 0xFFFFFF.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                TextOverlay textOverlay = obj as TextOverlay;
                if (textOverlay == null)
                {
                    return false;
                }

                // Colors are compared by their numeric values
                if  (
                        (string.Equals(Message, textOverlay.Message))
                        &&  (Alignment.Equals(textOverlay.Alignment))
                        &&  (Convert.ToInt32(this.TextColor, 16) == Convert.ToInt32(textOverlay.TextColor, 16))
                        &&  (BackgroundMode.Equals(textOverlay.BackgroundMode))
                        &&  (Convert.ToInt32(this.BackgroundColor, 16) == Convert.ToInt32(textOverlay.BackgroundColor, 16))
                        &&  (Font.Equals(textOverlay.Font))
                        &&  (FontSize.Equals(textOverlay.FontSize))
                        &&  (Proportional.Equals(textOverlay.Proportional))
                        &&  (ScrollSpeed.Equals(textOverlay.ScrollSpeed))
                        &&  (BlinkOn.Equals(textOverlay.BlinkOn))
                        &&  (BlinkOff.Equals(textOverlay.BlinkOff))
                        &&  (BlendingType.Equals(textOverlay.BlendingType))
                        &&  (Alpha.Equals(textOverlay.Alpha))
                        &&  (Convert.ToInt32(this.DestinationColorKey, 16) == Convert.ToInt32(textOverlay.DestinationColorKey, 16))
                    )
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// XOR of every property's hash, with colors hashed as parsed numbers, so overlays that
            /// are equal under Equals get equal hashes.
            /// </summary>
            public override int GetHashCode()
            {
                // Colors are hashed by their numeric values
                int overlayTextColorInt = Convert.ToInt32(TextColor, 16);
                int overlayBackgroundColorInt = Convert.ToInt32(BackgroundColor, 16);
                int overlayDestinationColorKeyInt = Convert.ToInt32(DestinationColorKey, 16); 

                return (Message == null ? 0 : Message.GetHashCode())
                        ^ Alignment.GetHashCode()
                        ^ (overlayTextColorInt.GetHashCode())
                        ^ BackgroundMode.GetHashCode()
                        ^ (overlayBackgroundColorInt.GetHashCode())                                                
                        ^ Font.GetHashCode()
                        ^ FontSize.GetHashCode()
                        ^ Proportional.GetHashCode()
                        ^ ScrollSpeed.GetHashCode()
                        ^ BlinkOn.GetHashCode()
                        ^ BlinkOff.GetHashCode()
                        ^ BlendingType.GetHashCode()
                        ^ Alpha.GetHashCode()
                        ^ (overlayDestinationColorKeyInt.GetHashCode());
            }

            /// <summary>
            /// Get the command equivelant for a text overlay based on the capabilities associated
            /// with the provided appliance. Unsupported capabilities will be removed from the command
            /// generated to ensure no error responses for unsupported commands.
            /// </summary>
            public string ToString(Appliance appliance)
            {
                StringBuilder stringBuilder = new StringBuilder();

                // A null message becomes empty and quotes are doubled: Say "hi" goes out as "Say
                // ""hi""". The leading space lets the result follow a window index directly.
                string overlayMessage = (Message ?? string.Empty).Replace("\"", "\"\"");
                stringBuilder.Append(" \"" + overlayMessage + "\"");
                stringBuilder.Append(" /A:" + Alignment.ToString());
                stringBuilder.Append(" /C:" + TextColor);
                stringBuilder.Append(" /BM:" + BackgroundMode.ToString());
                stringBuilder.Append(" /BC:" + BackgroundColor);
                stringBuilder.Append(" /F:\"" + Font + "\"");
                stringBuilder.Append(" /FS:" + FontSize.ToString());

                NetworkAPICapabilities capabilities = appliance.capabilities;

                // Each optional setting needs both the source and the window capability; a missing
                // one drops only that option.
                if  (
                        (capabilities.IsSupported(Capability.Source_TextOverlay_ProportionalMode) == CommandStatus.OK)
                        &&  (capabilities.IsSupported(Capability.Window_TextOverlay_ProportionalMode) == CommandStatus.OK)
                    )
                {
                    stringBuilder.Append(" /P:" + ((Proportional)  ? "Proportional" : "NonProportional"));
                }

                if  (
                        (capabilities.IsSupported(Capability.Source_TextOverlay_ScrollSpeed) == CommandStatus.OK)
                        &&  (capabilities.IsSupported(Capability.Window_TextOverlay_ScrollSpeed) == CommandStatus.OK)
                    )
                {
                    stringBuilder.Append(" /S:" + ScrollSpeed.ToString());
                }

                if  (
                        (capabilities.IsSupported(Capability.Source_TextOverlay_Blink) == CommandStatus.OK)
                        &&  (capabilities.IsSupported(Capability.Window_TextOverlay_Blink) == CommandStatus.OK)
                    )
                {
                    // Example: BlinkOn 500 and BlinkOff 250 give /BL:500,250.
                    stringBuilder.Append(" /BL:" + BlinkOn.ToString());
                    stringBuilder.Append("," + BlinkOff.ToString());
                }

                // For any type but DstColorKey, /BT and /BA are sent together, even for types that
                // do not use alpha. DstColorKey needs three capabilities and also adds /DCK.
                if (BlendingType != BlendingType.DstColorKey)
                {
                    if (capabilities.IsSupported(Capability.Source_TextOverlay_BlendingType) == CommandStatus.OK)
                    {
                        stringBuilder.Append(" /BT:" + BlendingType.ToString());
                        stringBuilder.Append(" /BA:" + Alpha.ToString());
                    }
                }
                else
                {
                    if  (
                            (capabilities.IsSupported(Capability.Source_TextOverlay_BlendingType_DstColorKey) == CommandStatus.OK)
                            && (capabilities.IsSupported(Capability.Source_TextOverlay_DstColorKey) == CommandStatus.OK)
                            && (capabilities.IsSupported(Capability.Window_TextOverlay_BlendingType_DstColorKey) == CommandStatus.OK)
                        )
                    {
                        stringBuilder.Append(" /BT:" + BlendingType.ToString());
                        stringBuilder.Append(" /BA:" + Alpha.ToString());
                        stringBuilder.Append(" /DCK:" + DestinationColorKey);
                    }
                }

                return stringBuilder.ToString();
            }

            /// <summary>
            /// Sets defaults for ten of the fourteen properties; Message, ScrollSpeed, BlinkOn and
            /// BlinkOff are left as they are.
            /// </summary>
            private void Initialize()
            {
                Alignment = OverlayAlignment.MiddleCenter;
                TextColor = "0x00FFFFFF";
                BackgroundMode = BackgroundMode.Transparent;
                BackgroundColor = "0x00000000";
                Font = "Arial";
                FontSize = 24;
                Proportional = false;
                BlendingType = BlendingType.Default;
                DestinationColorKey = "0x00000000";
                Alpha = 255;
            }
        }
    }
}
