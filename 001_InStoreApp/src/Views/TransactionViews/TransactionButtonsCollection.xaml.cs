using System.Collections.ObjectModel;
using InStoreApp.CustomControls;
using InStoreApp.Models.TransactionButtons;

namespace InStoreApp.Views.TransactionViews;

public sealed partial class TransactionButtonsCollection
{
    public static readonly BindableProperty ButtonsProperty = BindableProperty.Create(nameof(Buttons),
        typeof(ObservableCollection<TransactionButtonModel>),
        typeof(TransactionButtonsCollection),
        // A binding sets the value without the CLR setter, so the layout is told to re-read here.
        propertyChanged: (bindable, _, _) => ((TransactionButtonsCollection)bindable).OnPropertyChanged(nameof(GroupedButtons)));
    
    public static readonly BindableProperty GroupingEnabledProperty = BindableProperty.Create(nameof(GroupingEnabled),
        typeof(bool),
        typeof(TransactionButtonsCollection));

    public ObservableCollection<TransactionButtonModel> Buttons
    {
        get => (ObservableCollection<TransactionButtonModel>)GetValue(ButtonsProperty);
        set
        {
            SetValue(ButtonsProperty, value);
            // The layout binds to GroupedButtons, not Buttons, so it must be told to re-read.
            OnPropertyChanged(nameof(GroupedButtons));
        }
    }
    
    public bool GroupingEnabled
    {
        get => (bool)GetValue(GroupingEnabledProperty);
        set
        {
            SetValue(GroupingEnabledProperty, value);
            OnPropertyChanged(nameof(GroupedButtons));
        }
    }

    /// <summary>
    /// Rebuilt on every read, so each raise of GroupedButtons yields fresh groups. With grouping
    /// off every button falls into the single TransactionCategory.None group; a null Buttons gives
    /// an empty list. Groups are ordered by category value.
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
        Loaded += TransactionButtonsCollection_Loaded;
    }

    private void TransactionButtonsCollection_Loaded(object sender, EventArgs e)
    {
        // Re-raised on Loaded because a GroupingEnabled applied via SetValue, as XAML and bindings
        // do, bypasses its CLR setter and never notifies GroupedButtons.
        OnPropertyChanged(nameof(GroupedButtons));
    }
}
