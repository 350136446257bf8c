/*
 * Builds the horizontal layout of a slider template as a Grid with three auto-height rows: a top
 * tick bar, the track background and track, and a bottom tick bar. Build first takes the root
 * Styles object from the service provider. It then creates each control, adds it to its parent,
 * registers its name in the context's name scope, and wires template bindings to the templated
 * SliderEx. Theme values are wired as dynamic resource bindings. Push and pop calls on the context
 * nest exactly like the element tree, and each control's BeginInit is matched by an EndInit before
 * the Grid is returned.
 */
using System;
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Metadata;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Avalonia.Controls.Templates;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;
using Avalonia.Controlz.Controls;
namespace CompiledAvaloniaXaml
{
partial class GroupBoxTheme
{
    /// <summary>
    /// Holds a single static factory. Nothing here keeps state between calls, so each Build call
    /// produces an independent element tree.
    /// </summary>
    private class HorizontalSliderTemplate
    {
        /// <summary>
        /// Returns the template's root Grid as object. The service provider d may be null, in which
        /// case no root object is recorded on the context.
        /// </summary>
        public static object Build(global::System.IServiceProvider d)
        {
            // The context carries the provider, the shared service instances and the resource
            // address of the source markup. Later dynamic resource lookups and the name scope all
            // go through it.
            var xLocalContext = new XamlIlContext.Context<Avalonia.Styling.Styles>(d, new object[] {SharedServiceInstances.Singleton}, "avares://Avalonia.Controlz/Styles/Controls/SliderEx.xaml");
            object temp;
            // Both checks guard the root lookup. A null provider or a provider without an
            // IRootObjectProvider simply leaves RootObject unset instead of failing.
            if (d != null)
            {
                temp = d.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                if (temp != null)
                {
                    temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)temp).RootObject;
                    // The root object is cast straight to Styles, so this path expects the
                    // template to live inside a Styles root.
                    xLocalContext.RootObject = ((global::Avalonia.Styling.Styles)temp);
                }
            }
            // The Grid is recorded as the intermediate root before any child exists, so the
            // context already knows the template root while children are being built and resolved.
            xLocalContext.IntermediateRoot = new global::Avalonia.Controls.Grid();
            global::Avalonia.Controls.Grid contextRoot1 = (global::Avalonia.Controls.Grid)xLocalContext.IntermediateRoot;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot1)).BeginInit();
            // The Grid becomes the outermost parent on the context's stack. It is popped last,
            // just before the return, and every push below is matched by a pop in reverse order.
            xLocalContext.PushParent(contextRoot1);
            global::Avalonia.Controls.Grid local0 = contextRoot1;
            global::Avalonia.Controls.Grid local1 = contextRoot1;
            ((global::Avalonia.StyledElement)local1).Name = ("HorizontalTemplate");
            temp = local1;
            // Registering the name makes the Grid findable by "HorizontalTemplate" in the
            // template's name scope. Each named control below is registered right after its Name
            // is set.
            xLocalContext.AvaloniaNameScope.Register("HorizontalTemplate", temp);
            global::Avalonia.Controls.Grid local2 = local0;
            // The template binding makes the Grid's panel background follow the Background of the
            // control this template is applied to.
            global::Avalonia.Data.IBinding binding3 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local2, global::Avalonia.Controls.Panel.BackgroundProperty, binding3)
            ;
            global::Avalonia.Controls.Grid local4 = local0;
            global::Avalonia.Controls.Grid local5 = local4;
            // Row 0 sizes to its content and holds the top tick bar.
            global::Avalonia.Controls.RowDefinition rowDefinition7 = new global::Avalonia.Controls.RowDefinition() {Height = new global::Avalonia.Controls.GridLength(0d, Avalonia.Controls.GridUnitType.Auto), };
            global::Avalonia.Controls.RowDefinitions rowDefinitions6 = local5.RowDefinitions;
            rowDefinition7 = (global::Avalonia.Controls.RowDefinition)(rowDefinition7);
            ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.RowDefinition>)(global::System.Object)rowDefinitions6).Add(rowDefinition7);
            global::Avalonia.Controls.Grid local8 = local4;
            // Row 1 holds both the track background and the track. It sizes to content, but
            // MinHeight keeps it at least 20 units tall even if its children measure smaller.
            rowDefinition7 = new global::Avalonia.Controls.RowDefinition() {Height = new global::Avalonia.Controls.GridLength(0d, Avalonia.Controls.GridUnitType.Auto), MinHeight = 20d, };
            global::Avalonia.Controls.RowDefinitions rowDefinitions9 = local8.RowDefinitions;
            rowDefinition7 = (global::Avalonia.Controls.RowDefinition)(rowDefinition7);
            ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.RowDefinition>)(global::System.Object)rowDefinitions9).Add(rowDefinition7);
            // Row 2 sizes to its content and holds the bottom tick bar.
            rowDefinition7 = new global::Avalonia.Controls.RowDefinition() {Height = new global::Avalonia.Controls.GridLength(0d, Avalonia.Controls.GridUnitType.Auto), };
            global::Avalonia.Controls.RowDefinitions rowDefinitions10 = local4.RowDefinitions;
            rowDefinition7 = (global::Avalonia.Controls.RowDefinition)(rowDefinition7);
            ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.RowDefinition>)(global::System.Object)rowDefinitions10).Add(rowDefinition7);
            global::Avalonia.Controls.Grid local11 = local0;
            // BeginInit is called before the tick bar is added or configured, so its
            // initialization is held until EndInit runs after all its properties and bindings are
            // set.
            global::Avalonia.Controlz.Controls.TickBar tickBar12 = new global::Avalonia.Controlz.Controls.TickBar();
            global::Avalonia.Controlz.Controls.TickBar contextRoot13 = tickBar12;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot13)).BeginInit();
            global::Avalonia.Controls.Control local14 = tickBar12;
            // Children are added in the order TopTick, BottomTick, TrackBackground, PART_Track.
            // Later children draw on top, so the track in row 1 paints over the border that shares
            // that row.
            global::Avalonia.Controls.Controls controls33 = ((global::Avalonia.Controls.Panel)local11).Children;
            {
                local14 = (global::Avalonia.Controls.Control)(local14);
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.Control>)(global::System.Object)controls33).Add(local14);
            }
            global::Avalonia.Controls.Grid local16 = local11;
            global::Avalonia.Controlz.Controls.TickBar local15 = contextRoot13;
            global::Avalonia.Controlz.Controls.TickBar contextRoot17 = local15;
            // The tick bar is pushed as current parent so the dynamic resource lookup below
            // resolves with it as the innermost element.
            xLocalContext.PushParent(contextRoot17);
            global::Avalonia.Controlz.Controls.TickBar local18 = contextRoot17;
            global::Avalonia.Controlz.Controls.TickBar local19 = contextRoot17;
            ((global::Avalonia.StyledElement)local19).Name = ("TopTick");
            temp = local19;
            xLocalContext.AvaloniaNameScope.Register("TopTick", temp);
            // Placed in row 0 with a fixed height of 4, so the first auto row is 4 units tall
            // whenever this bar takes part in layout.
            global::Avalonia.Controls.Grid.SetRow(local18, 0);
            local18.Height = 4d;
            global::Avalonia.Controlz.Controls.TickBar local20 = local18;
            // The tick marks are filled with the templated control's Foreground.
            global::Avalonia.Data.IBinding binding21 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local20, global::Avalonia.Controlz.Controls.TickBar.FillProperty, binding21)
            ;
            global::Avalonia.Controlz.Controls.TickBar local22 = local18;
            // Maximum and Minimum follow the slider's range, so the tick bar and the track share
            // the same value scale.
            global::Avalonia.Data.IBinding binding23 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.RangeBase.MaximumProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local22, global::Avalonia.Controlz.Controls.TickBar.MaximumProperty, binding23)
            ;
            global::Avalonia.Controlz.Controls.TickBar local24 = local18;
            global::Avalonia.Data.IBinding binding25 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.RangeBase.MinimumProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local24, global::Avalonia.Controlz.Controls.TickBar.MinimumProperty, binding25)
            ;
            // Top placement sets the direction the marks are drawn for this bar above the track.
            local18.Placement = global::Avalonia.Controlz.Controls.TickBarPlacement.Top;
            global::Avalonia.Controlz.Controls.TickBar local26 = local18;
            // "HorizontalThumb.Width" is the same key the thumb uses for its width, so the space
            // the tick bar reserves follows the thumb's width whenever that resource changes.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension28 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("HorizontalThumb.Width")) ;
            // The target property is set only while ProvideValue runs, so the extension knows
            // which property it serves. It is cleared right after, so the next lookup does not see
            // a stale target.
            xLocalContext.ProvideTargetProperty = global::Avalonia.Controlz.Controls.TickBar.ReservedSpaceProperty;
            global::Avalonia.Data.IBinding binding34 = dynamicResourceExtension28.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding29 = binding34;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local26, global::Avalonia.Controlz.Controls.TickBar.ReservedSpaceProperty, binding29)
            ;
            global::Avalonia.Controlz.Controls.TickBar local30 = local18;
            // Frequency, explicit ticks and the selection range all come from the SliderEx, so the
            // bar can draw the same ticks and selection the slider holds.
            global::Avalonia.Data.IBinding binding31 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.TickFrequencyProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local30, global::Avalonia.Controlz.Controls.TickBar.TickFrequencyProperty, binding31)
            ;
            global::Avalonia.Controlz.Controls.TickBar local32 = local18;
            global::Avalonia.Data.IBinding binding33 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.TicksProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local32, global::Avalonia.Controlz.Controls.TickBar.TicksProperty, binding33)
            ;
            global::Avalonia.Controlz.Controls.TickBar local34 = local18;
            global::Avalonia.Data.IBinding binding35 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.IsSelectionRangeEnabledProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local34, global::Avalonia.Controlz.Controls.TickBar.IsSelectionRangeEnabledProperty, binding35)
            ;
            global::Avalonia.Controlz.Controls.TickBar local36 = local18;
            global::Avalonia.Data.IBinding binding37 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.SelectionEndProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local36, global::Avalonia.Controlz.Controls.TickBar.SelectionEndProperty, binding37)
            ;
            global::Avalonia.Controlz.Controls.TickBar local38 = local18;
            global::Avalonia.Data.IBinding binding39 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.SelectionStartProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local38, global::Avalonia.Controlz.Controls.TickBar.SelectionStartProperty, binding39)
            ;
            // The bar starts hidden. The value is set at Template priority rather than as a local
            // value, so a local value set on the bar can still show it.
            local18.SetValue(global::Avalonia.Visual.IsVisibleProperty, false, global::Avalonia.Data.BindingPriority.Template);
            // Popping before EndInit makes the Grid the current parent again before the next
            // sibling is created.
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot13)).EndInit();
            global::Avalonia.Controls.Grid local40 = local0;
            // The bottom tick bar repeats the top one with the same bindings, only in a different
            // order, but sits in row 2 with Bottom placement.
            global::Avalonia.Controlz.Controls.TickBar tickBar41 = new global::Avalonia.Controlz.Controls.TickBar();
            global::Avalonia.Controlz.Controls.TickBar contextRoot42 = tickBar41;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot42)).BeginInit();
            local14 = tickBar41;
            global::Avalonia.Controls.Controls controls73 = ((global::Avalonia.Controls.Panel)local40).Children;
            {
                local14 = (global::Avalonia.Controls.Control)(local14);
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.Control>)(global::System.Object)controls73).Add(local14);
            }
            global::Avalonia.Controls.Grid local43 = local40;
            contextRoot13 = contextRoot42;
            global::Avalonia.Controlz.Controls.TickBar contextRoot44 = contextRoot13;
            xLocalContext.PushParent(contextRoot44);
            global::Avalonia.Controlz.Controls.TickBar local45 = contextRoot44;
            global::Avalonia.Controlz.Controls.TickBar local46 = contextRoot44;
            ((global::Avalonia.StyledElement)local46).Name = ("BottomTick");
            temp = local46;
            xLocalContext.AvaloniaNameScope.Register("BottomTick", temp);
            // Row 2 and height 4 mirror the top bar across the track row.
            global::Avalonia.Controls.Grid.SetRow(local45, 2);
            local45.Height = 4d;
            global::Avalonia.Controlz.Controls.TickBar local47 = local45;
            global::Avalonia.Data.IBinding binding48 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local47, global::Avalonia.Controlz.Controls.TickBar.FillProperty, binding48)
            ;
            global::Avalonia.Controlz.Controls.TickBar local49 = local45;
            global::Avalonia.Data.IBinding binding50 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.RangeBase.MaximumProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local49, global::Avalonia.Controlz.Controls.TickBar.MaximumProperty, binding50)
            ;
            global::Avalonia.Controlz.Controls.TickBar local51 = local45;
            global::Avalonia.Data.IBinding binding52 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.RangeBase.MinimumProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local51, global::Avalonia.Controlz.Controls.TickBar.MinimumProperty, binding52)
            ;
            // Bottom placement sets the draw direction for the bar below the track.
            local45.Placement = global::Avalonia.Controlz.Controls.TickBarPlacement.Bottom;
            global::Avalonia.Controlz.Controls.TickBar local53 = local45;
            // Uses the same thumb-width key as the top bar and the thumb, so all three stay
            // consistent.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension55 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("HorizontalThumb.Width")) ;
            xLocalContext.ProvideTargetProperty = global::Avalonia.Controlz.Controls.TickBar.ReservedSpaceProperty;
            global::Avalonia.Data.IBinding binding61 = dynamicResourceExtension55.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding56 = binding61;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local53, global::Avalonia.Controlz.Controls.TickBar.ReservedSpaceProperty, binding56)
            ;
            global::Avalonia.Controlz.Controls.TickBar local57 = local45;
            global::Avalonia.Data.IBinding binding58 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.TicksProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local57, global::Avalonia.Controlz.Controls.TickBar.TicksProperty, binding58)
            ;
            global::Avalonia.Controlz.Controls.TickBar local59 = local45;
            global::Avalonia.Data.IBinding binding60 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.IsSelectionRangeEnabledProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local59, global::Avalonia.Controlz.Controls.TickBar.IsSelectionRangeEnabledProperty, binding60)
            ;
            global::Avalonia.Controlz.Controls.TickBar local62 = local45;
            global::Avalonia.Data.IBinding binding63 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.SelectionEndProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local62, global::Avalonia.Controlz.Controls.TickBar.SelectionEndProperty, binding63)
            ;
            global::Avalonia.Controlz.Controls.TickBar local64 = local45;
            global::Avalonia.Data.IBinding binding65 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.SelectionStartProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local64, global::Avalonia.Controlz.Controls.TickBar.SelectionStartProperty, binding65)
            ;
            global::Avalonia.Controlz.Controls.TickBar local66 = local45;
            global::Avalonia.Data.IBinding binding67 = new global::Avalonia.Data.TemplateBinding(Avalonia.Controlz.Controls.SliderEx.TickFrequencyProperty).ProvideValue();
            global::Avalonia.AvaloniaObjectExtensions.Bind(local66, global::Avalonia.Controlz.Controls.TickBar.TickFrequencyProperty, binding67)
            ;
            // Hidden at Template priority, just like the top bar.
            local45.SetValue(global::Avalonia.Visual.IsVisibleProperty, false, global::Avalonia.Data.BindingPriority.Template);
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot42)).EndInit();
            global::Avalonia.Controls.Grid local68 = local0;
            // The border gets no PushParent because it needs no resource lookup and has no
            // children.
            global::Avalonia.Controls.Border border69 = new global::Avalonia.Controls.Border();
            global::Avalonia.Controls.Border contextRoot70 = border69;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot70)).BeginInit();
            local14 = border69;
            global::Avalonia.Controls.Controls controls86 = ((global::Avalonia.Controls.Panel)local68).Children;
            {
                local14 = (global::Avalonia.Controls.Control)(local14);
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.Control>)(global::System.Object)controls86).Add(local14);
            }
            global::Avalonia.Controls.Grid local71 = local68;
            global::Avalonia.Controls.Border local72 = contextRoot70;
            global::Avalonia.Controls.Border local73 = contextRoot70;
            ((global::Avalonia.StyledElement)local73).Name = ("TrackBackground");
            temp = local73;
            xLocalContext.AvaloniaNameScope.Register("TrackBackground", temp);
            // It shares row 1 with the track and is added before it, so the track draws over it.
            global::Avalonia.Controls.Grid.SetRow(local73, 1);
            // A fixed 4-unit height, centered vertically, makes a thin bar through the middle of
            // the row. With a 6-unit margin on each side, a 200-wide row leaves a 188-wide bar.
            local73.Height = 4d;
            local73.Margin = new global::Avalonia.Thickness(6d, 0d, 6d, 0d);
            local73.VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot70)).EndInit();
            global::Avalonia.Controls.Grid local74 = local0;
            // The track is named with a PART_ prefix and registered so the slider can look it up
            // by that name in the template's name scope.
            global::Avalonia.Controls.Primitives.Track track75 = new global::Avalonia.Controls.Primitives.Track();
            global::Avalonia.Controls.Primitives.Track contextRoot76 = track75;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot76)).BeginInit();
            local14 = track75;
            global::Avalonia.Controls.Controls controls90 = ((global::Avalonia.Controls.Panel)local74).Children;
            {
                local14 = (global::Avalonia.Controls.Control)(local14);
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Controls.Control>)(global::System.Object)controls90).Add(local14);
            }
            global::Avalonia.Controls.Grid local77 = local74;
            global::Avalonia.Controls.Primitives.Track local78 = contextRoot76;
            global::Avalonia.Controls.Primitives.Track contextRoot79 = local78;
            xLocalContext.PushParent(contextRoot79);
            global::Avalonia.Controls.Primitives.Track local80 = contextRoot79;
            global::Avalonia.Controls.Primitives.Track local81 = contextRoot79;
            ((global::Avalonia.StyledElement)local81).Name = ("PART_Track");
            temp = local81;
            xLocalContext.AvaloniaNameScope.Register("PART_Track", temp);
            // Row 1 together with TrackBackground, and horizontal orientation so its buttons and
            // thumb are laid out along the x axis.
            global::Avalonia.Controls.Grid.SetRow(local81, 1);
            local80.Orientation = global::Avalonia.Layout.Orientation.Horizontal;
            global::Avalonia.Controls.Primitives.Track local82 = local80;
            // The decrease button is not added to Grid.Children. It is assigned to the track's
            // DecreaseButton property, and the track places it.
            global::Avalonia.Controls.RepeatButton repeatButton83 = new global::Avalonia.Controls.RepeatButton();
            global::Avalonia.Controls.RepeatButton contextRoot84 = repeatButton83;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot84)).BeginInit();
            local82.DecreaseButton = repeatButton83;
            global::Avalonia.Controls.RepeatButton local85 = contextRoot84;
            global::Avalonia.Controls.RepeatButton local86 = contextRoot84;
            global::Avalonia.Controls.RepeatButton contextRoot87 = local86;
            // Pushed as parent so its Foreground resource lookup resolves from the button itself.
            xLocalContext.PushParent(contextRoot87);
            global::Avalonia.Controls.RepeatButton local88 = contextRoot87;
            global::Avalonia.Controls.RepeatButton local89 = contextRoot87;
            ((global::Avalonia.StyledElement)local89).Name = ("PART_DecreaseButton");
            temp = local89;
            xLocalContext.AvaloniaNameScope.Register("PART_DecreaseButton", temp);
            global::Avalonia.Controls.RepeatButton local90 = local88;
            // The Foreground follows the "ThemeAccentBrush" resource dynamically, so a theme
            // change updates it without rebuilding the template.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension91 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ThemeAccentBrush")) ;
            xLocalContext.ProvideTargetProperty = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            global::Avalonia.Data.IBinding binding92 = dynamicResourceExtension91.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding93 = binding92;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local90, global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty, binding93)
            ;
            // The class lets styles that target HorizontalTrackValue apply to this button.
            local88.Classes.Add("HorizontalTrackValue");
            // The command is a static member of SliderEx shared by every slider. Holding the
            // repeat button re-fires it, with DecreaseLargeCommand on this side.
            local88.Command = (global::System.Windows.Input.ICommand)global::Avalonia.Controlz.Controls.SliderEx.DecreaseLargeCommand;
            // Pops the decrease button, so the track is current parent again before the increase
            // button is built.
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot84)).EndInit();
            global::Avalonia.Controls.Primitives.Track local94 = local80;
            // The increase button is set up like the decrease button, through the track's
            // IncreaseButton property rather than the Grid's children.
            global::Avalonia.Controls.RepeatButton repeatButton95 = new global::Avalonia.Controls.RepeatButton();
            global::Avalonia.Controls.RepeatButton contextRoot96 = repeatButton95;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot96)).BeginInit();
            local94.IncreaseButton = repeatButton95;
            global::Avalonia.Controls.RepeatButton local97 = contextRoot96;
            local86 = contextRoot96;
            global::Avalonia.Controls.RepeatButton contextRoot98 = local86;
            xLocalContext.PushParent(contextRoot98);
            global::Avalonia.Controls.RepeatButton local99 = contextRoot98;
            global::Avalonia.Controls.RepeatButton local100 = contextRoot98;
            ((global::Avalonia.StyledElement)local100).Name = ("PART_IncreaseButton");
            temp = local100;
            xLocalContext.AvaloniaNameScope.Register("PART_IncreaseButton", temp);
            global::Avalonia.Controls.RepeatButton local101 = local99;
            // Bound to "ThemeControlHighlightLowBrush" instead of the accent brush, so the two
            // sides of the thumb can look different.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension102 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ThemeControlHighlightLowBrush")) ;
            xLocalContext.ProvideTargetProperty = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            global::Avalonia.Data.IBinding binding103 = dynamicResourceExtension102.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding104 = binding103;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local101, global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty, binding104)
            ;
            // The HorizontalTrack class, different from the decrease button's class, lets styles
            // tell the two sides apart.
            local99.Classes.Add("HorizontalTrack");
            // Fires the shared IncreaseLargeCommand, the counterpart of the decrease button's
            // command.
            local99.Command = (global::System.Windows.Input.ICommand)global::Avalonia.Controlz.Controls.SliderEx.IncreaseLargeCommand;
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot96)).EndInit();
            global::Avalonia.Controls.Primitives.Track local105 = local80;
            // The thumb is handed to the track's Thumb property and positioned by the track
            // between the two buttons.
            global::Avalonia.Controls.Primitives.Thumb thumb106 = new global::Avalonia.Controls.Primitives.Thumb();
            global::Avalonia.Controls.Primitives.Thumb contextRoot107 = thumb106;
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot107)).BeginInit();
            local105.Thumb = thumb106;
            global::Avalonia.Controls.Primitives.Thumb local108 = contextRoot107;
            global::Avalonia.Controls.Primitives.Thumb local109 = contextRoot107;
            global::Avalonia.Controls.Primitives.Thumb contextRoot110 = local109;
            xLocalContext.PushParent(contextRoot110);
            global::Avalonia.Controls.Primitives.Thumb local111 = contextRoot110;
            global::Avalonia.Controls.Primitives.Thumb local112 = contextRoot110;
            ((global::Avalonia.StyledElement)local112).Name = ("HorizontalThumb");
            temp = local112;
            xLocalContext.AvaloniaNameScope.Register("HorizontalThumb", temp);
            global::Avalonia.Controls.Primitives.Thumb local113 = local111;
            // Width and height come from the "HorizontalThumb.Width" and "HorizontalThumb.Height"
            // resources. The width key is the one both tick bars use for ReservedSpace.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension114 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("HorizontalThumb.Width")) ;
            xLocalContext.ProvideTargetProperty = global::Avalonia.Layout.Layoutable.WidthProperty;
            global::Avalonia.Data.IBinding binding115 = dynamicResourceExtension114.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding116 = binding115;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local113, global::Avalonia.Layout.Layoutable.WidthProperty, binding116)
            ;
            global::Avalonia.Controls.Primitives.Thumb local117 = local111;
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension118 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("HorizontalThumb.Height")) ;
            xLocalContext.ProvideTargetProperty = global::Avalonia.Layout.Layoutable.HeightProperty;
            global::Avalonia.Data.IBinding binding119 = dynamicResourceExtension118.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding120 = binding119;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local117, global::Avalonia.Layout.Layoutable.HeightProperty, binding120)
            ;
            global::Avalonia.Controls.Primitives.Thumb local121 = local111;
            // The thumb background follows the "ThemeBorderMidBrush" resource and updates when the
            // theme changes.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension dynamicResourceExtension122 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ThemeBorderMidBrush")) ;
            xLocalContext.ProvideTargetProperty = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
            global::Avalonia.Data.IBinding binding123 = dynamicResourceExtension122.ProvideValue((global::System.IServiceProvider)((XamlIlContext.Context<global::Avalonia.Styling.Styles>)xLocalContext));
            ;
            xLocalContext.ProvideTargetProperty = null;
            global::Avalonia.Data.IBinding binding124 = binding123;
            global::Avalonia.AvaloniaObjectExtensions.Bind(local121, global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, binding124)
            ;
            // A 1-unit border on the left and right sides only, with none on top or bottom.
            local111.BorderThickness = new global::Avalonia.Thickness(1d, 0d, 1d, 0d);
            // The Slider class lets styles target this thumb.
            local111.Classes.Add("Slider");
            // Pops the thumb. The next pop restores the track, and the last one restores the Grid,
            // undoing the pushes in reverse order.
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot107)).EndInit();
            // Ends the track's scope after all three of its parts are built, then closes its
            // initialization.
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot76)).EndInit();
            // With the Grid popped, the parent stack is back to the state it had before Build ran.
            // EndInit on the root follows, after every child has finished its own initialization.
            xLocalContext.PopParent();
            ((global::System.ComponentModel.ISupportInitialize)(contextRoot1)).EndInit();
            // The named Grid is the template's visual root. Its name scope holds every name
            // registered above.
            return contextRoot1;
        }
    }
}
}
