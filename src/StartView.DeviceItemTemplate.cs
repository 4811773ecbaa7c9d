/*
 * Builds, in code, the visual row shown for one device in a list: a rounded icon tile, the
 * device's name and id stacked as text, and a pairing button. Brushes and the phone icon geometry
 * are fetched through the given service provider as static resources. The row's text binds to the
 * item it displays, while the button's command comes from the enclosing view.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace CallKlingel.App.Views
{
    public partial class StartView : UserControl
    {
        internal static class DeviceItemTemplate
        {
            public static object BuildContent(IServiceProvider services)
            {
                // Auto,*,Auto lets the icon and button keep their natural width while the text
                // column takes the remaining space, so a long id gets cut with an ellipsis instead
                // of pushing the button out.
                var grid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
                    ColumnSpacing = 16,
                    Margin = new Thickness(0, 6, 0, 6)
                };

                var iconBorder = new Border
                {
                    Width = 42,
                    Height = 42,
                    CornerRadius = new CornerRadius(13),
                    Background = Resource(services, "BgRaisedBrush") as IBrush
                };
                Grid.SetColumn(iconBorder, 0);

                var icon = new Path();
                icon.Classes.Add("icon");
                icon.Data = Resource(services, "IconPhone") as Geometry;
                iconBorder.Child = icon;
                grid.Children.Add(iconBorder);

                var textPanel = new StackPanel
                {
                    Spacing = 3,
                    VerticalAlignment = VerticalAlignment.Center
                };
                Grid.SetColumn(textPanel, 1);

                var nameText = new TextBlock
                {
                    Foreground = Resource(services, "TextBrush") as IBrush,
                    FontWeight = FontWeight.SemiBold,
                    FontSize = 14.5
                };
                // Name and Id resolve against the row's DataContext, which is the device item
                // being shown.
                nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
                textPanel.Children.Add(nameText);

                var idText = new TextBlock
                {
                    TextTrimming = TextTrimming.CharacterEllipsis
                };
                idText.Classes.Add("mono");
                idText.Bind(TextBlock.TextProperty, new Binding("Id"));
                textPanel.Children.Add(idText);
                grid.Children.Add(textPanel);

                var pairButton = new Button
                {
                    Content = "Koppeln",
                    Padding = new Thickness(16, 8, 16, 8),
                    MinHeight = 38
                };
                pairButton.Classes.Add("primary");
                Grid.SetColumn(pairButton, 2);
                // The command lives on the surrounding UserControl's DataContext, not on the item,
                // so the binding climbs to the nearest UserControl ancestor first.
                pairButton.Bind(Button.CommandProperty, new Binding("DataContext.StartPairCommand")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(UserControl)
                    }
                });
                // A binding without a path hands the item itself to the command, so it knows which
                // device to pair.
                pairButton.Bind(Button.CommandParameterProperty, new Binding());
                grid.Children.Add(pairButton);

                return grid;
            }

            private static object? Resource(IServiceProvider services, string key)
            {
                // Values are cast with "as" by the callers, so a resource of an unexpected type
                // ends up as null.
                return new StaticResourceExtension(key).ProvideValue(services);
            }
        }
    }
}
