/*
 * Holds one name and value row for a summary list, with an optional command and a value color
 * chosen when the row is created.
 */
using InStoreApp.Infrastructure;
using InStoreApp.Resources.Styles;
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace InStoreApp.Models.Summary;
public class SummaryInfo
{
   
    public SummaryInfo(string name, string value)
    {
        Name = name;
        Value = value;
        // The theme is checked only here, so a row keeps its color if the theme changes later.
        this.ValueColor = Helpers.IsLightTheme() ? InStoreApp.Resources.Styles.AppColors.TextDefault : InStoreApp.Resources.Styles.AppColors.TextDefaultDark;
    }
    public string Name { get; set; }
    public string Value { get; set; }
    public ICommand Command { get; set; }
    public Color ValueColor { get; set; }
}
