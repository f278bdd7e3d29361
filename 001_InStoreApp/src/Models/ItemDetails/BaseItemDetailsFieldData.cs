/*
 * Abstract observable base for item-details fields. Instances are ordered by the underlying value
 * of their ItemDetailsField, so sorting a collection groups fields in enum-value order.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace InStoreApp.Models.ItemDetails;

public abstract class BaseItemDetailsFieldData : ObservableObject, IComparable<BaseItemDetailsFieldData>
{
    protected BaseItemDetailsFieldData( ItemDetailsField fieldName )
    {
        FieldName = fieldName;
    }
    
    public ItemDetailsField FieldName { get; }
    
    public int CompareTo(BaseItemDetailsFieldData? other)
    {
        if ( ReferenceEquals( this, other ) ) return 0;
        // Any instance sorts after null.
        if ( ReferenceEquals( null, other ) ) return 1;
        return FieldName.CompareTo( other.FieldName );
    }
}
