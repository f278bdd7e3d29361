using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LibMobileMaui.Infrastructure;

/// <summary>
/// An ObservableCollection that can remove many items with one change notification.
/// </summary>
public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    /// <summary>
    /// With Reset (the default) listeners get one Reset; with Remove they get one Remove per item.
    /// </summary>
    public void RemoveRange(IEnumerable<T> collection,
        NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
    {
        ArgumentNullException.ThrowIfNull(collection);

        if (notificationMode == NotifyCollectionChangedAction.Remove)
        {
            foreach (var item in collection.ToList())
                Remove(item);
            return;
        }

        CheckReentrancy();

        var removedAny = false;
        foreach (var item in collection.ToList())
            removedAny |= Items.Remove(item);

        if (!removedAny)
            return;

        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
