/*
 * Holds the state a bottom-sheet popup binds to: header, title, message, error and loading values
 * that raise change notifications, plus footer buttons and close options. The constructor sets
 * defaults from localized resources and the library configuration, and the close command pops
 * through the injected popup service.
 */
using System;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;

namespace LibMobileMaui.Controls.BottomSheet;

public class BottomSheetPopupViewModel : PopupViewModel
{
	readonly IPopupService _popupService;

	public BottomSheetPopupViewModel(
		IPopupService popupService,
		ILibConfig libConfig)
	{
		_popupService = popupService;
		NoOptionsText = LocalizedResources.NoOptionsAvailable;

		CloseWhenBackgroundIsClicked = true;
		// Starting empty keeps IsFooterVisible false until buttons are added.
		FooterButtons = [];

		ShowCloseButton = libConfig.ShowCloseButtonBottomSheet;
	}

	string _actionHeader;
	public string ActionHeader
	{
		get => _actionHeader;
		set => SetProperty(ref _actionHeader, value);
	}

	string _titleText;
	public virtual string TitleText
	{
		get => _titleText;
		set => SetProperty(ref _titleText, value);
	}

	string _messageText;
	public string MessageText
	{
		get => _messageText;
		set => SetProperty(ref _messageText, value);
	}

	string _errorText;
	public string ErrorText
	{
		get => _errorText;
		set
		{
			// string.Equals compares ordinally, so null and an empty string count as different and
			// switching between them still notifies.
			if (!string.Equals(_errorText, value))
			{
				_errorText = value;
				OnPropertyChanged();
			}
		}
	}

	bool _isLoading;
	public bool IsLoading
	{
		get => _isLoading;
		set => SetProperty(ref _isLoading, value);
	}

	public bool CloseWhenBackgroundIsClicked { get; set; }
	public ObservableRangeCollection<BottomSheetButtonModel> FooterButtons { get; set; }
	public bool IsFooterVisible => FooterButtons.Count > 0;

	public bool ShowCloseButton { get; set; }
	/// <summary>
	/// Each read of the property builds a new AsyncCommand; running it awaits PopAsync on the
	/// service passed to the constructor.
	/// </summary>
	public virtual ICommand CloseCommand => new AsyncCommand(async () =>
	{
		await _popupService.PopAsync();
	});

	string _noOptionsText;
	public string NoOptionsText
	{
		get { return _noOptionsText; }
		set { SetProperty(ref _noOptionsText, value); }
	}
}
