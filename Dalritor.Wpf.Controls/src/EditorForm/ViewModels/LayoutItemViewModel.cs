/*
 * Describes one layout item bound to a property path that may contain dots, together with its
 * mandatory, enabled and read-only state and the UI content it hosts. The constructor splits the
 * path to find the owning entity and decides whether the mandatory flag can be computed once. A
 * constant pattern is evaluated once and cached, and any other pattern is evaluated on each read
 * of Mandatory. On every entity change the item re-announces Mandatory and refreshes its content
 * when that content is a data source whose filter changed.
 */
using System;
using System.Linq;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class LayoutItemViewModel : BaseLayoutViewModel
    {
        public LayoutItemViewModel(IExpressionParsing expressionParsing, BaseLayoutViewModel parentViewModel, string propertyName)
            : base(parentViewModel)
        {
            _expressionParsing = expressionParsing;
            // An item without a property has no path, is never mandatory and is not marked
            // calculated.
            if (propertyName.IsNullOrEmpty())
            {
                _isMandatory = false;
                return;
            }

            var splitted = propertyName.Split(new[] { '.' });
            // Example: "Order.Customer.Name" gives Path "Order.Customer", and a name with no dot
            // gives an empty Path, meaning the form's own entity.
            Path = String.Join(".", splitted.Take(splitted.Length - 1));
            PropertyName = propertyName;
            var propertyInfo = Entity.EntityType.GetProperty(PropertyName);
            var mandatoryPattern = MandatoryMetaProperty.GetMandatoryPattern(propertyInfo);
            if (expressionParsing.Parse(mandatoryPattern) is ConstantExpression)
            {
                _isMandatory = MandatoryMetaProperty.GetMandatory(String.IsNullOrEmpty(Path) ? Entity : (IEntity)Entity[Path], propertyInfo, ExpressionEvaluatorInstance, expressionParsing);
            }

            _isCalculated = MetaPropertyHelper.IsCalculatedProperty(Entity.EntityType.GetProperty(PropertyName));
        }

        private readonly IExpressionParsing _expressionParsing;

        public string PropertyName { get; }

        public string Path { get; }

        private readonly bool? _isMandatory;

        private readonly bool _isCalculated;

        public bool Mandatory
        {
            // A null cache means the pattern depends on data, so it is re-evaluated against the
            // entity at Path on each read.
            get { return _isMandatory ?? MandatoryMetaProperty.GetMandatory(String.IsNullOrEmpty(Path) ? Entity : (IEntity)Entity[Path], Entity.EntityType.GetProperty(PropertyName), ExpressionEvaluatorInstance, _expressionParsing); }
        }

        public override void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            // Mandatory is re-announced on every change because a data-dependent pattern may give
            // a new answer.
            OnPropertyChanged("Mandatory");
            var refreshableDataSource = Content as IRefreshableDataSourceControl;
            if (refreshableDataSource != null && refreshableDataSource.FilterChanged)
            {
                refreshableDataSource.Refresh(false, RefreshFormDb.Yes);
            }
            base.OnEntityPropertyChanged(refreshFromDb);
        }

        /// <summary>
        /// Calculated properties and view-only forms are always disabled and read-only, whatever
        /// the base reports.
        /// </summary>
        public override bool IsEnabled { get { if (IsEntityOpenedOnlyForView || _isCalculated) return false; return base.IsEnabled; } }

        public override bool IsReadOnly { get { if (IsEntityOpenedOnlyForView || _isCalculated) return true; return base.IsReadOnly; } }

        private UIElement _content;

        public UIElement Content
        {
            get { return _content; }
            set { SetPropertyValue(ref _content, value, nameof(Content)); }
        }

        public Action InitAction { get; set; }
    }
}
