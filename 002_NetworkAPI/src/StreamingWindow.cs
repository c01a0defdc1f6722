using System;
using System.Drawing;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Plain data holder for one window of a layout, filled from a Window query reply by
        /// FromResult.
        /// </summary>
        public class StreamingWindow
        {
            /// <summary>
            /// Location of window on the display
            /// </summary>
            public Rectangle Position { get; set; }

            /// <summary>
            /// The visible cropped region of the window
            /// </summary>
            public Rectangle StreamingRegion { get; set; }

            /// <summary>
            /// The name of the source linked to the window
            /// </summary>
            public string Source { get; set; }

            /// <summary>
            /// The window Z order. Lower numbers render on top
            /// </summary>
            public int ZOrder { get; set; }

            /// <summary>
            /// The brightness level of the window
            /// </summary>
            public int Brightness { get; set; }

            /// <summary>
            /// The hue(Tint) level of the window
            /// </summary>
            public int Hue { get; set; }

            /// <summary>
            /// The contrast of the window
            /// </summary>
            public int Contrast { get; set; }

            /// <summary>
            /// The saturation of the window
            /// </summary>
            public int Saturation { get; set; }

            /// <summary>
            /// The index of the Window
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// Returns a CommandStatus result and a StreamingWindow help with the result
            /// of a GetWindow query
            /// </summary>
            /// <param name="index">The Window index</param>
            /// <param name="result">The result string to be converted to a StreamingWindow object</param>
            /// <param name="window">The StreamingWindow object returned</param>
            /// <returns>CommandStatus result</returns>
            public static Appliance.CommandStatus FromResult(int index, string result, out StreamingWindow window)
            {
                // The window is created before parsing, so an InternalError return still hands
                // back a partly filled object rather than null.
                window = new StreamingWindow();
                window.Index = index;

                //Try to parse the Rectangle object and check the return status
                string pos = Appliance.GetField(result, "Position");
                string[] segments = pos.Split(new char[] {','});
                if (segments.Length == 4)
                {
                    try
                    {
                        int x = Convert.ToInt32(segments[0]);
                        int y = Convert.ToInt32(segments[1]);
                        // The reply gives the right and bottom edges, and width and height are
                        // derived from them. For example, "10,20,110,70" gives Rectangle(10, 20,
                        // 100, 50).
                        int width = Convert.ToInt32(segments[2]) - x;
                        int height = Convert.ToInt32(segments[3]) - y;
                        window.Position = new Rectangle(x, y, width, height);
                    }
                    catch
                    {
                        return Appliance.CommandStatus.InternalError;
                    }
                }

                else return Appliance.CommandStatus.InternalError;

                //Try to parse the Source string and check the return status
                window.Source = Appliance.GetField(result, "Source");

                if (window.Source == string.Empty)
                    Appliance.ErrorFromResult(result);


                //Try to parse the Z value and check for the return status
                string z = Appliance.GetField(result, "Z");
                // A missing Z field gives order 0. A non-numeric Z throws from Convert.ToInt32,
                // and that exception is not caught here.
                if (z == string.Empty)
                    window.ZOrder = 0;

                else
                    window.ZOrder = Convert.ToInt32(z);

                //Try to parse the rectangle object and check for the return status
                string region = Appliance.GetField(result, "StreamingRegion");

                segments = region.Split(new char[] { ',' });
                // Unlike Position, a missing or wrongly shaped StreamingRegion is not an error and
                // yields an empty rectangle. Only unparsable numbers return InternalError.
                if (segments.Length == 4)
                {
                    try
                    {
                        int x = Convert.ToInt32(segments[0]);
                        int y = Convert.ToInt32(segments[1]);
                        int width = Convert.ToInt32(segments[2]) - x;
                        int height = Convert.ToInt32(segments[3]) - y;
                        window.StreamingRegion = new Rectangle(x, y, width, height);
                    }
                    catch
                    {
                        return Appliance.CommandStatus.InternalError;
                    }
                }

                else
                    window.StreamingRegion = new Rectangle(0, 0, 0, 0);


                //Try to parse the ProcAmp values and check for the return status
                if (Appliance.GetField(result, "Brightness") != string.Empty)
                {
                    //Try to parse the brightness value
                    window.Brightness = Convert.ToInt32(Appliance.GetField(result, "Brightness"));

                    //Try to parse the hue value
                    window.Hue = Convert.ToInt32(Appliance.GetField(result, "Hue"));

                    //Try to parse the contrast value
                    window.Contrast = Convert.ToInt32(Appliance.GetField(result, "Contrast"));

                    //Try to parse the saturation value
                    window.Saturation = Convert.ToInt32(Appliance.GetField(result, "Saturation")); ;
                }
                
                // ProcAmp values are read only when a Brightness field is present and otherwise
                // stay 0. Their conversions are not wrapped in try, so a bad value throws to the
                // caller.
                return Appliance.CommandStatus.OK;
            }
        }
    }
}
