/*
 * Returns true when the bound transaction type is in
 * TransactionTypeGroups.TransactionWithPredefinedQuantity. Any value that is not a TransactionType
 * gives false.
 */
using System.Globalization;
using InStoreApp.Infrastructure.Constants;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsTransactionWithDefinedQuantityConverter : IValueConverter
{
    public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        => value is TransactionType currentTransaction &&
            TransactionTypeGroups.TransactionWithPredefinedQuantity.Contains(currentTransaction);

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException("Two-way conversion not supported for IsTransactionWithDefinedQuantityConverter.");
}
