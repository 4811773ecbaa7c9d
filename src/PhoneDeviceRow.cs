using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using CallKlingel.Core.Models;

namespace CallKlingel.App.Views;

/// <summary>
/// The row both device lists of StartView use: a paired phone gets PairedDeviceTemplate's row, a
/// phone found by the search DeviceItemTemplate's row with "Koppeln". It is no UserControl, so the
/// rows' ancestor lookups reach StartView.
/// </summary>
public class PhoneDeviceRow : Decorator
{
    protected override void OnDataContextChanged(EventArgs e)
    {
        base.OnDataContextChanged(e);
        var services = XamlIlRuntimeHelpers.CreateRootServiceProviderV3(null);
        Child = DataContext switch
        {
            PhoneDevice { IsPaired: true } => (Control)StartView.PairedDeviceTemplate.BuildContent(services),
            PhoneDevice => (Control)StartView.DeviceItemTemplate.BuildContent(services),
            _ => null
        };
    }
}
