/*
 * Defines a MAUI view for one item-details field that carries a ProcurementCanBeOrdered value. The
 * parent sets or binds the data through FieldData, and the view's XAML half renders it.
 */
namespace InStoreApp.Views.ItemDetailsPage
{
    /// <summary>
    /// This field is shown as a success/error marker.
    /// </summary>
    public partial class ItemDetailsFieldProcurementCanBeOrderedView : global::InStoreApp.Views.ItemDetailsPage.BaseItemDetailsFieldView
    {
        /// <summary>The backing BindableProperty for the <see cref="FieldData"/> property.</summary>
        public static readonly global::Microsoft.Maui.Controls.BindableProperty FieldDataProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FieldData", typeof(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ItemDetails.ProcurementCanBeOrdered>), typeof(global::InStoreApp.Views.ItemDetailsPage.ItemDetailsFieldProcurementCanBeOrderedView), default(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ItemDetails.ProcurementCanBeOrdered>), global::Microsoft.Maui.Controls.BindingMode.OneWay);
    
        /// <summary>
        /// Reads and writes go through GetValue and SetValue on FieldDataProperty, so bindings and
        /// property-change notifications apply; because the binding is one-way, the view does not
        /// push changes back to the source.
        /// </summary>
        public global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ItemDetails.ProcurementCanBeOrdered> FieldData
        {
            get =>(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ItemDetails.ProcurementCanBeOrdered>)base.GetValue(FieldDataProperty);
            set =>base.SetValue(FieldDataProperty, value);
        }
    
        public ItemDetailsFieldProcurementCanBeOrderedView()
        {
            // Builds the XAML-declared visual tree; it must run before any named child element is
            // touched.
            InitializeComponent();
        }
    }
}
