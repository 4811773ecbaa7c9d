using System;
using System.Diagnostics;

namespace CallKlingel.App.ViewModels;

/// <summary>
/// Opens a settings page, a dialog URI or a folder through the shell, the ordinary .NET way.
/// </summary>
internal static class Shell
{
    /// <returns>null when it opened, else a message saying why not.</returns>
    public static string? Open(string target)
    {
        try
        {
            Process.Start(new ProcessStartInfo(target) { UseShellExecute = true })?.Dispose();
            return null;
        }
        catch (Exception ex)
        {
            return $"„{target}“ ließ sich nicht öffnen: {ex.Message}";
        }
    }
}
