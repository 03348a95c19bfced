/*
 * Shows a modal editor for a recursion path of link steps. EditPath wraps the given path in a view
 * model set as the form's DataContext and shows it through the UI service. Only on confirmation
 * does it turn the edited steps back into tuples of link type, reflected type name and property
 * name.
 */
using System;
using System.Linq;
using System.Windows;
using Dalritor.Core.DataStruct;
using static Dalritor.Core.DataStruct.RetrieveOptions;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
	public partial class RecursionPathEditorForm
	{
		public RecursionPathEditorForm()
		{
			InitializeComponent();
		}

		// Static helper methods
		public static Tuple<LinkType, string, string>[] EditPath(EntityType sourceType, Tuple<LinkType, string, string>[] path, IUIApplicationService uiService)
		{
			var viewModel = new RecursionPathEditorViewModel(sourceType, path);
			var form = new RecursionPathEditorForm
			{
				DataContext = viewModel
			};
			var dialogResult = uiService.ShowWpfDialog(form);
			// Both false and null count as cancel, so callers get null rather than their original
			// path.
			if (dialogResult != true)
			{
				return null;
			}
			// Return new path
			return viewModel.Path.Select(it => new Tuple<LinkType, string, string>(it.LinkType, it.PropertyInfo.ReflectedType.Name, it.PropertyInfo.Name)).ToArray();
		}

		// ViewModel property
		private RecursionPathEditorViewModel ViewModel
		{
			// The cast throws if DataContext is anything else; EditPath always sets it before
			// showing.
			get { return (RecursionPathEditorViewModel) DataContext; }
		}


		private void AddButton_OnClick(object sender, RoutedEventArgs e)
		{
			if (AddButton.ContextMenu != null)
			{
				// A left click does not open a context menu by itself, so the menu is anchored to
				// the button and opened here.
				AddButton.ContextMenu.PlacementTarget = AddButton;
				AddButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
				AddButton.ContextMenu.IsOpen = true;
			}
		}

		private void RemoveButton_OnClick(object sender, RoutedEventArgs e)
		{
			ViewModel.RemoveItem();
		}

		private void OkButton_OnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void CancelButton_OnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
	}
}
