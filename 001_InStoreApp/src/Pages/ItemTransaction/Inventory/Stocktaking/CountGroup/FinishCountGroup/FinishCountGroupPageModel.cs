/*
 * Backs the review step before a count group cart is confirmed. CheckCart counts the lines counted
 * above and below their stock and may set a deviation warning. SetSummaryInfo turns those same two
 * counts into summary rows, so CheckCart has to run first for the rows to be current. Confirm
 * checks the comment and then asks the count group service to confirm, and it moves to the done
 * page only if both succeed. DeleteCartCommand cancels the cart after a confirmation popup and
 * returns to the home page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.FinishCountGroup
{
    public class FinishCountGroupPageModel : FinishTransactionPageModel
    {
        private readonly ICountGroupService _countGroupService;
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;

        public FinishCountGroupPageModel(IAppState appState, ICountGroupService countGroupService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _countGroupService = countGroupService;
            _appState = appState;
            _navigationService = navigationService;
            _popupService = popupService;
        }

        public string Title => LanguageService.Instance["Transaction_CountFromList"];

        public string MadeBy => LanguageService.Instance["CountedBy"];

        public int DeviationPlus { get; set; }

        public int DeviationMinus { get; set; }

        /// <summary>
        /// Hides the base Cart with a typed view of the same backing field. The cast throws
        /// InvalidCastException if that field holds a different cart type.
        /// </summary>
        public new CountGroupCartModel Cart
        {
            get => (CountGroupCartModel)_cart;
            set => SetProperty(ref _cart, value);
        }

        /// <summary>
        /// A new command is built on each read. Because &amp;&amp; short-circuits, the service
        /// confirm is never attempted when CheckComment returns false.
        /// </summary>
        public ICommand Confirm => new AsyncCommand(async () =>
                                                        {
                                                            var goToDonePage = await CheckComment() && await _countGroupService.ConfirmCountGroupCart();

                                                            if (goToDonePage)
                                                            {
                                                                await _navigationService.NavigateTo<CountGroupDonePageModel>();
                                                            }
                                                        });

        public override void SetSummaryInfo()
        {
            SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString(CultureInfo.CurrentCulture)));
            // DeviationMinus holds a count of lines, so it is negated for display: 3 lines under
            // stock show as -3, in the error text colour.
            SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString(CultureInfo.CurrentCulture)) { ValueColor = Resources.Styles.AppColors.ErrorText });
            OnPropertyChanged(nameof(SummaryInfo));
        }

        public override AsyncCommand DeleteCartCommand => new(async () =>
                                                            {
                                                                // The cart is cancelled only when the popup result
                                                                // is exactly true (null counts as no) and the
                                                                // service reports that the cancel succeeded.
                                                                if (await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"],
                                                                    LanguageService.Instance["CancelCartMessage_CountGroup"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"])
                                                                    is true
                                                                    && await _countGroupService.CancelCountGroupCart())
                                                                {
                                                                    BackToHomePage.Execute(null);
                                                                }
                                                            });

        public override void CheckCart()
        {
            // A line counts as plus when its counted Quantity is above InStock and as minus when
            // it is below; lines that match count in neither. For example, counts of 5, 3 and 2
            // against stock of 4, 3 and 6 give plus 1 and minus 1.
            DeviationPlus = Cart.Lines.Count((line) => line.Quantity.Quantity > line.InStock);
            DeviationMinus = Cart.Lines.Count((line) => line.Quantity.Quantity < line.InStock);

            // When every line matches its stock, WarningMessage is left as it was.
            if (DeviationMinus != 0 || DeviationPlus != 0)
            {
                // The placeholder receives the total number of deviating lines, which is 2 in the
                // example above.
                WarningMessage = string.Format(CultureInfo.CurrentCulture, LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
            }
        }
    }
}
