/*
 * Design-time model for the editor of one record property inside a layout item. It registers
 * itself as that item's editor, shows the property's caption and calculation formula read-only,
 * and when an editor kind is chosen it creates the control and places it in the item's Content.
 * Prefixes are prepended to the property's name and caption.
 */
using System.ComponentModel;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
    /// <summary>
    /// Базовый класс редакторов свойств сущности
    /// </summary>
    public class EditorLayoutDesignViewModel : LayoutItemEditorDesignViewModel
    {
        #region Поля

        /// <summary>
        /// Protected so that derived editor models can read the edited property.
        /// </summary>
        protected readonly IRuntimePropertyInfo EntityPropertyInfo;
        private readonly string _prefix;
        private readonly string _prefixCaption;
        private EditorCreatorViewModel _editorType;

        #endregion

        #region .ctor

        public EditorLayoutDesignViewModel(LayoutItemDesignViewModel parentViewModel, IRuntimePropertyInfo entityPropertyInfo, string prefix, string prefixCaption)
        {
            // Kept because the EditorType setter writes the created control into this layout item.
            ParentViewModel = parentViewModel;
            EntityPropertyInfo = entityPropertyInfo;
            _prefix = prefix;
            _prefixCaption = prefixCaption;
            parentViewModel.EditorDesignViewModel = this;
        }

        #endregion
        [Browsable(false)]
        protected LayoutItemDesignViewModel ParentViewModel { get; }

        [Category("Отображение")]
        [DisplayName("Свойство типа")]
        [ReadOnly(true)]
        public string PropertyCaption => _prefixCaption + EntityPropertyInfo.Caption;

        [Category("Отображение")]
        [DisplayName("Формула вычисления")]
        [ReadOnly(true)]
        public string CalculationExpression => PatternMetaProperty.GetPattern(EntityPropertyInfo);

        [Browsable(false)]
        public bool IsCalculated => MetaPropertyHelper.IsCalculatedProperty(EntityPropertyInfo);

        [Category("Отображение")]
        [Description("Один из зарегестрированных редакторов для данного типа свойства")]
        [DisplayName("Редактор")]
        [PropertyGridEditor(TemplateKey = "EditorsList")]
        public virtual EditorCreatorViewModel EditorType
        {
            get => _editorType;
            set
            {
                SetPropertyValue(ref _editorType, value, nameof(EditorType));
                // Every assignment rebuilds the control. A null editor throws here, because its
                // creator is read without a null check.
                ParentViewModel.Content = _editorType.EditorDesignCreator.CreateControl(EntityPropertyInfo, this);
            }
        }

        /// <summary>
        /// Plain concatenation with no separator added: a prefix "A" and a name "B" give "AB".
        /// </summary>
        public string GetFullPropertyName()
        {
            return _prefix + EntityPropertyInfo.Name;
        }

        public override string ToString()
        {
            return "Настройки редактора свойства " + EntityPropertyInfo.Caption;
        }

        /// <summary>
        /// Property editors never report a type usage.
        /// </summary>
        public override string GetUsedType(EntityType type, EntityType formType, IEntityManager entityManager)
        {
            return null;
        }

        public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IEntityManager entityManager)
        {
            // Only the edited property itself is reported, matched by name and declaring type.
            if (EntityPropertyInfo.Name == property.Name && EntityPropertyInfo.DeclaringType == property.DeclaringType)
            {
                return "\t\t\tРедактор свойства";
            }
            return null;
        }

        public override string GetDisplayName()
        {
            return $"Редактор свойства:'{EntityPropertyInfo.Caption}'";
        }

        /// <summary>
        /// Property editors never reference a list view.
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            return null;
        }
    }
}
