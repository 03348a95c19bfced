/*
 * Design-time view model for a label editor whose text is computed from an expression. It is built
 * the same way as the hyperlink editor: the constructor registers it as the parent layout item's
 * editor. LabelText holds the expression source and is also what ToString returns. The usage
 * queries parse LabelText on every call and resolve it against the form's entity type. They return
 * a fixed tab-indented label when the queried type or property appears in the expression, and null
 * otherwise.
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
    public class ExpressionLabelDesignViewModel : LayoutItemEditorDesignViewModel
    {
        #region Поля

        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// The expression begins as the text of Expression.Empty instead of null, so ToString and
        /// Parse start out with a string.
        /// </summary>
        private string _labeltext = Expression.Empty.ToString();

        #endregion

        #region Конструкторы

        public ExpressionLabelDesignViewModel(LayoutItemDesignViewModel parentViewModel,
            IExpressionParsing expressionParsing)
        {
            _expressionParsing = expressionParsing;
            // Assigning itself to the parent inside the constructor means a null parentViewModel
            // fails construction.
            parentViewModel.EditorDesignViewModel = this;
        }

        #endregion

        #region Свойства

        [System.ComponentModel.Category("Отображение")]
        [LocalizedDescription(typeof(Resources), "ExpressionLabelDesign_LabelText_Description")]
        [LocalizedDisplayName(typeof(Resources), "ExpressionLabelDesign_LabelText_DisplayName")]
        [PropertyGridEditor(TemplateKey = "LabelTextTemplate")]
        public string LabelText
        {
            get { return _labeltext; }
            set { SetPropertyValue(ref _labeltext, value); }
        }

        #endregion

        #region Методы

        public override string ToString()
        {
            return LabelText;
        }

        #endregion

        #region Методы

        public override string GetUsedType(EntityType type, EntityType formType,
            IEntityManager entityManager)
        {
            var entityTypecontext = new EntityTypeContext(formType);
            // A failed parse, signalled by null, is treated like an expression that uses nothing.
            // There is no caching, so edits to LabelText take effect on the next query.
            var parsedExpression = _expressionParsing.Parse(LabelText);
            if (null != parsedExpression &&
                parsedExpression.GetUsedTypes(entityTypecontext, entityManager).Contains(type))
            {
                // The leading tabs belong to the label itself; the same text comes back for a type
                // hit and for a property hit.
                return "\t\t\tФормула текста";
            }
            return null;
        }

        public override string GetUsedProperty(
            Dalritor.Core.DataStruct.CustomModel.IRuntimePropertyInfo property,
            EntityType formType, IEntityManager entityManager)
        {
            var entityTypecontext = new EntityTypeContext(formType);
            var parsedExpression = _expressionParsing.Parse(LabelText);
            // Properties are compared by Name plus DeclaringType, not by reference, so separately
            // obtained property infos for the same member match.
            if (null != parsedExpression &&
                parsedExpression.GetUsedProperties(entityTypecontext, entityManager).Keys
                    .Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType))
            {
                return "\t\t\tФормула текста";
            }
            return null;
        }

        public override string GetDisplayName()
        {
            return "Вычисляемая метка";
        }

        /// <summary>
        /// The method returns null unconditionally, so a label editor is never listed as using list
        /// view settings.
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            return null;
        }
        #endregion
    }
}
