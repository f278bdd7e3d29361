using System.Windows.Input;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

public class CollectionBottomSheetViewModel : BottomSheetPopupViewModel
{
    private bool _isCollectionEmpty;
    private bool _hasSearched;
    private int _collectionCount;
    private string _searchText = string.Empty;

    public virtual ICommand ClearSearchCommand { get; set; } = new Command(() => { });

    private IEnumerable<object> _collectionSourceOriginal = Array.Empty<object>();
    private IEnumerable<object> _collectionDisplay = Array.Empty<object>();

    /// <summary>
    /// Specify "results" displayed besides number of entries
    /// </summary>
    public string ResultsText { get; set; } = "results";

    /// <summary>
    /// Specify "special" placeholder label when search returns zero results
    /// </summary>
    public virtual string PlaceholderText { get; set; } = string.Empty;

    /// <summary>
    /// Specify the setup for custom function invoked upon clicking on collection entry
    /// </summary>
    public virtual ICommand ItemClickCommand { get; set; } = new Command(() => { });

    public CollectionBottomSheetViewModel(IPopupService popupService, ILibConfig libConfig) : base(popupService, libConfig)
    {
    }

    /// <summary>
    /// Specify the value used for search; if there are some changes > colleciton will be refreshed
    /// </summary>
    public virtual string SearchText
    {
        get => _searchText;
        set
        {
            // Empty or whitespace input, but not null, runs ClearSearchCommand before the value is
            // stored, even when the value is unchanged.
            if (value != null && string.IsNullOrWhiteSpace(value))
            {
                ClearSearchCommand.Execute(null);
            }
            SetProperty(ref _searchText, value);
        }
    }

    /// <summary>
    /// Each read returns a new no-op Command; subclasses override this to search.
    /// </summary>
    public virtual ICommand SearchCommand => new Command(() => { });

    /// <summary>
    /// If HasSearched => '... has no {{Results.ResultsText}}' else empty state message will be displayed
    /// </summary>
    public bool HasSearched
    {
        get => _hasSearched;
        set => SetProperty(ref _hasSearched, value);
    }
    /// <summary>
    /// Original set of collection
    /// </summary>
    public IEnumerable<object> CollectionSourceOriginal
    {
        get => _collectionSourceOriginal;
        set
        {
            SetProperty(ref _collectionSourceOriginal, value);
            // Setting the source also resets the displayed subset, so any active filter is
            // dropped.
            CollectionDisplay = value;
            OnPropertyChanged(nameof(CollectionCount));
        }
    }

    /// <summary>
    /// Displayed and search subset
    /// </summary>
    public IEnumerable<object> CollectionDisplay
    {
        get => _collectionDisplay;
        set
        {
            SetProperty(ref _collectionDisplay, value);
            // Count() enumerates the sequence, and a null value throws here. IsCollectionNotEmpty
            // enumerates it again.
            _collectionCount = CollectionDisplay.Count();
            OnPropertyChanged(nameof(CollectionCount));
            IsCollectionEmpty = _collectionCount == 0;
            OnPropertyChanged(nameof(IsCollectionNotEmpty));
        }
    }

    public string CollectionCount
    {
        get
        {
            // Counts above 100 round down to the hundred: 250 shows "200+", 101 shows "100+", and
            // exactly 100 shows "100".
            if (_collectionCount > 100)
            {
                return $"{Math.Floor(_collectionCount / 100.0) * 100.0}+";
            }
            else
            {
                return _collectionCount.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }
    }

    public bool IsCollectionEmpty
    {
        get => _isCollectionEmpty;
        set => SetProperty(ref _isCollectionEmpty, value);
    }

    /// <summary>
    /// This reads CollectionDisplay directly, so the CollectionDisplay setter raises its change by
    /// hand.
    /// </summary>
    public bool IsCollectionNotEmpty => CollectionDisplay.Any();
}
