/*
 * Tests AudioSettingsViewModel against StubAudioDevices, which reads its device list from
 * devices.json and writes what it plays into PlaybackFolder. It also uses a real
 * AudioSettingsStore, all inside a fresh folder per test. The constructor writes the device list
 * and a speech.wav that serves as microphone input. The "broken" microphone names missing.wav,
 * which is never written, and the failing-microphone test relies on that.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CallKlingel.App.ViewModels;
using CallKlingel.Core.Audio;
using CallKlingel.Stubs;
using NAudio.Wave;
using Xunit;

namespace CallKlingel.Tests;

public class AudioSettingsViewModelTests
{
    /// <summary>
    /// "spk" is the default speaker and "mic" the default microphone. These are the picks expected
    /// when nothing is stored yet.
    /// </summary>
    private const string Devices = """
        { "playback": [ { "id": "hs", "name": "Kopfhörer" }, { "id": "spk", "name": "Lautsprecher", "default": true } ],
          "capture": [ { "id": "mic", "name": "Mikrofon", "default": true, "wav": "speech.wav" },
                       { "id": "broken", "name": "Headset-Mikrofon", "wav": "missing.wav" } ] }
        """;

    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own folder and settings
    /// file.
    /// </summary>
    private readonly string _folder = TestData.NewFolder();

    public AudioSettingsViewModelTests()
    {
        File.WriteAllText(Path.Combine(_folder, "devices.json"), Devices);
        using var writer = new WaveFileWriter(Path.Combine(_folder, "speech.wav"), new WaveFormat(16000, 16, 1));
        // A test tone measures a level of 0.5 (see AudioSignalTests), so scaling by 1.6 gives
        // about 0.8. That is the value the microphone test expects, between 0.7 and 0.9.
        var loud = AudioSignal.TestTone(200, TimeSpan.FromSeconds(0.5), 16000).Select(s => s * 1.6f).ToArray();
        writer.WriteSamples(loud, 0, loud.Length);
    }

    private string PlaybackFolder => Path.Combine(_folder, "playback");

    /// <summary>
    /// Each call reads the same settings.json, so calling Create a second time stands in for
    /// restarting the app.
    /// </summary>
    private AudioSettingsViewModel Create()
        => new(new StubAudioDevices(Path.Combine(_folder, "devices.json"), PlaybackFolder),
               new AudioSettingsStore(Path.Combine(_folder, "settings.json"), Path.Combine(_folder, "Aufnahmen")));

    [Fact]
    public async Task Lists_speakers_and_microphones_and_remembers_the_chosen_ones()
    {
        var vm = Create();
        await vm.LoadDevicesAsync();
        Assert.Equal(["hs", "spk"], vm.PlaybackDevices.Select(d => d.Id));
        Assert.Equal(["spk"], vm.PlaybackDevices.Where(d => d.IsSystemDefault).Select(d => d.Id));
        Assert.Equal("spk", vm.SelectedPlayback?.Id);
        Assert.Equal("mic", vm.SelectedCapture?.Id);

        // These user choices are saved. The reload must then keep "hs" instead of falling back to
        // the default "spk".
        vm.SelectedPlayback = vm.PlaybackDevices[0];
        vm.SelectedCapture = vm.CaptureDevices[1];
        await vm.LoadDevicesCommand.ExecuteAsync(null);
        Assert.Equal("hs", vm.SelectedPlayback?.Id);

        var again = Create();
        await again.LoadDevicesAsync();
        Assert.Equal("hs", again.SelectedPlayback?.Id);
        // A chosen device is remembered even though reading from it fails.
        Assert.Equal("broken", again.SelectedCapture?.Id);
    }

    [Fact]
    public async Task Test_tone_plays_a_sine_on_the_chosen_speaker()
    {
        var vm = Create();
        await vm.LoadDevicesAsync();
        // The command is started without awaiting it, so the busy flag can be checked while the
        // tone runs.
        var run = vm.TestToneCommand.ExecuteAsync(null);
        Assert.True(vm.IsTestingTone);
        await run;

        Assert.False(vm.IsTestingTone);
        var file = Directory.GetFiles(PlaybackFolder).Single();
        // The stub's output file name is expected to begin with the id of the device that played
        // it.
        Assert.StartsWith("spk-", Path.GetFileName(file));
        using var reader = new WaveFileReader(file);
        // One second matches ToneLength in the view model.
        Assert.Equal(TimeSpan.FromSeconds(1), reader.TotalTime);
    }

    [Fact]
    public async Task Microphone_test_moves_the_level_while_it_reads()
    {
        var vm = Create();
        await vm.LoadDevicesAsync();
        var highest = 0.0;
        var testing = false;
        // Levels are recorded only while testing, because the view model resets the level to 0
        // when the test ends.
        vm.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(vm.MicrophoneLevel) && vm.IsTestingMicrophone)
                highest = Math.Max(highest, vm.MicrophoneLevel);
            testing |= vm.IsTestingMicrophone;
        };
        await vm.TestMicrophoneCommand.ExecuteAsync(null);

        Assert.True(testing);
        Assert.InRange(highest, 0.7, 0.9);
        Assert.False(vm.IsTestingMicrophone);
        Assert.Null(vm.Message);
    }

    [Fact]
    public async Task A_failing_microphone_gives_a_message()
    {
        var vm = Create();
        await vm.LoadDevicesAsync();
        vm.SelectedCapture = vm.CaptureDevices.Single(d => d.Id == "broken");
        await vm.TestMicrophoneCommand.ExecuteAsync(null);

        Assert.StartsWith("Das Mikrofon ließ sich nicht lesen", vm.Message);
        Assert.False(vm.IsTestingMicrophone);
    }

    [Fact]
    public void Recording_options_and_folder_survive_a_restart()
    {
        var vm = Create();
        // With no settings file, the folder comes from the store's default.
        Assert.Equal(Path.Combine(_folder, "Aufnahmen"), vm.RecordingFolder);
        vm.RecordCalls = true;
        vm.RecordingStartTone = true;
        vm.RecordingMaskNumber = true;
        // Setting the folder also saves it and lists the new folder.
        vm.RecordingFolder = _folder;

        var again = Create();
        Assert.True(again.RecordCalls);
        Assert.True(again.RecordingStartTone);
        Assert.True(again.RecordingMaskNumber);
        Assert.Equal(_folder, again.RecordingFolder);
    }

    [Fact]
    public void Recordings_lists_the_audio_files_of_the_folder_newest_first()
    {
        var vm = Create();
        // The default Aufnahmen folder does not exist yet, so the list is empty and the message
        // says so.
        Assert.False(vm.HasRecordings);
        Assert.Contains("gibt es nicht", vm.RecordingMessage);

        var folder = Path.Combine(_folder, "Aufnahmen");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "alt.wav"), new byte[2048]);
        // alt.wav is dated one hour back, so the newer neu.mp3 must come first.
        File.SetLastWriteTimeUtc(Path.Combine(folder, "alt.wav"), DateTime.UtcNow.AddHours(-1));
        File.WriteAllBytes(Path.Combine(folder, "neu.mp3"), new byte[500]);
        // A .txt file is not an audio extension and must not be listed.
        File.WriteAllText(Path.Combine(folder, "notiz.txt"), "keine Aufnahme");
        vm.LoadExistingRecordingsCommand.Execute(null);

        Assert.Equal(["neu.mp3", "alt.wav"], vm.Recordings.Select(r => r.FileName));
        // 500 bytes stays below 1024 and shows as "500 B". 2048 / 1024 = 2.0 shows as "2,0 KB".
        Assert.Equal(["500 B", "2,0 KB"], vm.Recordings.Select(r => r.SizeText));
        Assert.Equal(Path.Combine(folder, "neu.mp3"), vm.Recordings[0].FilePath);
        Assert.True(vm.HasRecordings);
        Assert.Contains(folder, vm.RecordingMessage);
    }
}
