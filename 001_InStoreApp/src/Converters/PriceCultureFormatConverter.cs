using System.Globalization;

namespace InStoreApp.Converters;
public class PriceCultureFormatConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Non-decimal values pass through unchanged, so they are not formatted.
		if (value is not decimal decimalPrice)
			return value; // Return the raw value if it's not a decimal.

		// Uses the current culture rather than the binding culture, so separators follow the
		// device setting, for example 1234.5 may show as "1,234.50".
		return decimalPrice.ToString("N2", CultureInfo.CurrentCulture); // Format with two decimal places and return as a string.
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for PriceCultureFormatConverter.");
	}
}
