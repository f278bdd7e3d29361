/*
 * Formats the main shelf location of a count group or count list cart line as display text. Values
 * of other types, and lines with no main shelf location, give null.
 */
using InStoreApp.Models.ShelfLocation;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Stocktaking.CountList;
using System.Globalization;

namespace InStoreApp.Converters
{
	public class LineShelfLocationNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is CountGroupCartLineModel countGroupCartLine && countGroupCartLine.MainShelfLocation is not null)
				return CreateShelfName(countGroupCartLine.MainShelfLocation);

			if (value is CountListCartLineModel countListCartLine && countListCartLine.MainShelfLocation is not null)
				return CreateShelfName(countListCartLine.MainShelfLocation);

			return null;
		}

		/// <summary>
		/// Joins type and number with a space and appends the area after a comma, so type A, number
		/// 12 and area Back give "A 12, Back".
		/// </summary>
		static string CreateShelfName(ShelfLocationModel shelfLocation)
			=> $"{shelfLocation.ShelfType} {shelfLocation.ShelfNumber}, {shelfLocation.ShelfArea}";

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Two-way conversion not supported for LineShelfLocationNameConverter.");
		}
	}
}
