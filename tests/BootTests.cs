/*
 * Boots the Boot scene and checks what it leaves behind: each file listed in the streaming assets'
 * VersionFile.txt copied into the persistent folder, the version file copied too, version "1.0"
 * kept in PlayerPrefs, and the Game scene active with a Client object. A second boot at the same
 * version copies nothing, while a listed file whose recorded version has changed is copied again.
 * GameGlobal.CheckVersionNew is pinned on a few dotted versions.
 */
using System.IO;
using System.Linq;
using AssetBundleFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : WorldTest
{
    [Fact]
    public void BootCopiesListedFilesRecordsVersionAndLoadsGame()
    {
        // The version file's first line is skipped, and each later line with a comma names a file
        // in its first field, so a line "a.bundle,1.0" lists a.bundle.
        string[] listed = File.ReadAllLines(Application.streamingAssetsPath + "/VersionFile.txt").Skip(1)
            .Where(l => l.Contains(",")).Select(l => l.Split(',')[0]).ToArray();
        // Without this, an empty list would let the copy check below pass while checking nothing.
        Assert.NotEmpty(listed);

        EngineLoop.LoadFirstScene("Boot");
        EngineLoop.Run(1);

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Client"));
        foreach (string f in listed) Assert.True(File.Exists(Path.Combine(Persistent, f)), f);
        Assert.True(File.Exists(Path.Combine(Persistent, "VersionFile.txt")));
        Assert.Equal("1.0", PlayerPrefs.GetString(VersionConfig.StreamingAssetVersion));

        // A second boot with the same version copies nothing: a changed copy stays as it is.
        File.WriteAllText(Path.Combine(Persistent, listed[0]), "kept");
        EngineLoop.LoadFirstScene("Boot");
        EngineLoop.Run(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // The overwritten copy survives the second boot, so a file is not copied again while its
        // recorded version matches.
        Assert.Equal("kept", File.ReadAllText(Path.Combine(Persistent, listed[0])));
    }

    [Fact]
    public void BootCopiesAFileWhoseVersionDiffers()
    {
        EngineLoop.LoadFirstScene("Boot");
        EngineLoop.Run(1);
        string versionFile = Path.Combine(Persistent, "VersionFile.txt");
        string[] lines = File.ReadAllLines(versionFile);
        string name = lines[1].Split(',')[0];
        // Everything before the last comma is kept and 0.9 is written as the first listed file's
        // version in the persistent copy, so that entry no longer matches the shipped version and
        // the next boot copies the file over the "old" text.
        lines[1] = lines[1].Substring(0, lines[1].LastIndexOf(',')) + ",0.9";
        File.WriteAllLines(versionFile, lines);
        File.WriteAllText(Path.Combine(Persistent, name), "old");

        EngineLoop.LoadFirstScene("Boot");
        EngineLoop.Run(1);
        Assert.NotEqual("old", File.ReadAllText(Path.Combine(Persistent, name)));
    }

    [Fact]
    public void CheckVersionNewComparesPartsNumerically()
    {
        // "1.10" counts as newer than "1.9" because parts compare as numbers, 10 > 9, where a text
        // comparison would put "1.9" last.
        Assert.True(GameGlobal.CheckVersionNew("1.10", "1.9"));
        Assert.False(GameGlobal.CheckVersionNew("1.0", "1.0"));
        Assert.False(GameGlobal.CheckVersionNew("1.2", "1.3"));
        // True is expected although the first part 1 is below 2; the two versions have different
        // part counts.
        Assert.True(GameGlobal.CheckVersionNew("1.0.0", "2.0"));
    }
}
