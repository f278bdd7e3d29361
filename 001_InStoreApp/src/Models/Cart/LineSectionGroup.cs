/*
 * Names three groupings of cart lines: not yet processed, processed, or both together.
 */
using Ardalis.SmartEnum;

namespace InStoreApp.Models.Cart;

public enum LineSectionGroup
{
    NotProcessed = 0,
    Processed,
    All
}
