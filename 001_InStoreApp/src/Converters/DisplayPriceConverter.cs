/*
 * Returns true when the bound transaction type is in TransactionTypeGroups.TransactionWithPrice.
 * Null or any value that is not a TransactionType gives false.
 */
using System.Globalization;
using InStoreApp.Infrastructure.Constants;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class DisplayPriceConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		return value is TransactionType currentTransactionType &&
			TransactionTypeGroups.TransactionWithPrice.Contains(currentTransactionType);
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for DisplayPriceConverter.");
}
