/*
 * Ribbon category holding a list of pages; Clear and Order work on the list and then pass down to
 * each page.
 */
using System.Windows.Media;
using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Ribbon
{
    public class CategoryModel : ViewModelBase
    {
        private Color _color;
        private string _title;

        public ObservableList<PageModel> Pages { get; }

        public bool IsDefault { get; set; } = true;

        public CategoryModel()
        {
            Pages = new ObservableList<PageModel>();
        }

        /// <summary>
        /// Clears each page's contents first, then empties the page list.
        /// </summary>
        public void Clear()
        {
            foreach (var page in Pages)
                page.Clear();

            Pages.Clear();
        }

        /// <summary>
        /// Keeps every page and only asks each one to remove what belongs to the named module, so
        /// pages left empty stay in the list.
        /// </summary>
        public void Clear(string moduleName)
        {
            foreach (var page in Pages)
                page.Clear(moduleName);
        }

        /// <summary>
        /// Sorts pages by OrderNum, then lets each page order its own contents.
        /// </summary>
        public void Order()
        {
            Pages.Sort(page => page.OrderNum);

            foreach (var page in Pages)
                page.Order();
        }

        public string Name
        {
            get;
            set;
        }

        public Color Color
        {
            get { return _color; }
            set { SetPropertyValue(ref _color, value, nameof(Color)); }
        }

        public string Title
        {
            get { return _title; }
            set { SetPropertyValue(ref _title, value, nameof(Title)); }
        }
    }
}
