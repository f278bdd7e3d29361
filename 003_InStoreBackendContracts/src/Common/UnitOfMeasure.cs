/*
 * Units of measure numbered from 1; Piece is the line default.
 */
namespace InStoreBackend.Contracts.Common
{
    public enum UnitOfMeasure
    {
        Piece = 1,
        Kilogram = 2,
        Liter = 3,
        Gram = 4,
        Meter = 5,
        Meter2 = 6,
        Hour = 7
    }
}
