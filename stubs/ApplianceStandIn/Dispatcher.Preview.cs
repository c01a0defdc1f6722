using System.Security.Cryptography;
using System.Text;

namespace ApplianceStandIn;

// Source previews over HTTPS: a plain frame whose colour comes from the source's own settings.
public partial class Dispatcher
{
    /// <summary>
    /// A frame of width x height pixels (B,G,R,unused, top-down) of the source named, or the
    /// status that refuses it: NotStarted, NotFound, or InvalidParameters for a size that is not
    /// within the source's own size.
    /// </summary>
    public string Preview(string name, string width, string height, out byte[] frame)
    {
        frame = null;
        lock (gate)
        {
            if (!started)
                return "NotStarted";
            var source = FindSource(name);
            if (source == null)
                return "NotFound";
            if (!int.TryParse(width, out int columns) || !int.TryParse(height, out int rows) || columns <= 0 || rows <= 0 ||
                columns > int.Parse(source.Fields.GetValueOrDefault("Width", "0")) || rows > int.Parse(source.Fields.GetValueOrDefault("Height", "0")))
                return "InvalidParameters";
            var colour = SHA256.HashData(Encoding.UTF8.GetBytes(source.Name + "\r\n" + SourceText(source)));
            frame = new byte[columns * rows * 4];
            for (int i = 0; i < frame.Length; i += 4)
                Array.Copy(colour, 0, frame, i, 3);
            return "OK";
        }
    }
}
