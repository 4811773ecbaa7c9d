using System;

namespace CallKlingel.Core.Audio;

/// <summary>
/// The test tone and the microphone level.
/// </summary>
public static class AudioSignal
{
    public const int SampleRate = 48000;

    /// <summary>A sine at half of full scale.</summary>
    public static float[] TestTone(double frequency, TimeSpan length, int sampleRate = SampleRate)
    {
        var samples = new float[(int)(length.TotalSeconds * sampleRate)];
        for (var i = 0; i < samples.Length; i++)
            samples[i] = (float)(0.5 * Math.Sin(2 * Math.PI * frequency * i / sampleRate));
        return samples;
    }

    /// <summary>The peak of the samples: 0 for silence, 1 for full scale.</summary>
    public static double Level(ReadOnlySpan<float> samples)
    {
        var peak = 0f;
        foreach (var sample in samples)
            peak = Math.Max(peak, Math.Abs(sample));
        return Math.Min(1.0, peak);
    }
}
