// Stand-in for the speakers and microphones, which this machine lacks. The endpoints come from a data
// file (stubs/audio-devices.json); playing writes the samples to a WAV file in the playback folder,
// and a microphone reads the WAV file its entry names, as fast as it would arrive from a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using CallKlingel.Core.Audio;
using NAudio.Wave;

namespace CallKlingel.Stubs;

public sealed class StubAudioDevices(string dataFile, string playbackFolder) : IAudioDevices
{
    private sealed class Endpoint
    {
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Default { get; set; }
        /// <summary>For a microphone: the WAV file it hears, relative to the data file.</summary>
        public string? Wav { get; set; }
    }

    private sealed class Endpoints
    {
        public List<Endpoint> Playback { get; set; } = new();
        public List<Endpoint> Capture { get; set; } = new();
    }

    private static readonly TimeSpan ChunkLength = TimeSpan.FromMilliseconds(50);

    public Task<IReadOnlyList<AudioDeviceInfo>> GetPlaybackDevicesAsync() => Task.FromResult(List(Read().Playback));

    public Task<IReadOnlyList<AudioDeviceInfo>> GetCaptureDevicesAsync() => Task.FromResult(List(Read().Capture));

    public async Task PlayAsync(AudioDeviceInfo device, float[] samples, int sampleRate)
    {
        Directory.CreateDirectory(playbackFolder);
        var path = Path.Combine(playbackFolder, $"{device.Id}-{DateTime.Now:yyyyMMdd-HHmmss-fff}.wav");
        using (var writer = new WaveFileWriter(path, new WaveFormat(sampleRate, 16, 1)))
            writer.WriteSamples(samples, 0, samples.Length);
        await Task.Delay(TimeSpan.FromSeconds((double)samples.Length / sampleRate));
    }

    public async IAsyncEnumerable<float[]> CaptureAsync(AudioDeviceInfo device, TimeSpan length)
    {
        var endpoint = Read().Capture.Single(e => e.Id == device.Id);
        var wav = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile))!, endpoint.Wav ?? "");
        using var reader = new WaveFileReader(wav);
        var source = reader.ToSampleProvider();
        var chunk = new float[(int)(source.WaveFormat.SampleRate * ChunkLength.TotalSeconds) * source.WaveFormat.Channels];
        for (var elapsed = TimeSpan.Zero; elapsed < length; elapsed += ChunkLength)
        {
            await Task.Delay(ChunkLength);
            var read = source.Read(chunk);
            if (read < chunk.Length)
            {
                // The file plays in a loop.
                reader.Position = 0;
                read += source.Read(chunk.AsSpan(read));
            }
            yield return chunk[..read];
        }
    }

    private Endpoints Read()
        => JsonSerializer.Deserialize<Endpoints>(File.ReadAllText(dataFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;

    private static IReadOnlyList<AudioDeviceInfo> List(List<Endpoint> endpoints)
        => endpoints.Select(e => new AudioDeviceInfo(e.Id, e.Name, e.Default)).ToList();
}
