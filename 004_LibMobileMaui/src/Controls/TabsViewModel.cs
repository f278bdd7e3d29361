/*
 * Base view model for a page that hosts tabs. AddTabButtons stores the buttons and gives each
 * button without a ClickCommand one that broadcasts a SelectTabEvent for its ViewModelType, which
 * a TabViewSwitcher in a window acts on. The static GoToTab lets any code switch tabs the same
 * way, by type. Page and app lifecycle calls are forwarded to the view model of the active tab's
 * view when it implements the matching interface.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using LibMobileMaui.Controls.Tabs;
using LibMobileMaui.Infrastructure.Extensions;
using LibMobileMaui.Infrastructure.NavigationService;

using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;

namespace LibMobileMaui.Controls
{
    public abstract class TabsViewModel : ObservableObject, IPageLifecycleAware, IAppLifecycleAware
    {
        private TabButtonModel _activeButton;

        public TabButtonModel ActiveTabButton
        {
            get => _activeButton;
            set => SetProperty(ref _activeButton, value);
        }
        private List<TabButtonModel> _tabButtons;

        public List<TabButtonModel> TabButtons
        {
            get => _tabButtons;
            // Set only through AddTabButtons; the change notification lets a bound TabViewSwitcher
            // receive the list and resolve its active tab.
            private set => SetProperty(ref _tabButtons, value);
        }
        protected void AddTabButtons(List<TabButtonModel> buttons)
        {
            foreach (var button in buttons)
            {
                // A button that brings its own command keeps it.
                if (button.ClickCommand == null)
                {
                    button.ClickCommand = GoToTabCommand(button);
                }
            }

            // The list is published after the commands are assigned, so a bound switcher receives
            // buttons that are ready to click.
            this.TabButtons = buttons;
        }
        public static void GoToTab<TViewModel>(bool pageLifecycleEnabled = true)
        {
            GoToTab(typeof(TViewModel), pageLifecycleEnabled);
        }
        public static void GoToTab(Type viewModelType, bool pageLifecycleEnabled = true)
        {
            // Broadcast with no direct link to a switcher; if no switcher is registered, nothing
            // happens.
            WeakReferenceMessenger.Default.Send(new SelectTabEvent(new() { PageModel = viewModelType, PageLifecycleEnabled = pageLifecycleEnabled }));
        }
        private Command GoToTabCommand(TabButtonModel button)
        {
            return new Command(() =>
            {
                // Reads ViewModelType at click time and uses the default lifecycle setting, true.
                GoToTab(button.ViewModelType);
            });
        }

        public virtual void OnAppearing()
        {
            // With no active button or no resolved view, nothing is forwarded.
            if (ActiveTabButton?.View?.BindingContext is IPageLifecycleAware pageLifecycleAware)
            {
                pageLifecycleAware.OnAppearing();
            }
        }
        public virtual void OnDisappearing()
        {
            if (ActiveTabButton?.View?.BindingContext is IPageLifecycleAware pageLifecycleAware)
            {
                pageLifecycleAware.OnDisappearing();
            }
        }

        public virtual void OnSleep()
        {
            // Only the active tab's view model hears sleep and resume; hidden tabs are not told.
            if (ActiveTabButton?.View?.BindingContext is IAppLifecycleAware appLifecycleAware)
            {
                appLifecycleAware.OnSleep();
            }
        }

        public virtual void OnResume()
        {
            if (ActiveTabButton?.View?.BindingContext is IAppLifecycleAware appLifecycleAware)
            {
                appLifecycleAware.OnResume();
            }
        }
    }
}
