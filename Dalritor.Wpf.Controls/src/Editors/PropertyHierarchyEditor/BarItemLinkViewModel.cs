/*
 * Extends a bar item with a submenu that is filled lazily: SubItemsGetter produces the children,
 * and LoadSubItems copies them into SubItems at most once, and only when HasSubItems is set.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Scripting.Utils;

namespace Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor
{
    public class BarItemLinkViewModel : BarItemViewModel
    {
        /// <summary>
        /// Set only after a load succeeds and never reset, so later calls keep the first children
        /// even if the getter would now return others.
        /// </summary>
        private bool _isLoaded;
        public Func<ObservableCollection<BarItemLinkViewModel>> SubItemsGetter { get; set; }

        public ObservableCollection<BarItemLinkViewModel> SubItems { get; } = new ObservableCollection<BarItemLinkViewModel>();

        /// <summary>
        /// When HasSubItems is true, SubItemsGetter must be set, because invoking a null delegate
        /// throws.
        /// </summary>
        public void LoadSubItems()
        {
            if (HasSubItems && !_isLoaded)
            {
                SubItems.Clear();
                SubItems.AddRange(this.SubItemsGetter());
                _isLoaded = true;
            }
        }

        public bool HasSubItems { get; set; }
    }
}
