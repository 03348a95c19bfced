/*
 * Lets the user tick entity types in a tree grid and narrow the grid's search by typing. When a
 * collapsed node with children is ticked or unticked, the node's check-state handler copies the
 * new state to every descendant. It does this inside a single data-update batch. The shared
 * _isInEditMode flag makes the handler ignore the check events that this cascade raises itself.
 * Typed text is appended to the view's search string.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.Editors.ChildTypesListEditor
{
	public partial class ChildTypesListEditorForm : DXWindow
	{
		public ChildTypesListEditorForm()
		{
			InitializeComponent();
		}

		private void OkButton_OnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		/// <summary>
		/// Set only while CheckChildNodes runs, so the check events raised for each descendant
		/// return at once instead of cascading again.
		/// </summary>
		private bool _isInEditMode;

		private void TreeListView_OnNodeCheckStateChanged(object sender, TreeListNodeEventArgs e)
		{
			// An indeterminate (null) state is skipped. So is an expanded node, whose children are
			// visible and ticked one by one.
			if (!e.Node.IsChecked.HasValue || e.Node.IsExpanded || _isInEditMode)
				return;

			if (e.Node.HasChildren)
			{
				ChildTypesGrid.BeginDataUpdate();
				_isInEditMode = true;
				CheckChildNodes(e.Node.Nodes, e.Node.IsChecked.Value);
				ChildTypesGrid.EndDataUpdate();
				_isInEditMode = false;
			}
		}

		/// <summary>
		/// Walks depth first: a node's descendants are set before the node itself. The recursive
		/// call omits the flag, so it is true at every deeper level.
		/// </summary>
		private void CheckChildNodes(IEnumerable<TreeListNode> childNodes, bool checkValue, bool recursive = true)
		{
			foreach (var node in childNodes)
			{
				if (recursive && node.HasChildren)
					CheckChildNodes(node.Nodes, checkValue);
				node.IsChecked = checkValue;
			}
		}

		private void Grid_OnTextInput(object sender, TextCompositionEventArgs e)
		{
			// Empty, whitespace-only and Escape (U+001B) input is ignored, so those keys do not
			// change the search string.
			if (string.IsNullOrWhiteSpace(e.Text) || e.Text.Contains('\u001B'))
				return;
			View.SearchString = View.SearchString + e.Text;
		}
	}
}
