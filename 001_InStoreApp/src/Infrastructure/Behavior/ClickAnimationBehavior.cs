/*
 * Gives a view a brief tap highlight: attaching adds a tap recognizer, and each tap paints the
 * theme's click color for 200 ms, then sets the background to transparent.
 */
using InStoreApp.Resources.Styles;

namespace InStoreApp.Infrastructure.Behavior;

public class ClickAnimationBehavior : Behavior<View>
{
    private TapGestureRecognizer? _tapGesture;

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);

        _tapGesture = new TapGestureRecognizer();
        _tapGesture.Tapped += OnTapped;
        bindable.GestureRecognizers.Add(_tapGesture);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        base.OnDetachingFrom(bindable);
        // Unhooking and removing the recognizer on detach stops the view from triggering the
        // highlight and from holding this behavior's handler.
        if (_tapGesture != null)
        {
            _tapGesture.Tapped -= OnTapped;
            bindable.GestureRecognizers.Remove(_tapGesture);
        }
    }

    /// <summary>
    /// Event handlers must return void, so this is async void; the await lets the highlight show
    /// before it is cleared.
    /// </summary>
    private async void OnTapped(object? sender, EventArgs e)
    {
        if (sender is VisualElement element)
        {
            element.BackgroundColor = Helpers.IsLightTheme() ? AppColors.ClickEffect : AppColors.ClickEffectDark;
            await Task.Delay(200);
            element.BackgroundColor = Colors.Transparent;
        }
    }
}
