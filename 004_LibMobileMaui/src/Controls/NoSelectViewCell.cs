namespace LibMobileMaui.Controls;

public class NoSelectViewCell : ViewCell
{
    
}

#if ANDROID
/// <summary>
/// Removes Android list selection highlighting: cells cannot take focus, and the parent ListView
/// gets a transparent selector and cache color hint.
/// </summary>
public class NoSelectViewCellHandler : Microsoft.Maui.Controls.Handlers.Compatibility.ViewCellRenderer
{
    protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, Android.Views.ViewGroup parent, Android.Content.Context context)
    {
        var cell = (Android.Views.View)base.GetCellCore(item, convertView, parent, context);
        cell.Focusable = false;
        cell.FocusableInTouchMode = false;
        
        // Only a ListView parent carries a selector, so other parents are left unchanged.
        if ((parent is Android.Widget.ListView lv))
        {
            lv.SetSelector(Android.Resource.Color.Transparent);
            lv.CacheColorHint = Android.Graphics.Color.Transparent;
        }
        
        return cell;
    }
}
#endif
