/*
 * Wraps one report expression property for a selectable list. The constructor looks up the
 * property's type name in its data-source model, keeping that type's caption and a display form of
 * the stored expression, while IsSelected reads and writes the wrapped property's Active flag
 * directly.
 */
namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    using System;

    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Dalritor.Core.DataStruct.Editors.Expressions;
    using Dalritor.Wpf.Controls.Core;

    /// <summary>
    /// Класс, определяющий выражение для вычисления значения свойства.
    /// </summary>
    public class ReportExpressionPropertyViewModel : ViewModelBase
    {
        /// <summary>
        /// Конструктор класcа
        /// </summary>
        /// <param name="property"> Выражение для вычисления значения свойства. </param>
        public ReportExpressionPropertyViewModel(ExpressReportExpressionProperty property, IExpressionConverter expressionConverter)
        {
            this.Property = property;
            EntityType entityType = property.DataSourceEntityTypes.Model.GetEntityType(property.TypeName);
            // When the type name is not found and entityType is null, Type becomes null through
            // the null-conditional.
            this.Type = entityType?.GetCaption();
            // Converted once here, so Expression keeps this text even if property.Expression
            // changes later.
            this.Expression = expressionConverter.ExpressionSystemToDisplay(property.Expression, property.DataSourceEntityTypes, ExpressionType.EntityType(entityType));
        }

        public ExpressReportExpressionProperty Property { get; }

        public bool IsSelected
        {
            get { return this.Property.Active; }
            // Writes straight to the wrapped property, so the report model changes at once; the
            // notification is raised even when the value is unchanged.
            set 
            {
                this.Property.Active = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        public string Name
        {
            get { return this.Property.Name; }
        }

        public string Type { get; }

        public string Expression { get; }
    }
}
