using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml {
    // The helpers PopulateThemeStyles calls, which the XAML compiler would otherwise emit beside it.
    // They stay nested in ThemeStyles: at top level they collide with the compiler's own types of
    // the same names in this assembly.
    public partial class ThemeStyles
    {
        private static class XamlIlContext
        {
            /// <summary>
            /// The service provider of one XAML file: the parent stack the resource lookups walk, the
            /// root object, the target property of the value being provided, the file's URI and its
            /// name scope.
            /// </summary>
            public sealed class Context<TTarget> : IServiceProvider, ITypeDescriptorContext, IUriContext,
                IRootObjectProvider, IAvaloniaXamlIlParentStackProvider, IProvideValueTarget
            {
                private readonly IServiceProvider? _parentServices;
                private readonly List<object> _parents = new();

                public Context(IServiceProvider? parentServices, object[] staticProviders, string baseUri)
                {
                    _parentServices = parentServices;
                    BaseUri = new Uri(baseUri);
                }

                public TTarget? RootObject { get; set; }
                public object? IntermediateRoot { get; set; }
                public object? ProvideTargetProperty { get; set; }
                public NameScope AvaloniaNameScope { get; } = new();
                public Uri BaseUri { get; set; }

                public void PushParent(object parent) => _parents.Add(parent);

                public void PopParent() => _parents.RemoveAt(_parents.Count - 1);

                // The innermost parent comes first, as the lookups expect.
                public IEnumerable<object> Parents
                {
                    get
                    {
                        for (var i = _parents.Count - 1; i >= 0; i--)
                            yield return _parents[i];
                    }
                }

                object IRootObjectProvider.RootObject => RootObject!;
                object IRootObjectProvider.IntermediateRootObject => IntermediateRoot!;
                object IProvideValueTarget.TargetObject => _parents[^1];
                object IProvideValueTarget.TargetProperty => ProvideTargetProperty!;

                IContainer? ITypeDescriptorContext.Container => null;
                object? ITypeDescriptorContext.Instance => null;
                PropertyDescriptor? ITypeDescriptorContext.PropertyDescriptor => null;
                void ITypeDescriptorContext.OnComponentChanged() { }
                bool ITypeDescriptorContext.OnComponentChanging() => false;

                public object? GetService(Type serviceType)
                {
                    if (serviceType == typeof(INameScope))
                        return AvaloniaNameScope;
                    if (serviceType.IsInstanceOfType(this))
                        return this;
                    return _parentServices?.GetService(serviceType);
                }
            }
        }

        private static class ServiceSingletons
        {
            // The static provider every context of this file is handed; it serves nothing the context
            // does not serve itself.
            public static readonly object Singleton = new();
        }

        private static class XamlIlHelpers
        {
            public static PropertyInfo SetterValueProperty() => typeof(Setter).GetProperty(nameof(Setter.Value))!;
        }

        /// <summary>
        /// The deferred brush factories: each makes the brush of its key from the colour of that stem.
        /// </summary>
        private static class XamlClosure_2
        {
            public static object Build_1(IServiceProvider services) => Brush(services, "BgDeep");
            public static object Build_2(IServiceProvider services) => Brush(services, "BgBase");
            public static object Build_3(IServiceProvider services) => Brush(services, "BgPanel");
            public static object Build_4(IServiceProvider services) => Brush(services, "BgCard");
            public static object Build_5(IServiceProvider services) => Brush(services, "BgRaised");
            public static object Build_6(IServiceProvider services) => Brush(services, "AccentBlue");
            public static object Build_7(IServiceProvider services) => Brush(services, "AccentBlueDeep");
            public static object Build_8(IServiceProvider services) => Brush(services, "AccentGlow");
            public static object Build_9(IServiceProvider services) => Brush(services, "PositiveGreen");
            public static object Build_10(IServiceProvider services) => Brush(services, "PositiveDeep");
            public static object Build_11(IServiceProvider services) => Brush(services, "NegativeRed");
            public static object Build_12(IServiceProvider services) => Brush(services, "NegativeDeep");
            public static object Build_13(IServiceProvider services) => Brush(services, "WarnAmber");
            public static object Build_14(IServiceProvider services) => Brush(services, "TextPrimary");
            public static object Build_15(IServiceProvider services) => Brush(services, "TextSecondary");
            public static object Build_16(IServiceProvider services) => Brush(services, "TextMuted");
            public static object Build_17(IServiceProvider services) => Brush(services, "StrokeSoft");
            // GlassBrush has no colour of its own: a translucent white.
            public static object Build_18(IServiceProvider services) => new ImmutableSolidColorBrush(Color.FromArgb(0x14, 0xFF, 0xFF, 0xFF));

            private static object Brush(IServiceProvider services, string colorKey)
                => new ImmutableSolidColorBrush((Color)new StaticResourceExtension(colorKey).ProvideValue(services)!);
        }

        /// <summary>
        /// The merged dictionary with the icon geometries: plain stroke shapes on a 24 by 24 grid.
        /// </summary>
        private static ResourceDictionary IconGeometries(IServiceProvider services)
        {
            return new ResourceDictionary
            {
                ["IconPhone"] = Geometry.Parse("M7,2 H17 V22 H7 Z M10,18 H14"),
                ["IconUser"] = Geometry.Parse("M12,3 A4,4 0 1 1 12,11 A4,4 0 1 1 12,3 Z M4,21 C4,15 20,15 20,21"),
                ["IconSpeaker"] = Geometry.Parse("M3,9 H7 L12,5 V19 L7,15 H3 Z M16,9 C18,11 18,13 16,15"),
                ["IconShield"] = Geometry.Parse("M12,2 L20,6 V12 C20,17 16,20 12,22 C8,20 4,17 4,12 V6 Z"),
                ["IconBluetooth"] = Geometry.Parse("M7,7 L17,17 L12,22 V2 L17,7 L7,17"),
                ["IconActivity"] = Geometry.Parse("M2,12 H6 L9,4 L15,20 L18,12 H22"),
                ["IconRefresh"] = Geometry.Parse("M20,12 A8,8 0 1 1 17,6 M20,3 V8 H15"),
                ["IconMore"] = Geometry.Parse("M12,5 V19 M5,12 H19"),
                ["IconCheckBadge"] = Geometry.Parse("M6,12 L10,16 L18,8"),
            };
        }
    }
}
