/*
 * Reports whether a goods receival order or package line has been fully picked by comparing its
 * quantity to pick with its current quantity. For example, 5 to pick with quantity 5 gives true,
 * and with quantity 4 gives false.
 */
using System.Globalization;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class GoodsReceivalPickedConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is GoodsReceivalOrderCartLineModel orderModel)
		{
			return orderModel.QuantityToPick == orderModel.Quantity.Quantity;
		}

		if (value is GoodsReceivalPackageCartLineModel packageModel)
		{
			return packageModel.QuantityToPick == packageModel.Quantity.Quantity;
		}

		// Any other value gives null rather than false.
		return null;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for GoodsReceivalPickedConverter.");
}
