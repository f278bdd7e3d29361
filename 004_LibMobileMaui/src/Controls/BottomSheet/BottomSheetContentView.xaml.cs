/*
 * Reusable bottom-sheet content control that exposes header, body and footer views plus error and
 * message text as bindable properties. When its binding context changes, it passes that context
 * down to whichever of the three views are set. Assigning one of those views copies the control's
 * background colour onto it. Changing the error or message text while this control is the top view
 * of the current sheet re-shows that sheet without animation through BottomSheetService.
 */
using AsyncAwaitBestPractices;
using CommunityToolkit.Maui.Views;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class BottomSheetContentView : ContentView
{
    #region Property

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public string MessageText
    {
        get => (string)GetValue(MessageTextProperty);
        set => SetValue(MessageTextProperty, value);
    }

    public bool CanClickOutside
    {
        get => (bool)GetValue(CanClickOutsideProperty);
        set => SetValue(CanClickOutsideProperty, value);
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public View Body
    {
        get => (View)GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    public View Footer
    {
        get => (View)GetValue(FooterProperty);
        set => SetValue(FooterProperty, value);
    }

    public bool BottomSheetFooterSeperatorVisible
    {
        get => (bool)GetValue(BottomSheetFooterSeperatorVisibleProperty);
        set => SetValue(BottomSheetFooterSeperatorVisibleProperty, value);
    }

    #endregion

    /// <summary>
    /// The three view slots bind TwoWay and share OnViewPropertyChanged, so every Header, Body or
    /// Footer assignment gets the control's background colour.
    /// </summary>
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(BottomSheetContentPage), null, BindingMode.TwoWay,
            propertyChanged: OnViewPropertyChanged);

    public static readonly BindableProperty BodyProperty =
        BindableProperty.Create(nameof(Body), typeof(View), typeof(BottomSheetContentPage), null, BindingMode.TwoWay,
            propertyChanged: OnViewPropertyChanged);

    public static readonly BindableProperty FooterProperty =
        BindableProperty.Create(nameof(Footer), typeof(View), typeof(BottomSheetContentPage), null, BindingMode.TwoWay, 
            propertyChanged: OnViewPropertyChanged);

    public static readonly BindableProperty ErrorTextProperty =
        BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(BottomSheetContentPage), propertyChanged: OnErrorTextPropertyChanged);

    /// <summary>
    /// MessageText reuses the error-text handler, so a message change re-shows the sheet in the
    /// same way an error change does.
    /// </summary>
    public static readonly BindableProperty MessageTextProperty =
        BindableProperty.Create(nameof(MessageText), typeof(string), typeof(BottomSheetContentPage), propertyChanged: OnErrorTextPropertyChanged);

    /// <summary>
    /// Defaults to true, so a sheet allows outside taps unless this is set to false.
    /// </summary>
    public static readonly BindableProperty CanClickOutsideProperty =
        BindableProperty.Create(nameof(CanClickOutside), typeof(bool), typeof(BottomSheetContentPage), true);

    public static readonly BindableProperty BottomSheetFooterSeperatorVisibleProperty =
        BindableProperty.Create(nameof(BottomSheetFooterSeperatorVisible), typeof(bool), typeof(BottomSheetContentPage), true);

    public BottomSheetContentView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each slot view that is set receives the same context as this control; null slots are
    /// skipped.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (Header != null)
            Header.BindingContext = BindingContext;

        if (Body != null)
            Body.BindingContext = BindingContext;

        if (Footer != null)
            Footer.BindingContext = BindingContext;
    }

    /// <summary>
    /// Acts only when the bindable is a BottomSheetContentView and the new value is a View; a null
    /// value is ignored. The colour is copied once at assignment, so a later BackgroundColor change
    /// on the control does not reach views already set.
    /// </summary>
    public static void OnViewPropertyChanged(object bindable, object oldValue, object newValue)
    {
        if (bindable is BottomSheetContentView cp)
        {
            if (newValue is View newView)
            {
                newView.BackgroundColor = cp.BackgroundColor;
            }
        }
    }

    /// <summary>
    /// Reference comparison against the last view in the current host's stack, so text changes on
    /// hidden or stacked-below views do nothing.
    /// </summary>
    private static void OnErrorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (BottomSheetService.CurrentBottomSheetView == bindable)
        {
            var currentBottomSheetPage = BottomSheetService.CurrentBottomSheetPage;

            // Re-show runs with animate false and is fire-and-forget, so this handler returns
            // before the sheet finishes updating.
            if (currentBottomSheetPage != null)
                currentBottomSheetPage.ShowBottomSheet(false).SafeFireAndForget();
        }
    }
}
