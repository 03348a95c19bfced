/*
 * Lists view settings, supplies a ribbon category taken from its resources and bound to itself,
 * and sorts the entity-type caption column by inheritance instead of by text.
 */
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public partial class ListViewSettingsListForm : UserControl, ICommandsProviderControl
    {
        public ListViewSettingsListForm()
        {
            InitializeComponent();
        }

        public ListViewSettingsListFormVm ViewModel => DataContext as ListViewSettingsListFormVm;

        public RibbonPageCategory GetRibbonPageCategory()
        {
            var formRibbonCategory = (RibbonPageCategory)Resources["FormRibbonCategory"];
            // Setting the DataContext to this form lets the category's bindings resolve against
            // it.
            formRibbonCategory.DataContext = this;
            return formRibbonCategory;
        }

        private void GridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Other columns keep the grid's default sort because Handled stays false.
            if (e.Column.FieldName != nameof(ListViewSettingsVm.EntityTypeCaption))
            {
                return;
            }

            // Captions are matched by DisplayName against the entity type and its base types;
            // First throws if none matches.
            var orderedTypes = ViewModel.EntityType.GetBaseTypesAndSelf(true).ToArray();
            var type1Caption = orderedTypes.First(t => t.DisplayName == e.Value1.ToString());
            var type2Caption = orderedTypes.First(t => t.DisplayName == e.Value2.ToString());

            // A derived type sorts after its base: 1 when type1 inherits from type2, otherwise -1.
            e.Result = type1Caption == type2Caption
                ? 0
                : type1Caption.InheritsFrom(type2Caption) ? 1 : -1;
            e.Handled = true;
        }
    }
}
