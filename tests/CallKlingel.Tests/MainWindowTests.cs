/*
 * Drives the main window in a headless Avalonia session. It selects each of the three sidebar
 * entries in turn and checks that the page host shows the matching view. It then checks that a
 * Ctrl+click on the already selected entry leaves the page alone and that the theme resources
 * resolve. Finally it checks that narrowing the window to 640 adds the rail and narrow classes and
 * shrinks the sidebar to 72. The window is built over a fresh temp folder with a zero time span,
 * so no test shares files.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using CallKlingel.App;
using CallKlingel.App.Views;
using Xunit;

namespace CallKlingel.Tests;

public class MainWindowTests
{
    [AvaloniaFact]
    public void Sidebar_shows_each_view_in_the_theme_and_a_narrow_window_goes_compact()
    {
        var folder = TestData.NewFolder();
        var window = Program.CreateMainWindow(folder, folder, TimeSpan.Zero);
        window.Show();
        var nav = window.FindControl<ListBox>("Nav")!;
        var page = window.FindControl<ContentControl>("Page")!;

        Type[] views = [typeof(StartView), typeof(ContactsView), typeof(AudioSettingsView)];
        for (var i = 0; i < views.Length; i++)
        {
            nav.SelectedIndex = i;
            Assert.IsType(views[i], page.Content);
        }
        // A Ctrl+click on the current entry keeps its page.
        var current = nav.ContainerFromIndex(2)!;
        // The point 20,10 inside the third entry's container is mapped into window coordinates,
        // because the headless MouseDown and MouseUp take positions relative to the window.
        var point = current.TranslatePoint(new Point(20, 10), window)!.Value;
        // Both a down and an up are sent, so the list sees a full click rather than a press alone.
        window.MouseDown(point, MouseButton.Left, RawInputModifiers.Control);
        window.MouseUp(point, MouseButton.Left, RawInputModifiers.Control);
        Assert.IsType<AudioSettingsView>(page.Content);

        var accent = Assert.IsAssignableFrom<ISolidColorBrush>(window.FindResource("AccentBrush"));
        Assert.Equal(Color.FromUInt32(4283207167u), accent.Color);
        Assert.IsAssignableFrom<Geometry>(window.FindResource("IconPhone"));

        var sidebar = window.GetVisualDescendants().OfType<Border>().Single(b => b.Classes.Contains("sidebar"));
        Assert.DoesNotContain("rail", window.Classes);
        window.Width = 640;
        // RunJobs flushes the queued layout and handlers, so the width change has reached the
        // class switch before the asserts read the classes.
        Dispatcher.UIThread.RunJobs();
        Assert.Contains("rail", window.Classes);
        Assert.Contains("narrow", window.Classes);
        Assert.Equal(72, sidebar.Bounds.Width);
    }
}
