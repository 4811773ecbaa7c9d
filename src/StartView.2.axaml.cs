using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace CallKlingel.App.Views;

public partial class StartView : UserControl
{
    /// <summary>
    /// Code-behind only loads the XAML; all state comes from StartViewModel bindings.
    /// </summary>
    public StartView()
    {
        InitializeComponent();
    }

}
