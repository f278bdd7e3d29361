/*
 * Lists count groups fetched from the count-group service and lets the user filter them by name
 * and start counting one. The full list is kept in _countGroups, while DisplayedCountGroups holds
 * what the view shows. Search and clear rebuild the displayed collection from the full list. Data
 * is reloaded each time the page appears, and a successful start moves on to the count-group page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Models.CountGroup;
using InStoreApp.Pages.ItemTransaction.CountGroup.CountGroup;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreBackend.Contracts.CountGroup;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.ItemTransaction.CountGroup.SelectCountGroup;

public class SelectCountGroupPageModel : ObservableObject, IInitialize, IPageLifecycleAware
{
	private readonly ICountGroupService _countGroupService;
	private readonly INavigationService _navigationService;
	private readonly IPopupService _popupService;

	public SelectCountGroupPageModel(ICountGroupService countGroupService, INavigationService navigationService, IPopupService popupService)
	{
		_countGroupService = countGroupService;
		_navigationService = navigationService;
		_popupService = popupService;

		// Fields start empty rather than null, so search and clear can run before any load has
		// finished.
		_searchText = string.Empty;
		_countGroups = Array.Empty<CountGroupHeader>();
		_displayedCountGroups = [];
	}

	private string _searchText;
	private IEnumerable<CountGroupHeader> _countGroups;
	private ObservableRangeCollection<CountGroupHeader> _displayedCountGroups;

	public ObservableRangeCollection<CountGroupHeader> DisplayedCountGroups
	{
		get => _displayedCountGroups;
		set => SetProperty(ref _displayedCountGroups, value);
	}

	public string SearchText
	{
		get => _searchText;
		set => SetProperty(ref _searchText, value);
	}

	public Command SearchCommand => new Command(() =>
	{
		if (string.IsNullOrWhiteSpace(SearchText))
		{
			DisplayedCountGroups = [.. _countGroups];
			return;
		}

		// Contains here is ordinal and case-sensitive: searching "Dairy" matches "Dairy A" but not
		// "dairy a".
		DisplayedCountGroups = [.. _countGroups.Where(x => x.Name.Contains(SearchText))];
	});

	public Command ClearSearchCommand => new Command(() =>
	{
		// Only the displayed list is reset; SearchText keeps its value.
		DisplayedCountGroups = [.. _countGroups];
	});

	public AsyncCommand BackCommand => new AsyncCommand(async () =>
	{
		await _navigationService.GoBack(true);
	});

	public ICommand StartCountListCommand => new AsyncCommand<CountGroupHeader>(async (countGroup) =>
	{
		if (countGroup is null)
		{
			return;
		}

		bool success = await _countGroupService.StartCounting(countGroup);

		// Navigation happens only when StartCounting reports success; on false the user stays on
		// this page.
		if (success)
		{
			await _navigationService.NavigateTo<CountGroupPageModel>(null, true);
		}
	});


	public void Initialize()
	{
		
	}

	public void OnAppearing()
	{
		GetCountGroups().SafeFireAndForget();
	}

	public void OnDisappearing()
	{
		
	}

	public Task GetCountGroups()
	{
		// The displayed collection is emptied in place before loading. When the service returns no
		// groups, the previous _countGroups is kept, but nothing is shown until a search or clear
		// rebuilds the view.
		_displayedCountGroups.Clear();

		return _popupService.LoadingIndicator(async () =>
		{
			var countGroups = await _countGroupService.GetCountGroups();

			if (countGroups.Any())
			{
				_countGroups = countGroups;
				DisplayedCountGroups = [.. _countGroups];
			}
		});
	}
}
