/*
 * Entity edit control that also supplies ribbon commands, using the page category of its view
 * model's type data.
 */
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Ribbon;
using DevExpress.Xpf.Ribbon;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	public class RibbonReportEntityEditWindow : ReportEntityEditWindow, ICommandsProviderControl
	{
		public RibbonPageCategory GetRibbonPageCategory()
		{
			return ViewModel.TypeData.RibbonPageCategory;
		}
	}
}
