/*
 * Tests stocktaking by count list and count group, stock adjustment, breakage, complaint, internal
 * use and internal transfer, all in store 1. Each test drives its own host through scans, quantity
 * changes, line saves and Finish/Confirm. It then checks the done page and the stock in
 * `backend.Store`. Counts set stock outright, while the other transactions add or subtract the
 * cart quantity. The worked numbers below start from the seeded figures in the class summary. The
 * last three tests cover unknown codes, empty or uncounted carts, and leaving an internal
 * transfer.
 */
using InStore.Tests.Support;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountList;
using InStoreBackend.Contracts.InternalTransfer;

namespace InStore.Tests.Jobs;

/// <summary>
/// Stocktaking and the stock transactions, driven through the host as a user in store 1
/// (City Centre). Seeded stock there: shoe 101 12 (two shelves), shoe 102 8, shoe 103 5, socks 104 40
/// (two shelves), bottle 105 20, coffee 106 12.5 kg (sub-units).
/// </summary>
public class StockJobsTests
{
    /// <summary>
    /// Barcodes for shoe 101, shoe 102, bottle 105 and coffee 106, as shown by the stock each scan
    /// affects below.
    /// </summary>
    private const string Shoe = "7070000001017", Shoe43 = "7070000001024", Bottle = "7070000001055", Coffee = "2000000001062";


    [Fact]
    public async Task Count_list_sets_stock_to_the_counts_per_shelf_per_scan_and_in_sub_units()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Stocktaking");
        await host.Do("GoToCountItems");

        // Shoe 101 sits on two shelves. Two increases on the main shelf and one on the other give
        // a count of 3, which replaces the stock of 12.
        await host.Do($"scan {Shoe}");
        await host.Do($"IncreaseCartLineQuantity {host.Item("IsMain=True")}");
        await host.Do($"IncreaseCartLineQuantity {host.Item("IsMain=True")}");
        await host.Do($"IncreaseCartLineQuantity {host.Item("IsMain=False")}");
        await host.Do("SaveLine");
        // Three bottle scans count 3. The decrease lands on the line priced 199.00 and brings the
        // bottle count to 2, which replaces the stock of 20.
        for (var i = 0; i < 3; i++) await host.Do($"scan {Bottle}");
        await host.Do($"DecreaseCartLineQuantity {host.Item("Price=199.00")}");
        // Coffee is counted as 2 main units plus 0.5 in sub-units, so its stock goes from 12.5 to
        // 2.5.
        await host.Do($"scan {Coffee}");
        await host.Do($"Expand {host.Item("Price=349.00")}");
        await host.Do(host.Item("Text=Edit"));
        await host.Do("MainQty=2");
        await host.Do("SublvlQty=0.5");
        await host.Do("SaveLine");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: CountListDonePage", host.Screen);
        Assert.Equal(3, backend.Store.StockOf(1, 101));
        Assert.Equal(2, backend.Store.StockOf(1, 105));
        Assert.Equal(2.5m, backend.Store.StockOf(1, 106));
        // Going back from the done page returns to the main page.
        await host.Do("GoBack");
        Assert.Contains("== page: MainPage", host.Screen);
    }

    [Fact]
    public async Task Count_group_reset_set_to_zero_held_and_resumed_sets_stock_to_the_counts()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Stocktaking");
        await host.Do("GoToCountGroup");
        await host.Do($"ItemClick {host.Item("Name=Shoes")}");

        // Shoe 102 is counted in full (InStock=8). Reset count then clears that count, so it plays
        // no part in the result.
        await host.Do($"scan {Shoe43}");
        await host.Do($"AddOrRemoveAll {host.Item("InStock=8")}");
        await host.Do("Settings");
        await host.Do(host.Item("Text=Reset count"));
        await host.Do("AcceptButton");
        // One increase on each shelf counts shoe 101 as 2.
        await host.Do($"scan {Shoe}");
        await host.Do($"IncreaseCartLineQuantity {host.Item("IsMain=True")}");
        await host.Do($"IncreaseCartLineQuantity {host.Item("IsMain=False")}");
        await host.Do("SaveLine");
        await host.Do("Settings");
        // Set remaining to zero counts the untouched shoes 102 and 103 as 0. The held cart
        // therefore has three lines.
        await host.Do(host.Item("Text=Set remaining to zero"));
        await host.Do("AcceptButton");
        await host.Do("Back");
        await host.Do("AcceptButton");
        var held = backend.Store.Carts.Values.OfType<CountGroupCart>().Single();
        Assert.Equal(CartStatus.Paused, held.Status);
        Assert.Equal(3, held.Lines.Count);

        // The held group is resumed from its Paused entry and finished. Stock becomes 2 for shoe
        // 101 and 0 for shoes 102 and 103.
        await host.Do(host.Item("Text=Stocktaking "));
        await host.Do("GoToCountGroup");
        await host.Do($"ItemClick {host.Item("Status=Paused")}");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: CountGroupDonePage", host.Screen);
        Assert.Equal(2, backend.Store.StockOf(1, 101));
        Assert.Equal(0, backend.Store.StockOf(1, 102));
        Assert.Equal(0, backend.Store.StockOf(1, 103));
        await host.Do("GoBack");
        Assert.Contains("== page: MainPage", host.Screen);
    }

    [Fact]
    public async Task Stock_adjustment_applies_a_negative_and_a_positive_quantity_with_reason_codes()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Stock adjustment");
        await host.Do("GoToStockAdjustment");

        // The scan starts the shoe line at 1, and four decreases take it to -3, so stock goes from
        // 12 to 9. The bottle is saved at its scanned 1, raising its stock from 20 to 21.
        await host.Do($"scan {Shoe}");
        await host.Do($"SelectedReasonCode={host.Item("Name=Lost stock")}");
        for (var i = 0; i < 4; i++) await host.Do("DecreaseCartLineQuantity");
        await host.Do("SaveLine");
        await host.Do($"scan {Bottle}");
        await host.Do("SaveLine");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: AdjustStockDonePage", host.Screen);
        Assert.Equal(9, backend.Store.StockOf(1, 101));
        Assert.Equal(21, backend.Store.StockOf(1, 105));

        // The done page's return home is over once it is left: the next start page stays open.
        await host.Do("GoBack");
        await host.Do(host.Item("Text=Stock adjustment "));
        // The six seconds pass before the start page is checked, so any return home left over from
        // the done page would have happened by then.
        await Task.Delay(TimeSpan.FromSeconds(6));
        await host.Do("GoToStockAdjustment");
        Assert.Contains("== page: AdjustStockPage", host.Screen);
    }

    /// <summary>
    /// Runs once per transaction, each with its own reason and action code names.
    /// </summary>
    [Theory]
    [InlineData("Breakage", "GoToBreakage", "Damaged in store", "Discard")]
    [InlineData("Complaint", "GoToComplaint", "Defective", "Refund")]
    [InlineData("Internal use", "GoToInternalUse", "Store use", "Consumed")]
    public async Task Stock_transaction_needs_reason_and_action_codes_and_takes_the_items_out_of_stock(
        string transaction, string start, string reason, string action)
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, transaction);
        await host.Do(start);

        // The scan counts 1 and the increase makes it 2. The first SaveLine opens the reason and
        // action sheet instead of saving. The second, made once both codes are picked, saves the
        // line, and stock goes from 12 to 10.
        await host.Do($"scan {Shoe}");
        await host.Do("IncreaseCartLineQuantity");
        await host.Do("SaveLine");
        Assert.Contains("[ReasonActionCodeBottomsheetModel]", host.Screen);
        await host.Do($"SelectedReasonCode={host.Item($"Name={reason}")}");
        await host.Do($"SelectedActionCode={host.Item($"Name={action}")}");
        await host.Do("SaveLine");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        // Only the shared DonePage suffix is checked, because each transaction's done page has its
        // own name.
        Assert.Contains("DonePage", host.Screen);
        Assert.Equal(10, backend.Store.StockOf(1, 101));
    }

    [Fact]
    public async Task Internal_transfer_to_another_of_the_users_stores_moves_the_stock()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Internal transfer");
        await host.Do("GoToInternalTransfer");
        // The target list offers store 3 but not store 1, the working store.
        Assert.Contains("StoreNumber=3 ", host.Screen);
        Assert.DoesNotContain("StoreNumber=1 ", host.Screen);

        await host.Do($"ItemClick {host.Item("Name=Harbour Mall")}");
        // Two shoes are moved: store 1 falls from 12 to 10, and store 2 ends at 8.
        await host.Do($"scan {Shoe}");
        await host.Do("IncreaseCartLineQuantity");
        await host.Do("SaveLine");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: InternalTransferDonePage", host.Screen);
        Assert.Equal(10, backend.Store.StockOf(1, 101));
        Assert.Equal(8, backend.Store.StockOf(2, 101));
    }

    // Rules and error paths the jobs rest on.

    [Fact]
    public async Task Count_list_unknown_code_shows_not_found_and_an_empty_list_is_not_finished()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Stocktaking");
        await host.Do("GoToCountItems");

        // An unknown code raises a not-found alert. FinishCart on the still empty list does not
        // open the finish page, and the list's cart exists with no lines.
        await host.Do("scan 12345");
        Assert.Contains("TitleText=Item not found", host.Screen);
        await host.Do("AcceptButton");
        await host.Do("FinishCart");

        Assert.DoesNotContain("FinishCountListPage", host.Screen);
        Assert.Empty(backend.Store.Carts.Values.OfType<CountListCart>().Single().Lines);
    }

    [Fact]
    public async Task Count_group_is_not_finished_while_lines_are_uncounted()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Stocktaking");
        await host.Do("GoToCountGroup");
        await host.Do($"ItemClick {host.Item("Name=Shoes")}");

        // Finishing before any line is counted shows an information alert instead of the finish
        // page.
        await host.Do("FinishCart");

        Assert.DoesNotContain("FinishCountGroupPage", host.Screen);
        Assert.Contains("== popup: InformationAlert", host.Screen);
    }

    [Fact]
    public async Task Internal_transfer_back_discards_the_cart_and_leaves_stock()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Internal transfer");
        await host.Do("GoToInternalTransfer");
        await host.Do($"ItemClick {host.Item("Name=Harbour Mall")}");
        await host.Do($"scan {Shoe}");
        // One shoe line is saved. Going back and accepting deletes the transfer cart instead of
        // holding it, and the stock stays at 12.
        await host.Do("SaveLine");

        await host.Do("Back");
        await host.Do("AcceptButton");

        Assert.Contains("== page: MainPage", host.Screen);
        Assert.Equal(CartStatus.Deleted, backend.Store.Carts.Values.OfType<InternalTransferCart>().Single().Status);
        Assert.Equal(12, backend.Store.StockOf(1, 101));
    }
}
