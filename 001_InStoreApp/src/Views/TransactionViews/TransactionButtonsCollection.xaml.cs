/*
 * Holds a list of transaction button models and presents them split into category groups for the
 * layout. Setting either bindable property raises a change notification for GroupedButtons, which
 * is rebuilt from Buttons on every read.
 */
using System.Collections.ObjectModel;
using InStoreApp.CustomControls;
using InStoreApp.Models.TransactionButtons;

namespace InStoreApp.Views.TransactionViews;

public sealed partial class TransactionButtonsCollection
{
    public static readonly BindableProperty ButtonsProperty = BindableProperty.Create(nameof(Buttons),
        typeof(ObservableCollection<TransactionButtonModel>),
        typeof(TransactionButtonsCollection),
        propertyChanged: OnGroupingChanged);
    
    /// <summary>
    /// Uses the same OnGroupingChanged callback as ButtonsProperty, so toggling grouping also
    /// refreshes GroupedButtons.
    /// </summary>
    public static readonly BindableProperty GroupingEnabledProperty = BindableProperty.Create(nameof(GroupingEnabled),
        typeof(bool),
        typeof(TransactionButtonsCollection),
        propertyChanged: OnGroupingChanged);

    public ObservableCollection<TransactionButtonModel> Buttons
    {
        get => (ObservableCollection<TransactionButtonModel>)GetValue(ButtonsProperty);
        set => SetValue(ButtonsProperty, value);
    }
    
    public bool GroupingEnabled
    {
        get => (bool)GetValue(GroupingEnabledProperty);
        set => SetValue(GroupingEnabledProperty, value);
    }

    /// <summary>
    /// The layout binds to GroupedButtons, not Buttons, so it must be told to re-read whenever
    /// either property changes, by a binding, XAML or the CLR setter.
    /// </summary>
    private static void OnGroupingChanged(BindableObject bindable, object oldValue, object newValue) =>
        ((TransactionButtonsCollection)bindable).OnPropertyChanged(nameof(GroupedButtons));

    /// <summary>
    /// Builds a new collection on each read. With grouping on, buttons are split by
    /// TransactionCategory in ascending key order. With grouping off, every button lands in one
    /// group keyed None. A null Buttons gives an empty collection rather than null.
    /// </summary>
    public ObservableCollection<TransactionButtonGroup> GroupedButtons =>
        new(Buttons?.GroupBy(x => GroupingEnabled ? x.TransactionCategory : TransactionCategory.None)
            .OrderBy(x => x.Key)
            .Select(x => new TransactionButtonGroup
            {
                TransactionCategory = x.Key,
                Buttons = x.ToList(),
            }) ?? []);

    public TransactionButtonsCollection()
    {
        InitializeComponent();
    }
}
