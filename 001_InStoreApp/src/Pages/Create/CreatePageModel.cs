/*
 * Backs the create view. It offers the shared home header and the list of transaction buttons the
 * current user may start.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.TransactionButtons;
using InStoreApp.Views.Header;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Pages.Create;

public class CreatePageModel : ObservableObject
{
    private readonly IAppState _appState;
    private readonly ITransactionButtonsFactory _transactionButtonsFactory;
    private readonly HomeHeaderViewModel _homeHeaderViewModel;

    public CreatePageModel(IAppState appState,
        ITransactionButtonsFactory transactionButtonsFactory,
        HomeHeaderViewModel homeHeaderViewModel)
    {
        _appState = appState;
        _transactionButtonsFactory = transactionButtonsFactory;
        _homeHeaderViewModel = homeHeaderViewModel;
    }

    public HomeHeaderViewModel HomeHeaderViewModel => _homeHeaderViewModel;


    /// <summary>
    /// A new collection is built on each read. A button is kept when at least one of its
    /// transaction types maps to a cashier operation the user has access to. For example, the goods
    /// receival button, which covers three types, shows if any one of those types is permitted.
    /// Because the order comes from GetAll, buttons appear in Order.
    /// </summary>
    public ObservableCollection<TransactionButtonModel> TransactionButtons
    {
        get
        {
            var buttons = new ObservableCollection<TransactionButtonModel>();
            var filteredButtons = _transactionButtonsFactory.GetAll()
                .Where(x => x.TransactionTypes.Any(t =>
                    _appState.UserHasAccessTo(CashierOperation.TransactionTypeCashierOperationsMap[t])));

            foreach (var button in filteredButtons)
                buttons.Add(button);

            return buttons;
        }
    }
}
