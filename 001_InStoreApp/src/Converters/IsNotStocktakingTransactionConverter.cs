/*
 * Returns false only for a transaction type listed in
 * TransactionTypeGroups.StocktakingTransactions.
 */
using System.Globalization;
using InStoreApp.Infrastructure.Constants;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsNotStocktakingTransactionConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// A value that is not a TransactionType, including null, yields true. The other
		// transaction checks here yield false in that case.
		return value is not TransactionType currentTransaction
			|| !TransactionTypeGroups.StocktakingTransactions.Contains(currentTransaction);
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsNotStocktakingTransactionConverter.");
}
