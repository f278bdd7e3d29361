/*
 * Lists the two fields a count group search can filter by.
 */
namespace InStoreApp.Bottomsheets.SelectCountGroup;

public enum SelectCountGroupFilter
{
    CreatedDate,
    CountGroupName,
}
