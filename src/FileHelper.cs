using System.IO;

/// <summary>
/// Folder copy and delete helpers.
/// </summary>
public class FileHelper
{
    /// <summary>
    /// Copies every file under src into dst, keeping sub folders and overwriting what is there.
    /// </summary>
    public static void CopyFolderOrg(string src, string dst)
    {
        if (!Directory.Exists(src))
        {
            return;
        }
        Directory.CreateDirectory(dst);
        foreach (string file in Directory.GetFiles(src))
        {
            File.Copy(file, Path.Combine(dst, Path.GetFileName(file)), true);
        }
        foreach (string dir in Directory.GetDirectories(src))
        {
            CopyFolderOrg(dir, Path.Combine(dst, Path.GetFileName(dir)));
        }
    }

    public static void DeleteDir(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
