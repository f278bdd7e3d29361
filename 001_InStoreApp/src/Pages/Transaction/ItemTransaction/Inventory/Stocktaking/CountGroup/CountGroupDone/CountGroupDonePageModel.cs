/*
 * Supplies the done screen's heading and completion message for a finished count group; the
 * heading is the cart's name, or a generic localized label when there is none.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone;

public class CountGroupDonePageModel : DoneTransactionPageModel
{
    public CountGroupDonePageModel(TransactionPageDependencies dependencies) : base(dependencies) { }

    /// <summary>
    /// Null when the base Cart is missing or is another cart type, which is why Title reads it with
    /// ?. before falling back.
    /// </summary>
    private Models.Stocktaking.CountGroup.CountGroupCartModel CountGroupCart => Cart as Models.Stocktaking.CountGroup.CountGroupCartModel;

    public override string Title
    {
        get
        {
            if (!string.IsNullOrEmpty(CountGroupCart?.Name))
            {
                return CountGroupCart.Name;
            }
            else
            {
                return LanguageService.Instance["Transaction_CountFromList"];
            }
        }
    }

    public override string CompletionText => LanguageService.Instance["Completed_CountGroup"];
}
