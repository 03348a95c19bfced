/*
 * Wraps one EntityTypeIndex for display in a list and property grid, writing ViolationText and
 * Filter straight through to the wrapped index and raising change notification for them. Caption
 * is computed from the index, so owners that change the index's contents call FirePropertyChanged
 * to refresh it.
 */
using System;
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Common.Resource;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder;
using Dalritor.Wpf.Controls.Dialogs;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.Controls;
using DevExpress.Xpf.Printing;
using Microsoft.Scripting.Utils;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.Editors.IndexesEditor
{    
    public class IndexViewModel : ViewModelBase
    {
        public IndexViewModel(EntityTypeIndex entityTypeIndex)
        {
            // A null index is rejected here because every property reads from it.
            if (entityTypeIndex == null) throw new ArgumentNullException(nameof(entityTypeIndex));
            EntityTypeIndex = entityTypeIndex;
        }

        /// <summary>
        /// Hidden from property grids, like Caption, leaving ViolationText and Filter for editing.
        /// </summary>
        [Browsable(false)]
        public EntityTypeIndex EntityTypeIndex { get; }

        [Browsable(false)]
        public string Caption => EntityTypeIndex.Caption;

        [LocalizedDisplayName("EntityTypeIndexViolationTextDisplayName")]
        public string ViolationText
        {
            get => EntityTypeIndex.ViolationText;
            set
            {
                EntityTypeIndex.ViolationText = value;
                OnPropertyChanged(nameof(ViolationText));
            }
        }

        [LocalizedDisplayName("IndexFilter")]
        public string Filter
        {
            get => EntityTypeIndex.Filter;
            set
            {
                EntityTypeIndex.Filter = value;
                OnPropertyChanged(nameof(Filter));
            }
        }

        /// <summary>
        /// Exposes the protected notification to callers, for use after the wrapped index has been
        /// changed in place.
        /// </summary>
        public void FirePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
