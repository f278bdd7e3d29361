/*
 * Returns true for a transaction type that is not in
 * TransactionTypeGroups.TransactionWithoutQuantity.
 */
using System.Globalization;
using InStoreApp.Infrastructure.Constants;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsQuantityTransactionConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// A value that is not a TransactionType gives false, so a listed type and a missing value
		// both end up false.
		return value is TransactionType currentTransaction
			&& !TransactionTypeGroups.TransactionWithoutQuantity.Contains(currentTransaction);
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsQuantityTransactionConverter.");
}
