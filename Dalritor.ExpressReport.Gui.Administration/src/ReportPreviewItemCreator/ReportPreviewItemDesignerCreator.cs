/*
 * Plugs a report preview item into the editor form designer: it supplies the toolbar button,
 * creates new layout items with a preview control bound to a ReportDesignViewModel, and moves the
 * view model's settings to and from layout XML. The XML holds the report UID, the zoom mode, and a
 * Parameters attribute of name:expression pairs joined by ';'. Any ':' or ';' inside an expression
 * is escaped as <colon> or <semicolon>. WriteToXml and ReadControlDesignFromXml are the two halves
 * of that format. GetEmptyDesignViewModel reads the same attributes without building a preview. It
 * collects validation errors for a missing report, unknown or malformed parameter entries, invalid
 * expressions and unset mandatory parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.Printing;

namespace Dalritor.ExpressReport.Gui.Administration.ReportPreviewItemCreator
{
    public class ReportPreviewItemDesignerCreator : EditorFormItemDesignCreator
    {
        private readonly IReportManager _reportManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IModelLogService _modelLogService;
        private readonly IConfigurationService _configurationService;
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionValidator _expressionValidator;

        public ReportPreviewItemDesignerCreator(IReportManager reportManager, IExpressionEditorFactory expressionEditorFactory, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IModelLogService modelLogService, IConfigurationService configurationService, IDesignerEntityFormService designerEntityFormService, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            _reportManager = reportManager;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _modelLogService = modelLogService;
            _configurationService = configurationService;
            _designerEntityFormService = designerEntityFormService;
            _entityManager = entityManager;
            _expressionValidator = expressionValidator;
            _expressionEditorFactory = expressionEditorFactory;
        }
        /// <summary>
        /// Toolbar button that adds a report item, with 16 and 32 pixel icons from the shared
        /// resource assembly.
        /// </summary>
        public override BarItem GetBarItem()
        {
            return new BarButtonItem
            {
                Name = "AddReport",
                Glyph = global::Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/add_report_16.png", "Dalritor.Common.Resource"),
                LargeGlyph = global::Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/add_report_32.png", "Dalritor.Common.Resource"),
                Hint = Resources.AddReportTemplate,
                Content = Resources.AddReportTemplate
            };
        }

        /// <summary>
        /// Matches the name prefix that GetNewItem gives new layout items.
        /// </summary>
        public override string Prefix => "rp_";

        public override LayoutItem GetNewItem(EntityType type)
        {
            // Hyphens in the Guid text become underscores, so the name holds only letters, digits
            // and underscores after the "rp_" prefix.
            var layoutItem = new LayoutItem
            {
                Name = $"rp_{Guid.NewGuid().ToString().Replace("-", "_")}"
            };
            
            // The design view model starts from the layout item's own size limits and places the
            // label on the left.
            var layoutItemDesignViewModel = new LayoutItemDesignViewModel(new List<EditorFormControlDesignCreator>(), null, null)
            {
                Width = layoutItem.Width,
                Height = layoutItem.Height,
                MaxHeight = layoutItem.MaxHeight,
                MaxWidth = layoutItem.MaxWidth,
                MinHeight = layoutItem.MinHeight,
                MinWidth = layoutItem.MinWidth,
                LabelPosition = LayoutItemLabelPosition.Left,
            };
            _designerEntityFormService.SetLayoutItemDesignBindings(layoutItem);
            layoutItem.DataContext = layoutItemDesignViewModel;
            layoutItem.SetValue(LayoutControl.CustomizationLabelProperty, $"!Отчет");
            // The report list is fetched from the report manager each time an item is created.
            var designViewModel= new ReportDesignViewModel(layoutItemDesignViewModel, _reportManager.GetReports(), type, _expressionEditorFactory, _expressionParsing, _expressionConverter, _entityManager);
            // The preview is capped at 1000 units high and uses the design view model as its data
            // context.
            var printPreviewControl = new DalritorPrintPreviewControl(_modelLogService, _configurationService) {DataContext = designViewModel, MaxHeight=1000};
            // At design time the viewer shows an empty report, not the selected one.
            printPreviewControl.Viewer.DocumentSource = designViewModel.Model;
            layoutItemDesignViewModel.Content = printPreviewControl;
            return layoutItem;
        }

        /// <summary>
        /// Builds a fresh view model with default settings for an existing layout item.
        /// </summary>
        public override ViewModelBase GetDesignContext(LayoutItemDesignViewModel context, EntityType type)
        {
            return new ReportDesignViewModel(context, _reportManager.GetReports(), type, _expressionEditorFactory,_expressionParsing, _expressionConverter, _entityManager);
        }

        public override void ReadControlDesignFromXml(LayoutControlReadElementFromXMLEventArgs e, ViewModelBase editorContext, LayoutItemDesignViewModel context, EntityType type)
        {
            var vm = editorContext as ReportDesignViewModel;            
            // The report is assigned first because its setter rebuilds Parameters; values read
            // below would otherwise be dropped. A missing attribute leaves no report selected.
            vm.SelectedReport = e.Xml.GetAttribute("SelectedReport") != null ? _reportManager.GetReport(Guid.Parse(e.Xml.GetAttribute("SelectedReport"))) : null;
            // A missing or unparseable FitMode falls back to FitToWidth.
            vm.ZoomMode = e.Xml.GetAttribute("FitMode") != null && Enum.TryParse(e.Xml.GetAttribute("FitMode"), out DevExpress.Xpf.DocumentViewer.ZoomMode zoomMode)? zoomMode : DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth;            
            if (e.Xml.GetAttribute("Parameters")!=null)
            {
                var attribute = e.Xml.GetAttribute("Parameters");
                // An empty attribute yields no entries.
                foreach (var param in (!attribute.IsNullOrEmpty() ? attribute.Split(';') : new string[0]))
                {
                    var pair = param.Split(':');
                    // Entries with no ':' or more than one are skipped silently; escaping ensures
                    // a written entry has exactly one.
                    if (pair.Length==2)
                    {
                        // Names not among the selected report's parameters are ignored here;
                        // GetEmptyDesignViewModel reports them as errors.
                        var prop = vm.Parameters.Properties.FirstOrDefault(p => p.Name == pair[0]);
                        if (prop != null)
                        {
                            // Reverses the escaping done in WriteToXml.
                            prop.Result = pair[1].Replace("<colon>", ":").Replace("<semicolon>", ";");
                        }
                    }
                }
            }
            // Rebuilds the preview the same way GetNewItem does, bound to the loaded view model.
            var printPreviewControl = new DalritorPrintPreviewControl(_modelLogService, _configurationService) {DataContext = vm, MaxHeight=1000};
            printPreviewControl.Viewer.DocumentSource = vm.Model;
            context.Content = printPreviewControl;
        }


        public override void WriteToXml(LayoutControlWriteElementToXMLEventArgs e, ViewModelBase editorContext)
        {
            var vm = editorContext as ReportDesignViewModel;
            // The attribute is omitted when no report is chosen, which the readers turn back into
            // no selection.
            if (vm.SelectedReport!=null)
            {
                e.Xml.WriteAttributeString("SelectedReport", vm.SelectedReport.UID.ToString());
            }
            e.Xml.WriteAttributeString("FitMode", vm.ZoomMode.ToString());
            // For example, parameter A with "x:y" and parameter B with no expression are written
            // as "A:x<colon>y;B:". Read back, B gets an empty string, not null.
            e.Xml.WriteAttributeString("Parameters", string.Join(";", vm.Parameters.Properties.Select(p=>$"{p.Name}:{p.Result?.Replace(":", "<colon>").Replace(";", "<semicolon>")}")));
        }

        /// <summary>
        /// Rebuilds settings from XML for validation without any preview control; the available
        /// report list is left empty.
        /// </summary>
        public override LayoutItemEditorDesignViewModel GetEmptyDesignViewModel(LayoutItemDesignViewModel layoutItemDesign, EntityType entityType, XElement element, List<ValidationModelResult> controlsErrors)
        {
            var reportName = element.Attribute("SelectedReport")?.Value;
            // The report is set in the initializer so the parameter map exists before expressions
            // are assigned below.
            var designViewModel = new ReportDesignViewModel(layoutItemDesign, new List<ReportView>(), entityType, _expressionEditorFactory, _expressionParsing, _expressionConverter, _entityManager)
            {
                SelectedReport = reportName != null ? _reportManager.GetReport(Guid.Parse(reportName)) : null
            };
            // A missing report attribute and an unknown report UID are each reported as errors.
            if (reportName == null)
            {
                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, "Не выбран отчет", new[] { "" }, element.Name.LocalName));
            }
            else if (_reportManager.GetReport(Guid.Parse(reportName)) == null)
            {
                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Выбранный отчет {reportName} не существует", new[] { "" }, element.Name.LocalName));
            }
            var parameters = element.Attribute("Parameters")?.Value;
            if (parameters != null)
            {
                // Split mirrors ReadControlDesignFromXml, so both readers agree on which entries
                // exist.
                var parameterItems = !parameters.IsNullOrEmpty() ? parameters.Split(';') : new string[0];
                foreach (var param in parameterItems)
                {
                    var entityTypeContext = new EntityTypeContext(entityType);
                    var pair = param.Split(':');
                    if (pair.Length == 2)
                    {
                        var prop = designViewModel.Parameters.Properties.FirstOrDefault(p => p.Name == pair[0]);
                        if (prop != null)
                        {
                            prop.Result = pair[1].Replace("<colon>", ":").Replace("<semicolon>", ";");
                            var errorMessages = new List<ExpressionError>();
                            // The expected result is the parameter's entity type, wrapped as an
                            // array type when the parameter takes several values.
                            var resultType = prop.IsArray? ExpressionType.ArrayEntityType(ExpressionType.EntityType(prop.PropertyType)):ExpressionType.EntityType(prop.PropertyType);
                            // The parsed expression is not kept; the call serves to collect its
                            // errors into errorMessages.
                            _expressionParsing.Parse(prop.Result, entityTypeContext, resultType, errorMessages, _expressionValidator);
                            foreach (var error in errorMessages)
                            {
                                controlsErrors.Add(new ValidationModelResult(error.Level, error.Message, new[] { "Отчет" }, element.Name.LocalName));
                            }
                        }
                        else
                        {
                            // The entry names a parameter the selected report does not have.
                            controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Параметр '{pair[0]}' не существет", new[] { "Отчет" }, element.Name.LocalName));
                        }                        
                    }
                    else
                    {
                        // The entry does not have exactly one ':' separator.
                        controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Неверная настройка параметров: {param}", new[] { "Отчет" }, element.Name.LocalName));
                    }
                }

                // The mandatory check runs only when a Parameters attribute exists and the report
                // was found. Parameters with a default value are not required.
                if (designViewModel.SelectedReport!=null)
                {                    
                    foreach (var parameter in designViewModel.SelectedReport.Parameters.Where(it=>it.IsMandatory && it.DefaultValue.IsNullOrEmpty()))
                    {
                        // Matches the raw entry by Key followed by ':'. For example, key "Id"
                        // matches "Id:..." but not "Identity:...".
                        var mappedParameter = parameterItems.FirstOrDefault(it=>it.StartsWith(parameter.Key+":"));
                        if (mappedParameter==null)
                        {
                            controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Параметр отчета '{parameter.Key}' не задан", new[] { "Отчет" }, element.Name.LocalName));
                        }
                        else
                        {
                            var errorMessages = new List<ExpressionError>();
                            var paramParts = mappedParameter.Split(':');
                            // Parses again with the report parameter's own expected type, after
                            // unescaping.
                            var expression = _expressionParsing.Parse(paramParts[1].Replace("<colon>", ":").Replace("<semicolon>", ";"), new EntityTypeContext(entityType), parameter.GetPropertyExpressionType(entityType.Model), errorMessages, _expressionValidator);
                            foreach (var error in errorMessages)
                            {
                                controlsErrors.Add(new ValidationModelResult(error.Level, error.Message, new[] { "Отчет" }, element.Name.LocalName));
                            }
                            // An entry with an empty expression, such as "Id:", still counts as
                            // unset.
                            if (expression==null || expression.IsEmpty())
                            {
                                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Параметр отчета '{parameter.Key}' не задан", new[] { "Отчет" }, element.Name.LocalName));
                            }
                        }
                    }
                }
            }
            // The view model is returned even when errors were added.
            return designViewModel;
        }
    }
}
