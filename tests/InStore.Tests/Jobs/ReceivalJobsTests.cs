/*
 * Tests goods receival, shipment preparation and holding, resuming or discarding a cart, all in
 * store 1. Each test starts its own seeded backend and a host already inside a transaction. The
 * test then sends the host the same commands a user's taps and scans would produce. Each test
 * checks the page shown in `host.Screen`, and the carts, stock, orders, packages and storages left
 * in `backend.Store`. Expected stock values are the seeded figures in the class summary plus
 * whatever the test counted, so a change to the seed changes these numbers.
 */
using InStore.Tests.Support;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStore.Tests.Jobs;

/// <summary>
/// Goods receival, preparing a shipment and holding, resuming or discarding
/// a transaction, driven through the host as a user in store 1 (City Centre). Seeded there:
/// stock shoe 101 12, socks 104 40, bottle 105 20, headlamp 107 3; order 5001 (101 x6, 102 x6,
/// 107 x4), order 5002 (104 x24, 105 x12), package 7001 (104 x10, 105 x6); storages 9002 and 9003.
/// </summary>
public class ReceivalJobsTests
{
    /// <summary>
    /// Barcodes that book socks 104 and bottle 105, as the stock each scan raises shows.
    /// </summary>
    private const string Socks = "7070000001048", Bottle = "7070000001055";


    [Fact]
    public async Task Manual_goods_receival_adds_the_scanned_quantities_to_stock()
    {
        // Every test gets a fresh backend and host that are disposed at its end, so each one
        // starts from the seeded stock and finds no carts left by another test.
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Goods receipt");
        await host.Do("GoToManualGoodsReceival");

        // Each scan counts one unit: two socks scans and one bottle scan take stock from 40 to 42
        // and from 20 to 21 once the cart is confirmed.
        await host.Do($"scan {Socks}");
        await host.Do($"scan {Socks}");
        await host.Do($"scan {Bottle}");
        // Stock changes only after FinishCart and then Confirm, which is why the assertions come
        // after both steps.
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: GoodsReceivalManualDonePage", host.Screen);
        Assert.Equal(42, backend.Store.StockOf(1, 104));
        Assert.Equal(21, backend.Store.StockOf(1, 105));
    }

    [Fact]
    public async Task Order_from_the_sheet_reset_after_check_all_receives_only_what_is_counted_after()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Goods receipt");
        await host.Do("GoToFindDelivery");
        await host.Do($"ItemClick {host.Item("Id=5001 ")}");

        // CheckAllCart counts every line of order 5001, and Reset count then clears all of those
        // counts. Only the headlamp line (QuantityToPick=4) is filled after the reset, so stock
        // 107 goes from 3 to 7 and shoe 101 stays at 12, even though the order listed six.
        await host.Do("CheckAllCart");
        await host.Do("Settings");
        await host.Do(host.Item("Text=Reset count"));
        await host.Do("AcceptButton");
        await host.Do($"AddOrRemoveAll {host.Item("QuantityToPick=4 ")}");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: GoodsReceivalOrderDonePage", host.Screen);
        Assert.Equal(7, backend.Store.StockOf(1, 107));
        Assert.Equal(12, backend.Store.StockOf(1, 101));
        // A received order is removed from the backend's order list.
        Assert.DoesNotContain(backend.Store.Data.Orders, o => o.Number == 5001);
    }

    [Fact]
    public async Task Scanning_an_order_number_on_the_start_page_opens_that_order_and_an_unknown_one_is_not_found()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Goods receipt");

        // An unknown order number raises a not-found alert and creates no cart; AcceptButton
        // closes the alert before the next scan.
        await host.Do("scan 9999");
        Assert.Contains("TitleText=No orders found", host.Screen);
        Assert.Empty(backend.Store.Carts);
        await host.Do("AcceptButton");

        await host.Do("scan 5002");
        Assert.Contains("== page: GoodsReceivalOrderPage \"Order #5002\"", host.Screen);
        // Order 5002 lists socks and bottle, so the cart opened by scanning its number has exactly
        // two lines.
        Assert.Equal(2, backend.Store.Carts.Values.OfType<GoodsReceivalOrderCart>().Single(c => c.OrderNumber == "5002").Lines.Count);
    }

    [Fact]
    public async Task Package_receives_the_scanned_and_the_filled_lines_into_stock()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Goods receipt");
        await host.Do("GoToFindDelivery");
        await host.Do("ShowPackages");
        await host.Do($"ItemClick {host.Item("Id=7001 ")}");

        // The package lists socks x10 and bottle x6. Two socks scans count 2, and AddOrRemoveAll
        // fills the bottle line to 6. Stock becomes 40+2=42 and 20+6=26: the socks the package
        // lists but nobody counted are not received.
        await host.Do($"scan {Socks}");
        await host.Do($"scan {Socks}");
        await host.Do($"AddOrRemoveAll {host.Item("QuantityToPick=6 ")}");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: GoodsReceivalPackageDonePage", host.Screen);
        Assert.Equal(42, backend.Store.StockOf(1, 104));
        Assert.Equal(26, backend.Store.StockOf(1, 105));
        // A received package is removed from the backend's package list.
        Assert.DoesNotContain(backend.Store.Data.Packages, p => p.Number == 7001);
    }

    [Fact]
    public async Task Shipment_is_refused_once_emptied_and_ships_the_storage_added_after_with_its_packaging()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Prepare shipment");
        await host.Do("GoToPrepareShipment");
        // A storage's contents open in the "Add storage" sheet itself; back returns to its list.
        await host.Do($"ShowDetails {host.Item("ExternalIdentifier=9003 ")}");
        // Storage 9003 holds two pairs of wool socks, and its contents show inside the same sheet.
        Assert.Contains("Item=Wool socks  ItemQuantity=2", host.Screen);
        await host.Do("GoBack");
        Assert.Contains("TitleText=Add storage", host.Screen);
        // Storage 9002 is added to the shipment cart.
        await host.Do($"ItemClick {host.Item("ExternalIdentifier=9002 ")}");

        // The cart line with StorageId=2 is the storage just added, as the #9002 title of its
        // details popup confirms.
        await host.Do($"GoToDetails {host.Item("StorageId=2 ")}");
        Assert.Contains("== popup: ShipmentStorageContentBottomsheet", host.Screen);
        Assert.Contains("TitleText=#9002", host.Screen);
        await host.Do("Close");
        // Removing the only storage leaves the cart empty. FinishCart then shows the "add at least
        // one" alert instead of moving on.
        await host.Do($"Expand {host.Item("StorageId=2 ")}");
        await host.Do(host.Item("Text=Remove storage unit"));
        await host.Do("FinishCart");
        Assert.Contains("MessageText=Add at least one storage unit", host.Screen);
        await host.Do("AcceptButton");

        // SearchFor reopens the storage list so that 9003 can be added in its place.
        await host.Do("SearchFor");
        await host.Do($"ItemClick {host.Item("ExternalIdentifier=9003 ")}");
        await host.Do("FinishCart");
        // On the finish page the packaging is counted: one blue container and two pallets.
        // Validating shows the pallet count of 2 before Confirm.
        await host.Do("IncreaseBlueConteiners");
        await host.Do("IncreasePaletts");
        await host.Do("IncreasePaletts");
        await host.Do("ValidatePrimaryButton");
        Assert.Contains("Name=Pallets  Value=2", host.Screen);
        await host.Do("Confirm");

        Assert.Contains("== page: PrepareShipmentDonePage", host.Screen);
        // The shipped storage 9003 leaves the backend's storages. Storage 9002, which was taken
        // out of the cart, stays.
        Assert.DoesNotContain(backend.Store.Data.Storages, s => s.ExternalIdentifier == 9003);
        Assert.Contains(backend.Store.Data.Storages, s => s.ExternalIdentifier == 9002);
    }

    [Fact]
    public async Task Back_holds_the_cart_starting_again_resumes_it_and_the_settings_sheet_discards_it()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Goods receipt");
        await host.Do("GoToManualGoodsReceival");
        await host.Do($"scan {Socks}");

        // Going back and accepting the prompt holds the cart as Paused and returns to the main
        // page.
        await host.Do("Back");
        await host.Do("AcceptButton");
        Assert.Contains("== page: MainPage", host.Screen);
        var cart = backend.Store.Carts.Values.OfType<GoodsReceivalManualCart>().Single();
        Assert.Equal(CartStatus.Paused, cart.Status);

        // Opening the same transaction and start page again finds the held cart and asks whether
        // to resume it. The captured `cart` object then turns Active with its single socks line,
        // so the resumed cart is the same one that was held.
        await host.Do(host.Item("Text=Goods receipt "));
        await host.Do("GoToManualGoodsReceival");
        Assert.Contains("TitleText=Resume transaction?", host.Screen);
        await host.Do("AcceptButton");
        Assert.Contains("== page: GoodsReceivalManualPage", host.Screen);
        Assert.Equal(CartStatus.Active, cart.Status);
        Assert.Single(cart.Lines);

        // Discarding from the settings sheet marks the cart Deleted and returns to the main page.
        await host.Do("Settings");
        await host.Do(host.Item("Text=Discard transaction"));
        await host.Do("AcceptButton");
        Assert.Contains("== page: MainPage", host.Screen);
        Assert.Equal(CartStatus.Deleted, cart.Status);
    }

    [Fact]
    public async Task A_held_order_is_resumed_from_its_header_and_discarded_from_the_finish_page()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Goods receipt");
        await host.Do("GoToFindDelivery");
        await host.Do($"ItemClick {host.Item("Id=5001 ")}");
        // Every line is counted before the order is held, so the resume can be checked to keep
        // those counts.
        await host.Do("CheckAllCart");
        await host.Do("Back");
        await host.Do("AcceptButton");
        var cart = backend.Store.Carts.Values.OfType<GoodsReceivalOrderCart>().Single();
        Assert.Equal(CartStatus.Paused, cart.Status);

        await host.Do(host.Item("Text=Goods receipt "));
        await host.Do("GoToFindDelivery");
        // The held order appears in the delivery list with Status=Paused; opening it resumes the
        // same cart with all lines still counted.
        await host.Do($"ItemClick {host.Item("Status=Paused")}");
        Assert.Contains("== page: GoodsReceivalOrderPage \"Order #5001\"", host.Screen);
        Assert.Equal(CartStatus.Active, cart.Status);
        Assert.All(cart.Lines, l => Assert.True(l.IsCounted));

        // Deleting from the finish page discards the counted order without receiving anything, so
        // headlamp stock stays at its seeded 3.
        await host.Do("FinishCart");
        await host.Do("DeleteCart");
        await host.Do("AcceptButton");
        Assert.Equal(CartStatus.Deleted, cart.Status);
        Assert.Equal(3, backend.Store.StockOf(1, 107));
    }
}
