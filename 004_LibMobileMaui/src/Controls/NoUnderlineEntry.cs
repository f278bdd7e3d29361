/*
 * Declares an Entry subclass that adds four bindable properties: a selection color, an initial
 * focus behavior, a numeric-first flag and a focus command. These are plain value stores with no
 * change callbacks. The Android handler reads the color, focus behavior and flag when it creates
 * the native view.
 */
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Graphics;

namespace LibMobileMaui.Controls;

public class NoUnderlineEntry : Entry
{
    /// <summary>
    /// Defaults to OneWayToSource, so a binding carries the control's value out to the binding
    /// source instead of the reverse.
    /// </summary>
    public static readonly BindableProperty FocusCommandProperty = BindableProperty.Create(
        nameof(FocusCommand),
        typeof(ICommand),
        typeof(NoUnderlineEntry),
        defaultBindingMode: BindingMode.OneWayToSource,
        propertyChanged: null);

    /// <summary>
    /// Start is the default, and the handler leaves the cursor untouched for it.
    /// </summary>
    public static readonly BindableProperty EntryFocusBehaviorTypeProperty = BindableProperty.Create(
        nameof(EntryFocusBehaviorType),
        typeof(EntryFocusBehaviorType),
        typeof(NoUnderlineEntry),
        EntryFocusBehaviorType.Start);

    public static readonly BindableProperty ForceNumericFirstProperty = BindableProperty.Create(
        nameof(ForceNumericFirst),
        typeof(bool),
        typeof(NoUnderlineEntry),
        null);

    /// <summary>
    /// Transparent by default, so the native highlight behind selected text is invisible unless a
    /// color is set.
    /// </summary>
    public static readonly BindableProperty SelectionColorProperty = BindableProperty.Create(
        nameof(SelectionColor),
        typeof(Color),
        typeof(NoUnderlineEntry),
        defaultValue: Colors.Transparent);

    public Color SelectionColor
    {
        get
        {
            return (Color) this.GetValue(NoUnderlineEntry.SelectionColorProperty);
        }

        set
        {
            this.SetValue(NoUnderlineEntry.SelectionColorProperty, value);
        }
    }

    public ICommand FocusCommand
    {
        get
        {
            return (ICommand)this.GetValue(NoUnderlineEntry.FocusCommandProperty);
        }
        set
        {
            this.SetValue(NoUnderlineEntry.FocusCommandProperty, value);
        }
    }

    /// <summary>
    /// The shown handler reads this only while creating the native view.
    /// </summary>
    public EntryFocusBehaviorType EntryFocusBehaviorType
    {
        get => (EntryFocusBehaviorType) GetValue(EntryFocusBehaviorTypeProperty);
        set => SetValue(EntryFocusBehaviorTypeProperty, value);
    }

    public bool ForceNumericFirst
    {
        get => (bool) GetValue(ForceNumericFirstProperty);
        set => SetValue(ForceNumericFirstProperty, value);
    }
}
