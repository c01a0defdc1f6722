/*
 * Holds the settings of one text overlay and converts them to and from the appliance's text form,
 * with defaults set by Initialize. FromString reads a reply entry through
 * SplitTextOverlayParameters. ToString(appliance) writes the argument tail for a command and drops
 * switches whose capabilities do not report OK. Equals, GetHashCode and the SortOnPosition
 * comparer look at the same fields and compare color strings by their hexadecimal value, which
 * lets CompareList match two lists in any order. The color properties must hold text that
 * Convert.ToInt32 can read in base 16 for those three to work.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace NetworkAPI
{
	public partial class Appliance
	{
		public class TextOverlay
		{
			/// <summary>
			/// Message stays null here. ScrollSpeed, BlinkOn and BlinkOff keep 0 because Initialize
			/// does not set them.
			/// </summary>
			public TextOverlay()
			{
				Initialize();
			}
			public TextOverlay(string message)
			{
				this.Message = message;
				Initialize();
			}

			/// <summary>
			/// Copies every property from the given overlay. Initialize is not called because all
			/// properties are assigned here.
			/// </summary>
			public TextOverlay(Appliance.TextOverlay overlay)
			{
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
			/// Colors are hexadecimal strings. Convert.ToInt32 with base 16 accepts an optional 0x
			/// prefix, so 0x00FFFFFF and FFFFFF both read as 16777215 and count as equal in Equals
			/// and in sorting.
			/// </summary>
			public string TextColor { get; set; }
			public BackgroundMode BackgroundMode { get; set; }
			public string BackgroundColor { get; set; }
			public string Font { get; set; }
			public int FontSize { get; set; }
			public bool Proportional { get; set; }
			public int ScrollSpeed { get; set; }
			public int BlinkOn { get; set; }
			public int BlinkOff { get; set; }
			public BlendingType BlendingType { get; set; }
			public int Alpha { get; set; }
			public string DestinationColorKey { get; set; }
            
            /// <summary>
            /// Counts are compared first, so lists of different length fail without sorting. Both
            /// lists are then sorted in place, so the caller's lists come back reordered, and
            /// compared pair by pair with Equals. For example, {A, B} and {B, A} sort into the same
            /// order and return true.
            /// </summary>
            public static bool CompareList(List<Appliance.TextOverlay> firstList, List<Appliance.TextOverlay> secondList)
            {
                if (firstList.Count != secondList.Count)
                    return false;

                SortList(ref firstList);
                SortList(ref secondList);

                for (int i = 0; i < firstList.Count; i++)
                {
                    if (!firstList[i].Equals(secondList[i]))
                        return false;
                }

                return true;
            }

            #region SortOnPosition
            /// <summary>
            /// This orders by the Alignment enum's underlying value first, then by the other
            /// properties that Equals compares, so equal lists always sort the same.
            /// </summary>
            private class SortOnPosition : IComparer<Appliance.TextOverlay>
            {
                /// <summary>
                /// Message and Font use ordinal order and colors use numeric value, matching how
                /// Equals compares them. A result of 0 therefore means every compared field matches
                /// and Equals would return true.
                /// </summary>
                public int Compare(Appliance.TextOverlay first, Appliance.TextOverlay second)
                {
                    if (first.Alignment > second.Alignment)
                        return 1;
                    if (first.Alignment < second.Alignment)
                        return -1;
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
            #endregion
            
            /// <summary>
            /// List.Sort is not stable, but ties under this comparer are equal overlays, so the
            /// resulting sequence of values does not depend on the starting order.
            /// </summary>
            public static void SortList(ref List<Appliance.TextOverlay> list) //a sorted list is always ordered the same
            {
                SortOnPosition comparer = new SortOnPosition();
                list.Sort(comparer);
            }

			/// <summary>
			/// The message is everything between position 1 and the last double quote, so it may
			/// hold commas, spaces or doubled quotes, which are kept as they are. The rest goes to
			/// SplitParameters. For "Hi there" followed by switches, the first entry is Hi there.
			/// When the last quote is at 0 or absent (-1), no message entry is added and only the
			/// text after that position is split.
			/// </summary>
			public static string[] SplitTextOverlayParameters(string overlayString)
			{
				List<string> result = new List<string>();
				int lastQuote;

				/// first find the part between the quotes
				lastQuote = overlayString.LastIndexOf('\"');
				if(lastQuote > 0)
				{
					result.Add(overlayString.Substring(1, lastQuote - 1));
					result.AddRange(SplitParameters(overlayString.Substring(lastQuote + 1)));
				}
				else
				{
					result.AddRange(SplitParameters(overlayString.Substring(lastQuote + 1)));
				}

				return result.ToArray();
			}

			/// <summary>
			/// Entries are read by position: 0 message, 1 alignment, 2 text color, 3 background
			/// mode, 4 background color, 5 font, 6 font size and 7 the proportional word. Scroll
			/// speed and blink times (8 to 10) need at least 11 entries. Blending type and alpha
			/// (11 and 12) need at least 13, and the destination key (13) needs at least 14.
			/// Missing groups get 0, Default, 255 or 0x00000000. For example, 11 entries fill
			/// scroll and blink but leave blending at its defaults.
			/// </summary>
			public static TextOverlay FromString(string overlayString)
			{
				string [] parameters = SplitTextOverlayParameters(overlayString);
				TextOverlay overlay = new TextOverlay();

				overlay.Message = parameters[0];
				
                overlay.Alignment = EnumTryParse<OverlayAlignment>(parameters[1], OverlayAlignment.TopLeft);
				overlay.TextColor = parameters[2];
                overlay.BackgroundMode = EnumTryParse<BackgroundMode>(parameters[3], BackgroundMode.Transparent);

                overlay.BackgroundColor = parameters[4];
				overlay.Font = parameters[5];
				overlay.FontSize = int.Parse(parameters[6]);
				// Only the exact, case-sensitive word Proportional sets true; any other text, such
				// as NonProportional, gives false.
				overlay.Proportional = parameters[7].Equals("Proportional") ? true : false;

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
                if (parameters.Length > 12)
                {
                    overlay.BlendingType = EnumTryParse<BlendingType>(parameters[11], BlendingType.Default);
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

			/// <summary>
			/// Colors are compared as numbers, not as text, while Message and Font must match as
			/// exact strings.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj == null) return false;

				TextOverlay other = obj as TextOverlay;
				if (other == null) return false;


				if(
					string.Equals(this.Message, other.Message) &&
					this.Alignment.Equals(other.Alignment) &&
					Convert.ToInt32(this.TextColor, 16).Equals(Convert.ToInt32(other.TextColor, 16)) &&
					this.BackgroundMode.Equals(other.BackgroundMode) &&
                    Convert.ToInt32(this.BackgroundColor, 16).Equals(Convert.ToInt32(other.BackgroundColor, 16)) &&
					this.Font.Equals(other.Font) &&
					this.FontSize.Equals(other.FontSize) &&
					this.Proportional.Equals(other.Proportional) &&
					this.ScrollSpeed.Equals(other.ScrollSpeed) &&
					this.BlinkOn.Equals(other.BlinkOn) &&
					this.BlinkOff.Equals(other.BlinkOff) &&
                    this.BlendingType.Equals(other.BlendingType) &&
                    this.Alpha.Equals(other.Alpha) &&
                    Convert.ToInt32(this.DestinationColorKey, 16).Equals(Convert.ToInt32(other.DestinationColorKey, 16))
					)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

            /// <summary>
            /// XORs the hashes of the same fields that Equals compares, with colors hashed by
            /// numeric value, so equal overlays hash alike. A null Message adds 0.
            /// </summary>
            public override int GetHashCode()
            {
                return (this.Message == null ? 0 : this.Message.GetHashCode()) ^ Alignment.GetHashCode() ^ Convert.ToInt32(TextColor, 16).GetHashCode() ^ this.BackgroundMode.GetHashCode() ^
                    Convert.ToInt32(this.BackgroundColor, 16).GetHashCode() ^ Font.GetHashCode() ^
                    FontSize.GetHashCode() ^
                    Proportional.GetHashCode() ^ ScrollSpeed.GetHashCode() ^ BlinkOn.GetHashCode() ^ BlinkOff.GetHashCode() ^
                    BlendingType.GetHashCode() ^ Alpha.GetHashCode() ^ Convert.ToInt32(DestinationColorKey, 16).GetHashCode();
            }

            /// <summary>
            /// Builds the argument tail for an add-overlay command, starting with a space. With
            /// default settings and message Hi it begins "Hi" /A:MiddleCenter /C:0x00FFFFFF
            /// /BM:Transparent /BC:0x00000000 /F:"Arial" /FS:24. Quotes in the message are doubled.
            /// Proportional mode, scroll speed and blink are each added only when both the source
            /// and the window capability for them report OK.
            /// </summary>
            public string ToString(Appliance appliance)
			{
				StringBuilder sb = new StringBuilder();

				String aux = (this.Message ?? string.Empty).Replace("\"", "\"\"");
				sb.Append(" \"" + aux + "\"");
				sb.Append(" /A:" + Alignment.ToString());
                sb.Append(" /C:" + TextColor);
                sb.Append(" /BM:" + BackgroundMode.ToString());
                sb.Append(" /BC:" + BackgroundColor);
                sb.Append(" /F:\"" + Font + "\"");
                sb.Append(" /FS:" + FontSize);

                NetworkAPICapabilities caps = appliance.capabilities;
                if ((int)caps.IsSupported(Capability.Source_TextOverlay_ProportionalMode) == (int)CommandStatus.OK &&
                    (int)caps.IsSupported(Capability.Window_TextOverlay_ProportionalMode) == (int)CommandStatus.OK)
                {
				    sb.Append(" /P:" + (this.Proportional ? "Proportional" : "NonProportional"));
                }
                if ((int)caps.IsSupported(Capability.Source_TextOverlay_ScrollSpeed) == (int)CommandStatus.OK &&
                    (int)caps.IsSupported(Capability.Window_TextOverlay_ScrollSpeed) == (int)CommandStatus.OK)
                {
                    sb.Append(" /S:" + ScrollSpeed);
                }
                if ((int)caps.IsSupported(Capability.Source_TextOverlay_Blink) == (int)CommandStatus.OK &&
                    (int)caps.IsSupported(Capability.Window_TextOverlay_Blink) == (int)CommandStatus.OK)
                {
                    sb.Append(" /BL:" + BlinkOn);
                    sb.Append("," + BlinkOff);
                }
                // DstColorKey needs three capabilities and adds /DCK after /BT and /BA. Any other
                // type needs only the source blending capability and sends /BT and /BA. When the
                // check fails, no blending switch is sent.
                if (BlendingType != BlendingType.DstColorKey)
                {
			        if ((int)caps.IsSupported(Capability.Source_TextOverlay_BlendingType) == (int)CommandStatus.OK)
                    {
                        sb.Append(" /BT:" + this.BlendingType.ToString());
                        sb.Append(" /BA:" + this.Alpha);
					}
                }
                else
				{
			        if ((int)caps.IsSupported(Capability.Source_TextOverlay_BlendingType_DstColorKey) == (int)CommandStatus.OK &&
                        (int)caps.IsSupported(Capability.Source_TextOverlay_DstColorKey) == (int)CommandStatus.OK &&
						(int)caps.IsSupported(Capability.Window_TextOverlay_BlendingType_DstColorKey) == (int)CommandStatus.OK)
					{
                        sb.Append(" /BT:" + this.BlendingType.ToString());
                        sb.Append(" /BA:" + this.Alpha);
						sb.Append(" /DCK:" + DestinationColorKey);
					}
				}
                return sb.ToString();
            }

			/// <summary>
			/// Sets the defaults used by the first two constructors. Message, ScrollSpeed and the
			/// blink times are not touched.
			/// </summary>
			private void Initialize()
			{
				Alignment = OverlayAlignment.MiddleCenter;
                TextColor = "0x00FFFFFF";
                BackgroundMode = Appliance.BackgroundMode.Transparent;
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
