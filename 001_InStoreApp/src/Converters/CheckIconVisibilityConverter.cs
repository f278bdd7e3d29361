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

		// Delivery always shows the icon; receival and transfer show it only while the line has no
		// quantity set.
		if (currentTransaction == TransactionType.Delivery)
		{
			return true;
		}

		if (currentTransaction == TransactionType.Receival
			|| currentTransaction == TransactionType.Transfer)
		{
			return !cartLine.HasQuantitySet;
		}

		return false;
	}

	public object[] ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion is not supported.");
}
