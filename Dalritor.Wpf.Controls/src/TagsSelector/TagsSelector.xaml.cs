using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.TagsSelector
{
    /// <summary>
    /// Tag choice: the tags of the list are picked with the mouse, other tags are typed separated
    /// by ';'. Its data context is a TagsSelectorViewModel; the picked tags go to its Selection as a
    /// list of objects.
    /// </summary>
    public partial class TagsSelector : UserControl
    {
        public TagsSelector()
        {
            InitializeComponent();
        }

        private TagsSelectorViewModel ViewModel => DataContext as TagsSelectorViewModel;

        /// <summary>
        /// Selects the tags that the view model already holds in Selection.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var selection = ViewModel?.Selection as IEnumerable<string>;
            if (selection == null)
                return;

            TagsList.SelectedItems.Clear();
            foreach (var tag in selection.Where(tag => TagsList.Items.Contains(tag)).ToList())
            {
                TagsList.SelectedItems.Add(tag);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null && IsLoaded)
            {
                ViewModel.Selection = TagsList.SelectedItems.Cast<object>().ToList();
            }
        }
    }
}
