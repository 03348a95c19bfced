/*
 * Holds the design-time settings of a report preview item on an editor form: which report to show,
 * how it zooms, and the expression bound to each report parameter. Setting SelectedReport rebuilds
 * the parameter map from that report's parameters, so parameter expressions must be assigned only
 * after the report is chosen. GetUsedType and GetUsedProperty walk the parameter map and parse
 * each expression against the form's entity type. They return tab-indented text describing where a
 * type or property is referenced, or null when nothing matches. The constructor registers the
 * instance as the parent layout item's editor view model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Data;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;

namespace Dalritor.ExpressReport.Gui.Administration.ReportPreviewItemCreator
{
    public class ReportDesignViewModel: LayoutItemEditorDesignViewModel
    {
        /// <summary>
        /// Entity type of the form being designed; it is the context for parsing parameter
        /// expressions and supplies the model used to resolve parameter types.
        /// </summary>
        private readonly EntityType _entityType;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IEntityManager _entityManager;
        private ReportView _selectedReport;
        private GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode> _zoomModeVm;
        private ExpressionToPropertyMapViewModel _parameters;

        /// <summary>
        /// Fixed set of four zoom choices shown in the property grid; the ZoomMode setter looks its
        /// value up here, so a mode not in this list leaves ZoomModeVm null.
        /// </summary>
        [Browsable(false)]
        public ObservableList<GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode>> ZoomModeItemsSource { get; } = new ObservableList<GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode>>
        {
            new GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode>{Name = "По ширине", Value = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth},
            new GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode>{Name = "По высоте", Value = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToHeight},
            new GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode>{Name = "По содержимому (если можно)", Value = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToVisible},
            new GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode>{Name = "Реальный размер", Value = DevExpress.Xpf.DocumentViewer.ZoomMode.ActualSize}
        };

        public ReportDesignViewModel(LayoutItemDesignViewModel parentViewModel, List<ReportView> reports, EntityType entityType, IExpressionEditorFactory expressionEditorFactory, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IEntityManager entityManager) 
        {
            _entityType = entityType;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _entityManager = entityManager;
            // Links this view model to the layout item so the item's editor settings point back
            // here.
            parentViewModel.EditorDesignViewModel = this;
            // Reports are offered sorted by name.
            AvailableReports = new ObservableList<ReportView>(reports.OrderBy(r=>r.Name));
            // Starts with an empty map so Parameters is never null before a report is selected.
            Parameters = new ExpressionToPropertyMapViewModel(new List<ExpressionToPropertyViewModel>(), expressionEditorFactory);
        }

        [Browsable(false)]
        public ObservableList<ReportView> AvailableReports { get; }        
        [Category("Основное")]
        [Description("Позвоялет указать, какой именно отчет должен отображаться.")]
        [DisplayName("Выбранный отчет")]
        [PropertyGridEditor(TemplateKey = "ReportTemplate")]
        public ReportView SelectedReport
        {
            get => _selectedReport;
            set
            {
                // Choosing a report discards any expressions already entered. A new map is built
                // with one entry per report parameter, its type resolved by TypeName in the entity
                // model and carrying the mandatory flag and default value. A null report gives an
                // empty map.
                SetPropertyValue(ref _selectedReport, value);
                Parameters = new ExpressionToPropertyMapViewModel(
                    _selectedReport?
                        .Parameters
                        .Select(p => new ExpressionToPropertyViewModel(_expressionConverter, p.Key, p.Name, Resources.MainGroup, _entityType, _entityType.Model.GetEntityType(p.TypeName), null, p.IsMandatory, p.DefaultValue))
                        .ToList() ?? new List<ExpressionToPropertyViewModel>(), _expressionEditorFactory);
            }
        }
        [Category("Основное")]
        [Description("Задает, как именно отчет должен вписываться в контрол предпростора.")]
        [DisplayName("Зум")]
        [PropertyGridEditor(TemplateKey = "ReportFitModeTemplate")]
        public GenericItemInfo<DevExpress.Xpf.DocumentViewer.ZoomMode> ZoomModeVm
        {
            get => _zoomModeVm;
            set => SetPropertyValue(ref _zoomModeVm, value);
        }
        [Browsable(false)]
        public DevExpress.Xpf.DocumentViewer.ZoomMode ZoomMode
        {
            // With no selection the effective mode is FitToWidth, which matches the default used
            // when reading XML.
            get => _zoomModeVm?.Value ?? DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth;
            set
            {
                // For example, setting ActualSize selects the fourth list entry. ZoomMode change
                // is raised separately so bindings on either property refresh.
                ZoomModeVm = ZoomModeItemsSource.FirstOrDefault(z=>z.Value==value);
                OnPropertyChanged(nameof(ZoomMode));
            }
        }
        [Category("Основное")]
        [Description("В случае если отчет содержит параметры, позволяет при помощи Expression задать значение каждого параметра. Значение параметра будет рассчитано относительно сущности, для которой открыта форма редактирования.")]
        [DisplayName("Параметры")]
        [PropertyGridEditor(TemplateKey = "ExpressionToPropertyMapTemplate")]
        public ExpressionToPropertyMapViewModel Parameters
        {
            get => _parameters;
            set => SetPropertyValue(ref _parameters, value);
        }
        [Browsable(false)]
        public ILink Model => new XtraReport();
        public override string ToString()
        {
            return SelectedReport?.Name??"Отчет не выбран";
        }
        /// <summary>
        /// Checks three places for each parameter: its declared property type ("Тип"), its source
        /// type ("Определение") and the types referenced by its expression ("Значение"). A
        /// parameter matching on type and expression yields a "Параметр:name" line followed by two
        /// indented labels.
        /// </summary>
        public override string GetUsedType(EntityType type, EntityType formType, IEntityManager entityManager)
        {
            var result = new List<string>();
            foreach (var p in Parameters.Properties)
            {
                var usedToType = new List<string>();
                if (p.PropertyType == type)
                {
                    usedToType.Add("\t\t\t\tТип");
                }
                if (p.SourceType == type)
                {
                    usedToType.Add("\t\t\t\tОпределение");
                }

                if (p.Result != null)
                {
                    var entityTypeContext = new EntityTypeContext(_entityType);
                    // An expression that fails to parse is replaced by Expression.Empty, so the
                    // type scan finds nothing rather than dereferencing null.
                    if ((_expressionParsing.Parse(p.Result) ?? Expression.Empty).GetUsedTypes(entityTypeContext, _entityManager).Any(it => it == type))
                    {
                        usedToType.Add("\t\t\t\tЗначение");
                    }
                }

                if (usedToType.Any())
                {
                    result.Add($"Параметр:{p.DisplayName} {System.Environment.NewLine}{string.Join(System.Environment.NewLine, usedToType)}");
                }
            }
            if (result.Any())
            {
                // The three-tab indent is prepended once, before the first entry only; later
                // entries keep just their own label indentation.
                return $"\t\t\t{string.Join(System.Environment.NewLine, result)}";
            }
            // Null means this item does not use the type.
            return null;
        }

        /// <summary>
        /// Only parameter expressions are inspected here. A property matches only when both its
        /// name and declaring type agree, so a same-named property on another type is not reported.
        /// </summary>
        public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IEntityManager entityManager)
        {
            var result = new List<string>();
            foreach (var p in Parameters.Properties)
            {
                var usedProperty = new List<string>();
                var entityTypeContext = new EntityTypeContext(_entityType);
                if (p.Result != null)
                {
                    var expression = _expressionParsing.Parse(p.Result)??Expression.Empty;
                    if (expression!=null)
                    {
                        if (expression.GetUsedProperties(entityTypeContext, _entityManager).Keys.Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType))
                        {
                            usedProperty.Add("\t\t\t\tЗначение");
                        }
                    }

                    if (usedProperty.Any())
                    {
                        result.Add($"Параметр:{p.DisplayName} {System.Environment.NewLine}{string.Join(System.Environment.NewLine, usedProperty)}");
                    }
                
                }
            }
            if (result.Any())
            {
                return $"\t\t\t{string.Join(System.Environment.NewLine, result)}";
            }
            return null;
        }
        
        
        public override string GetDisplayName()
        {
            // Prefixes the selected report's name with "Отчет:".
            return $"Отчет:{SelectedReport.Name}";
        }

        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            return null;
        }
    }
}
