/*
 * Code-behind for an audio settings control that asks its AudioSettingsViewModel to load devices
 * on load, and lets the user pick a recording folder whose local path goes into RecordingFolder.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using CallKlingel.App.ViewModels;
using System.Linq;

namespace CallKlingel.App.Views;

public partial class AudioSettingsView : UserControl
{
    public AudioSettingsView()
    {
        InitializeComponent();
    }

    protected override async void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        if (DataContext is AudioSettingsViewModel vm)
        {
            await vm.LoadDevicesAsync();
        }
    }

    private async void OnChooseFolder(object? sender, RoutedEventArgs e)
    {
        if (DataContext is not AudioSettingsViewModel vm)
        {
            return;
        }

        // The storage provider comes from the control's top-level window; if the control has none,
        // the handler returns without opening a picker.
        var provider = TopLevel.GetTopLevel(this)?.StorageProvider;
        if (provider is null)
        {
            return;
        }

        var options = new FolderPickerOpenOptions
        {
            Title = "Ordner für Aufnahmen wählen",
            AllowMultiple = false
        };

        var folders = await provider.OpenFolderPickerAsync(options);
        // If no folder is returned or it has no local path, folder is null and RecordingFolder
        // keeps its value.
        var folder = folders.FirstOrDefault()?.TryGetLocalPath();
        if (!string.IsNullOrWhiteSpace(folder))
        {
            vm.RecordingFolder = folder;
        }
    }
}
