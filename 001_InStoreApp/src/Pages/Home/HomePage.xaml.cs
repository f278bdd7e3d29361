namespace InStoreApp.Pages.Home;

/// <summary>
/// Home page
/// </summary>
public partial class HomePage
{
  /// <summary>
  /// Initializes a new instance of the <see cref="HomePage"/> class.
  /// </summary>
  public HomePage() => InitializeComponent();
}
