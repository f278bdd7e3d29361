/*
 * Helpers that walk MAUI page hierarchies: finding the page the user currently sees, finding the
 * topmost page of a given type, and tearing down a visual tree.
 */
namespace LibMobileMaui.Infrastructure.Extensions;

public static class PageExtensions
{
    /// <summary>
    /// A modal page wins over anything else; flyouts and page containers are followed down
    /// recursively, and a Shell yields its section's presented page.
    /// </summary>
    public static Page? GetCurrentPage(this Page? currentPage)
    {
        var modal = currentPage?.Navigation.ModalStack.LastOrDefault();
        if (modal != null)
        {
            return modal;
        }

        if (currentPage is FlyoutPage fp)
        {
            return fp.Detail.GetCurrentPage();
        }

        if (currentPage is Shell { CurrentItem.CurrentItem: IShellSectionController section })
        {
            return section.PresentedPage;
        }

        if (currentPage is IPageContainer<Page> container)
        {
            return container.CurrentPage.GetCurrentPage();
        }

        return currentPage;
    }
    
    /// <summary>
    /// Children are destroyed before their parent, and each element's binding context is disposed
    /// if disposable and then cleared.
    /// </summary>
    public static void Destroy(this IVisualTreeElement? el)
    {
        if (el == null)
        {
            return;
        }
        
        foreach (var child in el.GetVisualChildren())
        {
            Destroy(child);
        }

        if (el is not VisualElement element)
        {
            return;
        }

        element.Behaviors?.Clear();

        if (element.BindingContext is IDisposable disposable)
        {
            disposable.Dispose();
        }

        element.BindingContext = null;

        // Handlers without a container are left connected.
        if (element.Handler is { HasContainer: true })
        {
            element.Handler?.DisconnectHandler();
        }
    }

    /// <summary>
    /// The top of the modal stack overrides the top of the navigation stack; recursion stops once
    /// no level changes the page, and if nothing deeper matches T, root itself is tried.
    /// </summary>
    public static T? GetHandlerFromTop<T>(this Page root) where T: class
    {
        var currentPage = root;
        
        if (currentPage is FlyoutPage flyoutPage)
        {
            currentPage = flyoutPage.Detail;
        }

        if (currentPage is NavigationPage navigationPage)
        {
            currentPage = navigationPage.CurrentPage;
        }

        var topOfNavigationStack = root.Navigation.NavigationStack.LastOrDefault();
        var topOfModalStack = root.Navigation.ModalStack.LastOrDefault();

        if (topOfNavigationStack is NavigationPage innerNavigationPage)
        {
            currentPage = innerNavigationPage.CurrentPage;
        }

        if (topOfModalStack is NavigationPage modalNavigationPage)
        {
            currentPage = modalNavigationPage.CurrentPage;
        }

        if (currentPage != root)
        {
            return GetHandlerFromTop<T>(currentPage) ?? (root as T);
        }

        return (currentPage as T) ?? (root as T);
    }
}
