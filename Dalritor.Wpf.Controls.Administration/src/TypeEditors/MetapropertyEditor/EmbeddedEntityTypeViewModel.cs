/*
 * Extends the reference entity type editor with an EntityOrder property for embedded entity types.
 * The property is read and written through GetEntityOrder and SetEntityOrder on the wrapped type.
 * The string is passed through as given; this view model neither parses nor checks it.
 */
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    public class EmbeddedEntityTypeViewModel : BaseReferenceEntityTypeViewModel
    {
        /// <summary>
        /// A separate reference to the same entity type, needed because the base class keeps its
        /// own field private.
        /// </summary>
        private readonly BaseReferenceEntityType _entityType;

        public EmbeddedEntityTypeViewModel(BaseReferenceEntityType entityType) 
            : base(entityType)
        {
            _entityType = entityType;
        }
        
        [LocalizedDisplayName("EntityOrder")]
        [LocalizedDescription("EntityOrderDescription", true)]
        [Category("Интерфейс")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "EntityOrder")]
        public string EntityOrder
        {
            get => _entityType.GetEntityOrder();
            set
            {
                _entityType.SetEntityOrder(value);
                OnPropertyChanged(nameof(EntityOrder));
            }
        }
    }
}
