namespace ApplianceStandIn;

// The appliance's files: its Windows folders are mapped by their last name onto folders of this
// machine (Settings.Folders); installed applications come from the settings.
public partial class Dispatcher
{
    /// <summary>
    /// The file or folder of this machine for an appliance path (C:\...\Images\a.png), or null.
    /// Names below the mapped folder are matched without case, as on the appliance.
    /// </summary>
    private string LocalPath(string windowsPath)
    {
        var parts = (windowsPath ?? string.Empty).Split('\\', StringSplitOptions.RemoveEmptyEntries);
        for (int i = parts.Length - 1; i >= 0; i--)
        {
            if (!settings.Folders.TryGetValue(parts[i], out string path))
                continue;
            foreach (var part in parts.Skip(i + 1))
            {
                string entry = Directory.Exists(path) ? Directory.GetFileSystemEntries(path)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
                path = entry ?? Path.Combine(path, part);
            }
            return path;
        }
        return null;
    }

    /// <summary>Dir "path" → the names of the folder's entries, or InvalidPath.</summary>
    private string Verb_Dir(Command c)
    {
        string folder = LocalPath(c.Arg(0));
        if (folder == null || !Directory.Exists(folder))
            return "InvalidPath";
        return Quoted(Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.OrdinalIgnoreCase));
    }

    private string Verb_GetInstalledApps(Command c) => Quoted(settings.InstalledApps);

    /// <summary>Width and height from a PNG's or BMP's header; zero for other files.</summary>
    private static (int Width, int Height) ImageSize(string file)
    {
        var header = new byte[26];
        using (var stream = File.OpenRead(file))
            stream.ReadExactly(header, 0, Math.Min(header.Length, (int)stream.Length));
        if (header[0] == 0x89 && header[1] == 'P' && header[2] == 'N' && header[3] == 'G')
            return (System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)),
                    System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)));
        if (header[0] == 'B' && header[1] == 'M')
            return (BitConverter.ToInt32(header, 18), Math.Abs(BitConverter.ToInt32(header, 22)));
        return (0, 0);
    }
}
