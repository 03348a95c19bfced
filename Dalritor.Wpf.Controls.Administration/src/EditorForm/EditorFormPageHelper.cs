/*
 * Turns a saved XML layout form into a flat list of designer view models for layout groups and
 * items, and reports problems into the caller's error list rather than throwing on malformed XML.
 * ReadXML parses the text and maps each entry of the root's AdditionalControls attribute to a
 * registered item creator. It then reads every LayoutGroup and then every Element found at any
 * depth, so groups precede items and nesting is lost. For each group or item, the visibility and
 * read-only filter formulas and an optional computed label are parsed against the entity type.
 * Items are then handed to a matching creator or resolved by property path into array, reference
 * or plain editor view models.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    /// Вспомогательный класс для генерации дизайнера компоновки, по xml
    /// </summary>
    public class EditorFormPageHelper
    {
        /// <summary>
        /// Looks up item creators registered for the entries listed in the root's
        /// AdditionalControls attribute.
        /// </summary>
        private readonly IDesignerEntityFormService _editorFormWpfFactory;
        /// <summary>
        /// Parses every visibility, read-only and label formula against an EntityTypeContext built
        /// from the entity type being designed.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Supplies list view settings for array and reference editors: the full list for a data
        /// type, and a single one looked up by name.
        /// </summary>
        private readonly IListViewSettingsService _listViewSettingsService;
        /// <summary>
        /// Passed into every parse call together with the entity type context.
        /// </summary>
        private readonly IExpressionValidator _expressionValidator;

        /// <summary>
        /// конструктор
        /// </summary>
        public EditorFormPageHelper(IDesignerEntityFormService editorFormWpfFactory, IExpressionParsing expressionParsing,
            IListViewSettingsService listViewSettingsService, IExpressionValidator expressionValidator)
        {
            _editorFormWpfFactory = editorFormWpfFactory;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Чтение xml компоновки
        /// </summary>
        public IEnumerable<BaseLayoutDesignViewModel> ReadXML(EntityType type, string xmlForm,
            List<ValidationModelResult> errorMessage)
        {
            // The list is returned even when parsing fails, so callers always get a non-null
            // sequence. After a syntax error it is empty, and one Error result explains why.
            var result = new List<BaseLayoutDesignViewModel>();
            XDocument doc;
            try
            {
                // XDocument.Parse throws XmlException on malformed text, and an empty string also
                // lands in the catch because it has no root element.
                doc = XDocument.Parse(xmlForm);
            }
            catch (XmlException e)
            {
                // This error carries the parser's message but no location paths.
                errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                    $"Некорректная форма редактирования: {e.Message}", Enumerable.Empty<string>(), string.Empty));
                return result;
            }

            // A successful parse guarantees a root element, so Root is not null here. A missing
            // attribute gives null and leaves the creator map empty.
            var additionalControlsStr = doc.Root.Attribute("AdditionalControls")?.Value;
            var additionalDesignControls = new Dictionary<string, EditorFormItemDesignCreator>();
            if (!string.IsNullOrEmpty(additionalControlsStr))
            {
                // For example, "url_;abc" gives the keys "url_" and "abc", each mapped to whatever
                // the service registers for it. A repeated entry makes ToDictionary throw
                // ArgumentException.
                additionalDesignControls = additionalControlsStr.Split(';').ToDictionary(it => it,
                    it => _editorFormWpfFactory.GetRegisteredItemForPrefix(it));
            }

            // Descendants walks the whole tree, so nested groups are read too, and all of them are
            // added before any item.
            foreach (var xElement in doc.Root.Descendants("LayoutGroup"))
            {
                ReadGroupInnerXml(type, xElement, result, errorMessage);
            }

            foreach (var xElement in doc.Root.Descendants("Element"))
            {
                // Each item is checked against the creator map by its ID before any property
                // lookup.
                ReadElementFromXml(type, xElement, additionalDesignControls, result, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// The group view model is added to result before any validation, so a group with bad
        /// formulas still appears. Its errors are tagged with "Группа:" and the header, which may
        /// be null.
        /// </summary>
        private void ReadGroupInnerXml(EntityType type, XElement @group, List<BaseLayoutDesignViewModel> result, List<ValidationModelResult> errorMessage)
        {
            var layoutGroup = new LayoutGroupDesignViewModel()
            {
                Header = group.Attribute("Header")?.Value
            };
            result.Add(layoutGroup);
            var visibleExpressionStr = group.Attribute("IsVisible")?.Value;
            if (!string.IsNullOrEmpty(visibleExpressionStr))
            {
                // A group keeps its visibility text even when parsing reports errors, unlike an
                // item, which keeps it only when the text parses cleanly.
                layoutGroup.IsVisible = visibleExpressionStr;
                var visibleErrors = new List<ExpressionError>();
                // From this parse, only the errors collected in visibleErrors are used.
                _expressionParsing.ParseFilter(visibleExpressionStr, new EntityTypeContext(type),
                    visibleErrors, _expressionValidator);
                foreach (var visibleError in visibleErrors)
                {
                    errorMessage.Add(new ValidationModelResult(visibleError.Level, visibleError.Message,
                        new[] { $"Группа:{layoutGroup.Header} - Формула видимости" }, ""));
                }
            }

            var readonlyExpressionStr = group.Attribute("IsReadOnly")?.Value;
            if (!string.IsNullOrEmpty(readonlyExpressionStr))
            {
                // As with visibility, the read-only text is stored on the group whether or not
                // parsing reports errors.
                layoutGroup.IsReadOnly = readonlyExpressionStr;
                var readOnlyErrors = new List<ExpressionError>();
                _expressionParsing.ParseFilter(readonlyExpressionStr,
                    new EntityTypeContext(type),
                    readOnlyErrors, _expressionValidator);
                foreach (var readOnlyError in readOnlyErrors)
                {
                    errorMessage.Add(new ValidationModelResult(readOnlyError.Level, readOnlyError.Message,
                        new[] { $"Группа:{layoutGroup.Header} - Формула редактируемости" }, ""));
                }
            }

            var useExpressionLabelStr = group.Attribute("UseExpressionLabel")?.Value;
            // bool.Parse accepts "true" or "false" in any letter case and throws FormatException
            // for anything else. That exception is not caught, so a bad flag aborts the whole
            // ReadXML call.
            if (!string.IsNullOrEmpty(useExpressionLabelStr)
                && bool.Parse(useExpressionLabelStr))
            {
                layoutGroup.UseExpressionLabel = true;
                var expressionLabelStr = group.Attribute("ExpressionLabel")?.Value;
                var labelErrors = new List<ExpressionError>();
                // The label formula must evaluate to a string type of the entity's model. A
                // missing ExpressionLabel attribute passes null to the parser.
                _expressionParsing.Parse(expressionLabelStr, new EntityTypeContext(type),
                    ExpressionType.GetStringType(type.Model), labelErrors, _expressionValidator);
                // ExpressionLabel is set only when the formula parses without errors, while
                // UseExpressionLabel stays true either way.
                if (labelErrors.Any())
                {
                    foreach (var labelError in labelErrors)
                    {
                        errorMessage.Add(new ValidationModelResult(labelError.Level, labelError.Message,
                            new[] { $"Группа:{layoutGroup.Header} - Формула для вычисляемой метки" }, ""));
                    }
                }
                else
                {
                    layoutGroup.ExpressionLabel = expressionLabelStr;
                }
            }
        }

        /// <summary>
        /// Чтение элемента компоновки
        /// </summary>
        private void ReadElementFromXml(EntityType type, XElement element,
            Dictionary<string, EditorFormItemDesignCreator> additionalDesignControls, List<BaseLayoutDesignViewModel> result, List<ValidationModelResult> errorMessage)
        {
            // Every Element must carry an ID attribute. Unlike the optional attributes, it is read
            // without ?., so a missing ID throws NullReferenceException.
            var id = element.Attribute("ID").Value;
            // Visibility and read-only start as the text of Expression.Empty and are replaced only
            // by formulas that parse cleanly.
            var layoutItemDesign = new LayoutItemDesignViewModel(new List<EditorFormControlDesignCreator>(), Expression.Empty.ToString(), Expression.Empty.ToString())
            {
                Label = element.Attribute("Label")?.Value
            };
            // The item is added before any check, so an item whose property cannot be resolved
            // still appears in the result alongside its error.
            result.Add(layoutItemDesign);
            var visibleExpressionStr = element.Attribute("IsVisible")?.Value;
            if (!string.IsNullOrEmpty(visibleExpressionStr))
            {
                var visibleErrors = new List<ExpressionError>();
                _expressionParsing.ParseFilter(visibleExpressionStr, new EntityTypeContext(type),
                    visibleErrors, _expressionValidator);
                // Errors are tagged with "Элемент:" and the label, and the formula is stored only
                // when there are none.
                if (visibleErrors.Any())
                {
                    foreach (var visibleError in visibleErrors)
                    {
                        errorMessage.Add(new ValidationModelResult(visibleError.Level, visibleError.Message,
                            new[] { $"Элемент:{layoutItemDesign.Label} - Формула видимости" }, ""));
                    }
                }
                else
                {
                    layoutItemDesign.IsVisible = visibleExpressionStr;
                }
            }

            var readonlyExpressionStr = element.Attribute("IsReadOnly")?.Value;
            if (!string.IsNullOrEmpty(readonlyExpressionStr))
            {
                var readOnlyErrors = new List<ExpressionError>();
                _expressionParsing.ParseFilter(readonlyExpressionStr,
                    new EntityTypeContext(type),
                    readOnlyErrors, _expressionValidator);
                if (readOnlyErrors.Any())
                {
                    foreach (var readOnlyError in readOnlyErrors)
                    {
                        errorMessage.Add(new ValidationModelResult(readOnlyError.Level, readOnlyError.Message,
                            new[] { $"Элемент:{layoutItemDesign.Label} - Формула редактируемости" }, ""));
                    }
                }
                else
                {
                    layoutItemDesign.IsReadOnly = readonlyExpressionStr;
                }
            }

            var useExpressionLabelStr = element.Attribute("UseExpressionLabel")?.Value;
            // This uses the same flag rule as for groups: a value that is not "true" or "false"
            // throws and ends the read.
            if (!string.IsNullOrEmpty(useExpressionLabelStr)
                && bool.Parse(useExpressionLabelStr))
            {
                layoutItemDesign.UseExpressionLabel = true;
                var expressionLabelStr = element.Attribute("ExpressionLabel")?.Value;
                var labelErrors = new List<ExpressionError>();
                _expressionParsing.Parse(expressionLabelStr, new EntityTypeContext(type),
                    ExpressionType.GetStringType(type.Model), labelErrors, _expressionValidator);
                if (labelErrors.Any())
                {
                    foreach (var labelError in labelErrors)
                    {
                        errorMessage.Add(new ValidationModelResult(labelError.Level, labelError.Message,
                            new[] { $"Элемент:{layoutItemDesign.Label} - Формула для вычисляемой метки" }, ""));
                    }
                }
                else
                {
                    layoutItemDesign.ExpressionLabel = expressionLabelStr;
                }
            }

            // An item whose ID equals one of the AdditionalControls keys is handed entirely to
            // that creator, which validates its own attributes. Property resolution below is
            // skipped. Its errors are gathered in a separate list and then appended.
            if (additionalDesignControls.ContainsKey(id))
            {
                var errors = new List<ValidationModelResult>();
                additionalDesignControls[id].GetEmptyDesignViewModel(layoutItemDesign, type, element, errors);
                errorMessage.AddRange(errors);
                return;
            }

            // Ordinary items must carry PropertyName. A missing one throws NullReferenceException
            // here.
            var propertyName = element.Attribute("PropertyName").Value;
            var path = propertyName.Split('.');
            // parentPath drops the last segment of the path. For example, "Order.Customer.Name"
            // gives "Order.Customer", and a single segment "Name" gives an empty string.
            var parentPath = string.Join(".", path.Take(path.Length - 1));
            // The full dotted path is resolved on the entity type. A null result records an error
            // naming the path and ends this item.
            var property = type.GetProperty(propertyName);
            if (property == null)
            {
                errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                    $"Указанное свойство '{propertyName}' не существует", new[] { $"Редактор:{layoutItemDesign.Label}" }, ""));
                return;
            }

            // Array properties get a list editor, other reference-typed properties a lookup
            // editor, and everything else a plain editor.
            if (property.IsArrayTypeProperty())
            {
                // The choices offered in the designer are all list view settings for the
                // property's data type, each wrapped in a design view model.
                var viewModel = new ArrayPropertyEditorDesignViewModel(layoutItemDesign, property,
                    _listViewSettingsService.GetAllSettings(property.GetDataType())
                        .Select(it => new ListViewDesignViewModel(it)).ToList(), new List<EntityPropertyViewModel>(),
                    parentPath, "");
                // Any present attribute, even an empty one, triggers a lookup by name against the
                // array's element type. If the lookup fails, an error is reported and the view
                // model's settings stay untouched.
                if (element.Attribute("ListViewSettings")?.Value != null)
                {
                    var flatListSettings = _listViewSettingsService.GetSettingsByName(
                        property.GetArrayElementType(),
                        element.Attribute("ListViewSettings")?.Value, false, true);
                    if (flatListSettings == null)
                    {
                        errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Указан несуществующий список '{element.Attribute("ListViewSettings")?.Value}'",
                            new[] { $"Редактор массива:{property.Caption}" }, ""));
                    }
                    else
                    {
                        // The array editor stores the settings object itself, whereas the
                        // reference editor below stores only its Name.
                        viewModel.ListViewSettings = flatListSettings;
                    }
                }

                var parentPropertyStr = element.Attribute("ParentProperty")?.Value;
                if (!string.IsNullOrEmpty(parentPropertyStr))
                {
                    // Parent and display properties of an array are resolved on its element type,
                    // not on the edited entity.
                    var parentProperty =
                        property.GetArrayElementType().GetProperty(parentPropertyStr, true);
                    // ParentProperty is assigned before the null check, so a wrong name leaves it
                    // null and adds an error without stopping the read.
                    viewModel.ParentProperty = parentProperty;
                    if (parentProperty == null)
                    {
                        errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Неверно указана ссылка '{parentPropertyStr}' на родителя",
                            new[] { $"Редактор массива:{property.Caption}" }, ""));
                    }
                }

                var displayPropertyStr = element.Attribute("DisplayProperty")?.Value;
                if (!string.IsNullOrEmpty(displayPropertyStr))
                {
                    var displayProperty = property.GetArrayElementType().GetProperty(displayPropertyStr, true);
                    viewModel.DisplayProperty = displayProperty;
                    if (displayProperty == null)
                    {
                        errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Неверно указано отображаемое свойство '{displayPropertyStr}'",
                            new[] { $"Редактор массива:{property.Caption}" }, ""));
                        // A wrong display property records its error and stops reading this item.
                        return;
                    }
                }
            }
            else if (property.PropertyType.IsReferenceType)
            {
                // For reference properties, the settings, parent and display property are all
                // resolved against property.GetDataType().
                var viewModel = new ReferencePropertyEditorDesignViewModel(layoutItemDesign, property,
                    _listViewSettingsService.GetAllSettings(property.GetDataType())
                        .Select(it => new ListViewDesignViewModel(it)).ToList(), new List<EntityPropertyViewModel>(),
                    parentPath, "");
                if (element.Attribute("ListViewSettings")?.Value != null)
                {
                    var flatListSettings = _listViewSettingsService.GetSettingsByName(
                        property.GetDataType(),
                        element.Attribute("ListViewSettings")?.Value, false, true);
                    if (flatListSettings == null)
                    {
                        errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Указан несуществующий список '{element.Attribute("ListViewSettings")?.Value}'",
                            new[] { $"Редактор ссылочного свойства:{property.Caption}" }, ""));
                    }
                    else
                    {
                        // Only the name of the found settings is kept.
                        viewModel.ListViewSettingsName = flatListSettings.Name;
                    }
                }

                var parentPropertyStr = element.Attribute("ParentProperty")?.Value;
                if (!string.IsNullOrEmpty(parentPropertyStr))
                {
                    var parentProperty = property.GetDataType().GetProperty(parentPropertyStr, true);
                    viewModel.ParentProperty = parentProperty;
                    if (parentProperty == null)
                    {
                        errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Неверно указана ссылка '{parentPropertyStr}' на родителя",
                            new[] { $"Редактор ссылочного свойства:{property.Caption}" }, ""));
                    }
                }

                var displayPropertyStr = element.Attribute("DisplayProperty")?.Value;
                if (!string.IsNullOrEmpty(displayPropertyStr))
                {
                    var displayProperty = property.GetDataType().GetProperty(displayPropertyStr, true);
                    viewModel.DisplayProperty = displayProperty;
                    if (displayProperty == null)
                    {
                        errorMessage.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Неверно указано отображаемое свойство '{displayPropertyStr}'",
                            new[] { $"Редактор ссылочного свойства:{property.Caption}" }, ""));
                        return;
                    }
                }
            }
            else
            {
                // Any other property gets a plain editor design view model built from the item,
                // the property and its parent path.
                var viewModel = new EditorLayoutDesignViewModel(layoutItemDesign, property, parentPath, "");
            }
        }
    }
}
