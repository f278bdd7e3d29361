/*
 * Backs a searchable bottom sheet that lists items. Assigning the source collection also makes it
 * the displayed collection, whose setter recounts the items and raises change notices for the
 * count and for both empty flags. Every command defaults to a no-op until a subclass overrides it
 * or a caller assigns one. Setting the search text to blank runs the clear command before the text
 * is stored.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets.CollectionBottomSheet
{
    public class CollectionBottomSheetViewModel : ObservableObject, IAwaitablePopup
    {
        private string _searchText = string.Empty;
        public virtual string SearchText
        {
            get { return _searchText; }
            set
            {
                // Empty or whitespace-only text runs the clear command before the new value is
                // stored and announced; null skips the command and is stored as is.
                if (value != null && string.IsNullOrWhiteSpace(value))
                {
                    ClearSearchCommand.Execute(null);
                }
                base.SetProperty(ref _searchText, value);
            }
        }

        public virtual ICommand ClearSearchCommand { get; set; } = new Microsoft.Maui.Controls.Command(() => { });
        public virtual ICommand SearchCommand => new Microsoft.Maui.Controls.Command(() => { });

        public string ResultsText { get; set; } = "results";

        public virtual string Header { get; set; } = "Search";
        public string PlaceholderText { get; set; } = string.Empty;

        private IEnumerable<object> _collectionSourceOrginal = [];
        public IEnumerable<object> CollectionSourceOrginal
        {
            get { return _collectionSourceOrginal; }
            set
            {
                base.SetProperty(ref _collectionSourceOrginal, value);
                // Each new source also becomes the displayed collection, replacing any display
                // that was set separately.
                CollectionDisplay = value;
                OnPropertyChanged(nameof(CollectionCount));
            }
        }

        private IEnumerable<object> _collectionDisplay = [];
        public IEnumerable<object> CollectionDisplay
        {
            get { return _collectionDisplay; }
            set
            {
                base.SetProperty(ref _collectionDisplay, value);

                // The count is cached so the string property needn't enumerate again. The value
                // must not be null, because Count() on null throws.
                collectionCount = CollectionDisplay.Count();

                OnPropertyChanged(nameof(CollectionCount));
                OnPropertyChanged(nameof(IsCollectionEmpty));
                OnPropertyChanged(nameof(IsCollectionNotEmpty));

            }
        }
        private int collectionCount;
        public string CollectionCount
        {
            get
            {
                // Above 100 the count is floored to a hundred and given a plus: 250 gives "200+"
                // and 101 gives "100+", while exactly 100 shows "100".
                if (collectionCount > 100)
                {
                    return (Math.Floor(collectionCount / 100.0) * 100).ToString() + "+";
                }
                return collectionCount.ToString();
            }
        }
        /// <summary>
        /// Both flags enumerate the display on every read, unlike the cached count.
        /// </summary>
        public bool IsCollectionEmpty => !CollectionDisplay.Any();
        public bool IsCollectionNotEmpty => CollectionDisplay.Any();

        public virtual ICommand ItemClickCommand { get; set; } = new Microsoft.Maui.Controls.Command(() => { });

        public TaskCompletionSource<object> AwaitResult { get; set; }
    }
}
