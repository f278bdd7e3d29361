// Stand-in for the Mopups package (not served here): only the members this project calls.
using System.Windows.Input;
using Mopups.Interfaces;
using Mopups.Services;

namespace Mopups.Pages;

/// <summary>A page shown above the current page through MopupService.</summary>
public class PopupPage : ContentPage
{
    public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(
        nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

    public static readonly BindableProperty HasSystemPaddingProperty = BindableProperty.Create(
        nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

    public static readonly BindableProperty AnimationProperty = BindableProperty.Create(
        nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

    public static readonly BindableProperty BackgroundClickedCommandProperty = BindableProperty.Create(
        nameof(BackgroundClickedCommand), typeof(ICommand), typeof(PopupPage));

    public bool CloseWhenBackgroundIsClicked
    {
        get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
        set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
    }

    public bool HasSystemPadding
    {
        get => (bool)GetValue(HasSystemPaddingProperty);
        set => SetValue(HasSystemPaddingProperty, value);
    }

    public IPopupAnimation? Animation
    {
        get => (IPopupAnimation?)GetValue(AnimationProperty);
        set => SetValue(AnimationProperty, value);
    }

    public ICommand? BackgroundClickedCommand
    {
        get => (ICommand?)GetValue(BackgroundClickedCommandProperty);
        set => SetValue(BackgroundClickedCommandProperty, value);
    }

    /// <summary>
    /// Hook for a leaving animation. With no screen nothing is animated, so the service shows and
    /// removes pages at once and does not call it.
    /// </summary>
    protected internal virtual void OnDisappearingAnimationBegin()
    {
    }
}
