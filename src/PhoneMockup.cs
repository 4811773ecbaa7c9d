using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace CallKlingel.App.Views;

/// <summary>
/// Placeholder for the phone drawing of StartView's hero: a blank phone outline.
/// </summary>
public class PhoneMockup : Border
{
    public PhoneMockup()
    {
        Width = 150;
        Height = 300;
        CornerRadius = new CornerRadius(26);
        BorderThickness = new Thickness(2);
        BorderBrush = new SolidColorBrush(Color.FromRgb(0x3A, 0x42, 0x52));
        Background = new SolidColorBrush(Color.FromRgb(0x16, 0x1A, 0x22));
    }
}
