/*
 * Tells whether the identifier named by the binding parameter equals the value stored under
 * MainIdentifier in app storage, ignoring case.
 */
using LibMobileMaui.Infrastructure.AppStorage;
using Microsoft.Extensions.DependencyInjection;
using System.Globalization;

namespace InStoreApp.Converters;
public class ShowIdentifierConverter : IValueConverter
{
	private readonly IAppStorage _appStorage;
	/// <summary>
	/// Storage is resolved once from the current platform application's services. If there is no
	/// app or no registered service, it stays null and Convert compares against an empty string.
	/// </summary>
	public ShowIdentifierConverter()
	{
		IPlatformApplication? app = IPlatformApplication.Current;

		_appStorage = app?.Services.GetService<IAppStorage>();
	}

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		string mainIdentifier = _appStorage?.Get("MainIdentifier") ?? string.Empty;

		// A parameter that is not a string gives false.
		if (parameter is string identifierKey)
			return string.Equals(mainIdentifier, identifierKey, StringComparison.OrdinalIgnoreCase);

		return false;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		=> new NotSupportedException("Two-way conversion not supported for ShowIdentifierConverter.");
}
