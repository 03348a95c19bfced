/*
 * Design-time view model for a form editor item whose link target comes from a formula. The
 * constructor registers the new instance as the parent layout item's editor view model.
 * EntityUrlFormula holds the formula text. GetUsedType and GetUsedProperty parse that text on
 * every call to find out whether the formula refers to a given entity type or property. A hit
 * returns a fixed, tab-indented label and no use returns null, while list view settings are never
 * reported as used.
 */
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
    internal class EntityHyperlinkDesignViewModel : LayoutItemEditorDesignViewModel
    {
        #region Поля

        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// The formula starts as the string form of Expression.Empty rather than null, so a freshly
        /// created editor hands Parse some text.
        /// </summary>
        private string _entityFormula = Expression.Empty.ToString();

        #endregion

        #region Конструкторы

        public EntityHyperlinkDesignViewModel(LayoutItemDesignViewModel parentViewModel,
            IExpressionParsing expressionParsing)
        {
            _expressionParsing = expressionParsing;
            // The parent learns about its editor as soon as the editor is constructed; a null
            // parentViewModel throws here, before the editor can be used.
            parentViewModel.EditorDesignViewModel = this;
        }

        #endregion

        #region Свойства

        [System.ComponentModel.Category("Отображение")]
        [LocalizedDescription(typeof(Resources), "EntityHyperlinkDesign_EntityUrlFormula_Description")]
        [LocalizedDisplayName(typeof(Resources), "EntityHyperlinkDesign_EntityUrlFormula_DisplayName")]
        [PropertyGridEditor(TemplateKey = "EntityUrlFormulaTemplate")]
        public string EntityUrlFormula
        {
            get { return _entityFormula; }
            set { SetPropertyValue(ref _entityFormula, value); }
        }

        #endregion


        #region Методы

        public override string ToString()
        {
            return EntityUrlFormula;
        }

        #endregion


        #region Методы 

        public override string GetUsedType(EntityType type, EntityType formType,
            IEntityManager entityManager)
        {
            var entityTypecontext = new EntityTypeContext(formType);
            // The formula is parsed again on each query, and a null parse result counts as no use.
            // The types are resolved relative to the form's type, and the given type must appear
            // among them by Contains.
            var parsedExpression = _expressionParsing.Parse(EntityUrlFormula);
            if (null != parsedExpression &&
                parsedExpression.GetUsedTypes(entityTypecontext, entityManager).Contains(type))
            {
                // The three leading tabs are part of the returned label and indent it in any text
                // it is put into.
                return "\t\t\tФормула ссылки";
            }
            return null;
        }

        public override string GetUsedProperty(
            Dalritor.Core.DataStruct.CustomModel.IRuntimePropertyInfo property,
            EntityType formType, IEntityManager entityManager)
        {
            var entityTypecontext = new EntityTypeContext(formType);
            var parsedExpression = _expressionParsing.Parse(EntityUrlFormula);
            // The match uses Name and DeclaringType rather than object identity, so a different
            // IRuntimePropertyInfo instance that describes the same property still counts as a
            // use.
            if (null != parsedExpression &&
                parsedExpression.GetUsedProperties(entityTypecontext, entityManager).Keys
                    .Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType))
            {
                return "\t\t\tФормула ссылки";
            }
            return null;
        }

        public override string GetDisplayName()
        {
            return "Вычисляемая ссылка:";
        }

        /// <summary>
        /// This method always returns null: nothing in this editor is checked against list view
        /// settings.
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            return null;
        }
        #endregion
    }
}
