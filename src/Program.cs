using System;
using System.IO;
using Avalonia;
using CallKlingel.App.ViewModels;
using CallKlingel.App.Views;
using CallKlingel.Core.Audio;
using CallKlingel.Core.Contacts;
using CallKlingel.Stubs;

namespace CallKlingel.App;

public static class Program
{
    [STAThread]
    public static void Main(string[] args) => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>().UsePlatformDetect().WithInterFont().LogToTrace();

    /// <summary>
    /// Creates the stores, the stand-ins of stubs/ and the view models, and hands them to the main window.
    /// The address book and the settings live in <paramref name="dataFolder"/>; what the stand-ins
    /// write (received contacts, played sound) goes to <paramref name="stubOutputFolder"/>.
    /// </summary>
    public static MainWindow CreateMainWindow(string dataFolder, string stubOutputFolder, TimeSpan bluetoothDelay)
    {
        var stubData = Path.Combine(AppContext.BaseDirectory, "stubs");
        var bluetooth = new StubBluetooth(Path.Combine(stubData, "phones.json"), Path.Combine(stubOutputFolder, "phone-inbox"), bluetoothDelay);
        var audio = new StubAudioDevices(Path.Combine(stubData, "audio-devices.json"), Path.Combine(stubOutputFolder, "playback"));
        var recordings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify), "CallKlingel", "Aufnahmen");
        return new MainWindow(
            new StartViewModel(bluetooth),
            new ContactsViewModel(new ContactStore(Path.Combine(dataFolder, "contacts.json")), bluetooth),
            new AudioSettingsViewModel(audio, new AudioSettingsStore(Path.Combine(dataFolder, "settings.json"), recordings)));
    }
}
