/*
 * Defines the completion page shown after a package goods receival, reusing the base done-page
 * behaviour and supplying only its localized texts.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageDone;

public class GoodsReceivalPackageDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalPackageDonePageModel(ItemTransactionPageDependencies dependencies)
        : base(dependencies)
    {
    }

    /// <summary>
    /// Both texts are looked up again on each read.
    /// </summary>
    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalPackage"];
    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalPackage"];
}
