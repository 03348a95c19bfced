/*
 * Builds a read-only label whose text comes from an expression. ReadPropertiesFromXml copies the
 * LabelText attribute into a dictionary. ReadFromXml parses that attribute into the
 * LabelTextExpression of an ExpressionLabelViewModel and binds the text box's Text one-way to the
 * view model's LabelText property.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using DevExpress.Xpf.LayoutControl;

using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    public class ExpressionLabelCreator : EditorFormItemCreator
    {
        private readonly IExpressionParsing _expressionParsing;

        public ExpressionLabelCreator(IExpressionParsing expressionParsing)
        {
            _expressionParsing = expressionParsing;
        }

        public override string Prefix => "el_";

        public override UIElement ReadFromXml(
            Dictionary<string, string> e,
            LayoutItemViewModel context, bool isOnTabbedControl)
        {
            var viewModel = new ExpressionLabelViewModel(context)
            {
                LabelTextExpression = _expressionParsing.Parse(e["LabelText"])
            };

            // A borderless, transparent, read-only TextBox looks like a label while its text stays
            // selectable; WrapWithOverflow wraps at word breaks and lets a single over-long word
            // overflow.
            TextBox textBox = new TextBox
            {
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                DataContext = viewModel,
                IsReadOnly = true,
                TextWrapping = TextWrapping.WrapWithOverflow
            };
            // One-way, as the read-only box never writes back.
            textBox.SetBinding(TextBox.TextProperty, new Binding("LabelText")
            {
                Mode = BindingMode.OneWay
            });

            return textBox;
        }

        public override Dictionary<string, string> ReadPropertiesFromXml(LayoutControlReadElementFromXMLEventArgs e)
        {
            return new Dictionary<string, string>
            {
                { "LabelText", e.Xml.GetAttribute("LabelText") }
            };
        }
    }
}
