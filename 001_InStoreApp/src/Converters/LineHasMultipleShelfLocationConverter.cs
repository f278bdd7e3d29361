/*
 * Produces a suffix that counts a count group or count list cart line's shelf locations beyond the
 * first. Any other value, and any line with zero or one location, yields null.
 */
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Stocktaking.CountList;
using System.Globalization;

namespace InStoreApp.Converters
{
	public class LineHasMultipleShelfLocationConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is CountGroupCartLineModel countGroupCartLine && countGroupCartLine.ShelfLocationsQty.Count > 1)
				return CreateShelfCount(countGroupCartLine.ShelfLocationsQty.Count - 1);

			if (value is CountListCartLineModel countListCartLine && countListCartLine.ShelfLocationsQty.Count > 1)
				return CreateShelfCount(countListCartLine.ShelfLocationsQty.Count - 1);

			return null;
		}

		/// <summary>
		/// The caller passes the total minus one, so a line with three shelf locations passes 2 and
		/// shows "(+2)".
		/// </summary>
		static string CreateShelfCount(int shelfLocationCount)
			=> $"(+{shelfLocationCount})";

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Two-way conversion not supported for LineHasMultipleShelfLocationConverter.");
		}
	}
}
