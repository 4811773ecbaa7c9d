/*
 * Checks that AudioSignal.Level measures loudness from 0 to 1, that TestTone has the requested
 * length and frequency, and that RecordingInfo.FormatSize switches units at 1024.
 */
using System;
using System.Linq;
using CallKlingel.Core.Audio;
using Xunit;

namespace CallKlingel.Tests;

public class AudioSignalTests
{
    [Fact]
    public void Level_is_zero_for_silence_and_one_at_full_scale()
    {
        Assert.Equal(0, AudioSignal.Level(new float[480]));
        // The loudest sample decides the level: -1 gives 1, and {0.1, -0.25} gives 0.25.
        Assert.Equal(1, AudioSignal.Level(new[] { 0.2f, -1f, 0.5f }));
        Assert.Equal(0.25, AudioSignal.Level(new[] { 0.1f, -0.25f }), 6);
    }

    [Fact]
    public void Test_tone_has_the_asked_length_and_frequency()
    {
        var samples = AudioSignal.TestTone(440, TimeSpan.FromSeconds(1.5));

        // 1.5 seconds giving 72000 samples means the default sample rate is 48000.
        Assert.Equal(72000, samples.Length);
        // Each cycle of a sine crosses zero upward once, so 1.5 seconds at 440 Hz gives about 660
        // crossings.
        var upwardCrossings = Enumerable.Range(1, samples.Length - 1).Count(i => samples[i - 1] < 0 && samples[i] >= 0);
        Assert.InRange(upwardCrossings / 1.5, 439, 441);
        Assert.Equal(0.5, AudioSignal.Level(samples), 3);
    }

    [Fact]
    public void Size_text_counts_bytes_then_kilobytes_then_megabytes()
    {
        Assert.Equal("1023 B", RecordingInfo.FormatSize(1023));
        Assert.Equal("1,5 KB", RecordingInfo.FormatSize(1536));
        // 3355443 / 1048576 ≈ 3.2, shown as "3,2 MB".
        Assert.Equal("3,2 MB", RecordingInfo.FormatSize(3_355_443));
    }
}
