/*
 * Describes one grid column for the selector dialog. It holds a binding path built from a prefix
 * plus a fixed property name, a header, and sort and group settings. Sort direction is stored
 * once, as a nullable SortDirection, and is also exposed as the DevExpress ColumnSortOrder. Either
 * form can be bound, and a change through either raises both. Sort and group indices start at -1.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm
{
    public class ColumnViewModel : ViewModelBase
    {
        public ColumnViewModel(string propertyName)
        {
            _propertyName = propertyName;
            // Default prefix binds through the wrapper's Item; for example, property name "Code"
            // gives PropertyPath "Item.Code".
            _propertyPathPrefix = "Item.";
        }

        private readonly string _propertyName;
        private string _propertyPathPrefix;
        private string _header;
        private SortDirection? _sortOrder;
        private int _sortIndex = -1;
        private int _groupIndex = -1;

        /// <summary>
        /// Not stored. Its change notification comes from the PropertyPathPrefix setter, which
        /// raises PropertyPath as well.
        /// </summary>
        public string PropertyPath => PropertyPathPrefix + _propertyName;

        public string Header
        {
            get => _header;
            set => SetPropertyValue(ref _header, value, nameof(Header));
        }

        public string PropertyPathPrefix
        {
            get => _propertyPathPrefix;
            // Null is stored as empty, and PropertyPath is raised too because it is built from
            // this prefix.
            set => SetPropertyValue(ref _propertyPathPrefix, value ?? string.Empty, nameof(PropertyPathPrefix), nameof(PropertyPath));
        }

        public SortDirection? SortOrder
        {
            get => _sortOrder;
            // Also raises DxSortOrder, which is derived entirely from this value.
            set => SetPropertyValue(ref _sortOrder, value, nameof(SortOrder), nameof(DxSortOrder));
        }

        public DevExpress.Data.ColumnSortOrder DxSortOrder
        {
            get
            {
                // Null maps to None and each SortDirection member to its DevExpress counterpart;
                // any other value throws.
                switch (SortOrder)
                {
                    case null:
                        return DevExpress.Data.ColumnSortOrder.None;
                    case SortDirection.Ascending:
                        return DevExpress.Data.ColumnSortOrder.Ascending;
                    case SortDirection.Descending:
                        return DevExpress.Data.ColumnSortOrder.Descending;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            set
            {
                // Writes through SortOrder so the same two notifications fire. An unrecognised
                // ColumnSortOrder throws ArgumentOutOfRangeException.
                switch (value)
                {
                    case DevExpress.Data.ColumnSortOrder.None:
                        SortOrder = null;
                        break;
                    case DevExpress.Data.ColumnSortOrder.Ascending:
                        SortOrder = SortDirection.Ascending;
                        break;
                    case DevExpress.Data.ColumnSortOrder.Descending:
                        SortOrder = SortDirection.Descending;
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        public int SortIndex
        {
            get => _sortIndex;
            set => SetPropertyValue(ref _sortIndex, value, nameof(SortIndex));
        }

        public int GroupIndex
        {
            get => _groupIndex;
            set => SetPropertyValue(ref _groupIndex, value, nameof(GroupIndex));
        }
    }
}
