/*
 * Dialog window that closes with a true DialogResult when its button is clicked, and turns text
 * typed into its grid into the grid view's search string.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.SelectIcon
{
	/// <summary>
	/// Interaction logic for SelectImageWindow.xaml
	/// </summary>
	public partial class SelectImageWindow
	{
		public SelectImageWindow()
		{
			InitializeComponent();
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}

		private void GridControl_OnTextInput(object sender, TextCompositionEventArgs e)
		{
			base.OnTextInput(e);
			// Blank input, or text that contains character code 27, leaves the search unchanged.
			if (string.IsNullOrWhiteSpace(e.Text) || e.Text.Contains((char)27))
			{
				return;
			}
			// A single character of code 8 drops the last search character: "abc" becomes "ab",
			// and an empty search stays empty.
			if (e.Text.Length == 1 && e.Text[0] == 8)
			{
				int length = GridView.SearchString.Length;
				if (length > 0)
				{
					GridView.SearchString = GridView.SearchString.Remove(length - 1);
				}
				return;
			}
			// Any other text is appended, so typing builds the search string one keystroke at a
			// time.
			GridView.SearchString += e.Text;
		}
	}
}
