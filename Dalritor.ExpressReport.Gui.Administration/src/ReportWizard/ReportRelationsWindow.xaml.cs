/*
 * Code-behind for the relations editor control. It hands out a ribbon category defined in its
 * resources, with the control itself as that category's DataContext. A double click on the grid is
 * forwarded to the view model's EditCurrent.
 */
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Ribbon;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    public partial class ReportRelationsWindow : UserControl, ICommandsProviderControl
    {
        public ReportRelationsWindow()
        {
            InitializeComponent();
        }

        public RibbonPageCategory GetRibbonPageCategory()
        {
            // The category comes from the control's resources, and setting its DataContext to this
            // control makes its bindings resolve against the control.
            RibbonPageCategory category = (RibbonPageCategory)Resources["RibbonPageCategory"];
            category.DataContext = this;
            return category;
        }

        private ReportRelationsViewModel ViewModel
        {
            // Casting here assumes the DataContext is a ReportRelationsViewModel.
            get { return (ReportRelationsViewModel)DataContext; }
        }

        private void RelationsGridControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.EditCurrent();
        }
    }
}
