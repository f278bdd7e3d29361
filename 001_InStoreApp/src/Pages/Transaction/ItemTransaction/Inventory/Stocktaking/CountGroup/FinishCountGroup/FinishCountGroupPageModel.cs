/*
 * Backs the review step before a count group is submitted. CheckCart counts lines counted above
 * and below stock and sets a warning, and SetSummaryInfo shows those counts. Confirm checks the
 * comment, submits the cart with it through the count group service and opens the done page as the
 * new root. DeleteCartCommand cancels the cart only after the user agrees to discard it.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.FinishCountGroup;

public class FinishCountGroupPageModel : FinishTransactionPageModel
{
    private readonly ICountGroupService _countGroupService;
    private readonly ISamplePopups _samplePopups;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public FinishCountGroupPageModel(IAppState appState,
        ICountGroupService countGroupService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ISamplePopups samplePopups) : base(appState, navigationService, popupService, quickActionsManager)
    {
        _countGroupService = countGroupService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public override string Title
    {
        get
        {
            if (!string.IsNullOrEmpty(Cart?.Name))
            {
                return Cart.Name;
            }
            else
            {
                return LanguageService.Instance["Transaction_CountFromList"];
            }
        }
    }

    public override string MadeBy => LanguageService.Instance["CountedBy"];

    public int DeviationPlus { get; set; }

    public int DeviationMinus { get; set; }

    /// <summary>
    /// Exposes the shared base cart field as a count group cart; the cast throws if the base holds
    /// another cart type.
    /// </summary>
    public CountGroupCartModel Cart
    {
        get { return (CountGroupCartModel)_cart; }
        set { SetProperty(ref _cart, value); }
    }

    /// <summary>
    /// Each step runs only if the previous one returned true, so a rejected comment or a failed
    /// submit leaves the user on this page.
    /// </summary>
    public override ICommand Confirm =>
       new AsyncCommand(async () => 
       {
           await _popupService.LoadingIndicator(async () =>
           {
               var success = await CheckComment();

               if (success)
               {
                   success = await _countGroupService.ConfirmCountGroupCart(Comment);
               }

               if (success)
               {
                   // Opening the done page as root drops this finish page from the stack, so back
                   // navigation cannot return to a submitted cart.
                   await _navigationService.NavigateTo<CountGroupDonePageModel>(null, isRootPage: true);
               }
           }, 150);
       });


    /// <summary>
    /// Reads the counts set by CheckCart and shows them as 0 until it has run; the minus count is
    /// shown negated in the error color, so 2 under-counted lines appear as -2.
    /// </summary>
    public override void SetSummaryInfo()
    {
        OnPropertyChanged(nameof(Title));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString(CultureInfo.CurrentCulture)));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString(CultureInfo.CurrentCulture))
        { ValueColor = AppColors.ErrorInput });

        OnPropertyChanged(nameof(SummaryInfo));
    }

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        // The answer is reused to hold the cancel result, so the app goes home only if the user
        // agreed and the service also reported success.
        var wantToDelete = await _samplePopups.AskAboutDiscard();

        await _popupService.LoadingIndicator(async () =>
        {
            if (wantToDelete == true)
            {
                wantToDelete = await _countGroupService.CancelCountGroupCart();
            }

            if (wantToDelete == true)
            {
                BackToHomePage.Execute(null);
            }
        }, 150);
    });

    public override void CheckCart()
    {
        // For example, lines counted 5, 2 and 4 against stock 4, 4 and 4 give one plus and one
        // minus deviation, so the warning shows 2.
        DeviationPlus = Cart.Lines.Count(line => line.Quantity.Quantity > line.InStock);
        DeviationMinus = Cart.Lines.Count(line => line.Quantity.Quantity < line.InStock);

        // With no deviations WarningMessage is left unchanged rather than cleared.
        if (DeviationMinus != 0 || DeviationPlus != 0)
        {
            WarningMessage = string.Format(CultureInfo.CurrentCulture, LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
        }
    }
}
