/*
 * Keeps one AudioSettings object as an indented JSON file. Load falls back to defaults when the
 * file is missing or holds JSON null. It also fills a blank recording folder with the folder given
 * to the constructor. Save creates the parent folder and then rewrites the whole file.
 */
using System.IO;
using System.Text.Json;

namespace CallKlingel.Core.Audio;

/// <summary>
/// The chosen devices and the recording options.
/// </summary>
public sealed class AudioSettings
{
    public string? PlaybackDeviceId { get; set; }
    public string? CaptureDeviceId { get; set; }
    public bool RecordCalls { get; set; }
    public bool RecordingStartTone { get; set; }
    public bool RecordingMaskNumber { get; set; }
    public string RecordingFolder { get; set; } = "";
}

/// <summary>
/// Keeps the audio settings as a JSON file on this PC.
/// </summary>
public sealed class AudioSettingsStore(string filePath, string defaultRecordingFolder)
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    public AudioSettings Load()
    {
        // A missing file and a file holding the JSON literal null both give a fresh AudioSettings
        // with every option off and no devices chosen.
        var settings = File.Exists(filePath)
            ? JsonSerializer.Deserialize<AudioSettings>(File.ReadAllText(filePath), Options) ?? new AudioSettings()
            : new AudioSettings();
        // The default folder is only put into the returned object and is not written back. It
        // reaches the file on the next Save of any setting.
        if (string.IsNullOrWhiteSpace(settings.RecordingFolder))
            settings.RecordingFolder = defaultRecordingFolder;
        return settings;
    }

    public void Save(AudioSettings settings)
    {
        // GetFullPath turns a bare file name into a path with a real parent folder, so
        // CreateDirectory has something to create.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath))!);
        File.WriteAllText(filePath, JsonSerializer.Serialize(settings, Options));
    }
}
