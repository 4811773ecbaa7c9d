/*
 * Avalonia view whose constructor loads its XAML, and which, once loaded, runs its view model's
 * scan command automatically if no scan has run yet and the command can currently execute.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using CallKlingel.App.ViewModels;

namespace CallKlingel.App.Views;

public partial class StartView : UserControl
{
    public StartView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The scan is awaited only when DataContext is a StartViewModel with HasScanned false, so
    /// loading the view again after a scan does nothing.
    /// </summary>
    protected override async void OnLoaded(global::Avalonia.Interactivity.RoutedEventArgs e)
    {
        base.OnLoaded(e);

        // Auto-scan on first load for new users
        if (this.DataContext is StartViewModel vm && !vm.HasScanned && vm.ScanCommand.CanExecute(null))
        {
            await vm.ScanCommand.ExecuteAsync(null);
        }
    }

    /// <summary>
    /// Fills a StartView from its compiled XAML.
    /// </summary>
    private static void BuildViewTree(System.IServiceProvider serviceProvider, StartView target)
    {
        Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(serviceProvider, target);
    }

    /// <summary>
    /// Passing false skips loading XAML, leaving the control without its markup content.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.3.21.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
