/*
 * Returns true for a goods receival order or package cart whose lines all have a quantity of zero.
 * Any other value returns false.
 */
using System.Globalization;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class CheckAllShouldBeVisible : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// All() is true on an empty sequence, so a cart with no lines at all also returns true.
		if (value is GoodsReceivalPackageCartModel goodsReceivalPackageCartModel &&
			goodsReceivalPackageCartModel.Lines.All(x => x.Quantity.Quantity == 0))
		{
			return true;
		}

		if (value is GoodsReceivalOrderCartModel goodsReceivalOrderCartModel &&
			goodsReceivalOrderCartModel.Lines.All(x => x.Quantity.Quantity == 0))
		{
			return true;
		}

		return false;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for CheckAllShouldBeVisible.");
}
