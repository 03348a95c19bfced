/*
 * Exposes the UI metadata of a reference entity type (display name, description, category and
 * visibility flag) as editable properties for a DevExpress property grid. Each getter reads
 * through the UIMetaProperty helpers on the wrapped type, and each setter writes through them. The
 * view model therefore keeps no copy of its own, and the entity type stays the single place the
 * values live. Every setter writes first and only then raises the change for its own property
 * name, so a listener that re-reads the property gets the new value.
 */
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using UIMetaProperty = Dalritor.Core.DataStruct.Meta.UIMetaProperty;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    public class BaseReferenceEntityTypeViewModel: EntityTypeViewModel
    {
        /// <summary>
        /// Kept so the accessors below can hand the entity type to the UIMetaProperty helpers.
        /// </summary>
        private readonly BaseReferenceEntityType _entityType;

        public BaseReferenceEntityTypeViewModel(BaseReferenceEntityType entityType)
            :base(entityType)
        {
            _entityType = entityType;
        }

        /// <summary>
        /// Overrides the base DisplayName so the grid edits the display name stored in the entity
        /// type's UI metadata; TemplateKey selects the editor template registered under that key.
        /// </summary>
        [LocalizedDisplayName("DisplayName")]
        [LocalizedDescription("DisplayNameDescription", true)]
        [Category("Интерфейс")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "DisplayName")]
        public override string DisplayName
        {
            get => UIMetaProperty.GetDisplayName(_entityType);
            set
            {
                UIMetaProperty.SetDisplayName(_entityType, value);
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        [LocalizedDisplayName("Description")]
        [LocalizedDescription("DescriptionDescription", true)]
        [Category("Интерфейс")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "Description")]
        public string Description
        {
            get => UIMetaProperty.GetDescription(_entityType);
            set
            {
                UIMetaProperty.SetDescription(_entityType, value);
                OnPropertyChanged(nameof(Description));
            }
        }

        [LocalizedDisplayName("Category")]
        [LocalizedDescription("CategoryDescription", true)]
        [Category("Интерфейс")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "Category")]
        public string Category
        {
            get => UIMetaProperty.GetCategory(_entityType);
            set
            {
                UIMetaProperty.SetCategory(_entityType, value);
                OnPropertyChanged(nameof(Category));
            }
        }

        /// <summary>
        /// Uses the BrowsableBoolean template rather than a text one because the value is a bool.
        /// </summary>
        [LocalizedDisplayName("Browsable")]
        [LocalizedDescription("BrowsableDescription", true)]
        [Category("Интерфейс")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "BrowsableBoolean")]
        public bool Browsable
        {
            get => UIMetaProperty.GetBrowsable(_entityType);
            set
            {
                UIMetaProperty.SetBrowsable(_entityType, value);
                OnPropertyChanged(nameof(Browsable));
            }
        }
    }
}
