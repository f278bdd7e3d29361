/*
 * Filters cart lines into not processed, processed, or all sections.
 */
namespace InStoreApp.Models.Cart.Section;
public enum LineSectionGroup
{
    NotProcessed,
    Processed,
    All,
}
