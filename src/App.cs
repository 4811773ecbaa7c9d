/*
 * Sets up the Avalonia application. It uses the dark variant, adds the Fluent theme and then the
 * app's own theme styles. On a desktop lifetime it builds the main window through
 * Program.CreateMainWindow, passing a settings folder under roaming application data, a stubs
 * folder under the temp path and a 700 millisecond span.
 */
using System;
using System.IO;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;
using CompiledAvaloniaXaml;

namespace CallKlingel.App;

public class App : Application
{
    public override void Initialize()
    {
        RequestedThemeVariant = ThemeVariant.Dark;
        // The Fluent theme goes in before the app's own styles because in Avalonia a style added
        // later wins over an earlier one for the same property.
        Styles.Add(new FluentTheme());
        var theme = new Styles();
        ThemeStyles.PopulateThemeStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV3(null), theme);
        Styles.Add(theme);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // DoNotVerify returns the application data path even if that folder does not exist
            // yet. The stores create their own folders when they first save.
            desktop.MainWindow = Program.CreateMainWindow(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "CallKlingel"),
                Path.Combine(Path.GetTempPath(), "callklingel-stubs"),
                TimeSpan.FromMilliseconds(700));
        }
        base.OnFrameworkInitializationCompleted();
    }
}
