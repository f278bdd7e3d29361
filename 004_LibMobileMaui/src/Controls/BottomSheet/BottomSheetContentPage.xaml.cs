/*
 * Hosts a main view and a sliding bottom sheet that shows a stack of BottomSheetContentView items
 * above a dimmed overlay. Pushing adds a view to the stack and slides the sheet up to a resting
 * position computed from the measured heights of its header, body, footer and labels. Popping
 * shows the previous view, or hides the sheet when only one view remains. Hiding fades the
 * overlay, slides the sheet below the screen and clears the shown content, and by default the
 * stack too. A pan gesture on the pull layout drags the sheet, and the flags _isBottomSheetShowing
 * and _isBottomSheetHiding let each new show or hide cancel an animation that is still running.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Graphics;
using LibMobileMaui.Infrastructure;
using AsyncAwaitBestPractices;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class BottomSheetContentPage : ContentPage, IBottomSheetNavigation
{
    /// <summary>
    /// Raised only when the sheet goes from hidden to shown, not when one stacked view replaces
    /// another.
    /// </summary>
    public event EventHandler? BottomSheetShown;
    public event EventHandler<BottomSheetEventArgs>? BottomSheetPushed;
    public event EventHandler? BottomSheetHidden;
    public event EventHandler<BottomSheetEventArgs>? BottomSheetPopped;

    public static readonly BindableProperty BottomSheetContentProperty = BindableProperty.Create(nameof(BottomSheetContent), typeof(BottomSheetContentView), typeof(BottomSheetContentPage), null, BindingMode.OneWay);

    public BottomSheetContentView? BottomSheetContent
    {
        get => (BottomSheetContentView)GetValue(BottomSheetContentProperty);
        set => SetValue(BottomSheetContentProperty, value);
    }

    public static readonly BindableProperty MainContentProperty = BindableProperty.Create(nameof(MainContent), typeof(View), typeof(BottomSheetContentPage), null, BindingMode.OneWay);

    public View? MainContent
    {
        get => (View)GetValue(MainContentProperty);
        set => SetValue(MainContentProperty, value);
    }

    /// <summary>
    /// Defaults to true and is read only when a drag gesture hides the sheet; the outside-tap
    /// command and the back button always clear the stack.
    /// </summary>
    public static readonly BindableProperty ClearStackOnHideProperty = BindableProperty.Create(nameof(ClearStackOnHide), typeof(bool), typeof(BottomSheetContentPage), true, BindingMode.OneWay);

    public bool ClearStackOnHide
    {
        get => (bool)GetValue(ClearStackOnHideProperty);
        set => SetValue(ClearStackOnHideProperty, value);
    }

    public static BindableProperty BottomSheetHiddenCommandProperty = BindableProperty.Create(nameof(BottomSheetHiddenCommand), typeof(ICommand), typeof(BottomSheetContentPage), null, BindingMode.OneWay);

    public ICommand? BottomSheetHiddenCommand
    {
        get => (ICommand)GetValue(BottomSheetHiddenCommandProperty);
        set => SetValue(BottomSheetHiddenCommandProperty, value);
    }

    public static BindableProperty BottomSheetShownCommandProperty = BindableProperty.Create(nameof(BottomSheetShownCommand), typeof(ICommand), typeof(BottomSheetContentPage), null, BindingMode.OneWay);

    public ICommand? BottomSheetShownCommand
    {
        get => (ICommand)GetValue(BottomSheetShownCommandProperty);
        set => SetValue(BottomSheetShownCommandProperty, value);
    }

    public static BindableProperty MainContentTemplateProperty = BindableProperty.Create(nameof(MainContentTemplate), typeof(ControlTemplate), typeof(BottomSheetContentPage), null, BindingMode.OneWay);

    public ControlTemplate MainContentTemplate
    {
        get => (ControlTemplate)GetValue(MainContentTemplateProperty);
        set => SetValue(MainContentTemplateProperty, value);
    }

    /// <summary>
    /// Recreated on each OnAppearing and disposed in OnDisappearing.
    /// </summary>
    private CompositeDisposable? _eventSubscriptions;
    private readonly PanGestureRecognizer _panGesture = new PanGestureRecognizer();
    private readonly ObservableRangeCollection<BottomSheetContentView> _stack = new ObservableRangeCollection<BottomSheetContentView>();
    /// <summary>
    /// TotalY of the last Running pan update; its sign at Completed chooses between snapping back
    /// and hiding, and it is reset to 0 afterwards.
    /// </summary>
    private double _lastGestureY;
    private bool _isBottomSheetShowing;
    private bool _isBottomSheetHiding;
    private bool _isLoading;
    /// <summary>
    /// Derived from the overlay rather than a separate flag; the overlay stays visible until a hide
    /// has finished and no new content has been set.
    /// </summary>
    private bool _isBottomSheetShown { get => Overlay.IsVisible; }
    private ICommand? _hideBottomSheetCommand;
    private ICommand? _iconCommand;
    /// <summary>
    /// TranslationY of the fully open sheet; 0 means the sheet covers the whole screen height.
    /// </summary>
    private double _bottomSheetEndPosition;
    /// <summary>
    /// Yields 0 when there is no main page.
    /// </summary>
    private double _bottomSheetScreenHeight => Microsoft.Maui.Controls.Application.Current?.MainPage?.Height ?? 0;
    /// <summary>
    /// Stays zero except on iOS, where it is filled once by the first show.
    /// </summary>
    private Thickness _safeAreaInsets;
    private GridLength _scrollViewHeight = GridLength.Auto;
    /// <summary>
    /// When positive, replaces the bottom safe-area inset in the height calculation.
    /// </summary>
    private double _additionalTranslation = 0;

    public bool IsLoading
    {
        get => _isLoading;
        internal set
        {
            _isLoading = value;
            // The field changes at once, but the notification is queued on the main thread, so
            // bindings may see the new value after the setter returns.
            MainThread.InvokeOnMainThreadAsync(() => OnPropertyChanged(nameof(IsLoading)));
        }
    }

    /// <summary>
    /// Shown when a pop would go back to an earlier view, or when the sheet is open to full height.
    /// </summary>
    public bool IsIconVisible => _stack.Count > 1 || _bottomSheetEndPosition == 0;

    public bool IsShadowVisible => _bottomSheetEndPosition == 0;

    /// <summary>
    /// Chooses between two icon glyphs depending on whether the icon pops to an earlier view or
    /// hides the sheet.
    /// </summary>
    public string IconText => _stack.Count > 1 ? "\ue5de" : "\ue14c";

    public ICommand? IconCommand
    {
        get => _iconCommand;
        set
        {
            _iconCommand = value;
            OnPropertyChanged(nameof(IconCommand));
        }
    }

    public ICommand? HideBottomSheetCommand
    {
        get => _hideBottomSheetCommand;
        internal set
        {
            _hideBottomSheetCommand = value;
            OnPropertyChanged(nameof(HideBottomSheetCommand));
        }
    }

    public GridLength ScrollViewHeight
    {
        get => _scrollViewHeight;
        set
        {
            _scrollViewHeight = value;
            OnPropertyChanged(nameof(ScrollViewHeight));
        }
    }

    public bool IsHeaderVisible => BottomSheetContent?.Header?.IsVisible ?? false;
    public bool IsBodyVisible => BottomSheetContent?.Body?.IsVisible ?? false;
    public bool IsBottomSheetFooterVisible => BottomSheetContent?.Footer?.IsVisible ?? false;

    public IReadOnlyCollection<BottomSheetContentView> Stack => _stack;

    public BottomSheetContentPage()
	{
        On<iOS>().SetUseSafeArea(true);
        InitializeComponent();

        Overlay.IsVisible = false;
        _isLoading = false;

        // Ignored while loading or when the current content disallows outside clicks; otherwise it
        // hides the sheet and clears the stack.
        HideBottomSheetCommand = new Command(async () =>
        {
            if (BottomSheetContent?.CanClickOutside == false || IsLoading) return;
            await HideBottomSheet();
        });

        IconCommand = new Command(async () => await PopBottomSheetView());
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Paired with the cleanup in OnDisappearing, so the pan subscription and recognizer are
        // attached once per appearance.
        InitializeObservables();

        SizeChanged += OnPageSizeChanged;
        _stack.CollectionChanged += Stack_CollectionChanged;

        // Parks a hidden sheet just below the visible area so the next show slides it up.
        if (!_isBottomSheetShown && !_isBottomSheetShowing)
        {
            BottomSheet.TranslationY = _bottomSheetScreenHeight;
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Removing the recognizer here keeps InitializeObservables from adding a second one on the
        // next appearance.
        BottomSheetPullLayout.GestureRecognizers.Clear();
        _eventSubscriptions?.Dispose();

        SizeChanged -= OnPageSizeChanged;
        _stack.CollectionChanged -= Stack_CollectionChanged;
    }

    protected override bool OnBackButtonPressed()
    {
        // Back presses are swallowed while loading or while outside clicks are disallowed; with
        // the overlay up they pop or hide like the icon.
        if (BottomSheetContent?.CanClickOutside == false || IsLoading) return true;
        
        if (Overlay.IsVisible)
        {
            IconCommand?.Execute(null);
            return true;
        }
        
        return base.OnBackButtonPressed();
    }

    public async Task PushBottomSheetView(BottomSheetContentView bottomSheetView, bool animate = true)
    {
        // Added before showing so the CollectionChanged handler refreshes the icon bindings first.
        _stack.Add(bottomSheetView);
        await ShowBottomSheet(bottomSheetView, animate);

        BottomSheetPushed?.Invoke(this, new BottomSheetEventArgs(bottomSheetView));
    }

    public async Task PopBottomSheetView(bool animate = true)
    {
        // With stack [A, B], B is removed, A is shown and Popped reports B; with stack [A], the
        // sheet hides, which clears the stack and reports A.
        if (_stack.Count > 1)
        {
            var poppedPage = _stack.Last();
            _stack.RemoveAt(_stack.Count - 1);
            await ShowBottomSheet(_stack.Last(), animate);

            BottomSheetPopped?.Invoke(this, new BottomSheetEventArgs(poppedPage));
        }
        else
        {
            await HideBottomSheet(animate);
        }
    }

    public async Task PopBottomSheetToRoot(bool animate = true)
    {
        if (_stack.Count > 1)
        {
            var poppedPage = _stack.Last();
            // Removes everything after the root in a single Reset notification; for [A, B, C], the
            // stack becomes [A] and Popped reports only C.
            _stack.RemoveRange(_stack.Skip(1).ToList(), NotifyCollectionChangedAction.Reset);

            // Skips the show when the root is already the displayed content.
            if (BottomSheetContent != _stack.First())
            {
                await ShowBottomSheet(_stack.First(), animate);
            }

            BottomSheetPopped?.Invoke(this, new BottomSheetEventArgs(poppedPage));
        }
    }

    public async Task ShowBottomSheet(bool animate = true)
    {
        // Does nothing on an empty stack; otherwise re-shows and re-measures the top view.
        if (_stack == null || !_stack.Any()) return;
        await ShowBottomSheet(_stack.Last(), animate);
    }

    public async Task HideBottomSheet(bool animate = true, bool clearStack = true)
    {
        if (_isBottomSheetHiding || _isBottomSheetShowing)
        {
            BottomSheet.CancelAnimations();
        }
        // Set after any running animation is cancelled, so a show started meanwhile cancels this
        // slide.
        _isBottomSheetHiding = true;

        // Fade and slide run together; the slide takes 0 ms when not animating, while the fade
        // keeps its default length.
        await Task.WhenAll(
            MainThread.InvokeOnMainThreadAsync(async () => await Overlay.FadeTo(0)),
            TranslateBottomSheetTo(BottomSheet.TranslationX, _bottomSheetScreenHeight, (uint)(animate ? 250 : 0)));
        // Resets the content to its default of null, which the deferred overlay check below relies
        // on.
        ClearValue(BottomSheetContentProperty);

        // The overlay is still visible at this point, so this tests whether the sheet was shown
        // before the hide.
        if (_isBottomSheetShown)
        {
            BottomSheetHidden?.Invoke(this, EventArgs.Empty);
        }

        _isBottomSheetShowing = false;
        _isBottomSheetHiding = false;

        // With clearStack false the stack is kept, so ShowBottomSheet() can reopen its top view
        // later.
        if (clearStack)
        {
            var poppedPage = _stack.LastOrDefault();
            _stack.Clear();

            if (poppedPage != null)
            {
                BottomSheetPopped?.Invoke(this, new BottomSheetEventArgs(poppedPage));
            }
        }

        if (BottomSheetHiddenCommand != null && BottomSheetHiddenCommand.CanExecute(null))
        {
            BottomSheetHiddenCommand.Execute(null);
        }

        // Deferred and guarded, so a push that sets new content after this hide keeps the overlay
        // visible.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (BottomSheetContent == null)
            {
                Overlay.IsVisible = false;
            }
        });
    }

    /// <summary>
    /// Takes effect on the next show; a value of 0 or less restores the real bottom inset.
    /// </summary>
    public void SetBottomSheetAdditionalTranslation(double translation)
    {
        _additionalTranslation = translation;
    }

    private async Task ShowBottomSheet(BottomSheetContentView bottomSheetView, bool animate = true)
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            if (_isBottomSheetHiding || _isBottomSheetShowing)
            {
                BottomSheet.CancelAnimations();
            }

            // Captured before the content changes, so BottomSheetShown fires only when the sheet
            // was not already showing content.
            var wasBottomSheetShown = _isBottomSheetShown && BottomSheetContent != null;
            _isBottomSheetShowing = true;

            // Show bottom sheet overlay
            var overlayTask = MainThread.InvokeOnMainThreadAsync(async () =>
            {
                Overlay.IsVisible = true;

                if (animate)
                {
                    await Overlay.FadeTo(0.5);
                }
                else
                {
                    Overlay.Opacity = 0.5;
                }
            });

            if (_safeAreaInsets == new Thickness() && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                _safeAreaInsets = On<iOS>().SafeAreaInsets();
            }
            var safeAreaInsets = _safeAreaInsets;
            // A copy is changed, so the cached insets stay intact.
            safeAreaInsets.Bottom = _additionalTranslation > 0 ? _additionalTranslation : safeAreaInsets.Bottom;

            // The visibility notifications and forced layouts let the measurements below reflect
            // the new content.
            if (BottomSheetContent != bottomSheetView)
            {
                BottomSheetContent = bottomSheetView;

                OnPropertyChanged(nameof(IsHeaderVisible));
                OnPropertyChanged(nameof(IsLoading));
                OnPropertyChanged(nameof(IsBodyVisible));
                OnPropertyChanged(nameof(IsBottomSheetFooterVisible));

                BottomSheetHeader.ForceLayout();
                BottomSheetBody.ForceLayout();
                BottomSheetFooter.ForceLayout();
            }

            var headerHeight = IsHeaderVisible ? GetElementHeight(BottomSheetHeader) : 0;
            var bodyHeight = IsBodyVisible ? GetElementHeight(BottomSheetBody) : 0;
            var bottomHeight = IsBottomSheetFooterVisible ? GetElementHeight(BottomSheetFooter) : 0;
            // Height of everything except the scrolling body: header, footer, visible labels, 2
            // extra units when the footer shows, the pull layout and the vertical insets.
            var totalHeight = headerHeight + bottomHeight + (ErrorLabel.IsVisible ? GetElementHeight(ErrorLabel) : 0) + (MessageLabel.IsVisible ? GetElementHeight(MessageLabel) : 0) + (IsBottomSheetFooterVisible ? 2 : 0) + BottomSheetPullLayout.Height + safeAreaInsets.VerticalThickness;
            // A negative body measurement is taken as the whole space left over.
            bodyHeight = bodyHeight < 0 ? _bottomSheetScreenHeight - totalHeight : bodyHeight;

            // With screen 800, total 300 and body 600, the scroll height is min(500, 600) = 500
            // and the end position is floor(800 - 500 - 300) = 0, so the sheet is full height;
            // with body 200 the end position is 300.
            ScrollViewHeight = new GridLength(Math.Min(Math.Max(_bottomSheetScreenHeight - totalHeight, 0), bodyHeight));
            _bottomSheetEndPosition = Math.Floor(Math.Max(0, _bottomSheetScreenHeight - ScrollViewHeight.Value - totalHeight));

            OnPropertyChanged(nameof(IsShadowVisible));
            OnPropertyChanged(nameof(IsIconVisible));

            // Animates only when the sheet must move; otherwise it jumps straight to the end
            // position.
            if (animate && BottomSheet.TranslationY != _bottomSheetEndPosition)
            {
                await TranslateBottomSheetTo(BottomSheet.TranslationX, _bottomSheetEndPosition, 200);
            }
            else
            {
                BottomSheet.TranslationY = _bottomSheetEndPosition;
            }

            await overlayTask;

            if (!wasBottomSheetShown)
            {
                BottomSheetShown?.Invoke(this, EventArgs.Empty);
            }

            if (BottomSheetShownCommand != null && BottomSheetShownCommand.CanExecute(null))
            {
                BottomSheetShownCommand.Execute(null);
            }

            // Cleared only after the overlay fade and the events, so a concurrent hide cancels
            // animations until then.
            _isBottomSheetShowing = false;
        });
    }

    private void InitializeObservables()
    {
        // Each pan update is handled on the main thread, but the returned task is not awaited, so
        // handlers of quick updates can overlap.
        var disposable = Observable.FromEventPattern<PanUpdatedEventArgs>(x => _panGesture.PanUpdated += x, x => _panGesture.PanUpdated -= x)
            .Subscribe(x => MainThread.InvokeOnMainThreadAsync(async () => await CheckQuickMenuPullOutGesture(x)));

        _eventSubscriptions = new CompositeDisposable();
        _eventSubscriptions.Add(disposable);

        BottomSheetPullLayout.GestureRecognizers.Add(_panGesture);
    }

    private void Stack_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(nameof(IsIconVisible));
        OnPropertyChanged(nameof(IconText));
    }

    private async Task CheckQuickMenuPullOutGesture(EventPattern<PanUpdatedEventArgs> x)
    {
        var e = x.EventArgs;
        // Dragging is blocked under the same conditions as outside taps.
        if (BottomSheetContent?.CanClickOutside == false || IsLoading) return;

        switch (e.StatusType)
        {
            case GestureStatus.Running:
                var gestureChange = e.TotalY;

                // On iOS, TotalY is treated as cumulative and only the change since the last
                // update is applied; any upward total jumps the sheet straight to its open
                // position.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    gestureChange -= _lastGestureY;

                    if (e.TotalY < 0)
                    {
                        gestureChange = _bottomSheetEndPosition - BottomSheet.TranslationY;
                    }
                }

                // Clamped between the open position and the screen height; with end 300,
                // translation 320 and change -50, the result is 300.
                BottomSheet.TranslationY = Math.Max(_bottomSheetEndPosition, Math.Min(_bottomSheetScreenHeight, BottomSheet.TranslationY + gestureChange));
                _lastGestureY = e.TotalY;
                break;
            case GestureStatus.Completed:
                // An upward last total snaps the sheet open again, while zero or a downward total
                // hides it; the showing flag lets a concurrent hide cancel the snap.
                if (_lastGestureY < 0)
                {
                    _isBottomSheetShowing = true;
                    await TranslateBottomSheetTo(BottomSheet.TranslationX, _bottomSheetEndPosition);
                    _isBottomSheetShowing = false;
                }
                else
                {
                    await HideBottomSheet(true, ClearStackOnHide);
                }
                _lastGestureY = 0;
                break;
            case GestureStatus.Canceled:
            default:
                break;
        }
    }

    private void OnPageSizeChanged(object? sender, EventArgs e)
    {
        // A resize while shown re-measures and repositions the sheet without awaiting the result.
        if (_isBottomSheetShown && !_isBottomSheetHiding)
        {
            ShowBottomSheet().SafeFireAndForget();
        }

        // Keeps a hidden sheet below the new screen height.
        if (!_isBottomSheetShown && !_isBottomSheetShowing)
        {
            BottomSheet.TranslationY = _bottomSheetScreenHeight;
        }
    }

    private double GetElementHeight(View view)
    {
        // Measures against the main page size, or without limits when there is no main page,
        // including margins.
        return view.Measure(Microsoft.Maui.Controls.Application.Current?.MainPage?.Width ?? double.MaxValue, Microsoft.Maui.Controls.Application.Current?.MainPage?.Height ?? double.MaxValue, MeasureFlags.IncludeMargins).Request.Height;
    }

    private async Task TranslateBottomSheetTo(double x, double y, uint length = 250)
    {
        // Marshals the translation to the main thread so callers on any thread can await it.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await BottomSheet.TranslateTo(x, y, length);
        });
    }
}
