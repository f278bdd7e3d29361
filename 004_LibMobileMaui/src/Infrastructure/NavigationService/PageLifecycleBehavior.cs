/*
 * Forwards a page's lifecycle to its binding context. Appearing and Disappearing reach an
 * IPageLifecycleAware view model. While the page is shown, the first window's Resumed and Stopped
 * events reach an IAppLifecycleAware view model as OnResume and OnSleep. The window handlers are
 * added on appearing and removed on disappearing or detaching, so only a page that is showing
 * hears app resume and sleep.
 */
using System;
using LibMobileMaui.Infrastructure.Extensions;
using Microsoft.Maui.Controls;

namespace LibMobileMaui.Infrastructure.NavigationService;

public class PageLifecycleBehavior : Behavior
{
    /// <summary>
    /// The events watched are those of the page passed in, not of the bindable the behavior is
    /// attached to.
    /// </summary>
    private Page _page = null!;
    private bool _hasAppeared;
    
    private Window? _window;

    public PageLifecycleBehavior(Page page)
    {
        _page = page;
    }

    protected override void OnAttachedTo(BindableObject bindable)
    {
        base.OnAttachedTo(bindable);
        _page.Appearing += OnAppearing;
        _page.Disappearing += OnDisappearing;
    }

    protected override void OnDetachingFrom(BindableObject bindable)
    {
        base.OnDetachingFrom(bindable);
        _page.Appearing -= OnAppearing;
        _page.Disappearing -= OnDisappearing;

        if (_window != null)
        {
            _window.Resumed -= OnResumed;
            _window.Stopped -= OnStopped;
            _window = null;
        }
    }

    private void OnResumed(object? sender, EventArgs e)
    {
        if (_page.BindingContext is IAppLifecycleAware appLifecycle)
            appLifecycle.OnResume();
    }

    private void OnStopped(object? sender, EventArgs e)
    {
        if (_page.BindingContext is IAppLifecycleAware appLifecycle)
            appLifecycle.OnSleep();
    }

    private void OnAppearing(object? sender, EventArgs e)
    {
        // Repeated Appearing events with no Disappearing between them notify the view model only
        // once.
        if (_hasAppeared)
            return;

        if (_page.BindingContext is IPageLifecycleAware pageLifecycle)
            pageLifecycle.OnAppearing();

        var window = Application.Current?.Windows[0];
        // The null check keeps a second pair of handlers from being added to the window.
        if (_window == null && window != null)
        {
            _window = window;
            _window.Resumed += OnResumed;
            _window.Stopped += OnStopped;
        }
        
        _hasAppeared = true;
    }

    private void OnDisappearing(object? sender, EventArgs e)
    {
        // OnDisappearing goes only to a view model that received OnAppearing.
        if (_hasAppeared)
        {
            if (_page.BindingContext is IPageLifecycleAware pageLifecycle)
                pageLifecycle.OnDisappearing();
        }

        if (_window != null)
        {
            _window.Resumed -= OnResumed;
            _window.Stopped -= OnStopped;
            _window = null;
        }
        
        _hasAppeared = false;
    }
}
