using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    /// <summary>
    /// One entry of the list of types a property may take: the type's system name, which is the
    /// stored value, with its caption and icon for the lookup.
    /// </summary>
    public class EntityTypeLookupViewModel
    {
        private readonly IEntityIconTable _entityIconTable;

        public EntityTypeLookupViewModel(EntityType entityType, IEntityIconTable entityIconTable)
        {
            EntityType = entityType;
            _entityIconTable = entityIconTable;
        }

        public EntityType EntityType { get; }

        public string SystemName => EntityType.Name;

        public string DisplayName => EntityType.DisplayName;

        /// <summary>
        /// The icon set on the type; null when none is set.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                var iconId = MetaProperty.GetValue<int?>(EntityType, EntityType.IconMetaProperty);
                return iconId.HasValue ? _entityIconTable.GetIconById(iconId)?.Bitmap : null;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
