/*
 * Backs the audio settings page. It loads one AudioSettings at construction and copies its values
 * into observable properties. Each user change then goes through Save, which edits that shared
 * object and rewrites the file. LoadDevicesAsync fills both device lists and restores the
 * selections while _loadingDevices is set, so these automatic picks are not saved. The tone and
 * microphone tests run against IAudioDevices and report through Message. The recording list is
 * rebuilt whenever the recording folder changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CallKlingel.Core.Audio;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CallKlingel.App.ViewModels;

public partial class AudioSettingsViewModel : ObservableObject
{
    private static readonly TimeSpan ToneLength = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan MicrophoneTestLength = TimeSpan.FromSeconds(4);

    private readonly IAudioDevices _devices;
    private readonly AudioSettingsStore _store;
    /// <summary>
    /// This is the only settings instance. Every Save edits it in place, so the file always holds
    /// all options together.
    /// </summary>
    private readonly AudioSettings _settings;
    /// <summary>
    /// While this is true, the selection change handlers do not save. A fallback pick, such as the
    /// system default, is then never stored as if the user had chosen it.
    /// </summary>
    private bool _loadingDevices;

    public AudioSettingsViewModel(IAudioDevices devices, AudioSettingsStore store)
    {
        _devices = devices;
        _store = store;
        _settings = store.Load();
        // These lines assign the backing fields directly rather than the properties. That way the
        // generated change handlers do not run, and constructing the view model does not rewrite
        // the file.
        _recordCalls = _settings.RecordCalls;
        _recordingStartTone = _settings.RecordingStartTone;
        _recordingMaskNumber = _settings.RecordingMaskNumber;
        _recordingFolder = _settings.RecordingFolder;
        // This runs after _recordingFolder is set, so the first listing uses the loaded folder.
        LoadExistingRecordings();
    }

    public ObservableCollection<AudioDeviceInfo> PlaybackDevices { get; } = new();
    public ObservableCollection<AudioDeviceInfo> CaptureDevices { get; } = new();
    public ObservableCollection<RecordingInfo> Recordings { get; } = new();
    public bool HasRecordings => Recordings.Count > 0;

    [ObservableProperty] private AudioDeviceInfo? _selectedPlayback;
    [ObservableProperty] private AudioDeviceInfo? _selectedCapture;
    [ObservableProperty] private bool _isTestingTone;
    [ObservableProperty] private bool _isTestingMicrophone;
    [ObservableProperty] private double _microphoneLevel;
    [ObservableProperty] private string? _message;
    [ObservableProperty] private bool _recordCalls;
    [ObservableProperty] private bool _recordingStartTone;
    [ObservableProperty] private bool _recordingMaskNumber;
    [ObservableProperty] private string _recordingFolder;
    [ObservableProperty] private string? _recordingMessage;

    partial void OnSelectedPlaybackChanged(AudioDeviceInfo? value)
    {
        // A null selection never overwrites the stored device id.
        if (!_loadingDevices && value is not null)
            Save(s => s.PlaybackDeviceId = value.Id);
    }

    partial void OnSelectedCaptureChanged(AudioDeviceInfo? value)
    {
        if (!_loadingDevices && value is not null)
            Save(s => s.CaptureDeviceId = value.Id);
    }

    partial void OnRecordCallsChanged(bool value) => Save(s => s.RecordCalls = value);
    partial void OnRecordingStartToneChanged(bool value) => Save(s => s.RecordingStartTone = value);
    partial void OnRecordingMaskNumberChanged(bool value) => Save(s => s.RecordingMaskNumber = value);

    partial void OnRecordingFolderChanged(string value)
    {
        // A folder change is saved first and then triggers a fresh listing of that folder.
        Save(s => s.RecordingFolder = value);
        LoadExistingRecordings();
    }

    /// <summary>Lists the devices and selects the remembered ones, else the system defaults.</summary>
    [RelayCommand]
    public async Task LoadDevicesAsync()
    {
        // The flag is set before the first await, so selections made during the load are never
        // saved.
        _loadingDevices = true;
        try
        {
            var playback = await _devices.GetPlaybackDevicesAsync();
            var capture = await _devices.GetCaptureDevicesAsync();
            Replace(PlaybackDevices, playback);
            Replace(CaptureDevices, capture);
            // Pick tries the stored id, then the system default, then the first device. For
            // example, with no stored id and the test devices ["hs", "spk" (default)], it picks
            // "spk".
            SelectedPlayback = Pick(playback, _settings.PlaybackDeviceId);
            SelectedCapture = Pick(capture, _settings.CaptureDeviceId);
            // The selections are still set when a list is empty; Pick gives null for an empty
            // list.
            Message = playback.Count == 0 || capture.Count == 0
                ? "Es fehlt ein Lautsprecher oder ein Mikrofon. Schließe das Gerät an und aktualisiere die Geräteliste."
                : null;
        }
        catch (Exception ex)
        {
            Message = $"Die Audiogeräte ließen sich nicht lesen: {ex.Message}";
        }
        finally
        {
            // Resetting in finally means later user picks are saved even if reading the devices
            // threw.
            _loadingDevices = false;
        }
    }

    [RelayCommand]
    private async Task TestToneAsync()
    {
        if (SelectedPlayback is not { } device)
        {
            Message = "Wähle zuerst einen Lautsprecher.";
            return;
        }
        IsTestingTone = true;
        try
        {
            // A 440 Hz tone lasting ToneLength (one second) is played at AudioSignal.SampleRate.
            await _devices.PlayAsync(device, AudioSignal.TestTone(440, ToneLength), AudioSignal.SampleRate);
            Message = $"Der Testton lief über {device.Name}.";
        }
        catch (Exception ex)
        {
            Message = $"Der Testton ließ sich nicht abspielen: {ex.Message}";
        }
        finally
        {
            IsTestingTone = false;
        }
    }

    [RelayCommand]
    private async Task TestMicrophoneAsync()
    {
        if (SelectedCapture is not { } device)
        {
            Message = "Wähle zuerst ein Mikrofon.";
            return;
        }
        IsTestingMicrophone = true;
        try
        {
            // Each captured block updates the level meter. The loop ends when the sequence
            // returned for MicrophoneTestLength ends.
            await foreach (var samples in _devices.CaptureAsync(device, MicrophoneTestLength))
                MicrophoneLevel = AudioSignal.Level(samples);
            Message = null;
        }
        catch (Exception ex)
        {
            Message = $"Das Mikrofon ließ sich nicht lesen: {ex.Message}";
        }
        finally
        {
            IsTestingMicrophone = false;
            // The meter drops back to zero after both a finished and a failed test.
            MicrophoneLevel = 0;
        }
    }

    [RelayCommand]
    private void OpenRecordingFolder()
    {
        // Shell.Open returns an error text or null. On null the current recording message is kept.
        RecordingMessage = Directory.Exists(RecordingFolder)
            ? Shell.Open(RecordingFolder) ?? RecordingMessage
            : $"Den Ordner {RecordingFolder} gibt es nicht.";
    }

    [RelayCommand]
    private void LoadExistingRecordings()
    {
        // Clearing first means a missing folder leaves an empty list rather than the files of the
        // previous folder.
        Recordings.Clear();
        if (Directory.Exists(RecordingFolder))
        {
            foreach (var recording in RecordingInfo.List(RecordingFolder))
                Recordings.Add(recording);
            RecordingMessage = $"Aufnahmen werden in {RecordingFolder} gespeichert.";
        }
        else
        {
            RecordingMessage = $"Den Ordner {RecordingFolder} gibt es nicht. Wähle einen vorhandenen Ordner.";
        }
        // HasRecordings is computed from the collection, so it needs this explicit notification.
        OnPropertyChanged(nameof(HasRecordings));
    }

    /// <summary>
    /// Any exception from the store reaches the property setter that called Save.
    /// </summary>
    private void Save(Action<AudioSettings> change)
    {
        change(_settings);
        _store.Save(_settings);
    }

    private static AudioDeviceInfo? Pick(IReadOnlyList<AudioDeviceInfo> devices, string? id)
        => devices.FirstOrDefault(d => d.Id == id) ?? devices.FirstOrDefault(d => d.IsSystemDefault) ?? devices.FirstOrDefault();

    private static void Replace<T>(ObservableCollection<T> target, IEnumerable<T> items)
    {
        target.Clear();
        foreach (var item in items)
            target.Add(item);
    }
}
