/*
 * Forwards the grid and editor events of a ribbon window for editing user profiles to the
 * UserProfilesEditorViewModel taken from DataContext. The join-filter and fictive sub-catalog
 * buttons defer their work through the dispatcher, open an editor on the current branch and write
 * the result back into the owning edit. Tree nodes load their children when expanded. Closing asks
 * the view model first and then refreshes profiles in a catalog tree control looked up by name.
 * Profiles are sorted so that the fake-profile category comes first.
 */
using System;
using System.Windows;
using System.ComponentModel;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Common.Resource;

namespace Dalritor.Wpf.Controls.Tree.ProfilesEditor
{
	public partial class UserProfilesEditorWindow : DXRibbonWindow
	{
		public UserProfilesEditorWindow()
		{
			InitializeComponent();

			// Lets the branches grid focus a row as soon as it is shown.
			BranchesGrid.AllowInitiallyFocusedRow = true;
		}

		/// <summary>
		/// Null when DataContext is anything else, and the handlers below use it directly, so they
		/// require the window to be bound to this view model.
		/// </summary>
		public UserProfilesEditorViewModel ViewModel => DataContext as UserProfilesEditorViewModel;


		private void JoinFilterButtonEdit_OnDefaultButtonClick(object sender, RoutedEventArgs e)
		{
			// BeginInvoke runs the editor after the current click handling returns, and the owning
			// edit is then found from the event's original source.
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				var edit = BaseEdit.GetOwnerEdit(e.OriginalSource as DependencyObject);
				if (edit == null)
				{
					return;
				}

				// The edit's value is replaced only when the editor returns true, and otherwise
				// the existing text stays.
				if (ViewModel.CurrentBranch.ShowJoinFilterEditor(edit.EditValue as string, out var joinFilter))
				{
					edit.EditValue = joinFilter;
				}
			}));
		}

		private void FictiveSubCatalogButtonEdit_OnDefaultButtonClick(object sender, RoutedEventArgs e)
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				// The result is read back from CurrentBranch.FictiveSubCatalog afterwards rather
				// than returned, so the edit is rewritten even when nothing changed.
				ViewModel.CurrentBranch.ShowFictiveSubCatalogEditor();

				var edit = BaseEdit.GetOwnerEdit(sender as DependencyObject);
				if (edit != null)
				{
					edit.EditValue = ViewModel.CurrentBranch.FictiveSubCatalog;
				}
			}));
		}

		private void TreeListView_OnNodeExpanding(object sender, TreeListNodeAllowEventArgs e)
		{
			var vm = (TreeNodeViewModel)e.Row;
			// The cast requires every row of this tree to be a TreeNodeViewModel, whose children
			// are created just before the node opens.
			vm.PopulateChildren();
		}

		private void UserProfilesEditorWindow_OnClosing(object sender, CancelEventArgs e)
		{
			// A false answer cancels the close and also skips the tree refresh below.
			if (!ViewModel.AskForClose())
			{
				e.Cancel = true;
				return;
			}

			// If no control has this name, or its DataContext is not a WpfTreeControlViewModel,
			// the window closes without refreshing.
			var tree = ViewModel.UiApplicationService.GetWpfControl("NewCatalogTree_Wpf");
			if ((tree as FrameworkElement)?.DataContext is WpfTreeControlViewModel vm)
			{
				vm.RefreshProfiles();
			}
		}


		private void ProfilesGrid_OnGotFocus(object sender, RoutedEventArgs e) => ViewModel.IsProfilesFocused = true;
		private void ProfilesGrid_OnLostFocus(object sender, RoutedEventArgs e) => ViewModel.IsProfilesFocused = false;

		private void UserProfilesEditorWindow_OnLoaded(object sender, RoutedEventArgs e) => ProfilesGrid.Focus();

		private void PropertyGrid_OnCellValueChanged(object sender, CellValueChangedEventArgs args)
		{
			// Reloads the property grid so that dependent values show, then has the view model
			// re-evaluate its command states.
			PropertyGrid.InvalidateData();
			ViewModel.UpdateCommands();
		}

		private void ButtonInfoManual_OnClick(object sender, RoutedEventArgs e)
		{
			var edit = BaseEdit.GetOwnerEdit(sender as DependencyObject);
			if (edit == null)
				return;
			edit.EditValue = null;
		}
		
		private void ProfilesGrid_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// For example, a fake category on the left gives -1 and sorts first, and so does a
			// pair where both sides are the fake category. Other pairs compare ordinally, so "B"
			// sorts before "a".
			string catSource = e.Value1 as string;
			string catDest = e.Value2 as string;
			string catFake = Dalritor.Common.Resource.Properties.Resources.FakeUserProfile_Category;
			if (catSource == catFake)
			{
				e.Result = -1;
			}
			else if (catDest == catFake)
			{
				e.Result = 1;
			}
			else
			{
				e.Result = String.Compare(catSource, catDest, StringComparison.Ordinal);
			}

			// Marks the comparison as supplied so the grid uses Result instead of its own
			// comparison.
			e.Handled = true;
		}
	}
}
