/*
 * Pairs each view type with its view model type in a ViewRegistration singleton and builds views
 * from that pairing. The Register methods add the pairing plus transient registrations of both
 * types. ResolvePage and the ResolveView overloads get a new view model, look up its pairing,
 * resolve a new view from the running app's services and bind the two. SetBindingContext then runs
 * the view model's initialization and, for pages with lifecycle-aware view models, attaches a
 * PageLifecycleBehavior.
 */
using AsyncAwaitBestPractices;
using LibMobileMaui.Infrastructure.NavigationService;
using Microsoft.Extensions.DependencyInjection;
using Mopups.Pages;

namespace LibMobileMaui.Infrastructure.Extensions;

public static class ContainerExtensions
{
    public static IServiceCollection RegisterPopup<TView, TViewModel>(this IServiceCollection container)
        where TView : PopupPage =>
        container.RegisterInternal<TView, TViewModel>();

    public static IServiceCollection RegisterPage<TView, TViewModel>(this IServiceCollection container)
        where TView : Page =>
        container.RegisterInternal<TView, TViewModel>();

    public static IServiceCollection RegisterView<TView, TViewModel>(this IServiceCollection container)
        where TView : View =>
        container.RegisterInternal<TView, TViewModel>();

    private static IServiceCollection RegisterInternal<TView, TViewModel>(this IServiceCollection container)
    {
        // Each call adds one more ViewRegistration instance, and all of them are found through
        // IEnumerable<ViewRegistration>; transient lifetimes give a fresh view and view model on
        // every resolve.
        return container.AddSingleton(CreateViewRegistration(typeof(TView), typeof(TViewModel)))
            .AddTransient(typeof(TView))
            .AddTransient(typeof(TViewModel));
    }

    private static ViewRegistration CreateViewRegistration(Type view, Type viewModel)
    {
        ArgumentNullException.ThrowIfNull(view);
        ArgumentNullException.ThrowIfNull(viewModel);

        return new ViewRegistration { View = view, ViewModel = viewModel };
    }

    /// <summary>
    /// setModel runs before binding and before Initialize, so values it sets are visible there; the
    /// view itself comes from the app's global services, not from the services argument.
    /// </summary>
    public static Page ResolvePage<TViewModel>(this IServiceProvider services, Action<TViewModel>? setModel = null)
    {
        var resgistration = ResolveRegistration(typeof(TViewModel));

        var viewModel = services.GetRequiredService<TViewModel>();
        setModel?.Invoke(viewModel);

        return SetBindingContext(resgistration.ViewModel, viewModel) is Page page
            ? page
            : throw new InvalidOperationException(
                $"Registered view for '{typeof(TViewModel).FullName}' does not inherit from Page");
    }

    public static BindableObject ResolveView<TViewModel>(Action<TViewModel>? setModel = null)
    {
        var resgistration = ResolveRegistration(typeof(TViewModel));

        var viewModel = IPlatformApplication.Current!.Services.GetRequiredService<TViewModel>();
        setModel?.Invoke(viewModel);

        return SetBindingContext(resgistration.ViewModel, viewModel);
    }

    public static BindableObject ResolveView(this Type viewModelType)
    {
        var resgistration = ResolveRegistration(viewModelType);

        var viewModel = IPlatformApplication.Current!.Services.GetRequiredService(viewModelType);

        return SetBindingContext(resgistration.ViewModel, viewModel);
    }

    private static ViewRegistration ResolveRegistration(Type viewModelType)
    {
        var registrations = IPlatformApplication.Current!.Services.GetService<IEnumerable<ViewRegistration>>();
        var registration =
            registrations?.FirstOrDefault(x => x.ViewModel == viewModelType);

        // With several registrations for one view model, the first one added wins; with none, this
        // throws.
        return registration
               ?? throw new InvalidOperationException(
                   $"Unable to resolve ViewRegistration for '{viewModelType.FullName}'. Did you remember to register it?");
    }
    
    private static BindableObject SetBindingContext(Type viewModelType, object resolvedViewModel)
    {
        var registration = ResolveRegistration(viewModelType);

        if (IPlatformApplication.Current!.Services.GetRequiredService(registration.View) is not BindableObject
            bindableObject)
        {
            throw new InvalidOperationException(
                $"Registered view for '{viewModelType.FullName}' does not inherit from BindableObject");
        }

        // The binding context is set before Initialize, so the view is already bound when
        // initialization runs.
        bindableObject.BindingContext = resolvedViewModel;

        if (resolvedViewModel is IInitialize initializeOnlySync)
        {
            initializeOnlySync.Initialize();
        }

        if (resolvedViewModel is IInitializeAsync initializeOnlyAsync)
        {
            // Not awaited: the view is returned while async initialization may still be running,
            // and its exceptions do not reach the caller.
            initializeOnlyAsync.Initialize().SafeFireAndForget();
        }

        // Only pages get the lifecycle behavior; a plain View with a lifecycle-aware view model
        // gets none.
        if (bindableObject is Page page
            && (bindableObject.BindingContext is IPageLifecycleAware || bindableObject.BindingContext is IAppLifecycleAware))
        {
            page.Behaviors.Add(new PageLifecycleBehavior(page));
        }

        return bindableObject;
    }
}
