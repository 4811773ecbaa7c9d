/*
 * Renders the start view headlessly over a model with one paired, connected hands-free phone and
 * one unpaired hands-free phone, then inspects the PhoneDeviceRow controls. The paired row must
 * show the phone's name, id, connection state and HFP. The found row's single button must carry
 * the pairing command. Invoking that command moves the found phone into Devices after the paired
 * one.
 */
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using CallKlingel.App.ViewModels;
using CallKlingel.App.Views;
using CallKlingel.Core.Models;
using Xunit;

namespace CallKlingel.Tests;

public class StartViewTests
{
    [AvaloniaFact]
    public async Task Shows_a_paired_row_and_a_found_row_whose_button_pairs_it()
    {
        var vm = new StartViewModel(TestData.Bluetooth(TestData.NewFolder(), """
            [ { "id": "P1", "name": "Pixel", "paired": true, "connected": true, "handsFree": true },
              { "id": "G1", "name": "Galaxy", "handsFree": true } ]
            """));
        var window = new Window { Content = new StartView { DataContext = vm } };
        window.Show();
        // Showing the view starts a scan without any explicit call; RunJobs lets it finish, as the
        // HasScanned assert confirms.
        Dispatcher.UIThread.RunJobs();
        Assert.True(vm.HasScanned);
        // With a phone ready the pairing section is folded, so it is expanded before Discover to
        // get the found row rendered.
        vm.ExpandPairingCommand.Execute(null);
        await vm.DiscoverCommand.ExecuteAsync(null);
        Dispatcher.UIThread.RunJobs();

        var rows = window.GetVisualDescendants().OfType<PhoneDeviceRow>().ToList();
        var paired = rows.Single(r => r.DataContext is PhoneDevice { IsPaired: true });
        // Only effectively visible text counts, so a hidden label in the row cannot satisfy the
        // asserts.
        var texts = paired.GetVisualDescendants().OfType<TextBlock>().Where(t => t.IsEffectivelyVisible).Select(t => t.Text).ToList();
        Assert.Contains("Pixel", texts);
        Assert.Contains("P1", texts);
        Assert.Contains("Verbunden", texts);
        Assert.Contains("HFP", texts);

        var found = rows.Single(r => r.DataContext is PhoneDevice { IsPaired: false });
        Assert.Contains("Galaxy", found.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text));
        var pair = found.GetVisualDescendants().OfType<Button>().Single();
        Assert.Equal("Koppeln", pair.Content);
        // The command is invoked with the button's own parameter, the row's phone, just as a click
        // would pass it.
        pair.Command!.Execute(pair.CommandParameter);
        Dispatcher.UIThread.RunJobs();

        Assert.Equal(["Pixel", "Galaxy"], vm.Devices.Select(d => d.Name));
    }
}
