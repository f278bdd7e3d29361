/*
 * Chooses which of two glyph strings a cart line shows for its remove action. IsLineRemovable
 * applies a rule for each line type, and Convert returns the first glyph for removable lines and
 * the second for all others, null included.
 */
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Models.StockAdjustment;
using System.Globalization;

namespace InStoreApp.Converters
{
	public class RemoveIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is not null && IsLineRemovable(value))
			{
				return "\uE872";
			}
			return "\uE15B";
		}

		/// <summary>
		/// Public and static, so the same removal rule can be checked without a converter instance.
		/// </summary>
		public static bool IsLineRemovable(object line)
		{
			switch (line)
			{
				case StockAdjustmentCartLineModel:
					return false;
				// External order and package lines return false here; order and package lines that
				// are not external go on to the later cases.
				case GoodsReceivalOrderCartLineModel externalLine when externalLine.IsExternal:
				case GoodsReceivalPackageCartLineModel packageLine when packageLine.IsExternal:
					return false;
				case CountGroupCartLineModel countGroupLines:
					// Count lines are removable only while the new quantity is exactly zero.
					return countGroupLines.Quantity.NewQuantity == decimal.Zero;

				case CountListCartLineModel countListLines:
					return countListLines.Quantity.NewQuantity == decimal.Zero;
				case Models.Cart.ItemCartLineModel itemLine:
					// Item lines are removable at a new quantity of one or less, so 1 is removable
					// and 2 is not.
					return itemLine.Quantity.NewQuantity <= decimal.One;
				default:
					return false;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
