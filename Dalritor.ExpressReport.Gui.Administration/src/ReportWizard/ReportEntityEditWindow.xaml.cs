/*
 * Uses an entity edit view model as its DataContext and plugs it into the IChangeableControl save
 * flow. Saving runs the view model's Validate, shows any returned message in an error dialog
 * titled with the view model's Title, and returns false; CanSave follows the view model's
 * HasChanges.
 */
using System.Windows;
using System.Windows.Controls;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{

	/// <summary>
	/// Логика взаимодействия для ReportEntityEditWindow.xaml
	/// </summary>
	public partial class ReportEntityEditWindow : UserControl, IChangeableControl
	{
		public ReportEntityEditWindow()
		{
			InitializeComponent();
			SaveCommand = new RelayCommand(() =>{});
		}

		/// <summary>
		/// Casts the DataContext on every access, so a non-null context of another type throws.
		/// </summary>
		public ReportEntityEditViewModel ViewModel => (ReportEntityEditViewModel)DataContext;

		public bool SaveChanges()
		{
			var message = ViewModel.Validate();
			if (message == null)
				return true;

			ViewModel.UiService.ShowMessageDialog(message, ViewModel.Title, Core.Components.ButtonsType.Ok, Core.Components.IconType.Error);
			return false;
		}

		public void RejectChanges()
		{
		}

		public bool IsChanged => true;

		public bool CanSave => ViewModel.HasChanges;

		public RelayCommand SaveCommand { get; }

		public string ChangebleObjectDisplayName => null;
	}
}
