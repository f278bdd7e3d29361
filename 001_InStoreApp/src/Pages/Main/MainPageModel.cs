using InStoreApp.Pages.Create;
using InStoreApp.Pages.Home;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls;

namespace InStoreApp.Pages.Main;

/// <summary>
/// The page shown once a store is chosen: two tabs, home (quick actions, item search) and create
/// (every transaction the user may start). TabsViewModel.GoToTab switches between them.
/// </summary>
public class MainPageModel : TabsViewModel
{
    public MainPageModel()
    {
        AddTabButtons(
        [
            new TabButtonModel
            {
                Text = LanguageService.Instance["Main"],
                IconFont = "\uE88A",
                Color = AppColors.TextMedium,
                ActiveColor = AppColors.PrimaryDefault,
                ViewModelType = typeof(HomePageModel),
                IsActive = true
            },
            new TabButtonModel
            {
                Text = LanguageService.Instance["NewTransaction"],
                IconFont = "\uE145",
                Color = AppColors.TextMedium,
                ActiveColor = AppColors.PrimaryDefault,
                ViewModelType = typeof(CreatePageModel)
            }
        ]);
    }
}
