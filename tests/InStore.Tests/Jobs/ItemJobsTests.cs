/*
 * Each test starts its own backend and drives the host through HostProcess, sending text commands
 * with host.Do and reading the printed screen from host.Screen. It then checks both that text and
 * the backend's store. await using disposes host and backend at the end of each test, so no state
 * passes from one test to the next. Cart<T> finds the one cart of a kind, and ItemListPutOnHold
 * prepares a paused item list for the two tests that resume or abandon it. Values such as stock
 * are read from the backend instead of being written into the tests.
 */
using InStore.Tests.Support;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.ItemList;
using InStoreBackend.Contracts.PurchaseOrder;

namespace InStore.Tests.Jobs;

/// <summary>
/// Item look-up, shelf locations, a transaction from an item, item lists and purchase orders,
/// driven through the host as a user in store 1 (City Centre). Seeded there: shoe
/// 101 (blue 42, on promotion, shelves A-01-1 main and WH-01; red 42 is its variant), socks 104 and
/// bottle 105 from supplier S200 (Everyday Goods), shoe from S100.
/// </summary>
public class ItemJobsTests
{
    /// <summary>
    /// These are the barcodes of the seeded shoe, socks and bottle, sent with the scan command.
    /// </summary>
    private const string Shoe = "7070000001017", Socks = "7070000001048", Bottle = "7070000001055";


    /// <summary>
    /// Single throws when there is no cart of type T or more than one, so each use also checks that
    /// exactly one such cart exists.
    /// </summary>
    private static T Cart<T>(Backend backend) => backend.Store.Carts.Values.OfType<T>().Single();

    [Fact]
    public async Task Item_search_opens_the_details_with_stock_promotion_and_variants()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);
        await host.Do("OpenItemSearch");
        await host.Do("SearchText=shoe");
        await host.Do("Search");
        await host.Do($"SelectItem {host.Item("Color=Blue  Size=42")}");

        Assert.Contains("HeaderText=Trail running shoe", host.Screen);
        // The blue shoe's stock in store 1 is read from the backend, so a change to the seed data
        // does not break this check.
        Assert.Contains($"Data={backend.Store.StockOf(1, 101)}  FieldNameString=Stock", host.Screen);
        Assert.Contains("Data=999.00  FieldNameString=PromotionPrice", host.Screen);
        Assert.Contains("DiscountPercent=", host.Screen);

        // The red variant of the same size: its own codes and stock, and no promotion.
        await host.Do($"SelectedColorModels={host.Item("Color=Red")}");
        Assert.Contains("Data=TRS100-RED-42  FieldNameString=SKU", host.Screen);
        // Item 103 is the red variant, so its SKU and stock replace the blue one's on the same
        // page.
        Assert.Contains($"Data={backend.Store.StockOf(1, 103)}  FieldNameString=Stock", host.Screen);
        Assert.DoesNotContain("PromotionPrice", host.Screen);
        Assert.DoesNotContain("DiscountPercent=", host.Screen);
    }

    [Fact]
    public async Task Scan_on_home_opens_the_details_once_and_an_unknown_code_shows_not_found()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);
        await host.Do($"scan {Socks}");
        Assert.Contains("HeaderText=Wool socks", host.Screen);

        // One scan, one details page: back is home again.
        await host.Do("BackButton");
        Assert.Contains("== page: MainPage", host.Screen);

        // This code is not seeded, so the app stays on the home page and shows the not-found
        // message there.
        await host.Do("scan 0000000000000");
        Assert.Contains("== page: MainPage", host.Screen);
        Assert.Contains("TitleText=Item not found", host.Screen);

        // With the camera: the scanner page reads the code and closes on the details.
        await host.Do("AcceptButton");
        await host.Do("Scan");
        await host.Do($"scan {Bottle}");
        Assert.Contains("HeaderText=Water bottle", host.Screen);
        Assert.DoesNotContain("ScannerPage", host.Screen);
    }

    [Fact]
    public async Task Shelf_locations_are_added_set_as_main_and_removed()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);
        await host.Do($"scan {Shoe}");

        // Three rounds of the Command menu follow, each closed with AcceptButton: add A-01-2 found
        // by searching A-01, make it main, then remove WH-01.
        await host.Do("Command");
        await host.Do(host.Item("Text=Add location"));
        await host.Do("SearchText=A-01");
        await host.Do("Search");
        await host.Do($"ItemClick {host.Item("A-01-2")}");
        await host.Do("AcceptButton");

        await host.Do("Command");
        await host.Do(host.Item("A-01-2"));
        await host.Do(host.Item("Text=Set as main"));
        await host.Do("AcceptButton");

        await host.Do("Command");
        await host.Do(host.Item("WH-01"));
        await host.Do(host.Item("Text=Remove shelf location"));
        await host.Do("AcceptButton");

        var links = backend.Store.ShelfLinks.Where(l => l is { StoreNumber: 1, ItemId: 101 }).OrderBy(l => l.ShelfId)
            .Select(l => (l.ShelfId, l.IsMain));
        // Worked result: A-01-2 became main, so it is shelf 12. A-01-1, which was main before, is
        // 11 and no longer main. WH-01 is gone, leaving two links, which the screen shows as Shelf
        // (2).
        Assert.Equal([(11, false), (12, true)], links);
        Assert.Contains("FieldNameString=Shelf (2)", host.Screen);
    }

    [Fact]
    public async Task New_transaction_from_an_item_makes_a_cart_with_it_and_details_add_to_the_open_cart()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);
        await host.Do($"scan {Socks}");
        await host.Do("ActionButton");
        await host.Do(host.Item("Text=New transaction"));
        await host.Do(host.Item("Text=Receive goods"));
        // New transaction, picked on the socks' details page, opens goods receival with the socks
        // already in its cart.
        Assert.Contains("== page: GoodsReceivalManualPage", host.Screen);

        await host.Do("SearchFor");
        await host.Do("SearchText=bottle");
        await host.Do("Search");
        await host.Do($"Details {host.Item("Water bottle")}");
        await host.Do("ActionButton");
        // Added from a details page while a cart is open, the bottle joins that cart instead of
        // starting another one.
        await host.Do("AcceptButton");

        var cart = Cart<GoodsReceivalManualCart>(backend);
        Assert.Equal(CartStatus.Active, cart.Status);
        // The cart holds socks 104 from the start and bottle 105 from the details page. Order
        // makes the check independent of line order.
        Assert.Equal([104L, 105L], cart.Lines.Select(l => l.Item.Id).Order());
    }

    [Fact]
    public async Task Item_list_started_by_a_scan_takes_items_loses_one_is_renamed_and_submitted()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Item list");
        // The first scan starts the list, which is named Monday before the other two items are
        // scanned.
        await host.Do($"scan {Socks}");
        await host.Do("UserInputValue=Monday");
        await host.Do(host.Item("Text=Next"));
        await host.Do($"scan {Bottle}");
        await host.Do($"scan {Shoe}");

        // The line id comes from the backend because the screen entry is picked by its Id= text.
        var bottleLine = Cart<ItemListCart>(backend).Lines.Single(l => l.Item.Id == 105).Id;
        await host.Do($"DeleteItem {host.Item($"Id={bottleLine}")}");
        await host.Do("Settings");
        await host.Do(host.Item("Text=Edit name"));
        await host.Do("UserInputValue=Tuesday");
        await host.Do(host.Item("Text=Save"));
        await host.Do("FinishCart");
        // The confirmation step shows the new name before Confirm submits the list.
        Assert.Contains("Value=Tuesday", host.Screen);
        await host.Do("Confirm");

        Assert.Contains("== page: ItemListDonePage", host.Screen);
        var cart = Cart<ItemListCart>(backend);
        Assert.Equal(CartStatus.Submitted, cart.Status);
        Assert.Equal("Tuesday", cart.Comment);
        // Bottle 105 was deleted, leaving shoe 101 and socks 104.
        Assert.Equal([101L, 104L], cart.Lines.Select(l => l.Item.Id).Order());
    }

    /// <summary>Starts an item list with socks in it and puts it on hold, back on the home page.</summary>
    private static async Task<HostProcess> ItemListPutOnHold(Backend backend)
    {
        var host = await HostProcess.StartTransaction(backend, "Item list");
        await host.Do("CreateNewItemList");
        await host.Do("UserInputValue=Shelf gaps");
        await host.Do(host.Item("Text=Next"));
        await host.Do($"scan {Socks}");
        // Back, confirmed with AcceptButton, is the step that leaves the cart Paused, as the first
        // test using this helper checks.
        await host.Do("Back");
        await host.Do("AcceptButton");
        return host;
    }

    [Fact]
    public async Task Item_list_put_on_hold_is_offered_again_and_resumed_with_its_items()
    {
        await using var backend = await Backend.Start();
        await using var host = await ItemListPutOnHold(backend);
        Assert.Equal(CartStatus.Paused, Cart<ItemListCart>(backend).Status);

        await host.Do(host.Item("Text=Item list "));
        await host.Do("CreateNewItemList");
        // Accepting the offer resumes the paused list instead of making a new one. A second cart
        // would also make Cart<T> below throw.
        await host.Do("AcceptButton");

        Assert.Contains("== page: ItemListPage", host.Screen);
        var cart = Cart<ItemListCart>(backend);
        Assert.Equal(CartStatus.Active, cart.Status);
        // The one socks line is found on the screen by its backend id.
        Assert.Contains($"Id={cart.Lines.Single().Id}", host.Screen);
    }

    [Fact]
    public async Task Item_list_on_hold_that_cannot_be_discarded_starts_no_second_list()
    {
        await using var backend = await Backend.Start();
        await using var host = await ItemListPutOnHold(backend);

        await host.Do(host.Item("Text=Item list "));
        await host.Do("CreateNewItemList");
        await host.Do("CancelButton");
        Cart<ItemListCart>(backend).Status = CartStatus.Submitted; // submitted elsewhere meanwhile
        // The cart was changed in the backend's store after Cancel and before this step, so the
        // app acts on a list that is no longer on hold.
        await host.Do("AcceptButton");

        Assert.Contains("== page: ItemListStartPage", host.Screen);
        Assert.DoesNotContain("InputBottomSheet", host.Screen);
        // Single checks that no second item list cart was created.
        Assert.Single(backend.Store.Carts.Values.OfType<ItemListCart>());
    }

    [Fact]
    public async Task Purchase_order_for_one_supplier_counts_repeat_scans_and_is_submitted()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Purchase order");
        await host.Do("GoToOneSupplier");
        await host.Do($"ItemClick {host.Item("Everyday Goods")}");
        await host.Do($"scan {Socks}");
        // Two scans of the same item add to one line instead of making two.
        await host.Do($"scan {Socks}");
        await host.Do("FinishCart");
        await host.Do("Confirm");

        Assert.Contains("== page: PurchaseOrderDonePage", host.Screen);
        var cart = Cart<PurchaseOrderCart>(backend);
        Assert.Equal(CartStatus.Submitted, cart.Status);
        Assert.Equal("S200", cart.Supplier?.Number);
        var line = Assert.Single(cart.Lines);
        // Worked result: one line for socks 104 with quantity 2, from the two scans.
        Assert.Equal((104L, 2m), (line.Item.Id, line.Quantity.Quantity));
    }

    [Fact]
    public async Task Purchase_order_refuses_another_suppliers_item_unless_made_for_several()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.StartTransaction(backend, "Purchase order");
        await host.Do("GoToOneSupplier");
        await host.Do($"ItemClick {host.Item("Everyday Goods")}");
        // The shoe comes from S100, not the chosen S200, so it is refused and no line is added.
        await host.Do($"scan {Shoe}");
        Assert.Contains("TitleText=Different supplier", host.Screen);
        Assert.Empty(Cart<PurchaseOrderCart>(backend).Lines);

        await host.Do("AcceptButton");
        await host.Do("Settings");
        await host.Do(host.Item("Text=Discard transaction"));
        await host.Do("AcceptButton");
        await host.Do(host.Item("Text=Purchase order "));
        // An order for several suppliers takes items from S200 and S100 alike.
        await host.Do("GoToMultipleSuppliers");
        await host.Do($"scan {Socks}");
        await host.Do($"scan {Shoe}");

        // The carts are filtered by status because the discarded order may still be held in the
        // store, and Cart<T> would then throw on two carts.
        var cart = backend.Store.Carts.Values.OfType<PurchaseOrderCart>().Single(c => c.Status == CartStatus.Active);
        // An order made for several suppliers has no single supplier set.
        Assert.Null(cart.Supplier);
        Assert.Equal([101L, 104L], cart.Lines.Select(l => l.Item.Id).Order());
    }
}
