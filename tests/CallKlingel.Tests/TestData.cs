/*
 * Gives each test its own temp folder and builds the Bluetooth object from a JSON phone list
 * written into that folder.
 */
using System;
using System.IO;
using CallKlingel.Stubs;

namespace CallKlingel.Tests;

internal static class TestData
{
    public static string NewFolder()
    {
        // The dashless GUID makes every call produce a distinct folder, so tests never read each
        // other's files.
        var folder = Path.Combine(Path.GetTempPath(), "callklingel-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>The Bluetooth stand-in with the phones given as its data file's JSON array.</summary>
    public static StubBluetooth Bluetooth(string folder, string phones)
    {
        var file = Path.Combine(folder, "phones.json");
        // The file is written before construction, so the object starts out with exactly this
        // list.
        File.WriteAllText(file, phones);
        return new StubBluetooth(file, InboxOf(folder), TimeSpan.Zero);
    }

    public static string InboxOf(string folder) => Path.Combine(folder, "inbox");

    /// <summary>The repository's stubs/ folder.</summary>
    public static string StubsFolder()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Climbs from the build output until a folder containing stubs/xdg-open appears; if none
        // does, Parent eventually becomes null and the loop throws.
        while (!File.Exists(Path.Combine(dir.FullName, "stubs", "xdg-open")))
            dir = dir.Parent!;
        return Path.Combine(dir.FullName, "stubs");
    }
}
