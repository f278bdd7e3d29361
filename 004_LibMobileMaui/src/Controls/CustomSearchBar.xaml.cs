/*
 * Search input control built from XAML markup, whose bindable properties carry text, colors, icons
 * and commands between a page and the inner Entry. The constructor builds ClearCommand,
 * ReturnCommand and FocusCommand before InitializeComponent, and the first two wrap the
 * caller-supplied InputClearedCommand and InputReturnCommand so either can be left null. The
 * Entry_TextChanged, Entry_Focused and Entry_Unfocused handlers re-raise change notification for
 * the computed IsClearButtonVisible, which depends on SearchText, ClearButtonVisibility and focus.
 * The focus handlers also switch this control between the Normal and Focused visual states.
 */
using System.Windows.Input;

namespace LibMobileMaui.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomSearchBar
{
    /// <summary>
    /// Two-way by default, so text typed into the control and the empty string written by
    /// ClearCommand both reach the bound source without the page setting a binding mode.
    /// </summary>
    public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(
        propertyName: nameof(SearchText),
        returnType: typeof(string),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
        propertyName: nameof(Placeholder),
        returnType: typeof(string),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    /// <summary>
    /// Run by ReturnCommand with ReturnCommandParameter as its parameter; when left null, the
    /// return action does nothing.
    /// </summary>
    public static readonly BindableProperty InputReturnCommandProperty = BindableProperty.Create(
        propertyName: nameof(InputReturnCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    public static readonly BindableProperty ReturnCommandParameterProperty = BindableProperty.Create(
        propertyName: nameof(ReturnCommandParameter),
        returnType: typeof(object),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    public static readonly BindableProperty ScanCommandProperty = BindableProperty.Create(
        propertyName: nameof(ScanCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    /// <summary>
    /// Defaults to NotEmpty, under which IsClearButtonVisible is true whenever SearchText has at
    /// least one character, whether or not the Entry has focus.
    /// </summary>
    public static readonly BindableProperty ClearButtonVisibilityProperty = BindableProperty.Create(
        propertyName: nameof(ClearButtonVisibility),
        returnType: typeof(ClearButtonVisibilityExtended),
        declaringType: typeof(CustomSearchBar),
        defaultValue: ClearButtonVisibilityExtended.NotEmpty,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty IsClearButtonVisibleProperty = BindableProperty.Create(
        propertyName: nameof(IsClearButtonVisible),
        returnType: typeof(bool),
        declaringType: typeof(CustomSearchBar),
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty IsScanIconVisibleProperty = BindableProperty.Create(
        propertyName: nameof(IsScanIconVisible),
        returnType: typeof(bool),
        declaringType: typeof(CustomSearchBar),
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Run by ClearCommand with a null parameter, only after SearchText has already been set to the
    /// empty string.
    /// </summary>
    public static readonly BindableProperty InputClearedCommandProperty = BindableProperty.Create(
        propertyName: nameof(InputClearedCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    public static readonly BindableProperty SearchBarBackgroundColorProperty = BindableProperty.Create(
        propertyName: nameof(SearchBarBackgroundColor),
        returnType: typeof(Color),
        declaringType: typeof(CustomSearchBar),
        defaultValue: Color.Parse("White"),
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Background and border both default to white, so the border does not stand out against the
    /// default background until one of the two colors is changed.
    /// </summary>
    public static readonly BindableProperty SearchBarBorderColorProperty = BindableProperty.Create(
        propertyName: nameof(SearchBarBorderColor),
        returnType: typeof(Color),
        declaringType: typeof(CustomSearchBar),
        defaultValue: Color.Parse("White"),
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty SearchBarBorderThicknessProperty = BindableProperty.Create(
        propertyName: nameof(SearchBarBorderThickness),
        returnType: typeof(double),
        declaringType: typeof(CustomSearchBar),
        defaultValue: 1.0);

    /// <summary>
    /// OneWayToSource by default: the command the constructor creates is pushed out to the bound
    /// source property, which gives the source a command that puts keyboard focus into the inner
    /// Entry.
    /// </summary>
    public static readonly BindableProperty FocusCommandProperty = BindableProperty.Create(
        propertyName: nameof(FocusCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWayToSource);

    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
        propertyName: nameof(Keyboard),
        returnType: typeof(Keyboard),
        declaringType: typeof(CustomSearchBar),
        defaultValue: Microsoft.Maui.Keyboard.Default);

    public static readonly BindableProperty ForceNumericFirstProperty = BindableProperty.Create(
        propertyName: nameof(ForceNumericFirst),
        returnType: typeof(bool),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    public static readonly BindableProperty IconColorProperty =
        BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(CustomSearchBar),
            defaultValue: Color.FromArgb("#000"));

    public static readonly BindableProperty ScanIconColorProperty =
        BindableProperty.Create(nameof(ScanIconColor), typeof(Color), typeof(CustomSearchBar),
            defaultValue: Color.FromArgb("#000"));

    /// <summary>
    /// The default is a single glyph code point; what it draws depends on the font family the icon
    /// is rendered with.
    /// </summary>
    public static readonly BindableProperty ScanIconProperty =
        BindableProperty.Create(nameof(ScanIcon), typeof(string), typeof(CustomSearchBar),
            defaultValue: "\uE70C");

    public static readonly BindableProperty CancelIconColorProperty =
        BindableProperty.Create(nameof(CancelIconColor), typeof(Color), typeof(CustomSearchBar),
            defaultValue: Color.FromArgb("#000"));

    /// <summary>
    /// The default is written as 25f because returnType is float; it has to match the declared
    /// type.
    /// </summary>
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
        propertyName: nameof(CornerRadius),
        returnType: typeof(float),
        declaringType: typeof(CustomSearchBar),
        defaultValue: 25f);

    public static readonly BindableProperty OnSearchEntryTextChangedProperty = BindableProperty.Create(
        propertyName: nameof(OnSearchEntryTextChanged),
        returnType: typeof(ICommand),
        declaringType: typeof(CustomSearchBar),
        defaultValue: null);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        propertyName: nameof(TextColor),
        returnType: typeof(Color),
        declaringType: typeof(CustomSearchBar),
        defaultValue: Color.FromArgb("#222222"));

    public static readonly BindableProperty ClearSearchIconProperty = BindableProperty.Create(
        propertyName: nameof(ClearSearchIcon),
        returnType: typeof(string),
        declaringType: typeof(CustomSearchBar),
        defaultValue: "\uE14C");

    public static readonly BindableProperty CancelIconFontFamilyProperty =
        BindableProperty.Create(nameof(CancelIconFontFamily), typeof(string), typeof(CustomSearchBar),
            defaultValue: "MaterialIconsRegular");

    public static readonly BindableProperty ScanIconFontFamilyProperty =
        BindableProperty.Create(nameof(ScanIconFontFamily), typeof(string), typeof(CustomSearchBar),
            defaultValue: "MaterialIconsRegular");

    public static readonly BindableProperty IsSeparatorVisibleProperty =
        BindableProperty.Create(nameof(IsSeparatorVisible), typeof(bool),
            typeof(CustomSearchBar),
            defaultValue: false);

    public CustomSearchBar()
    {
        // Clearing writes string.Empty rather than null, then consults InputClearedCommand. When
        // that command is null, the ?? true lets the check pass and the null-conditional Execute
        // does nothing. When it is set, it runs only if CanExecute(null) returns true.
        ClearCommand = new Command(() =>
        {
            SearchText = string.Empty;
            if (InputClearedCommand?.CanExecute(null) ?? true)
            {
                InputClearedCommand?.Execute(null);
            }
        });
        // As with clearing, a null InputReturnCommand turns the action into a no-op rather than an
        // error.
        ReturnCommand = new Command(() =>
        {
            // Both CanExecute and Execute receive ReturnCommandParameter as the parameter.
            if (InputReturnCommand?.CanExecute(ReturnCommandParameter) ?? true)
            {
                InputReturnCommand?.Execute(ReturnCommandParameter);
            }
        });

        // Focus is queued onto the main thread, so the command can be executed from any thread,
        // but focus is applied later rather than before Execute returns. The lambda reads Entry
        // when it runs, so it relies on InitializeComponent having assigned Entry.
        FocusCommand = new Command(() => { MainThread.BeginInvokeOnMainThread(() => Entry.Focus()); });
        // Runs after the three commands exist, so bindings applied while the markup loads already
        // see non-null ClearCommand, ReturnCommand and FocusCommand.
        InitializeComponent();
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public Color IconColor
    {
        get => (Color)GetValue(IconColorProperty);
        set => SetValue(IconColorProperty, value);
    }

    public Color ScanIconColor
    {
        get => (Color)GetValue(ScanIconColorProperty);
        set => SetValue(ScanIconColorProperty, value);
    }

    public Color CancelIconColor
    {
        get => (Color)GetValue(CancelIconColorProperty);
        set => SetValue(CancelIconColorProperty, value);
    }

    public string ScanIcon
    {
        get => (string)GetValue(ScanIconProperty);
        set => SetValue(ScanIconProperty, value);
    }

    public bool IsSeparatorVisible
    {
        get => (bool)GetValue(IsSeparatorVisibleProperty);
        set => SetValue(IsSeparatorVisibleProperty, value);
    }

    public float CornerRadius
    {
        get => (float)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    /// <summary>
    /// Get-only and created once in the constructor. No rebuild is needed when InputClearedCommand
    /// or InputReturnCommand changes, because the lambdas read those properties each time they run.
    /// </summary>
    public ICommand ClearCommand { get; }
    public ICommand ReturnCommand { get; }

    public ICommand InputClearedCommand
    {
        get => (ICommand)GetValue(InputClearedCommandProperty);
        set => SetValue(InputClearedCommandProperty, value);
    }

    public ICommand InputReturnCommand
    {
        get => (ICommand)GetValue(InputReturnCommandProperty);
        set => SetValue(InputReturnCommandProperty, value);
    }

    public ICommand FocusCommand
    {
        get => (ICommand)GetValue(FocusCommandProperty);
        set => SetValue(FocusCommandProperty, value);
    }
    
    public object ReturnCommandParameter
    {
        get => GetValue(ReturnCommandParameterProperty);
        set => SetValue(ReturnCommandParameterProperty, value);
    }

    public ICommand ScanCommand
    {
        get => (ICommand)GetValue(ScanCommandProperty);
        set
        {
            // Besides storing the command, this CLR setter raises a change notification for
            // IsScanIconVisible. A value applied through SetValue directly, for example by a
            // binding, does not run this setter.
            SetValue(ScanCommandProperty, value);
            OnPropertyChanged(nameof(IsScanIconVisible));
        }
    }

    /// <summary>
    /// Executed with a null parameter on every Entry text change, with no CanExecute check; see
    /// Entry_TextChanged.
    /// </summary>
    public ICommand OnSearchEntryTextChanged
    {
        get => (ICommand)GetValue(OnSearchEntryTextChangedProperty);
        set => SetValue(OnSearchEntryTextChangedProperty, value);
    }

    public string SearchText
    {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public ClearButtonVisibilityExtended ClearButtonVisibility
    {
        get => (ClearButtonVisibilityExtended)GetValue(ClearButtonVisibilityProperty);
        set => SetValue(ClearButtonVisibilityProperty, value);
    }

    /// <summary>
    /// Computed on each read rather than stored, so bound views update only when the Entry handlers
    /// below call OnPropertyChanged for it.
    /// </summary>
    public bool IsClearButtonVisible
    {
        get
        {
            // && binds tighter than ||, so this reads as (NotEmpty and text present) or
            // (WhileEditing and text present and Entry focused). With SearchText "abc": NotEmpty
            // gives true whether or not the Entry is focused, WhileEditing gives true only while
            // it is focused, and any other ClearButtonVisibilityExtended value gives false.
            // Entry.IsFocused is evaluated only in the WhileEditing case with non-empty text.
            return ClearButtonVisibility == ClearButtonVisibilityExtended.NotEmpty &&
                   !string.IsNullOrEmpty(SearchText) ||
                   ClearButtonVisibility == ClearButtonVisibilityExtended.WhileEditing &&
                   !string.IsNullOrEmpty(SearchText) &&
                   Entry.IsFocused;
        }
    }

    /// <summary>
    /// A stored value set by the caller and independent of ScanCommand's value; with no default
    /// given, it starts as false.
    /// </summary>
    public bool IsScanIconVisible
    {
        get => (bool)GetValue(IsScanIconVisibleProperty);
        set => SetValue(IsScanIconVisibleProperty, value);
    }

    public Color SearchBarBackgroundColor
    {
        get => (Color)GetValue(SearchBarBackgroundColorProperty);
        set => SetValue(SearchBarBackgroundColorProperty, value);
    }

    public Color SearchBarBorderColor
    {
        get => (Color)GetValue(SearchBarBorderColorProperty);
        set => SetValue(SearchBarBorderColorProperty, value);
    }

    public double SearchBarBorderThickness
    {
        get => (double)GetValue(SearchBarBorderThicknessProperty);
        set => SetValue(SearchBarBorderThicknessProperty, value);
    }

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public bool ForceNumericFirst
    {
        get => (bool)GetValue(ForceNumericFirstProperty);
        set => SetValue(ForceNumericFirstProperty, value);
    }

    public string ClearSearchIcon
    {
        get => (string)GetValue(ClearSearchIconProperty);
        set => SetValue(ClearSearchIconProperty, value);
    }

    public string ScanIconFontFamily
    {
        get => (string)GetValue(ScanIconFontFamilyProperty);
        set => SetValue(ScanIconFontFamilyProperty, value);
    }

    public string CancelIconFontFamily
    {
        get => (string)GetValue(CancelIconFontFamilyProperty);
        set => SetValue(CancelIconFontFamilyProperty, value);
    }

    /// <summary>
    /// Re-raises IsClearButtonVisible because its value depends on SearchText, then runs
    /// OnSearchEntryTextChanged with a null parameter. The new text is not passed, so the command
    /// must read it from elsewhere, such as the bound SearchText.
    /// </summary>
    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        OnPropertyChanged(nameof(IsClearButtonVisible));
        OnSearchEntryTextChanged?.Execute(null);
    }

    /// <summary>
    /// Leaving the Entry returns this control to the Normal visual state and re-raises
    /// IsClearButtonVisible, which under WhileEditing becomes false once focus is gone.
    /// </summary>
    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        VisualStateManager.GoToState(this, "Normal");
        OnPropertyChanged(nameof(IsClearButtonVisible));
    }

    /// <summary>
    /// Mirrors Entry_Unfocused with the Focused state, then executes FocusCommand. With the
    /// constructor's command, this queues another Entry.Focus() on the main thread while the Entry
    /// already has focus.
    /// </summary>
    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        VisualStateManager.GoToState(this, "Focused");
        OnPropertyChanged(nameof(IsClearButtonVisible));
        FocusCommand?.Execute(null);
    }
}
