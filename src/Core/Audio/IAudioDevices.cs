using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CallKlingel.Core.Audio;

/// <summary>
/// The speakers and microphones of this PC.
/// </summary>
public interface IAudioDevices
{
    Task<IReadOnlyList<AudioDeviceInfo>> GetPlaybackDevicesAsync();

    Task<IReadOnlyList<AudioDeviceInfo>> GetCaptureDevicesAsync();

    /// <summary>Plays mono samples (-1 to 1) and completes when they have been played.</summary>
    Task PlayAsync(AudioDeviceInfo device, float[] samples, int sampleRate);

    /// <summary>Records from the microphone for the given time, yielding the samples as they arrive.</summary>
    IAsyncEnumerable<float[]> CaptureAsync(AudioDeviceInfo device, TimeSpan length);
}
