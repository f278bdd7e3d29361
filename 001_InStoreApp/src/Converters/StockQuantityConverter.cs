/*
 * Returns the stock figure shown for a count line: InStock for count group lines, AvailableStock
 * for count list lines, and null for any other value.
 */
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Stocktaking.CountList;
using System.Globalization;

namespace InStoreApp.Converters
{
	public class StockQuantityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is CountGroupCartLineModel countGroupLine)
				return countGroupLine.InStock;

			// Count list lines are read from AvailableStock, not InStock.
			if (value is CountListCartLineModel countListLine)
				return countListLine.AvailableStock;

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Two-way conversion not supported for StockQuantityConverter.");
		}
	}
}
