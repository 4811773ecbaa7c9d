using Avalonia;
using Avalonia.Headless;
using CallKlingel.App;

[assembly: AvaloniaTestApplication(typeof(CallKlingel.Tests.TestApp))]

namespace CallKlingel.Tests;

public static class TestApp
{
    // The App as Program builds it, on the headless platform.
    public static AppBuilder BuildAvaloniaApp() => Program.BuildAvaloniaApp().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
