/*
 * Declares the operations the app uses to run a goods receival: create one, add or remove items by
 * scan code, and complete or delete it, each reporting its outcome as a bool.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Helpers;
using InStoreApp.Infrastructure.Extensions;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.GoodsReceival;
using InStoreApp.Models.Item;
using InStoreApp.Services.ItemTransaction.GoodsReceivalLine;
using InStoreApp.Services.SearchItem;
using InStoreBackend.Client;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.GoodsReceival;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Services.ItemTransaction.GoodsReceival;

public interface IGoodsReceivalService
{
	Task<bool> CreateNewGoodsReceival();
	/// <summary>
	/// quantityDiff defaults to 1 when the caller passes only the scan code.
	/// </summary>
	Task<bool> AddItemToGoodsReceival(string scanCode, decimal quantityDiff = 1);
	Task<bool> DeleteItemFromGoodsReceival(string scanCode);
	Task<bool> CompleteGoodsReceival();
	Task<bool> DeleteGoodsReceival();
}
