/*
 * Checks that the start screen's two settings commands hand their URIs to an opener found on PATH,
 * and that a failed open leaves a message. WithEnvironment swaps PATH and TMPDIR for one action
 * and restores both in finally, even when the action throws. The first test puts the repository's
 * stubs folder ahead of the old PATH. The second puts only the empty test folder on PATH, so no
 * opener can be found.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CallKlingel.App.ViewModels;
using Xunit;

namespace CallKlingel.Tests;

// The shell opens go through PATH and TMPDIR, which these tests set for the process; xunit runs the
// tests of one class one after the other.
public class ShellTests
{
    [Fact]
    public async Task The_Windows_buttons_open_the_pairing_dialog_and_the_Bluetooth_page()
    {
        var folder = TestData.NewFolder();
        var vm = new StartViewModel(TestData.Bluetooth(folder, "[]"));
        // The log sits in a callklingel-stubs folder under TMPDIR, which is why TMPDIR is pointed
        // at the test folder.
        var log = Path.Combine(folder, "callklingel-stubs", "xdg-open.log");
        await WithEnvironment(TestData.StubsFolder() + ":" + Environment.GetEnvironmentVariable("PATH"), folder, async () =>
        {
            vm.OpenAddDeviceCommand.Execute(null);
            vm.OpenBluetoothSettingsCommand.Execute(null);
            // The commands are not awaited, so this polls every 50 ms, at most 100 times (about 5
            // s), until the log holds two lines, one per command.
            for (var i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++)
                await Task.Delay(50);
        });

        var text = File.ReadAllText(log);
        Assert.Contains("ms-settings-connectabledevices:devicediscovery", text);
        Assert.Contains("ms-settings:bluetooth", text);
        // A successful open leaves no message behind.
        Assert.Null(vm.PairingMessage);
    }

    [Fact]
    public async Task An_open_that_fails_gives_a_message()
    {
        var folder = TestData.NewFolder();
        var vm = new StartViewModel(TestData.Bluetooth(folder, "[]"));
        await WithEnvironment(folder, folder, () =>
        {
            // With only the test folder on PATH the open fails, and the message names the URI that
            // could not be opened.
            vm.OpenBluetoothSettingsCommand.Execute(null);
            return Task.CompletedTask;
        });

        Assert.Contains("ms-settings:bluetooth", vm.PairingMessage);
    }

    private static async Task WithEnvironment(string path, string tmp, Func<Task> action)
    {
        var oldPath = Environment.GetEnvironmentVariable("PATH");
        var oldTmp = Environment.GetEnvironmentVariable("TMPDIR");
        Environment.SetEnvironmentVariable("PATH", path);
        Environment.SetEnvironmentVariable("TMPDIR", tmp);
        try
        {
            await action();
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", oldPath);
            Environment.SetEnvironmentVariable("TMPDIR", oldTmp);
        }
    }
}
