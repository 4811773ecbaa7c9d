/*
 * Builds in code the visual tree for one paired-device row of StartView, plus StartView's populate
 * step. Populate runs a stored delegate when one is set and otherwise builds the tree through
 * BuildViewTree with a new root service provider. BuildContent lays out a three-column grid: an
 * icon tile, name and id text bound to the row's data context, and a status area with a connected
 * indicator and a hands-free badge. Brushes and the icon geometry are looked up by key through
 * FindStaticResource, which tries the provider's root object before the application's resources.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;

namespace CallKlingel.App.Views
{
    public partial class StartView : global::Avalonia.Controls.UserControl
    {
        /// <summary>
        /// When this delegate is null, Populate falls back to building the tree with BuildViewTree.
        /// </summary>
        private static global::System.Action<object> s_compiledXaml;
        private static void Populate(StartView target)
        {
            if (s_compiledXaml is {} compiled)
            {
                compiled(target);
                return;
            }

            BuildViewTree(XamlIlRuntimeHelpers.CreateRootServiceProviderV3(null), target);
        }

        internal partial class PairedDeviceTemplate
        {
            public static object BuildContent(global::System.IServiceProvider serviceProvider)
            {
                // Auto, star, Auto: the icon and status columns take their natural width and the
                // middle column gets whatever is left, so the info text is squeezed first when
                // space runs short.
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
                    Background = FindStaticResource(serviceProvider, "BgRaisedBrush") as IBrush
                };
                Grid.SetColumn(iconBorder, 0);
                grid.Children.Add(iconBorder);

                var icon = new Path();
                icon.Classes.Add("icon");
                icon.Classes.Add("accent");
                // The geometry comes only from the resource lookup; if the key is missing or not a
                // Geometry, the path has no data and the tile stays empty.
                icon.Data = FindStaticResource(serviceProvider, "IconPhone") as Geometry;
                iconBorder.Child = icon;

                var infoPanel = new StackPanel
                {
                    Spacing = 3,
                    VerticalAlignment = VerticalAlignment.Center
                };
                Grid.SetColumn(infoPanel, 1);
                grid.Children.Add(infoPanel);

                var nameText = new TextBlock
                {
                    Foreground = FindStaticResource(serviceProvider, "TextBrush") as IBrush,
                    FontWeight = FontWeight.SemiBold,
                    FontSize = 14.5
                };
                // These bindings have no explicit source, so they resolve against the DataContext
                // the grid inherits, i.e. the row's item.
                nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
                infoPanel.Children.Add(nameText);

                // Character ellipsis keeps a long id inside the star column instead of pushing the
                // status area out.
                var idText = new TextBlock
                {
                    TextTrimming = TextTrimming.CharacterEllipsis
                };
                idText.Classes.Add("mono");
                idText.Bind(TextBlock.TextProperty, new Binding("Id"));
                infoPanel.Children.Add(idText);

                var statusPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 8,
                    VerticalAlignment = VerticalAlignment.Center
                };
                Grid.SetColumn(statusPanel, 2);
                grid.Children.Add(statusPanel);

                var connectedPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 7,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The source is the nearest ancestor UserControl's DataContext, not the row item,
                // so every row shows or hides this indicator together from one view-level
                // IsPhoneReady value; it only resolves once the grid sits under a UserControl.
                connectedPanel.Bind(Visual.IsVisibleProperty, new Binding("DataContext.IsPhoneReady")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(UserControl)
                    }
                });
                statusPanel.Children.Add(connectedPanel);

                var connectedDot = new Ellipse
                {
                    Width = 7,
                    Height = 7,
                    VerticalAlignment = VerticalAlignment.Center,
                    Fill = FindStaticResource(serviceProvider, "PositiveBrush") as IBrush
                };
                connectedPanel.Children.Add(connectedDot);

                var connectedText = new TextBlock
                {
                    Text = "Verbunden",
                    FontSize = 12,
                    Foreground = FindStaticResource(serviceProvider, "PositiveBrush") as IBrush
                };
                connectedPanel.Children.Add(connectedText);

                var handsFreeBadge = new Border
                {
                    CornerRadius = new CornerRadius(6),
                    Padding = new Thickness(8, 4, 8, 4),
                    Background = FindStaticResource(serviceProvider, "AccentGlowBrush") as IBrush
                };
                // Unlike the connected indicator, this reads SupportsHandsFree from the row's own
                // item, so the badge varies per device.
                handsFreeBadge.Bind(Visual.IsVisibleProperty, new Binding("SupportsHandsFree"));
                ToolTip.SetTip(handsFreeBadge, "Freisprech-Profil vorhanden");
                statusPanel.Children.Add(handsFreeBadge);

                handsFreeBadge.Child = new TextBlock
                {
                    Text = "HFP",
                    FontSize = 10.5,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindStaticResource(serviceProvider, "AccentBrush") as IBrush
                };

                return grid;
            }

            /// <summary>
            /// Returns null when neither lookup finds the key; callers cast with "as", so a missing
            /// or wrongly typed resource leaves that property unset rather than throwing.
            /// </summary>
            private static object FindStaticResource(IServiceProvider serviceProvider, string key)
            {
                // A null provider, a missing root object or a root that is not an IResourceHost
                // all skip straight to the application lookup.
                if (serviceProvider?.GetService(typeof(IRootObjectProvider)) is IRootObjectProvider { RootObject: IResourceHost root }
                    && root.TryFindResource(key, out var value))
                {
                    return value;
                }

                // With no current Application this yields null as well.
                return Application.Current?.FindResource(key);
            }
        }
    }
}
