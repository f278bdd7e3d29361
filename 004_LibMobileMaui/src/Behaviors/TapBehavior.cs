/*
 * Attaching hooks a tap gesture and the view's binding-context changes onto the view, and
 * detaching undoes both. A tap runs Command only when CanExecute returns true.
 */
using System.Windows.Input;

namespace LibMobileMaui.Behaviors;

/// <summary>
/// Runs Command with CommandParameter when the view it is attached to is tapped. The behavior takes
/// the view's binding context, so its bindings resolve like the view's own.
/// </summary>
public class TapBehavior : Behavior<View>
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapBehavior));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapBehavior));

    /// <summary>
    /// One recognizer per behavior instance; the same object is added on attach and removed on
    /// detach, so Remove finds it.
    /// </summary>
    private readonly TapGestureRecognizer _tapGesture = new();
    /// <summary>
    /// Kept so the binding-context handler can read the view's current context; null while
    /// detached.
    /// </summary>
    private View? _view;

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);

        _view = bindable;
        // Copied here because BindingContextChanged reports only later changes, not the context
        // the view already has.
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnViewBindingContextChanged;

        _tapGesture.Tapped += OnTapped;
        bindable.GestureRecognizers.Add(_tapGesture);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        bindable.GestureRecognizers.Remove(_tapGesture);
        _tapGesture.Tapped -= OnTapped;

        bindable.BindingContextChanged -= OnViewBindingContextChanged;
        // Cleared so the detached behavior no longer holds the view's context.
        BindingContext = null;
        _view = null;

        base.OnDetachingFrom(bindable);
    }

    private void OnViewBindingContextChanged(object? sender, EventArgs e) => BindingContext = _view?.BindingContext;

    private void OnTapped(object? sender, TappedEventArgs e)
    {
        // With a null Command or CanExecute false, the tap does nothing.
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}
