/*
 * Drives the start page. It reads paired phones into Devices, discovers unpaired ones into
 * NewDevices, pairs a chosen phone and offers to remove a stale bond. Most display properties are
 * computed from these collections and flags and do not notify on their own. UpdateState raises
 * PropertyChanged for every name in StateProperties, so it must run after any change that affects
 * them. A phone counts as ready only when it is connected and supports hands-free.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CallKlingel.Core.Bluetooth;
using CallKlingel.Core.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CallKlingel.App.ViewModels;

public partial class StartViewModel : ObservableObject
{
    /// <summary>
    /// Every computed property that depends on the scan, discovery or pairing state must be listed
    /// here, or the view will not update it.
    /// </summary>
    private static readonly string[] StateProperties =
    [
        nameof(IsBusy), nameof(IsPhoneReady), nameof(HeroTitle), nameof(HeroSubtitle), nameof(ReadyHint),
        nameof(ShowPairingToggle), nameof(ShowPairingSection), nameof(ShowNewDevices), nameof(ShowPairingHint), nameof(ShowNoHfpHint)
    ];

    private readonly IBluetoothService _bluetooth;
    /// <summary>
    /// This is set by the StaleBond outcome of StartPairAsync and read by RemoveStaleBondAsync to
    /// know which bond to remove.
    /// </summary>
    private PhoneDevice? _staleBondDevice;
    /// <summary>
    /// Only ExpandPairing sets this, and nothing in the class resets it.
    /// </summary>
    private bool _pairingExpanded;

    public StartViewModel(IBluetoothService bluetooth)
    {
        _bluetooth = bluetooth;
    }

    public ObservableCollection<PhoneDevice> Devices { get; } = new();
    public ObservableCollection<PhoneDevice> NewDevices { get; } = new();

    [ObservableProperty] private bool _hasScanned;
    [ObservableProperty] private bool _isScanning;
    [ObservableProperty] private bool _isDiscovering;
    [ObservableProperty] private string? _scanMessage;
    [ObservableProperty] private string? _pairingMessage;
    [ObservableProperty] private bool _showBondProblem;
    [ObservableProperty] private string? _bondProblemTitle;
    [ObservableProperty] private string? _bondProblemText;
    [ObservableProperty] private string? _bondRemedyText;
    [ObservableProperty] private bool _canRemoveStaleBond;

    private PhoneDevice? ReadyPhone => Devices.FirstOrDefault(d => d.IsConnected && d.SupportsHandsFree);

    public bool IsBusy => IsScanning || IsDiscovering;
    public bool IsPhoneReady => ReadyPhone is not null;
    /// <summary>
    /// When a phone is ready, the pairing section stays hidden behind the toggle until it is
    /// expanded. When no phone is ready, the section is always shown.
    /// </summary>
    public bool ShowPairingToggle => IsPhoneReady && !_pairingExpanded;
    public bool ShowPairingSection => !IsPhoneReady || _pairingExpanded;
    public bool ShowNewDevices => NewDevices.Count > 0;
    /// <summary>
    /// The hint appears only after a scan, with no ready phone, no discovery running, no new
    /// devices listed and no bond problem shown.
    /// </summary>
    public bool ShowPairingHint => HasScanned && !IsPhoneReady && !IsDiscovering && !ShowNewDevices && !ShowBondProblem;
    /// <summary>
    /// This is false when no devices are paired at all; the hint is only for paired phones that all
    /// lack hands-free support.
    /// </summary>
    public bool ShowNoHfpHint => Devices.Count > 0 && !Devices.Any(d => d.SupportsHandsFree);

    /// <summary>
    /// The checks run in order. For example, after a scan with one paired phone that is not
    /// connected, there is no ready phone and Devices.Count is 1, so the title reads "Telefon
    /// gekoppelt, aber nicht bereit".
    /// </summary>
    public string HeroTitle
        => !HasScanned ? "Telefone werden gesucht …"
        : ReadyPhone is { } phone ? $"{phone.Name} ist bereit"
        : Devices.Count > 0 ? "Telefon gekoppelt, aber nicht bereit"
        : "Noch kein Telefon gekoppelt";

    public string HeroSubtitle
        => !HasScanned ? "Einen Moment, die gekoppelten Geräte werden gelesen."
        : IsPhoneReady ? "Eingehende Anrufe klingeln jetzt auch an diesem PC."
        : ShowNoHfpHint ? "Deinem Telefon fehlt das Freisprech-Profil. Was du tun kannst, steht unten."
        : Devices.Count > 0 ? "Schalte Bluetooth am Telefon ein, damit es sich mit dem PC verbindet."
        : "Koppel dein Telefon einmal, dann kommen seine Anrufe hier an.";

    public string ReadyHint
        => IsPhoneReady
            ? "Lass Call Klingel geöffnet, dann meldet es sich beim nächsten Anruf."
            : "Sobald dein Telefon verbunden ist, erscheint hier der grüne Haken.";

    [RelayCommand]
    private async Task ScanAsync()
    {
        IsScanning = true;
        // Setting IsScanning notifies only that property; IsBusy and the texts that depend on it
        // need UpdateState.
        UpdateState();
        try
        {
            var phones = await _bluetooth.GetPairedPhonesAsync();
            // If reading fails, the previous Devices list stays as it was.
            Replace(Devices, phones);
            ScanMessage = phones.Count == 0
                ? "Mit diesem PC ist noch kein Telefon gekoppelt. Koppel es unten, dann erscheint es hier."
                : null;
        }
        catch (Exception ex)
        {
            ScanMessage = $"Die Bluetooth-Geräte ließen sich nicht lesen: {ex.Message}";
        }
        finally
        {
            IsScanning = false;
            // HasScanned is set in finally, so the title leaves its searching text even after a
            // failed read.
            HasScanned = true;
            UpdateState();
        }
    }

    [RelayCommand]
    private async Task DiscoverAsync()
    {
        IsDiscovering = true;
        ShowBondProblem = false;
        NewDevices.Clear();
        PairingMessage = "Suche läuft … Lass die Bluetooth-Seite am Telefon offen.";
        UpdateState();
        try
        {
            // Phones that are already paired are dropped, because they already appear in Devices.
            var found = (await _bluetooth.DiscoverPhonesAsync()).Where(d => !d.IsPaired).ToList();
            Replace(NewDevices, found);
            PairingMessage = found.Count switch
            {
                0 => "Kein neues Telefon gefunden. Ist Bluetooth am Telefon an und die Bluetooth-Seite offen?",
                1 => "1 Telefon gefunden. Tippe auf Koppeln.",
                _ => $"{found.Count} Telefone gefunden. Tippe bei deinem auf Koppeln."
            };
        }
        catch (Exception ex)
        {
            PairingMessage = $"Die Suche ist fehlgeschlagen: {ex.Message}";
        }
        finally
        {
            IsDiscovering = false;
            UpdateState();
        }
    }

    [RelayCommand]
    private async Task StartPairAsync(PhoneDevice device)
    {
        // Any earlier bond problem is cleared before a new attempt.
        ShowBondProblem = false;
        CanRemoveStaleBond = false;
        PairingMessage = $"Kopple {device.Name} … Bestätige die Kopplung am Telefon.";
        UpdateState();
        try
        {
            // An outcome without a case here leaves the "Kopple …" message in place.
            switch (await _bluetooth.PairAsync(device.Id))
            {
                case PairingOutcome.Paired:
                    NewDevices.Remove(device);
                    PairingMessage = $"{device.Name} ist gekoppelt.";
                    // Rescanning moves the new phone into Devices. ScanAsync also runs UpdateState
                    // itself.
                    await ScanAsync();
                    break;
                case PairingOutcome.StaleBond:
                    _staleBondDevice = device;
                    ReportBondProblem(
                        $"{device.Name} lässt sich nicht koppeln",
                        "Windows hat noch eine alte Kopplung mit diesem Telefon gespeichert, die das Telefon nicht mehr kennt. Daran scheitert die neue Kopplung.",
                        "Entferne die alte Kopplung am PC und tippe danach noch einmal auf Koppeln.",
                        canRemoveStaleBond: true);
                    break;
                case PairingOutcome.Refused:
                    ReportBondProblem(
                        $"{device.Name} hat die Kopplung abgelehnt",
                        "Das Telefon hat die Anfrage nicht bestätigt.",
                        "Bestätige am Telefon die Kopplung, sobald die Anfrage erscheint, erlaube den Zugriff auf Anrufe und tippe dann noch einmal auf Koppeln.",
                        canRemoveStaleBond: false);
                    break;
            }
        }
        catch (Exception ex)
        {
            PairingMessage = $"Die Kopplung ist fehlgeschlagen: {ex.Message}";
        }
        // Every exception is caught above, so this update runs on every path.
        UpdateState();
    }

    [RelayCommand]
    private async Task RemoveStaleBondAsync()
    {
        var device = _staleBondDevice!;
        try
        {
            await _bluetooth.RemoveBondAsync(device.Id);
            _staleBondDevice = null;
            ShowBondProblem = false;
            CanRemoveStaleBond = false;
            PairingMessage = $"Die alte Kopplung mit {device.Name} ist entfernt. Tippe jetzt noch einmal auf Koppeln.";
        }
        catch (Exception ex)
        {
            // On failure the bond problem stays visible, and only its remedy text is replaced with
            // the error.
            BondRemedyText = $"Die alte Kopplung ließ sich nicht entfernen: {ex.Message}";
        }
        UpdateState();
    }

    [RelayCommand]
    private void ExpandPairing()
    {
        _pairingExpanded = true;
        UpdateState();
    }

    [RelayCommand]
    private void OpenAddDevice() => ShowShellError(Shell.Open("ms-settings-connectabledevices:devicediscovery"));

    [RelayCommand]
    private void OpenBluetoothSettings() => ShowShellError(Shell.Open("ms-settings:bluetooth"));

    private void ShowShellError(string? error)
    {
        if (error is not null)
            PairingMessage = error;
    }

    private void ReportBondProblem(string title, string text, string remedy, bool canRemoveStaleBond)
    {
        BondProblemTitle = title;
        BondProblemText = text;
        BondRemedyText = remedy;
        CanRemoveStaleBond = canRemoveStaleBond;
        // The general message is cleared so that only the bond problem panel speaks.
        PairingMessage = null;
        ShowBondProblem = true;
    }

    private void UpdateState()
    {
        foreach (var name in StateProperties)
            OnPropertyChanged(name);
    }

    private static void Replace(ObservableCollection<PhoneDevice> target, IEnumerable<PhoneDevice> items)
    {
        target.Clear();
        foreach (var item in items)
            target.Add(item);
    }
}
