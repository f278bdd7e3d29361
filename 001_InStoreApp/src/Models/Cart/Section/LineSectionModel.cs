/*
 * Data for a cart line section: its group, name and count.
 */
namespace InStoreApp.Models.Cart.Section;

public class LineSectionModel
{
    public LineSectionGroup LineSection { get; set; }

    public string Name { get; set; }
    public int Count { get; set; }
}
