/*
 * A phone-number entry control built on TextField that separates a leading international dialling
 * code from the typed text and keeps the chosen country in step with it. Countries,
 * SelectedCountry and CountrySelectedCommand are bindable. Choosing a country sets
 * CountryPhoneCode and runs the command with that country's Id. When Text or Countries changes and
 * the text starts with "+", the code is cut off the text and the matching country is selected.
 * OpenCountryDropdownCommand opens the country dropdown directly below the field, using the
 * field's position summed up its parent chain.
 */
using AsyncAwaitBestPractices.MVVM;
using System.Linq;
using System.Windows.Input;

namespace LibMobileMaui.Controls;

public partial class PhoneField : TextField
{
    public static readonly BindableProperty CountriesProperty = BindableProperty.Create("Countries", typeof(List<DropdownItem>), typeof(PhoneField), null);
    /// <summary>
    /// Two-way, so a country picked in the UI flows back to the bound source; the change callback
    /// keeps CountryPhoneCode and the command in step.
    /// </summary>
    public static readonly BindableProperty SelectedCountryProperty = BindableProperty.Create("SelectedCountry", typeof(DropdownItem), typeof(Dropdown), null, BindingMode.TwoWay, null, SelectedCountryPropertyChanged);
    public static readonly BindableProperty CountrySelectedCommandProperty = BindableProperty.Create("CountrySelectedCommand", typeof(System.Windows.Input.ICommand), typeof(PhoneField), null);

    public static readonly BindableProperty DropdownMenuXProperty = BindableProperty.Create("DropdownMenuX", typeof(double), typeof(PhoneField), 0.0);
    public static readonly BindableProperty DropdownMenuYProperty = BindableProperty.Create("DropdownMenuY", typeof(double), typeof(PhoneField), 0.0);
    public static readonly BindableProperty DropdownMenuWidthProperty = BindableProperty.Create("DropdownMenuWidth", typeof(int), typeof(PhoneField), 200);
    /// <summary>
    /// The default is true only when running on Android.
    /// </summary>
    public static readonly BindableProperty HasMenuSystemPaddingProperty = BindableProperty.Create("HasMenuSystemPadding", typeof(bool), typeof(PhoneField), DeviceInfo.Platform == DevicePlatform.Android);

    /// <summary>
    /// Runs whenever SelectedCountry changes, including to null, in which case CountryPhoneCode
    /// becomes null and the command receives null.
    /// </summary>
    private static void SelectedCountryPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is PhoneField phoneField)
        {
            phoneField.CountryPhoneCode = phoneField.SelectedCountry?.Id;
            phoneField.CountrySelectedCommand?.Execute(phoneField.SelectedCountry?.Id);
        }
    }

    public double DropdownMenuX
    {
        get { return (double)GetValue(DropdownMenuXProperty); }
        set { SetValue(DropdownMenuXProperty, value); }
    }

    public double DropdownMenuY
    {
        get { return (double)GetValue(DropdownMenuYProperty); }
        set { SetValue(DropdownMenuYProperty, value); }
    }

    public int DropdownMenuWidth
    {
        get { return (int)GetValue(DropdownMenuWidthProperty); }
        set { SetValue(DropdownMenuWidthProperty, value); }
    }

    public bool HasMenuSystemPadding
    {
        get { return (bool)GetValue(HasMenuSystemPaddingProperty); }
        set { SetValue(HasMenuSystemPaddingProperty, value); }
    }

    public List<DropdownItem> Countries
    {
        get { return (List<DropdownItem>)GetValue(CountriesProperty); }
        set { SetValue(CountriesProperty, value); }
    }

    public DropdownItem SelectedCountry
    {
        get { return (DropdownItem)GetValue(SelectedCountryProperty); }
        set { SetValue(SelectedCountryProperty, value); }
    }

    public ICommand CountrySelectedCommand
    {
        get { return (ICommand)GetValue(CountrySelectedCommandProperty); }
        set { SetValue(CountrySelectedCommandProperty, value); }
    }

    /// <summary>
    /// A plain property rather than a bindable one; the ordinal check means setting the same code
    /// again raises no change notification.
    /// </summary>
    private string _countryPhoneCode;
    public string CountryPhoneCode {
        get { return _countryPhoneCode; }
        set {
            if (!string.Equals(_countryPhoneCode, value, StringComparison.Ordinal))
            {
                _countryPhoneCode = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Setting Text below calls this method again with "Text"; that call does nothing once the
    /// remaining text is empty, shorter than three characters or no longer starts with "+".
    /// </summary>
    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (string.Equals(propertyName, "Text", StringComparison.Ordinal) || string.Equals(propertyName, "Countries", StringComparison.Ordinal))
        {
            if (Countries != null && !string.IsNullOrEmpty(Text) && Text.Length >= 3 && Text.StartsWith("+", StringComparison.Ordinal))
            {
                // The code is the longest country Id that starts the text, including the "+": "+441234"
                // gives "+44" and leaves "1234". With no match, the first three characters are taken.
                // Country Ids must carry the "+" to match.
                var selectedCountry = Countries?.Where(x => !string.IsNullOrEmpty(x.Id) && Text.StartsWith(x.Id, StringComparison.Ordinal)).OrderByDescending(x => x.Id.Length).FirstOrDefault();
                // With no matching Id, "+99123" gives the code "+99" and leaves the text "123".
                string countryPhoneCode = selectedCountry?.Id ?? Text.Substring(0, 3);
                Text = Text.Substring(countryPhoneCode.Length);
                // With no match, the last country in the list is selected, or null if the list is
                // empty. When the selection changes, its callback has already set CountryPhoneCode
                // to the country's Id and run the command, so the next two lines set the parsed
                // code and run the command a second time.
                SelectedCountry = selectedCountry ?? Countries?.LastOrDefault();
                CountryPhoneCode = countryPhoneCode;
                CountrySelectedCommand?.Execute(countryPhoneCode);    
            }
        }
    }

    public PhoneField()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each read of this property builds a new command. Nothing happens when the dropdown has no
    /// items.
    /// </summary>
    public IAsyncCommand OpenCountryDropdownCommand => new AsyncCommand(async () =>
    {
        if (CountryDropdown?.Items?.Any() == true)
        {
            (double x, double y) = GetCoordinatesWithinWindow(this);
            CountryDropdown.DropdownMenuX = x;
            // Adding the field's Height places the menu just below the field instead of over it.
            CountryDropdown.DropdownMenuY = y + Height;
            await CountryDropdown.ShowDropdownCommand.ExecuteAsync().ConfigureAwait(false);
        }
    });

    /// <summary>
    /// Each element's X and Y are relative to its parent, so summing them over the element and its
    /// ancestors gives the position in the root. The walk stops at the first parent that is not a
    /// VisualElement.
    /// </summary>
    private static (double x, double y) GetCoordinatesWithinWindow(VisualElement element)
    {
        double x = 0.0;
        double y = 0.0;

        VisualElement parentElement = element;
        while (parentElement != null)
        {
            x += parentElement.X;
            y += parentElement.Y;
            parentElement = parentElement.Parent as VisualElement;
        }

        return (x, y);
    }
}
