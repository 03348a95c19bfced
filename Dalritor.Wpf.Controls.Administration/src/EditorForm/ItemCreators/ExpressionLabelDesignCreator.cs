/*
 * Supplies the form designer's calculated-label item: a toolbar button, a new layout item with a
 * placeholder italic TextBlock, and saving and loading of the label's expression text through the
 * LabelText XML attribute. GetNewItem and ReadControlDesignFromXml both set the item's content to
 * a TextBlock whose DataContext is an ExpressionLabelDesignViewModel. GetEmptyDesignViewModel
 * builds that view model from an XElement and parses the stored expression, adding problems to the
 * caller's error list. The parser passed to the constructor is shared by every view model this
 * creator makes, and the validator is used only when parsing in GetEmptyDesignViewModel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    public class ExpressionLabelDesignCreator : EditorFormItemDesignCreator
    {
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IExpressionValidator _expressionValidator;
        private readonly IExpressionParsing _expressionParsing;

        public ExpressionLabelDesignCreator(IExpressionParsing expressionParsing,
            IDesignerEntityFormService designerEntityFormService, IExpressionValidator expressionValidator)
        {
            _expressionParsing = expressionParsing;
            _designerEntityFormService = designerEntityFormService;
            _expressionValidator = expressionValidator;
        }

        /// <inheritdoc />
        public override BarItem GetBarItem() =>
            new BarButtonItem
            {
                Name = "AddExpressionLabel",
                Glyph = ImageResourceHelper.GetImage("Image/new_dalritor/calculated_label_add_16.png", "Dalritor.Common.Resource"),
                LargeGlyph = ImageResourceHelper.GetImage("Image/new_dalritor/calculated_label_add_32.png", "Dalritor.Common.Resource"),
                Hint = "Добавить вычисляемую метку",
                Content = "Добавить вычисляемую метку"
            };

        /// <inheritdoc />
        public override string Prefix => "el_";

        /// <inheritdoc />
        public override LayoutItem GetNewItem(EntityType type)
        {
            // The name is "el_" plus a GUID with dashes turned into underscores, so it is unique
            // and uses only letters, digits and underscores. The literal repeats Prefix, so
            // changing one means changing the other.
            var result = new LayoutItem { Name = "el_" + Guid.NewGuid().ToString().Replace("-", "_") };

            // The design view model starts from the new LayoutItem's default size and size limits,
            // with an empty list of control creators.
            var design = new LayoutItemDesignViewModel(
                new List<EditorFormControlDesignCreator>(), null, null)
            {
                Width = result.Width,
                Height = result.Height,
                MaxHeight = result.MaxHeight,
                MaxWidth = result.MaxWidth,
                MinHeight = result.MinHeight,
                MinWidth = result.MinWidth,
                LabelPosition = LayoutItemLabelPosition.Left
            };

            _designerEntityFormService.SetLayoutItemDesignBindings(result);

            result.DataContext = design;


            // Sets the caption the layout control shows for this item while the form is being
            // customized.
            result.SetValue(LayoutControl.CustomizationLabelProperty, "!Вычисляемая метка");

            // The TextBlock always shows the fixed word "Expression", not the expression itself.
            // Each call creates a new view model bound to this item's design.
            var control = new TextBlock
            {
                DataContext = new ExpressionLabelDesignViewModel(design, _expressionParsing),
                Text = "Expression", FontStyle = FontStyles.Italic
            };

            design.Content = control;

            return result;
        }

        /// <inheritdoc />
        public override ViewModelBase GetDesignContext(LayoutItemDesignViewModel context, EntityType type) => 
            new ExpressionLabelDesignViewModel(context, _expressionParsing);

        /// <inheritdoc />
        public override void ReadControlDesignFromXml(LayoutControlReadElementFromXMLEventArgs e,
            ViewModelBase editorContext, LayoutItemDesignViewModel context, EntityType type)
        {
            // Expects the view model that GetDesignContext created for this item.
            var ctx = editorContext as ExpressionLabelDesignViewModel;
            ctx.LabelText = e.Xml.GetAttribute("LabelText");

            var control = new TextBlock
            {
                DataContext = ctx, Text = "Expression", FontStyle = FontStyles.Italic
            };

            context.Content = control;
        }

        /// <inheritdoc />
        public override void WriteToXml(LayoutControlWriteElementToXMLEventArgs e, ViewModelBase editorContext)
        {
            var ctx = editorContext as ExpressionLabelDesignViewModel;
            // Uses the same attribute name that ReadControlDesignFromXml and
            // GetEmptyDesignViewModel read, so all three must stay in step.
            e.Xml.WriteAttributeString("LabelText", ctx.LabelText);
        }

        /// <inheritdoc />
        public override LayoutItemEditorDesignViewModel GetEmptyDesignViewModel(LayoutItemDesignViewModel layoutItemDesign,
            EntityType entityType, XElement element, List<ValidationModelResult> controlsErrors)
        {
            var editorDesign = new ExpressionLabelDesignViewModel(layoutItemDesign, _expressionParsing);

            // A missing attribute is reported as an error. An attribute that is present is parsed
            // even when it is empty, for example LabelText="".
            if (element.Attribute("LabelText")?.Value != null)
            {
                var errors = new List<ExpressionError>();
                editorDesign.LabelText = element.Attribute("LabelText").Value;

                // The text is parsed as a string-typed expression over the entity type, and only
                // the errors it collects are used here.
                _expressionParsing.Parse(editorDesign.LabelText, new EntityTypeContext(entityType),
                    ExpressionType.GetStringType(entityType.Model), errors, _expressionValidator);

                foreach (var error in errors)
                {
                    // Each parse error keeps its own level and message and is tagged with the
                    // element's local name.
                    controlsErrors.Add(new ValidationModelResult(error.Level, error.Message,
                        new[] {$"Вычисляемая метка {element.Name.LocalName}"}, element.Name.LocalName));
                }
            }
            else
            {
                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error,
                    "Не задана формула для ссылки", new[] {$"Вычисляемая метка {element.Name.LocalName}"},
                    element.Name.LocalName));
            }

            // The view model is returned in both cases; when the attribute is missing, LabelText
            // is left unset.
            return editorDesign;
        }
    }
}
