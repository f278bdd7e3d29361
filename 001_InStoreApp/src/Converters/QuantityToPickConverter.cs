/*
 * Picks the quantity to show for a cart line. Goods receival order and package lines give their
 * QuantityToPick, count group lines give their InStock value, and anything else gives null.
 */
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Models.Stocktaking.CountGroup;
using System.Globalization;

namespace InStoreApp.Converters
{
	public class QuantityToPickConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is GoodsReceivalOrderCartLineModel goodsReceivalOrdertLine)
				return goodsReceivalOrdertLine.QuantityToPick;

			if (value is GoodsReceivalPackageCartLineModel goodsReceivalPackageLine)
				return goodsReceivalPackageLine.QuantityToPick;

			// For count group lines, the InStock value is returned in place of a pick quantity.
			if (value is CountGroupCartLineModel countGroupLine)
				return countGroupLine.InStock;

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Two-way conversion not supported for QuantityToPickConverter.");
		}
	}
}
