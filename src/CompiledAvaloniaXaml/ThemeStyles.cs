/*
 * Builds the app theme into the Styles object it is handed. It first fills a resource dictionary
 * with colours, lazily built brushes, icon sizes and a merged icon dictionary, and attaches that
 * dictionary to the styles. It then appends one Style per selector in a fixed order. Every
 * StaticResource lookup in the style section finds its key by walking the context's parent stack,
 * so the dictionary must be attached before the first style is built, and each style and setter
 * stays pushed while its value is looked up. Later styles override earlier ones for the same
 * property, so the order of the blocks is part of how the theme behaves.
 */
#pragma warning disable 1416
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 219
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class ThemeStyles
    {
        /// <summary>
        /// Styles/Theme.axaml
        /// </summary>
        public static unsafe void PopulateThemeStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The context bundles the caller's service provider with a base URI that relative
            // references resolve against. The mono font family below reads that URI back through
            // context.BaseUri.
            XamlIlContext.Context<Styles> context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] {
                ServiceSingletons.Singleton
            }, "avares://CallKlingel.App/Styles/Theme.axaml");
            // Both root slots point at the passed-in styles. Any service that asks for the root
            // object while this method runs therefore gets this same instance.
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            // styles sits at the bottom of the parent stack for the whole method and is popped
            // only at the very end. Every later push is matched by a pop, so each lookup sees
            // styles beneath whatever object is currently being built.
            context.PushParent(styles);

            // The dictionary is pushed while it is filled, so the merged dictionary and the
            // deferred factories are created with it on the parent stack.
            ResourceDictionary resources = new ResourceDictionary();
            context.PushParent(resources);
            // Reserves room for exactly the entries added directly below: 17 colours plus 18
            // deferred brushes plus 3 icon sizes gives 38. The merged dictionary is not an entry
            // and is not counted. If keys are added or removed without updating this number, the
            // only cost is an extra resize; results are unaffected.
            resources.EnsureCapacity(resources.Count + 38);
            // The merged dictionary is built now, using a root service provider taken from this
            // context. A lookup checks this dictionary's own keys before its merged dictionaries,
            // so a key defined both here and in the merged one resolves to the value defined here.
            resources.MergedDictionaries.Add(IconGeometries(XamlIlRuntimeHelpers.CreateRootServiceProviderV3(context)));
            // Viewing the dictionary through IDictionary lets plain values be added with Add. As
            // with any dictionary Add, a key that is already present throws. Each key below must
            // therefore be unique across the plain entries and the deferred entries together.
            IDictionary<object, object> values = resources;
            // These entries are Color structs, not brushes. Properties that need a brush read the
            // matching deferred brush entries further down instead.
            values.Add("BgDeep", Color.FromUInt32(0xFF0B0E14));
            values.Add("BgBase", Color.FromUInt32(0xFF0E1219));
            values.Add("BgPanel", Color.FromUInt32(0xFF141922));
            values.Add("BgCard", Color.FromUInt32(0xFF171C26));
            values.Add("BgRaised", Color.FromUInt32(0xFF1E242F));
            values.Add("AccentBlue", Color.FromUInt32(0xFF4C8DFF));
            values.Add("AccentBlueDeep", Color.FromUInt32(0xFF2563EB));
            values.Add("AccentGlow", Color.FromUInt32(0xFF1B2C4A));
            values.Add("PositiveGreen", Color.FromUInt32(0xFF2ECC71));
            values.Add("PositiveDeep", Color.FromUInt32(0xFF1E9E56));
            values.Add("NegativeRed", Color.FromUInt32(0xFFF1454A));
            values.Add("NegativeDeep", Color.FromUInt32(0xFFC62B30));
            values.Add("WarnAmber", Color.FromUInt32(0xFFF5A524));
            values.Add("TextPrimary", Color.FromUInt32(0xFFE9EDF3));
            values.Add("TextSecondary", Color.FromUInt32(0xFFA7B0BF));
            values.Add("TextMuted", Color.FromUInt32(0xFF78818F));
            values.Add("StrokeSoft", Color.FromUInt32(0xFF242B37));
            // A deferred entry stores a factory rather than a value. The static method is passed
            // as a raw function pointer, which is why this method is marked unsafe, and the
            // factory gets a service provider derived from this context. The factory runs the
            // first time its key is looked up, and its result replaces the entry, so every later
            // lookup returns that same object.
            resources.AddDeferred("BgDeepBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_1, context));
            resources.AddDeferred("BgBaseBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_2, context));
            resources.AddDeferred("BgPanelBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_3, context));
            resources.AddDeferred("BgCardBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_4, context));
            resources.AddDeferred("BgRaisedBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_5, context));
            resources.AddDeferred("AccentBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_6, context));
            resources.AddDeferred("AccentDeepBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_7, context));
            resources.AddDeferred("AccentGlowBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_8, context));
            resources.AddDeferred("PositiveBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_9, context));
            resources.AddDeferred("PositiveDeepBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_10, context));
            resources.AddDeferred("NegativeBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_11, context));
            resources.AddDeferred("NegativeDeepBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_12, context));
            resources.AddDeferred("WarnBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_13, context));
            resources.AddDeferred("TextBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_14, context));
            resources.AddDeferred("TextSecondaryBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_15, context));
            resources.AddDeferred("MutedBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_16, context));
            resources.AddDeferred("StrokeBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_17, context));
            resources.AddDeferred("GlassBrush", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&XamlClosure_2.Build_18, context));
            // The icon sizes are plain doubles: 16, 20 and 24. The Path.icon styles below repeat
            // these numbers as literals and do not read these keys, so changing a value here does
            // not resize icons styled by this theme.
            values.Add("IconSm", 16.0);
            values.Add("IconMd", 20.0);
            values.Add("IconLg", 24.0);
            // Pops the dictionary pushed earlier. From here on it can be reached only through
            // styles.Resources, which the next line sets.
            context.PopParent();
            // This assignment must come before the first style block. Each StaticResourceExtension
            // below finds its key by walking the parent stack, and it reaches this dictionary
            // through styles at the bottom of that stack. If this line moved after the styles,
            // their lookups would have no dictionary to search.
            styles.Resources = resources;

            // Every block below reuses these four locals. Each block assigns them before it reads
            // them, so no value leaks from one block into the next.
            Style style;
            Setter setter;
            StaticResourceExtension resource;
            Transitions transitions;

            // TextBlock.display
            style = new Style();
            // The style is pushed only while its setters are built, so resource lookups see it
            // above styles on the parent stack. Blocks whose setters need no lookup or conversion
            // skip this push and its matching pop.
            context.PushParent(style);
            // The default starting selector means the type is the first link of the chain; Class
            // then adds "display", giving TextBlock.display. OfType matches by the control's style
            // key. The :is() form used near the end of this method also matches derived types.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "display");
            // The text classes step down in font size over line height: display 30/38, h1 24/32,
            // h2 16/24, body 14/21, muted 13/20. For body, 21 is 1.5 × 14.
            style.Add(new Setter(TextBlock.FontSizeProperty, 30.0));
            style.Add(new Setter(TextBlock.FontWeightProperty, FontWeight.Bold));
            setter = new Setter();
            // The setter is pushed so that it sits directly above the style on the parent stack
            // while the extension resolves its value.
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            // A static resource is resolved once, here, while this method runs, and the setter
            // then keeps that brush object. Replacing the TextBrush entry later does not update
            // text that already uses this style.
            resource = new StaticResourceExtension("TextBrush");
            // Naming Setter.Value as the target lets the extension produce a value that fits a
            // setter. Clearing it straight after keeps the next ProvideValue or converter call
            // from seeing a stale target.
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            // If the key is a deferred entry that has not been requested yet, this call runs its
            // factory. Later blocks that name the same key get the object built here.
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            // Pops the setter, so the Add that follows runs with only the style and styles on the
            // stack. That is the same state every block starts from.
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TextBlock.LineHeightProperty, 38.0));
            // This pops the style pushed at the start of the block, leaving styles on top again
            // before the style is appended.
            context.PopParent();
            // Styles are appended in source order. A later matching style overrides an earlier one
            // for the same property, so moving a block can change which value wins.
            styles.Add(style);

            // TextBlock.h1
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "h1");
            style.Add(new Setter(TextBlock.FontSizeProperty, 24.0));
            // h1 and h2 use SemiBold while display uses Bold. All three take the primary text
            // brush.
            style.Add(new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            resource = new StaticResourceExtension("TextBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TextBlock.LineHeightProperty, 32.0));
            context.PopParent();
            styles.Add(style);

            // TextBlock.h2
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "h2");
            // h2 keeps h1's weight and colour but drops to 16/24. That puts it just above body's
            // 14/21.
            style.Add(new Setter(TextBlock.FontSizeProperty, 16.0));
            style.Add(new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            resource = new StaticResourceExtension("TextBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TextBlock.LineHeightProperty, 24.0));
            context.PopParent();
            styles.Add(style);

            // TextBlock.body
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "body");
            // body sets no font weight, so a TextBlock with only this class keeps the weight it
            // already has. Its colour comes from the secondary brush rather than the primary one.
            style.Add(new Setter(TextBlock.FontSizeProperty, 14.0));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            resource = new StaticResourceExtension("TextSecondaryBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TextBlock.LineHeightProperty, 21.0));
            context.PopParent();
            styles.Add(style);

            // TextBlock.muted
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "muted");
            // muted is one size below body and uses the muted brush. The section and mono styles
            // also use that brush.
            style.Add(new Setter(TextBlock.FontSizeProperty, 13.0));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            resource = new StaticResourceExtension("MutedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TextBlock.LineHeightProperty, 20.0));
            context.PopParent();
            styles.Add(style);

            // TextBlock.mono
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "mono");
            // The family string lists fallbacks that are tried in order, and the first font
            // available on the machine is used. context.BaseUri is passed so that a family given
            // as a relative resource path would resolve against this file's location.
            style.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily(context.BaseUri, "Consolas, Menlo, monospace")));
            // mono sets no line height, unlike the other text classes. At 11 it keeps whatever
            // line height the TextBlock already has.
            style.Add(new Setter(TextBlock.FontSizeProperty, 11.0));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            resource = new StaticResourceExtension("MutedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Border.card
            style = new Style();
            context.PushParent(style);
            // A card uses the card background with a 14 radius and 24 padding on every side. The
            // tile style below uses the panel background with smaller numbers, 11 and 14.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "card");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Border.BackgroundProperty;
            resource = new StaticResourceExtension("BgCardBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(14.0, 14.0, 14.0, 14.0)));
            style.Add(new Setter(Decorator.PaddingProperty, new Thickness(24.0, 24.0, 24.0, 24.0)));
            context.PopParent();
            styles.Add(style);

            // TextBlock.section
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(TextBlock)), "section");
            // Font size is a double, so a fractional 11.5 is valid. It falls between mono's 11 and
            // muted's 13.
            style.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
            style.Add(new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TextBlock.ForegroundProperty;
            resource = new StaticResourceExtension("MutedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            // Thickness takes left, top, right, bottom. This gives 2 on the left and 2 below, with
            // nothing on top or right.
            style.Add(new Setter(Layoutable.MarginProperty, new Thickness(2.0, 0.0, 0.0, 2.0)));
            context.PopParent();
            styles.Add(style);

            // Border.tile
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "tile");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Border.BackgroundProperty;
            resource = new StaticResourceExtension("BgPanelBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(11.0, 11.0, 11.0, 11.0)));
            style.Add(new Setter(Decorator.PaddingProperty, new Thickness(14.0, 14.0, 14.0, 14.0)));
            context.PopParent();
            styles.Add(style);

            // Border.row
            style = new Style();
            context.PushParent(style);
            // A row uses no background of its own. It draws only a stroke-coloured edge and pads
            // its content vertically.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "row");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Border.BorderBrushProperty;
            resource = new StaticResourceExtension("StrokeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            // Thickness(0, 0, 0, 1) draws a 1-unit line on the bottom edge only, so rows stacked
            // one after another are divided by a single line.
            style.Add(new Setter(Border.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
            // The 14 padding is top and bottom only, so row content stays flush with the left and
            // right edges of its container.
            style.Add(new Setter(Decorator.PaddingProperty, new Thickness(0.0, 14.0, 0.0, 14.0)));
            context.PopParent();
            styles.Add(style);

            // Border.row.last
            style = new Style();
            // Nothing here is looked up, so the style is not pushed. This block follows
            // Border.row, so on a border carrying both row and last its zero thickness replaces
            // the 1-unit bottom line and removes the divider under the final row. Placed before
            // Border.row, it would lose to that style.
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "row"), "last");
            style.Add(new Setter(Border.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            styles.Add(style);

            // Button.primary
            style = new Style();
            context.PushParent(style);
            // primary sets its background on the Button itself. The matching hover block changes
            // the presenter inside its template instead.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "primary");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("AccentBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            // White text on the accent background.
            style.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(Colors.White)));
            // Padding is 18 left and right and 11 top and bottom. MinHeight 44 is a floor: the
            // button grows past it only when padding plus content need more, and the ghost button,
            // nav items, TextBox and ComboBox share the same 44 floor.
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(18.0, 11.0, 18.0, 11.0)));
            style.Add(new Setter(Layoutable.MinHeightProperty, 44.0));
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)));
            style.Add(new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));
            style.Add(new Setter(TemplatedControl.FontSizeProperty, 13.0));
            // Each Cursor is constructed separately, so each style that sets a hand cursor gets
            // its own instance.
            style.Add(new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)));
            // This setter is not pushed, because its Transitions value is built directly and needs
            // nothing from the context.
            setter = new Setter();
            setter.Property = Animatable.TransitionsProperty;
            transitions = new Transitions();
            // BrushTransition animates changes to the Button's own Background over 150 ms. It is
            // triggered whenever that property receives a new brush on a primary button.
            BrushTransition brushTransition = new BrushTransition();
            brushTransition.Property = TemplatedControl.BackgroundProperty;
            // The round-button transform transition uses the same duration, so change both
            // together to keep the motion consistent.
            brushTransition.Duration = TimeSpan.FromMilliseconds(150);
            transitions.Add(brushTransition);
            setter.Value = transitions;
            style.Add(setter);
            // Pops the style pushed at the start of the block. That is the only push still open,
            // since each setter push was already matched.
            context.PopParent();
            styles.Add(style);

            // Button.primary:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            // Read from the inside out, this selector is: a Button with class primary, in the
            // pointer-over state, then /template/ to step into its template, then the
            // ContentPresenter there. The hover colour goes on that presenter, so the Button's own
            // Background keeps the accent brush while the pointer is over it.
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "primary"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("AccentDeepBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.ghost
            style = new Style();
            context.PushParent(style);
            // Unlike primary, ghost draws a 1-unit stroke border and takes its text colour from
            // TextBrush rather than white.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "ghost");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("BgRaisedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BorderBrushProperty;
            resource = new StaticResourceExtension("StrokeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.ForegroundProperty;
            resource = new StaticResourceExtension("TextBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            // ghost padding is 16 and 10, slightly under primary's 18 and 11. The 44 floor and the
            // 10 radius keep both kinds of button the same height and shape.
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(16.0, 10.0, 16.0, 10.0)));
            style.Add(new Setter(Layoutable.MinHeightProperty, 44.0));
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)));
            style.Add(new Setter(TemplatedControl.FontSizeProperty, 13.0));
            style.Add(new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)));
            context.PopParent();
            styles.Add(style);

            // Button.ghost:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            // Hovering a ghost button swaps its presenter to the card brush. The neutral hover
            // block uses the same brush.
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "ghost"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("BgCardBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.round
            style = new Style();
            context.PushParent(style);
            // round fixes the size at 64 × 64. Any text or icon inside must fit that box, because
            // the fixed width and height do not grow with content.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "round");
            style.Add(new Setter(Layoutable.WidthProperty, 64.0));
            style.Add(new Setter(Layoutable.HeightProperty, 64.0));
            // A corner radius of half the side, 32 of 64, turns the square into a circle. The
            // small variant keeps this rule with 26 of 52.
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(32.0, 32.0, 32.0, 32.0)));
            // Padding is zero and content is centred on both axes, so a single icon sits exactly
            // in the middle of the circle.
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Add(new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)));
            style.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            style.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Visual.RenderTransformProperty;
            // The resting transform is set explicitly to scale(1) so the transition below has a
            // starting value to animate from. The converter parses the string with the invariant
            // culture, so the decimal point in a value such as 0.94 reads the same under any
            // locale.
            setter.Value = new TransformConverter().ConvertFrom(context, CultureInfo.InvariantCulture, "scale(1)");
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            setter.Property = Animatable.TransitionsProperty;
            transitions = new Transitions();
            // TransformOperationsTransition animates between transform operations over 150 ms.
            // Here that means the change from scale(1) to scale(0.94) when pressed and back again
            // on release.
            TransformOperationsTransition transformTransition = new TransformOperationsTransition();
            transformTransition.Property = Visual.RenderTransformProperty;
            transformTransition.Duration = TimeSpan.FromMilliseconds(150);
            transitions.Add(transformTransition);
            setter.Value = transitions;
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.round:pressed
            style = new Style();
            context.PushParent(style);
            // A class name that starts with a colon is a pseudo-class; this one is set while the
            // button is held down. The selector needs only round, so small round buttons shrink
            // too.
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "round"), ":pressed");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Visual.RenderTransformProperty;
            // Scaling changes only how the button is drawn, not its layout size. A 64 button is
            // drawn at 64 × 0.94 = 60.16 and a small one at 52 × 0.94 = 48.88, while neighbours
            // keep their positions.
            setter.Value = new TransformConverter().ConvertFrom(context, CultureInfo.InvariantCulture, "scale(0.94)");
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.round.small
            style = new Style();
            // This block follows Button.round, so on a button carrying both classes 52 and 26
            // replace 64 and 32. Nothing is looked up, so the style is not pushed.
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "round"), "small");
            style.Add(new Setter(Layoutable.WidthProperty, 52.0));
            style.Add(new Setter(Layoutable.HeightProperty, 52.0));
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(26.0, 26.0, 26.0, 26.0)));
            styles.Add(style);

            // Button.accept
            style = new Style();
            context.PushParent(style);
            // accept sets only a background. Size, shape, cursor and the press animation come from
            // any other classes the button carries, such as round.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "accept");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("PositiveBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.accept:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            // Hovering an accept button deepens the presenter's colour to the deeper positive
            // brush, following the same template path as the primary hover.
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "accept"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("PositiveDeepBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.decline
            style = new Style();
            context.PushParent(style);
            // decline works like accept but uses the negative brush at rest and the deeper
            // negative brush on hover.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "decline");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("NegativeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.decline:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "decline"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("NegativeDeepBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.neutral
            style = new Style();
            context.PushParent(style);
            // neutral matches ghost's background, border brush and thickness, but sets no size,
            // padding, cursor or text colour of its own.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "neutral");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("BgRaisedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BorderBrushProperty;
            resource = new StaticResourceExtension("StrokeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            context.PopParent();
            styles.Add(style);

            // Button.neutral:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "neutral"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("BgCardBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.chrome
            style = new Style();
            // chrome sets only literal values and needs no lookup, so the style is not pushed. The
            // zero border, radius and padding give a flat rectangle with its content centred.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "chrome");
            style.Add(new Setter(Layoutable.WidthProperty, 46.0));
            style.Add(new Setter(Layoutable.HeightProperty, 38.0));
            // A transparent brush still takes pointer hits, unlike a null background, so the whole
            // 46×38 area reacts to hover and clicks.
            style.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            style.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(0.0, 0.0, 0.0, 0.0)));
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            style.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            styles.Add(style);

            // Button.chrome:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            // Hovering a chrome button raises its presenter to the raised brush. The close variant
            // below overrides this colour.
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "chrome"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("BgRaisedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Button.chrome.close:pointerover /template/ ContentPresenter
            style = new Style();
            context.PushParent(style);
            // This selector chains three classes plus pointer-over. It follows the plain chrome
            // hover block, so on a button carrying both chrome and close the negative brush
            // replaces the raised one while the pointer is over it.
            style.Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Button)), "chrome"), "close"), ":pointerover")), typeof(ContentPresenter));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = ContentPresenter.BackgroundProperty;
            resource = new StaticResourceExtension("NegativeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Path.icon
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Path)), "icon");
            setter = new Setter();
            context.PushParent(setter);
            // Icons are drawn by their stroke, so the colour classes below all set Stroke rather
            // than Fill.
            setter.Property = Shape.StrokeProperty;
            resource = new StaticResourceExtension("MutedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(Shape.StrokeThicknessProperty, 2.0));
            // Round caps and joins soften line ends and corners at the 2-unit stroke width.
            style.Add(new Setter(Shape.StrokeLineCapProperty, PenLineCap.Round));
            style.Add(new Setter(Shape.StrokeJoinProperty, PenLineJoin.Round));
            // A transparent fill keeps closed figures hollow, so only the outline is drawn.
            style.Add(new Setter(Shape.FillProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            // Uniform stretch scales the geometry to fit the box while keeping its aspect ratio.
            // One geometry therefore serves the 16, 20 and 24 sizes set here and below.
            style.Add(new Setter(Shape.StretchProperty, Stretch.Uniform));
            style.Add(new Setter(Layoutable.WidthProperty, 20.0));
            style.Add(new Setter(Layoutable.HeightProperty, 20.0));
            context.PopParent();
            styles.Add(style);

            // Path.icon.lg
            style = new Style();
            // lg comes after Path.icon, so its 24 × 24 replaces the 20 × 20 default on paths
            // carrying both classes. The sm block works the same way with 16.
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Path)), "icon"), "lg");
            style.Add(new Setter(Layoutable.WidthProperty, 24.0));
            style.Add(new Setter(Layoutable.HeightProperty, 24.0));
            styles.Add(style);

            // Path.icon.sm
            style = new Style();
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Path)), "icon"), "sm");
            style.Add(new Setter(Layoutable.WidthProperty, 16.0));
            style.Add(new Setter(Layoutable.HeightProperty, 16.0));
            styles.Add(style);

            // Path.icon.onDark
            style = new Style();
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Path)), "icon"), "onDark");
            // The accent and positive styles come later, so on a path carrying both onDark and one
            // of them, the later colour wins.
            style.Add(new Setter(Shape.StrokeProperty, new ImmutableSolidColorBrush(Colors.White)));
            styles.Add(style);

            // Path.icon.accent
            style = new Style();
            context.PushParent(style);
            // accent and positive follow onDark, so their stroke colours win on a path that also
            // carries onDark.
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Path)), "icon"), "accent");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Shape.StrokeProperty;
            resource = new StaticResourceExtension("AccentBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Path.icon.positive
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.Class(Selectors.OfType(default(Selector), typeof(Path)), "icon"), "positive");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Shape.StrokeProperty;
            resource = new StaticResourceExtension("PositiveBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // ListBoxItem.nav
            style = new Style();
            // The Window.rail ListBoxItem block comes later in this list. Inside a rail window,
            // its padding of 10 and margin of 8, 2, 8, 2 therefore replace these values for nav
            // items as well.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(ListBoxItem)), "nav");
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(14.0, 11.0, 14.0, 11.0)));
            style.Add(new Setter(Layoutable.MarginProperty, new Thickness(10.0, 2.0, 10.0, 2.0)));
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)));
            style.Add(new Setter(Layoutable.MinHeightProperty, 44.0));
            styles.Add(style);

            // TextBox
            style = new Style();
            context.PushParent(style);
            // No class is required, so this applies to every TextBox whose style key is TextBox,
            // without any markup opting in.
            style.Selector = Selectors.OfType(default(Selector), typeof(TextBox));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("BgPanelBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BorderBrushProperty;
            resource = new StaticResourceExtension("StrokeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.ForegroundProperty;
            resource = new StaticResourceExtension("TextBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)));
            style.Add(new Setter(Layoutable.MinHeightProperty, 44.0));
            // Padding is 12 on the left and right only. The text is held at mid-height by the
            // vertical content alignment together with the 44 floor, not by top or bottom padding.
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(12.0, 0.0, 12.0, 0.0)));
            style.Add(new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            context.PopParent();
            styles.Add(style);

            // ComboBox
            style = new Style();
            context.PushParent(style);
            // ComboBox repeats the TextBox shape, border and padding but sets no foreground.
            style.Selector = Selectors.OfType(default(Selector), typeof(ComboBox));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BackgroundProperty;
            resource = new StaticResourceExtension("BgPanelBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.BorderBrushProperty;
            resource = new StaticResourceExtension("StrokeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)));
            style.Add(new Setter(Layoutable.MinHeightProperty, 44.0));
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(12.0, 0.0, 12.0, 0.0)));
            context.PopParent();
            styles.Add(style);

            // CheckBox
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.OfType(default(Selector), typeof(CheckBox));
            // CheckBox gets a lower floor of 36 than the 44 used by buttons and inputs. Its label
            // text uses the secondary brush.
            style.Add(new Setter(Layoutable.MinHeightProperty, 36.0));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = TemplatedControl.ForegroundProperty;
            resource = new StaticResourceExtension("TextSecondaryBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            context.PopParent();
            styles.Add(style);

            // Border.capIcon
            style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "capIcon");
            style.Add(new Setter(Layoutable.WidthProperty, 42.0));
            style.Add(new Setter(Layoutable.HeightProperty, 42.0));
            // A radius of 21 on a 42 × 42 border draws a circle. It is filled with the accent glow
            // brush and centred vertically in its row.
            style.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(21.0, 21.0, 21.0, 21.0)));
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Border.BackgroundProperty;
            resource = new StaticResourceExtension("AccentGlowBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            context.PopParent();
            styles.Add(style);

            // Border.capIcon > Path
            style = new Style();
            // The child selector matches only Paths that are direct children of a capIcon border.
            // A 20 × 20 path centred in the 42 circle leaves (42 − 20) / 2 = 11 on each side.
            // Because this block follows the Path.icon size blocks, its 20 × 20 also overrides lg
            // or sm on such paths.
            style.Selector = Selectors.OfType(Selectors.Child(Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "capIcon")), typeof(Path));
            style.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center));
            style.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            style.Add(new Setter(Layoutable.WidthProperty, 20.0));
            style.Add(new Setter(Layoutable.HeightProperty, 20.0));
            styles.Add(style);

            // Border.pill
            style = new Style();
            context.PushParent(style);
            // A pill has a 1-unit stroke border, a radius of 7 and tight padding of 7 left and
            // right, 2 top and bottom, which suits short labels.
            style.Selector = Selectors.Class(Selectors.OfType(default(Selector), typeof(Border)), "pill");
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Border.BackgroundProperty;
            resource = new StaticResourceExtension("BgRaisedBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            setter = new Setter();
            context.PushParent(setter);
            setter.Property = Border.BorderBrushProperty;
            resource = new StaticResourceExtension("StrokeBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = resource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            style.Add(setter);
            style.Add(new Setter(Border.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            style.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(7.0, 7.0, 7.0, 7.0)));
            style.Add(new Setter(Decorator.PaddingProperty, new Thickness(7.0, 2.0, 7.0, 2.0)));
            context.PopParent();
            styles.Add(style);

            // Window.rail Border.sidebar
            style = new Style();
            // The descendant selector matches any Border with class sidebar anywhere inside a
            // Window with class rail. Because selectors follow class changes, adding or removing
            // rail on the window applies or removes the 72 width.
            style.Selector = Selectors.Class(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.OfType(default(Selector), typeof(Window)), "rail")), typeof(Border)), "sidebar");
            style.Add(new Setter(Layoutable.WidthProperty, 72.0));
            styles.Add(style);

            // Window.rail :is(Control).railHide
            style = new Style();
            // :is(Control) matches Control and every derived type. Any control with class railHide
            // inside a rail window is therefore hidden, whatever its type, and an invisible
            // control takes no space in layout.
            style.Selector = Selectors.Class(Selectors.Is(Selectors.Descendant(Selectors.Class(Selectors.OfType(default(Selector), typeof(Window)), "rail")), typeof(Control)), "railHide");
            style.Add(new Setter(Visual.IsVisibleProperty, false));
            styles.Add(style);

            // Window.rail ListBoxItem
            style = new Style();
            // This selector has no class, so it tightens every ListBoxItem inside a rail window,
            // not only nav items.
            style.Selector = Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.OfType(default(Selector), typeof(Window)), "rail")), typeof(ListBoxItem));
            style.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(10.0, 10.0, 10.0, 10.0)));
            style.Add(new Setter(Layoutable.MarginProperty, new Thickness(8.0, 2.0, 8.0, 2.0)));
            styles.Add(style);

            // Window.rail :is(Control).heroPhone
            style = new Style();
            // heroPhone is hidden under the same rule as railHide, matched by any control type.
            style.Selector = Selectors.Class(Selectors.Is(Selectors.Descendant(Selectors.Class(Selectors.OfType(default(Selector), typeof(Window)), "rail")), typeof(Control)), "heroPhone");
            style.Add(new Setter(Visual.IsVisibleProperty, false));
            styles.Add(style);

            // Window.narrow :is(Control).page
            style = new Style();
            // Thickness order is left, top, right, bottom, so a page inside a narrow window gets
            // 22 on three sides and 28 at the bottom.
            style.Selector = Selectors.Class(Selectors.Is(Selectors.Descendant(Selectors.Class(Selectors.OfType(default(Selector), typeof(Window)), "narrow")), typeof(Control)), "page");
            style.Add(new Setter(Layoutable.MarginProperty, new Thickness(22.0, 22.0, 22.0, 28.0)));
            styles.Add(style);

            // Pops styles, the first object pushed. The parent stack is left as it was before this
            // method ran.
            context.PopParent();
            // Completes the name scope after every object has been built, so name lookups that
            // wait for the scope to finish can resolve.
            context.AvaloniaNameScope.Complete();
        }
    }
}
