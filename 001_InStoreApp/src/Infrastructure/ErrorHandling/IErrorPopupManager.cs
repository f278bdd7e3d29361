/*
 * Error popups come either from a correlation id plus an optional API error code, or from a title
 * and description.
 */
namespace InStoreApp.Infrastructure.ErrorHandling;

using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;

public interface IErrorPopupManager
{
    Task ShowErrorPopup(string correlationId, InStoreApiErrorCode? code = null);

    Task ShowErrorPopup(string title, string description);
}
