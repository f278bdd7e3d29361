/*
 * Reports whether a count group or count list cart line has a main shelf location.
 */
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Stocktaking.CountList;
using System.Globalization;

namespace InStoreApp.Converters;
public class LineHasShelfLocationConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value is CountGroupCartLineModel countGroupCartLine)
			return countGroupCartLine.MainShelfLocation is not null;

		if (value is CountListCartLineModel countListCartLine)
			return countListCartLine.MainShelfLocation is not null;

		// Every other value, null included, gives false rather than null, so the result is always
		// a boolean.
		return false;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for LineHasShelfLocationConverter.");
	}
}
