/*
 * Describes a transaction button: icon, text, sort position, category, covered transaction types
 * and the command it runs. Equality ignores Order and Command.
 */
using System.Windows.Input;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Models.TransactionButtons;

public sealed class TransactionButtonModel : IEquatable<TransactionButtonModel>
{
    public string Icon { get; init; } = string.Empty;
    public string Text { get; init; } = string.Empty;
    public int Order;
    public TransactionCategory TransactionCategory { get; init; }
    public IEnumerable<TransactionType> TransactionTypes { get; init; } = [];
    public ICommand Command { get; init; } = new Command(() => { });

    public bool Equals(TransactionButtonModel? other)
    {
        if (other == null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        // Strings compare by invariant-culture rules; type lists must match in length and in
        // order, so [A,B] differs from [B,A].
        return string.Equals(Icon, other.Icon, StringComparison.InvariantCulture) &&
               string.Equals(Text, other.Text, StringComparison.InvariantCulture) &&
               TransactionCategory.Equals(other.TransactionCategory) &&
               TransactionTypes.Count() == other.TransactionTypes.Count() &&
               TransactionTypes.Zip(other.TransactionTypes).All(pair => pair.First.Equals(pair.Second));
    }

    public override bool Equals(object? obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        // The type check rejects any other runtime type before the cast runs.
        return obj.GetType() == GetType() && Equals((TransactionButtonModel)obj);
    }

    public override int GetHashCode()
    {
        // Only Icon and Text are hashed, so buttons differing only in category or types share a
        // hash.
        return HashCode.Combine(Icon, Text);
    }
}
