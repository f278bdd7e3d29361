using System.Globalization;

namespace InStoreApp.Converters;

/// <summary>
/// Shows a counted quantity against the available stock, for example "3 / 12". Values that are not
/// decimals give an empty part on their side.
/// </summary>
public class QuantityFormatConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		var quantity = values.Length > 0 && values[0] is decimal total ? total.ToString("0.###", culture) : string.Empty;
		var available = values.Length > 1 && values[1] is decimal stock ? stock.ToString("0.###", culture) : string.Empty;

		return $"{quantity} / {available}";
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for QuantityFormatConverter.");
	}
}
