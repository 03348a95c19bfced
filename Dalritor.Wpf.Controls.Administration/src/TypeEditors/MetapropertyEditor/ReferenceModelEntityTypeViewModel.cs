/*
 * Shows the storage and restriction settings of a stored business type in a property grid. Each
 * setting is read and written straight through a metaproperty of the type, and each write is
 * followed by a change notice for the edited property. The converters are built once over the same
 * type and are hidden from the grid, where the editor templates named by TemplateKey are defined.
 * The prohibited actions are stored as one flag value but shown as a list of chosen items, and the
 * getter and setter convert between the two forms.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.DataStruct.Meta;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    /// <summary>
    /// Property-grid wrapper of a stored business type: abstractness, the table, the indexes, the
    /// validation checks and the prohibited actions. Like the other type view models it writes
    /// straight into the type's metaproperties.
    /// </summary>
    public class ReferenceModelEntityTypeViewModel : EmbeddedEntityTypeViewModel
    {
        /// <summary>
        /// Kept as the specific type so that the metaproperties of stored types can be reached; the
        /// base class receives the same object.
        /// </summary>
        private readonly ReferenceModelEntityType _entityType;

        public ReferenceModelEntityTypeViewModel(ReferenceModelEntityType entityType)
            : base(entityType)
        {
            _entityType = entityType;
            // Each converter is built once per view model, over the same type.
            EntityOrderDisplayConverter = new EntityOrderDisplayConverter(entityType);
            ClusteredIndexConverter = new ClusteredIndexConverter(entityType);
            IndexDisplayConverter = new IndexDisplayConverter(entityType);
            CheckListConverter = new CheckListConverter(entityType);
        }

        /// <summary>
        /// Hidden from the grid, so that only settings appear as rows.
        /// </summary>
        [Browsable(false)]
        public EntityOrderDisplayConverter EntityOrderDisplayConverter { get; }

        [Browsable(false)]
        public ClusteredIndexConverter ClusteredIndexConverter { get; }

        [Browsable(false)]
        public IndexDisplayConverter IndexDisplayConverter { get; }

        [Browsable(false)]
        public CheckListConverter CheckListConverter { get; }

        [LocalizedDisplayName("IsAbstract_DisplayName")]
        [LocalizedDescription("IsAbstract_Description", true)]
        [Category("Хранение")]
        public bool IsAbstract
        {
            get => MetaProperty.GetValue(_entityType, ReferenceModelEntityType.IsAbstractTypeMetaProperty);
            set
            {
                // Every setter writes first and then raises the change, so the grid and the
                // metaproperty page, which turns any change into Changed, see the new value.
                MetaProperty.SetValue(_entityType, ReferenceModelEntityType.IsAbstractTypeMetaProperty, value);
                OnPropertyChanged(nameof(IsAbstract));
            }
        }

        [LocalizedDisplayName("IsTableType_DisplayName")]
        [LocalizedDescription("IsTableType_Description", true)]
        [Category("Хранение")]
        public bool IsTableType
        {
            get => MetaProperty.GetValue(_entityType, ReferenceModelEntityType.IsTableTypeMetaProperty);
            set
            {
                MetaProperty.SetValue(_entityType, ReferenceModelEntityType.IsTableTypeMetaProperty, value);
                OnPropertyChanged(nameof(IsTableType));
            }
        }

        /// <summary>
        /// TemplateKey picks the grid's editor template for this row; the value itself stays a
        /// plain string in the metaproperty.
        /// </summary>
        [LocalizedDisplayName("ClusteredIndex")]
        [LocalizedDescription("ClusteredIndexDescription", true)]
        [Category("Хранение")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "ClusteredIndex")]
        public string ClusteredIndex
        {
            get => MetaProperty.GetValue(_entityType, ReferenceModelEntityType.ClusteredIndexMetaProperty);
            set
            {
                MetaProperty.SetValue(_entityType, ReferenceModelEntityType.ClusteredIndexMetaProperty, value);
                OnPropertyChanged(nameof(ClusteredIndex));
            }
        }

        [LocalizedDisplayName("ClusteredIndexUnique")]
        [LocalizedDescription("ClusteredIndexUniqueDescription", true)]
        [Category("Хранение")]
        public bool ClusteredIndexUnique
        {
            // Uniqueness of the clustered index is held as its own flag, apart from the index
            // text.
            get => MetaProperty.GetValue(_entityType, ReferenceModelEntityType.ClusteredIndexUniqueMetaProperty);
            set
            {
                MetaProperty.SetValue(_entityType, ReferenceModelEntityType.ClusteredIndexUniqueMetaProperty, value);
                OnPropertyChanged(nameof(ClusteredIndexUnique));
            }
        }

        [LocalizedDisplayName("IndexesDisplayName")]
        [LocalizedDescription("IndexesDescription", true)]
        [Category("Хранение")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "Indexes")]
        public string Indexes
        {
            // All indexes are kept together as one string and edited through the Indexes template.
            get => MetaProperty.GetValue(_entityType, ReferenceModelEntityType.IndexMetaProperty);
            set
            {
                MetaProperty.SetValue(_entityType, ReferenceModelEntityType.IndexMetaProperty, value);
                OnPropertyChanged(nameof(Indexes));
            }
        }

        [LocalizedDisplayName("CheckList")]
        [LocalizedDescription("CheckListDescription", true)]
        [Category("Ограничения")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "CheckList")]
        public string CheckList
        {
            // The validation checks are kept as one string and edited through the CheckList
            // template.
            get => MetaProperty.GetValue(_entityType, ReferenceModelEntityType.ChecklistMetaProperty);
            set
            {
                MetaProperty.SetValue(_entityType, ReferenceModelEntityType.ChecklistMetaProperty, value);
                OnPropertyChanged(nameof(CheckList));
            }
        }

        /// <summary>
        /// The choices of the prohibited actions; the first, "no restriction", excludes the others.
        /// Each choice is boxed once, so the editor's selected items are these same objects.
        /// </summary>
        [Browsable(false)]
        public List<object> ProhibitFlagsList { get; } = new List<object>
        {
            ProhibitFlags.None,
            ProhibitFlags.Add,
            ProhibitFlags.Edit,
            ProhibitFlags.Delete
        };

        /// <summary>
        /// The prohibited actions as the items chosen in a multiple-choice list: "no restriction"
        /// alone, or the single flags that are set.
        /// </summary>
        [LocalizedDisplayName("ProhibitDisplayName")]
        [LocalizedDescription("ProhibitDescription", true)]
        [Category("Ограничения")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "ProhibitAttribute")]
        public List<object> ProhibitAttribute
        {
            get
            {
                var flags = ReadOnlyMetaProperty.GetProhibitAttribute(_entityType);
                // Skip(1) leaves out None; a flag counts as chosen when all of its bits are set,
                // so stored flags of Add and Delete give the items Add and Delete.
                var result = ProhibitFlagsList.Skip(1).Where(flag => (flags & (ProhibitFlags)flag) == (ProhibitFlags)flag).ToList();
                // With no flag set the list holds None alone, so the editor always shows at least
                // one chosen item.
                return result.Any() ? result : new List<object> { ProhibitFlagsList[0] };
            }
            set
            {
                // A null list counts as empty and items that are not flags are ignored; the flags
                // are OR-ed starting from None, so choosing None together with Edit stores Edit
                // alone, and an empty choice stores None.
                var flags = (value ?? new List<object>()).OfType<ProhibitFlags>()
                    .Aggregate(ProhibitFlags.None, (current, flag) => current | flag);
                ReadOnlyMetaProperty.SetProhibitAttribute(_entityType, flags);
                OnPropertyChanged(nameof(ProhibitAttribute));
            }
        }
    }
}
