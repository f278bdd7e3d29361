using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters;

/// <summary>
/// Expects the cart line at index 0 and the current transaction type at index 1.
/// </summary>
public class CheckIconVisibilityConverter : IMultiValueConverter
{
	public object? Convert(object?[]? values, Type? targetType, object? parameter, CultureInfo? culture)
	{
		var cartLine = values[0] as ItemCartLineModel;

		if (cartLine is null || values[1] is not TransactionType currentTransaction)
		{
			return false;
		}

		// A count group always shows the icon; goods receival by order or package shows it only
		// while the line has no quantity set.
		if (currentTransaction == TransactionType.CountGroup)
		{
			return true;
		}

		if (currentTransaction == TransactionType.GoodsReceivalOrder
			|| currentTransaction == TransactionType.GoodsReceivalPackage)
		{
			return !cartLine.HasQuantitySet;
		}

		return false;
	}

	public object[] ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion is not supported.");
}
