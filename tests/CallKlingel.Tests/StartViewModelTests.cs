/*
 * Checks the start screen's view model over a Bluetooth object whose phones come from a JSON file,
 * following the screen's flow. Scan fills Devices with paired phones, Discover fills NewDevices
 * with unpaired ones, and StartPair moves a found phone into Devices. When pairing fails, the bond
 * problem panel appears instead. Every test builds a fresh model over its own folder, so the JSON
 * written there is all the model sees. The German strings asserted are the wording the model
 * itself produces.
 */
using System.Linq;
using System.Threading.Tasks;
using CallKlingel.App.ViewModels;
using Xunit;

namespace CallKlingel.Tests;

public class StartViewModelTests
{
    /// <summary>
    /// Paired, connected and hands-free: the combination the model counts as a ready phone.
    /// </summary>
    private const string ReadyPhone = """{ "id": "P1", "name": "Pixel", "paired": true, "connected": true, "handsFree": true }""";

    /// <summary>
    /// Joins the given objects into one JSON array; with no arguments the file holds an empty
    /// array.
    /// </summary>
    private static StartViewModel Create(params string[] phones)
        => new(TestData.Bluetooth(TestData.NewFolder(), "[" + string.Join(",", phones) + "]"));

    [Fact]
    public async Task Scan_lists_the_paired_phones_and_says_one_is_ready()
    {
        var vm = Create(ReadyPhone, """{ "id": "G1", "name": "Galaxy" }""");
        await vm.ScanCommand.ExecuteAsync(null);

        Assert.True(vm.HasScanned);
        // Only the paired entry is listed; the unpaired one is left for Discover.
        Assert.Equal(["Pixel"], vm.Devices.Select(d => d.Name));
        Assert.True(vm.IsPhoneReady);
        Assert.Equal("Pixel ist bereit", vm.HeroTitle);
        Assert.Null(vm.ScanMessage);
        // No hands-free hint here, because the one paired phone has the handsFree flag.
        Assert.False(vm.ShowNoHfpHint);
    }

    [Fact]
    public async Task Scan_without_a_paired_phone_says_so_and_guides_to_pairing()
    {
        var vm = Create("""{ "id": "G1", "name": "Galaxy" }""");
        await vm.ScanCommand.ExecuteAsync(null);

        Assert.Empty(vm.Devices);
        Assert.False(vm.IsPhoneReady);
        // Without a ready phone the pairing section shows at once, with no need to expand it, and
        // a scan message is set.
        Assert.NotNull(vm.ScanMessage);
        Assert.True(vm.ShowPairingSection);
        Assert.True(vm.ShowPairingHint);
    }

    [Fact]
    public async Task Paired_phones_without_hands_free_show_the_hint_and_are_not_ready()
    {
        // Paired and connected but lacking handsFree, so the phone counts as paired but not ready.
        var vm = Create("""{ "id": "P1", "name": "Pixel", "paired": true, "connected": true }""");
        await vm.ScanCommand.ExecuteAsync(null);

        Assert.True(vm.ShowNoHfpHint);
        Assert.False(vm.IsPhoneReady);
        Assert.Equal("Telefon gekoppelt, aber nicht bereit", vm.HeroTitle);
    }

    [Fact]
    public async Task Discover_lists_the_phones_not_yet_paired()
    {
        var vm = Create(ReadyPhone, """{ "id": "G1", "name": "Galaxy" }""");
        await vm.ScanCommand.ExecuteAsync(null);
        await vm.DiscoverCommand.ExecuteAsync(null);

        // Discover yields only the unpaired entry, so the message counts one phone.
        Assert.Equal(["Galaxy"], vm.NewDevices.Select(d => d.Name));
        Assert.True(vm.ShowNewDevices);
        Assert.False(vm.IsDiscovering);
        Assert.StartsWith("1 Telefon gefunden", vm.PairingMessage);
    }

    [Fact]
    public async Task Discover_finding_nothing_keeps_the_pairing_hint()
    {
        var vm = Create();
        await vm.ScanCommand.ExecuteAsync(null);
        await vm.DiscoverCommand.ExecuteAsync(null);

        Assert.False(vm.ShowNewDevices);
        Assert.StartsWith("Kein neues Telefon", vm.PairingMessage);
        Assert.True(vm.ShowPairingHint);
    }

    [Fact]
    public async Task Pairing_a_found_phone_puts_it_among_the_paired_ones()
    {
        var vm = Create("""{ "id": "G1", "name": "Galaxy", "handsFree": true }""");
        // No Scan first: Discover alone finds the phone, and StartPair takes the entry straight
        // from NewDevices.
        await vm.DiscoverCommand.ExecuteAsync(null);
        await vm.StartPairCommand.ExecuteAsync(vm.NewDevices[0]);

        Assert.Equal(["Galaxy"], vm.Devices.Select(d => d.Name));
        Assert.Empty(vm.NewDevices);
        Assert.False(vm.ShowBondProblem);
        // Pairing makes the hands-free entry paired, so it leaves NewDevices and the model reports
        // a ready phone.
        Assert.True(vm.IsPhoneReady);
    }

    [Fact]
    public async Task A_stale_bond_shows_the_panel_and_pairing_succeeds_after_removing_it()
    {
        // The pairing value staleBond makes the first pairing attempt fail in a way the panel
        // offers to clear.
        var vm = Create("""{ "id": "I1", "name": "iPhone", "handsFree": true, "pairing": "staleBond" }""");
        await vm.DiscoverCommand.ExecuteAsync(null);
        var phone = vm.NewDevices[0];
        await vm.StartPairCommand.ExecuteAsync(phone);

        Assert.True(vm.ShowBondProblem);
        Assert.True(vm.CanRemoveStaleBond);
        Assert.Contains("iPhone", vm.BondProblemTitle);
        Assert.False(string.IsNullOrEmpty(vm.BondProblemText));
        Assert.False(string.IsNullOrEmpty(vm.BondRemedyText));
        Assert.Empty(vm.Devices);

        // Removing the bond hides the panel, and the same phone object can then be paired.
        await vm.RemoveStaleBondCommand.ExecuteAsync(null);
        Assert.False(vm.ShowBondProblem);
        await vm.StartPairCommand.ExecuteAsync(phone);
        Assert.Equal(["iPhone"], vm.Devices.Select(d => d.Name));
    }

    [Fact]
    public async Task A_refusing_phone_shows_the_panel_without_the_removal()
    {
        // With pairing set to refuse, the panel shows without the removal option, and the general
        // pairing hint stays hidden while the panel is up.
        var vm = Create("""{ "id": "N1", "name": "Nokia", "pairing": "refuse" }""");
        await vm.DiscoverCommand.ExecuteAsync(null);
        await vm.StartPairCommand.ExecuteAsync(vm.NewDevices[0]);

        Assert.True(vm.ShowBondProblem);
        Assert.False(vm.CanRemoveStaleBond);
        Assert.Contains("abgelehnt", vm.BondProblemTitle);
        Assert.Empty(vm.Devices);
        Assert.False(vm.ShowPairingHint);
    }

    [Fact]
    public async Task With_a_phone_ready_the_pairing_section_folds_until_expanded()
    {
        var vm = Create(ReadyPhone);
        await vm.ScanCommand.ExecuteAsync(null);
        Assert.True(vm.ShowPairingToggle);
        Assert.False(vm.ShowPairingSection);

        // Expanding swaps the toggle for the section itself.
        vm.ExpandPairingCommand.Execute(null);
        Assert.False(vm.ShowPairingToggle);
        Assert.True(vm.ShowPairingSection);
    }
}
