/*
 * Holds bindable lists of reason and action codes and the user's current picks, raising change
 * notifications through SetProperty so bound views refresh. Subclasses override the virtual
 * members to decide whether action codes show, when moving on is allowed, and what the next step
 * does; the base next command does nothing. Back navigation goes through the injected navigation
 * service.
 */
using LibMobileMaui.Infrastructure.NavigationService;
using InStoreApp.Models;
using System.Collections.Generic;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;

public class ReasonCodePageModel(INavigationService navigationService) : ObservableObject
{
    private List<ReasonCode> _reasonCodes;
    private List<ReasonCode> _actionCodes;
    private ReasonCode _selectedReasonCode;
    private ReasonCode _selectedActionCode;

    public List<ReasonCode> ReasonCodes
    {
        get => _reasonCodes;
        set => SetProperty(ref _reasonCodes, value);
    }

    public List<ReasonCode> ActionCodes
    {
        get => _actionCodes;
        set => SetProperty(ref _actionCodes, value);
    }

    public ReasonCode SelectedReasonCode
    {
        get => _selectedReasonCode;
        set => SetProperty(ref _selectedReasonCode, value);
    }

    public ReasonCode SelectedActionCode
    {
        get => _selectedActionCode;
        set => SetProperty(ref _selectedActionCode, value);
    }

    public virtual bool ShowActionCode => true;
    /// <summary>
    /// Computed on each read; setting SelectedReasonCode raises a notification only for that
    /// property, not for this one.
    /// </summary>
    public virtual bool GoNext => SelectedReasonCode is not null;

    public virtual string Title { get; set; }
    /// <summary>
    /// Each read builds a new command instance.
    /// </summary>
    public virtual ICommand GoNextCommand => new Command(() => { });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () => { await navigationService.GoBack(true); });
}
