using System.Drawing;

namespace Encode_Sample.Properties
{
    /// <summary>The status lights, read from the PNG files embedded beside this class.</summary>
    internal class Resources
    {
        internal static Bitmap green => new Bitmap(typeof(Resources), "green.png");

        internal static Bitmap red => new Bitmap(typeof(Resources), "red.png");
    }
}
