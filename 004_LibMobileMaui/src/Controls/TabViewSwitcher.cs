/*
 * Grid that hosts one child view per tab, showing the active one and hiding the others. Buttons
 * arrive through the TabButtons bindable property, and a button already flagged active there has
 * its view resolved and becomes ActiveTabButton. Other views are resolved lazily by GoToTab, which
 * is called directly or through the SelectTabEvent message that TabsViewModel.GoToTab sends.
 * Setting ActiveTabButton adds the view to Children on first use, hides the previous view, shows
 * the new one and moves the IsActive flag. Hiding and showing call OnDisappearing and OnAppearing
 * on IPageLifecycleAware view models when PageLifecycleEnabled is true; with Animate set, a shown
 * view fades and slides in.
 */
using CommunityToolkit.Mvvm.Messaging;
using LibMobileMaui.Controls.Tabs;
using LibMobileMaui.Infrastructure.Extensions;
using LibMobileMaui.Infrastructure.NavigationService;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LibMobileMaui.Controls
{

    /// <summary>
    /// This is a base class, and is intended to be set with a header section and col that has ViewSwitchContent in it.
    /// Tabbing will then switch views
    /// </summary>
    public class TabViewSwitcher : Grid
    {
        /// <summary>
        /// Set once a handler is attached and never reset; ShowView starts animations only after
        /// that.
        /// </summary>
        bool _isAttached = false;

        public static readonly BindableProperty TabButtonsProperty =
            BindableProperty.Create(
                propertyName: nameof(TabButtons),
                returnType: typeof(List<TabButtonModel>),
                declaringType: typeof(TabBar),
                defaultValue: default(List<TabButtonModel>),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: TabButtonsPropertyChanged);

        /// <summary>
        /// OneWayToSource, so the tab chosen here flows back to a bound view model's
        /// ActiveTabButton.
        /// </summary>
        public static readonly BindableProperty ActiveTabButtonProperty =
            BindableProperty.Create(
                propertyName: nameof(ActiveTabButton),
                returnType: typeof(TabButtonModel),
                declaringType: typeof(TabViewSwitcher),
                defaultValue: default(TabButtonModel),
                defaultBindingMode: BindingMode.OneWayToSource,
                propertyChanged: ActiveTabButtonPropertyChanged);

        /// <summary>
        /// Overwritten by every GoToTab call, so it applies to that switch and all later ones until
        /// the next call.
        /// </summary>
        public bool PageLifecycleEnabled { get; set; } = true;

        public TabViewSwitcher()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            // Registration is weak, so it does not keep this control alive; the handler runs on
            // the sender's thread. A switcher whose page is no longer in a window ignores it.
            WeakReferenceMessenger.Default.Register<SelectTabEvent>(this, (_, arg) =>
            {
                if (Window is null)
                    return;

                // Every live switcher receives the message; one with no button for that view-model
                // type returns early in GoToTab.
                GoToTab(arg.Value.PageModel, arg.Value.PageLifecycleEnabled);
            });
        }

        /// <summary>
        /// When the control is collected, its children that implement IDisposable are disposed.
        /// </summary>
        ~TabViewSwitcher()
        {
            foreach (var child in Children)
            {
                if (child is IDisposable disposableContent)
                    disposableContent.Dispose();
            }
        }

        public List<TabButtonModel> TabButtons
        {
            get => (List<TabButtonModel>)GetValue(TabButtonsProperty);
            set => SetValue(TabButtonsProperty, value);
        }

        public TabButtonModel ActiveTabButton
        {
            get => (TabButtonModel)GetValue(ActiveTabButtonProperty);
            set => SetValue(ActiveTabButtonProperty, value);
        }

        public bool Animate { get; set; }

        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();

            _isAttached = true;
        }

        protected override void OnChildAdded(Element child)
        {
            // Store the binding context, because ScrollViewer (from CollectionView)
            // seems to clear its binding context (we do not know why...)
            // we want bindings to mantain if used in xaml
            var bindingContext = child.BindingContext;
            base.OnChildAdded(child);
            child.BindingContext = bindingContext;
        }

        private static void TabButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not TabViewSwitcher tabs)
                return;

            // Null or any other type is ignored; nothing is removed from Children here.
            if (newValue is not List<TabButtonModel> buttons)
            {
                return;
            }

            foreach (var button in buttons)
            {
                if (button is null)
                    continue;

                // Only buttons already flagged active with a view-model type get their view now,
                // resolved visible. If several are flagged, each is resolved in turn and the last
                // becomes ActiveTabButton.
                if (button.IsActive && button.ViewModelType != null)
                {
                    SetView(button, true);

                    tabs.ActiveTabButton = button;
                }
            }
        }

        private static void ActiveTabButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not TabViewSwitcher tabs)
                return;

            // With no button or no view, nothing is shown; GoToTab resolves the view before
            // setting the button, so it always reaches the steps below.
            if (newValue is not TabButtonModel button
                || button.View == null)
            {
                return;
            }

            // On first show, a view resolved hidden by GoToTab is passed through HideView. With
            // Animate set, that moves it to TranslationY 150 and Opacity 0, so ShowView then fades
            // and slides it in.
            if (!tabs.Children.Contains(button.View))
            {
                if (!button.IsActive)
                {
                    tabs.HideView(button.View);
                }

                tabs.Children.Add(button.View);
            }

            if (oldValue is TabButtonModel oldTabButton)
            {
                var oldView = oldTabButton.View;

                // Only a visible old view is hidden, so OnDisappearing is not raised twice for a
                // view that is already hidden.
                if (oldView?.IsVisible == true)
                {
                    tabs.HideView(oldTabButton.View);
                }
            }

            tabs.ShowView(button.View);

            // Clears every active flag, including the new button's, and then sets the new one, so
            // the new button ends up as the only one flagged.
            if (tabs.TabButtons is not null)
            {
                foreach (var btn in tabs.TabButtons.Where(x => x.IsActive))
                    btn.IsActive = false;
            }

            button.IsActive = true;
        }

        private void HideView(View view)
        {
            if (PageLifecycleEnabled && view is not null)
            {
                if (view.BindingContext is IPageLifecycleAware pageAware && view.IsVisible)
                {
                    pageAware.OnDisappearing();
                }
            }

            // The view is hidden even when page lifecycle calls are off.
            view.IsVisible = false;

            // These offsets are ShowView's starting point; it checks for Opacity 0 before it
            // animates.
            if (Animate)
            {
                view.TranslationY = 150;
                view.Opacity = 0;
            }
        }

        private void ShowView(View view)
        {
            // OnAppearing fires only for a view that was hidden, as HideView reports only a visible
            // one: the first tab, made visible at once, appears with its page.
            var wasVisible = view.IsVisible;
            view.IsVisible = true;

            // Animates only a view hidden while Animate was on, and only after attachment. The
            // task is not awaited, so OnAppearing below runs without waiting for the animation.
            if (Animate && view.Opacity == 0 && _isAttached)
            {
                MainThread.InvokeOnMainThreadAsync(() =>
                {
                    return Task.WhenAll(view.FadeTo(1, 250), view.TranslateTo(0, 0, 200, Easing.CubicOut));
                });

            }

            if (PageLifecycleEnabled && !wasVisible)
            {
                if (view.BindingContext is IPageLifecycleAware pageLifecycleAware)
                {
                    pageLifecycleAware.OnAppearing();
                }
            }
        }

        /// <summary>
        /// Looks up the button for a view-model type, resolves its view once, and hands it to
        /// ActiveTabButton, whose change callback does the swap. Types without a button are
        /// ignored.
        /// </summary>
        public void GoToTab(Type viewModelType, bool pageLifecycleEnabled = true)
        {
            PageLifecycleEnabled = pageLifecycleEnabled;

            // If several buttons share a type, only the first is ever chosen.
            var newButton = TabButtons?.FirstOrDefault(x => x.ViewModelType == viewModelType);

            if (newButton is null)
                return;

            if (newButton.View == null)
            {
                SetView(newButton, false);
            }

            // Setting the button that is already active does nothing, because the change callback
            // runs only when the value differs.
            this.ActiveTabButton = newButton;
        }

        private static void SetView(TabButtonModel button, bool isVisible)
        {
            if (button.ViewModelType == null)
                return;

            // The registered view must be a View; a page type throws ArgumentException naming the
            // view model and the button text.
            if (button.ViewModelType.ResolveView() is not View view)
                throw new ArgumentException($"Registered View for ViewModel '{button.ViewModelType.Name}' used by button '{button.Text}' must inherit from View. Consider using ContentView if using ContentPage/Page");

            button.View = view;
            button.View.IsVisible = isVisible;
        }
    }
}
