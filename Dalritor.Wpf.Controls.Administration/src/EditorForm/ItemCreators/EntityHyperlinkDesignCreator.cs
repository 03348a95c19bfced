/*
 * Provides the designer behaviour of a layout item that shows a computed link to an entity. It
 * supplies a toolbar button to add the item, a new layout item with a generated name, and a
 * placeholder text block that displays the formula. It also reads and writes the
 * EntityHyperlinkFormula attribute. When a saved form is loaded, GetEmptyDesignViewModel builds
 * the view model and validates the formula. ReadControlDesignFromXml and WriteToXml expect an
 * editor context of type EntityHyperlinkDesignViewModel, as produced by GetDesignContext.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Xml.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    /// <summary>
    /// Создатель элемента, который представлет перходящую ссылку
    /// </summary>
    public class EntityHyperlinkDesignCreator : EditorFormItemDesignCreator
    {
        /// <summary>
        /// Used both to build hyperlink view models and to validate the link formula when a form is
        /// loaded.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Applies the shared designer bindings to each newly created layout item.
        /// </summary>
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IExpressionValidator _expressionValidator;

        /// <summary>
        /// Конструктор
        /// </summary>
        public EntityHyperlinkDesignCreator(IExpressionParsing expressionParsing,
            IDesignerEntityFormService designerEntityFormService, IExpressionValidator expressionValidator)
        {
            _expressionParsing = expressionParsing;
            _designerEntityFormService = designerEntityFormService;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Создает представление кнопки, для добавления элемента
        /// </summary>
        public override BarItem GetBarItem()
        {
            // Small and large glyphs are loaded from image resources, and the hint and content
            // show the same caption.
            var item = new BarButtonItem { Name = "AddEntityHyperlink" };
            item.Glyph = ImageResourceHelper.GetImage("Image/new_dalritor/link_add_icon_16.png", "Dalritor.Common.Resource");
            item.LargeGlyph = ImageResourceHelper.GetImage("Image/new_dalritor/link_add_icon_32.png", "Dalritor.Common.Resource");
            item.Hint = "Добавить гиперссылку на сущность";

            item.Content = "Добавить гиперссылку на сущность";
            return item;
        }

        /// <summary>
        /// Создает элемент компоновки
        /// </summary>
        public override LayoutItem GetNewItem(EntityType type)
        {
            // The name is the "url_" prefix plus a GUID with its dashes replaced by underscores.
            // This gives "url_" followed by 32 hex digits and four underscores, because a WPF
            // element Name may not contain dashes.
            var editorFormControl = new LayoutItem()
            {
                Name = Prefix + Guid.NewGuid().ToString().Replace("-", "_")
            };
            // Size limits are copied from the fresh LayoutItem's defaults, and the label is placed
            // on the left.
            var viewModel = new LayoutItemDesignViewModel(new List<EditorFormControlDesignCreator>(), null, null)
            {
                Width = editorFormControl.Width,
                Height = editorFormControl.Height,
                MaxHeight = editorFormControl.MaxHeight,
                MaxWidth = editorFormControl.MaxWidth,
                MinHeight = editorFormControl.MinHeight,
                MinWidth = editorFormControl.MinWidth,
                LabelPosition = LayoutItemLabelPosition.Left
            };
            // Designer bindings are set up on the item first, then the view model becomes its
            // DataContext.
            _designerEntityFormService.SetLayoutItemDesignBindings(editorFormControl);
            editorFormControl.DataContext = viewModel;
            // This text is the item's label in the layout customization view.
            editorFormControl.SetValue(LayoutControl.CustomizationLabelProperty, "!Гиперссылка на сущность");
            // The content is a read-only placeholder that shows the formula, not a working link.
            viewModel.Content = GetDisignLayoutItemEditor(new EntityHyperlinkDesignViewModel(viewModel, _expressionParsing));
            return editorFormControl;
        }

        /// <summary>
        /// Префикс, по которому сохраняется читается элемент
        /// </summary>
        public override string Prefix => "url_";

        /// <summary>
        /// Создает новую модель представления для дезайнера
        /// </summary>
        public override ViewModelBase GetDesignContext(LayoutItemDesignViewModel context, EntityType type)
        {
            return new EntityHyperlinkDesignViewModel(context, _expressionParsing);
        }

        /// <summary>
        /// Чтение элемента компоновки из Xml компоновки
        /// </summary>
        public override void ReadControlDesignFromXml(LayoutControlReadElementFromXMLEventArgs e, ViewModelBase editorContext,
            LayoutItemDesignViewModel context, EntityType type)
        {
            var model = editorContext as EntityHyperlinkDesignViewModel;
            // Because of the as cast above, a context of another type causes
            // NullReferenceException here, so callers must pass one made by GetDesignContext.
            model.EntityUrlFormula = e.Xml.GetAttribute("EntityHyperlinkFormula");
            context.Content = GetDisignLayoutItemEditor(model);
        }

        /// <summary>
        ///  Возвращаем элемент, который будет визуально заменять не существующий редактор
        /// </summary>
        /// <param name="context">Вид элемента в дизайнере</param>
        private UIElement GetDisignLayoutItemEditor(EntityHyperlinkDesignViewModel context)
        {
            var textBlock = new TextBlock
            {
                DataContext = context
            };

            // The binding is OneWay because the placeholder only reflects the formula.
            // FallbackValue is shown when the binding cannot produce a value.
            var value = new Run();
            value.SetBinding(Run.TextProperty,
                new Binding(nameof(EntityHyperlinkDesignViewModel.EntityUrlFormula))
                {
                    Mode = BindingMode.OneWay,
                    FallbackValue = "Гиперссылка"
                });
            textBlock.Inlines.Clear();

            // Wrapping the Run in a Hyperlink gives the placeholder link styling.
            textBlock.Inlines.Add(new Hyperlink(value));
            return textBlock;
        }

        /// <summary>
        /// Запись элемента компоновки в Xml
        /// </summary>
        public override void WriteToXml(LayoutControlWriteElementToXMLEventArgs e, ViewModelBase editorContext)
        {
            // This is a direct cast, so a context of another type throws InvalidCastException.
            EntityHyperlinkDesignViewModel presentation = (EntityHyperlinkDesignViewModel)editorContext;
            e.Xml.WriteAttributeString("EntityHyperlinkFormula", presentation.EntityUrlFormula);
        }

        /// <summary>
        /// С помощью десериализованной фомы, создаем 
        /// </summary>
        public override LayoutItemEditorDesignViewModel GetEmptyDesignViewModel(LayoutItemDesignViewModel layoutItemDesign, EntityType entityType, XElement element,
            List<ValidationModelResult> controlsErrors)
        {
            var urlControl = new EntityHyperlinkDesignViewModel(layoutItemDesign, _expressionParsing);
            // A missing attribute records an error and leaves the formula unset. A present one,
            // even empty, is stored and parsed.
            if (element.Attribute("EntityHyperlinkFormula")?.Value != null)
            {
                urlControl.EntityUrlFormula = element.Attribute("EntityHyperlinkFormula").Value;
                var errors = new List<ExpressionError>();
                // The formula may evaluate to any object of the entity's model. Each error is
                // tagged with "Вычисляемая ссылка " plus the element's local name, which is
                // "Element" when the page helper calls this method.
                _expressionParsing.Parse(urlControl.EntityUrlFormula, new EntityTypeContext(entityType),
                    ExpressionType.AnyObject(entityType.Model), errors, _expressionValidator);
                foreach (ExpressionError expressionError in errors)
                {
                    controlsErrors.Add(
                        new ValidationModelResult(expressionError.Level, expressionError.Message, new[] { "Вычисляемая ссылка " + element.Name.LocalName }, element.Name.LocalName));
                }
            }
            else
            {
                controlsErrors.Add(
                    new ValidationModelResult(ValidationResultLevel.Error, "Не задана формула для ссылки", new[] { "Вычисляемая ссылка " + element.Name.LocalName }, element.Name.LocalName));
            }
            // The view model is returned even when errors were recorded, so the item stays
            // editable in the designer.
            return urlControl;
        }
    }
}
