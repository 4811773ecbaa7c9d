/*
 * Describes one audio file in a recording folder and formats its size. List keeps only known audio
 * extensions and orders the files by last write time, newest first. FormatSize picks bytes,
 * kilobytes or megabytes in steps of 1024.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CallKlingel.Core.Audio;

/// <summary>
/// A recording file in the recording folder.
/// </summary>
public sealed record RecordingInfo(string FileName, string FilePath, long Size)
{
    /// <summary>
    /// Extensions are lowercased before the lookup, so "CALL.WAV" is listed as well.
    /// </summary>
    private static readonly string[] AudioExtensions = [".wav", ".mp3", ".m4a", ".ogg", ".flac", ".wma"];

    public string SizeText => FormatSize(Size);

    /// <summary>The audio files of the folder, newest first.</summary>
    public static List<RecordingInfo> List(string folder)
        => new DirectoryInfo(folder).EnumerateFiles()
            .Where(f => AudioExtensions.Contains(f.Extension.ToLowerInvariant()))
            .OrderByDescending(f => f.LastWriteTimeUtc)
            .Select(f => new RecordingInfo(f.Name, f.FullName, f.Length))
            .ToList();

    public static string FormatSize(long bytes)
    {
        if (bytes < 1024)
            return $"{bytes} B";
        // Below 1 MiB the value is in KB, otherwise in MB. For example, 1536 becomes 1536 / 1024 =
        // 1.5 KB.
        var (value, unit) = bytes < 1024 * 1024 ? (bytes / 1024.0, "KB") : (bytes / (1024.0 * 1024.0), "MB");
        // The value is formatted with the invariant culture and the point is then swapped for a
        // comma. So 1.5 always shows as "1,5 KB", whatever the machine culture.
        return value.ToString("0.0", CultureInfo.InvariantCulture).Replace('.', ',') + " " + unit;
    }
}
