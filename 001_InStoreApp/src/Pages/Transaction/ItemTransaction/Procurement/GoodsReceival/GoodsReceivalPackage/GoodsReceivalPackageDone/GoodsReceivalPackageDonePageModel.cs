/*
 * Supplies the done page shown after a package goods receival completes, overriding only its title
 * and completion text with localized strings while everything else comes from the shared done-page
 * base.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackageDone;

public class GoodsReceivalPackageDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalPackageDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalPackage"];

    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalPackage"];
}
