/*
 * Builds a hyperlink element for an editor form that shows an entity and opens it on click.
 * ReadPropertiesFromXml copies the EntityHyperlinkFormula attribute into a dictionary. ReadFromXml
 * parses that formula into an EntityHyperlinkViewModel, sets it as the TextBlock's DataContext and
 * binds the link text to its UrlEntity through EntityConverter. The click handler reads that same
 * view model back to decide what to open and whether it may be edited.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

using DevExpress.Xpf.LayoutControl;

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    public class EntityHyperlinkCreator : EditorFormItemCreator
    {
        public const string IDENTIFIER_NAME = "EntityHyperlinkFormula";
        private readonly IEditorFormFactory _editorFormWpfFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly ISecurityService _securityService;

        public EntityHyperlinkCreator(
            IEditorFormFactory editorFormWpfFactory,
            IExpressionParsing expressionParsing,
            ISecurityService securityService)
        {
            _editorFormWpfFactory = editorFormWpfFactory;
            _expressionParsing = expressionParsing;
            _securityService = securityService;
        }

        public override string Prefix => "url_";

        public override UIElement ReadFromXml(Dictionary<string, string> e, LayoutItemViewModel context, bool isOnTabbedControl)
        {
            // The dictionary must hold the IDENTIFIER_NAME key, as ReadPropertiesFromXml provides;
            // otherwise the indexer throws KeyNotFoundException.
            var viewModel = new EntityHyperlinkViewModel(context, _expressionParsing.Parse(e[IDENTIFIER_NAME]));
            var textBlock = new TextBlock
            {
                DataContext = viewModel
            };

            var run = new Run();
            // OneWay is required because EntityConverter throws on ConvertBack.
            run.SetBinding(Run.TextProperty, new Binding("UrlEntity")
            {
                Mode = BindingMode.OneWay,
                Converter = new EntityConverter()
            });
            var hyperlink = new Hyperlink(run);
            hyperlink.Click += Hyperlink_Click;
            textBlock.Inlines.Clear();
            textBlock.Inlines.Add(hyperlink);

            return textBlock;
        }

        public override Dictionary<string, string> ReadPropertiesFromXml(LayoutControlReadElementFromXMLEventArgs e)
        {
            return new Dictionary<string, string>
            {
                { IDENTIFIER_NAME, e.Xml.GetAttribute(IDENTIFIER_NAME) }
            };
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The Hyperlink inherits its DataContext from the TextBlock; without a view model or a
            // UrlEntity the click does nothing.
            var viewModel = (sender as Hyperlink)?.DataContext as EntityHyperlinkViewModel;
            if (viewModel?.UrlEntity != null)
            {
                bool isAllowed = _securityService.AuthorizationService.IsAllowed(viewModel.UrlEntity, SecurityRightTypes.Update, false);
                // The second argument allows editing only when the parent form is not view-only
                // and Update is allowed; for example, a view-only form passes false whatever the
                // rights.
                _editorFormWpfFactory.VisualizeEntity(new EntityEditCommandContext
                {
                    Entity = viewModel.UrlEntity,
                    NeedSave = true,
                    NeedValidate = true
                }, !viewModel.IsParentControlOnlyForView && isAllowed, viewModel.UrlEntity);
            }
        }
    }
}
