/*
 * Converts backend goods-receival cart contracts into app-side models. The cart factory copies the
 * header fields and maps each backend line through the line factory, which hands the item and
 * quantity conversion to their own model factories.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreApp.Models.GoodsReceival;

public class GoodsReceivalCartLineModel : CartLineModel
{
	public static GoodsReceivalCartLineModel FromBackendCartLine(GoodsReceivalCartLine line)
	{
		var cartLine = new GoodsReceivalCartLineModel
		{
			Gtin = line.Gtin,
			Item = ItemModel.FromBackendItem(line.Item),
			Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity),
		};

		return cartLine;
	}
}

public class GoodsReceivalCartModel : CartModel
{
	public required IList<GoodsReceivalCartLineModel> Lines { get; set; }

	public static GoodsReceivalCartModel FromBackendCart(GoodsReceivalCart cart)
	{
		var model = new GoodsReceivalCartModel
		{
			Id = cart.Id,
			TransactionType = cart.TransactionType,
			Status = cart.Status,
			CreatedDate = cart.CreatedDate,
			Lines = [.. cart.Lines.Select(GoodsReceivalCartLineModel.FromBackendCartLine)],
			CreatedBy = cart.Owner,
		};

		return model;
	}
}
