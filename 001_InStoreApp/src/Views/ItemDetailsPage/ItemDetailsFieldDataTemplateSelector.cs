/*
 * Picks the display template for an item-details field from the runtime type of its
 * ItemDetailsFieldData payload, so each payload kind gets its own layout.
 */
using InStoreApp.Models.ItemDetails;
using InStoreApp.Models.ShelfLocation;

namespace InStoreApp.Views.ItemDetailsPage;

public class ItemDetailsFieldDataTemplateSelector : DataTemplateSelector
{
	/// <summary>
	/// Fallback for any item matching no case, null included.
	/// </summary>
	public DataTemplate InvalidTemplate { get; set; }
	public DataTemplate BoolTemplate { get; set; }
	public DataTemplate StringTemplate { get; set; }
	public DataTemplate LongStringTemplate { get; set; }
	public DataTemplate OnlyValueStringTemplate { get; set; }

	public DataTemplate ProcurementCanBeOrderedTemplate { get; set; }
	public DataTemplate ShelfLocationTemplate { get; set; }


	/// <summary>
	/// Type patterns match each closed generic exactly, so ItemDetailsFieldData with any other
	/// payload type falls through to InvalidTemplate.
	/// </summary>
	protected override DataTemplate? OnSelectTemplate(object item, BindableObject container) =>
		item switch
		{
			ItemDetailsFieldData<string> => StringTemplate,
			ItemDetailsFieldData<bool> => BoolTemplate,
			ItemDetailsFieldData<TwoLineSectionModel> => LongStringTemplate,
			ItemDetailsFieldData<OnlyValueSectionModel> => OnlyValueStringTemplate,
			ItemDetailsFieldData<ProcurementCanBeOrdered> => ProcurementCanBeOrderedTemplate,
			ItemDetailsFieldData<ShelfLocationModel> => ShelfLocationTemplate,
			_ => InvalidTemplate,
		};
}
