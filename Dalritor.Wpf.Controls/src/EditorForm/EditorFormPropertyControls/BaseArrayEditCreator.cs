/*
 * Builds the view model for an array or reference-list property on an editor form from one layout
 * XML element, and moves values between that property and a DevExpress BaseEdit. The creator
 * itself does not use the four services given to the constructor; GetEditorLayoutViewModel hands
 * all of them to each ArrayPropertyEditorViewModel it makes. Every setting comes from an attribute
 * of e.Xml. Some settings always get a value, with a default when the attribute is absent; others
 * are assigned only when present, so the view model keeps its own value otherwise. The class is
 * abstract, so a derived creator is what actually gets instantiated.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using System;
using System.Windows;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public abstract class BaseArrayEditCreator : EditorFormControlCreator
    {
        #region Instance Fields

        /// <summary>
        /// Held only to be passed on to the view models built below; nothing else in this class
        /// reads these four fields.
        /// </summary>
        private readonly IEntityManager _entityManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEditorFormFactory _editorFormFactory;
        private readonly IExpressionEvaluator _expressionEvaluator;

        #endregion

        #region Constructors

        public BaseArrayEditCreator(IEntityManager entityManager, IExpressionParsing expressionParsing,
            IEditorFormFactory editorFormFactory, IExpressionEvaluator expressionEvaluator)
        {
            _entityManager = entityManager;
            _expressionParsing = expressionParsing;
            _editorFormFactory = editorFormFactory;
            _expressionEvaluator = expressionEvaluator;
        }

        #endregion

        #region Instance Methods

        public override void SetValue(FrameworkElement editor, object value)
        {
            // The editor is expected to be a DevExpress BaseEdit; the value goes into EditValue as
            // given, and GetValue below reads the same property back.
            var edit = editor as BaseEdit;
            edit.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var edit = editor as BaseEdit;
            return edit.EditValue;
        }

        public override EditorLayoutViewModel GetEditorLayoutViewModel(LayoutControlReadElementFromXMLEventArgs e, BaseLayoutViewModel parentViewModel, IRuntimePropertyInfo entityPropertyInfo, string prefix)
        {
            // The property path joins prefix and name with nothing between them, so prefix
            // "Order." and name "Lines" give "Order.Lines". Each boolean flag takes the default
            // after ?? when the attribute reads as null. Any present text other than true or
            // false, in any letter case, makes bool.Parse throw and stops this element from
            // loading.
            var viewModel = new ArrayPropertyEditorViewModel(parentViewModel, prefix + entityPropertyInfo.Name, _editorFormFactory,
                _entityManager, _expressionParsing, _expressionEvaluator)
            {
                ListViewSettingsName = e.Xml.GetAttribute(@"ListViewSettings"),
                LoadAsync = bool.Parse(e.Xml.GetAttribute(@"LoadAsync") ?? "true"),
                LoadImmediately = bool.Parse(e.Xml.GetAttribute(@"LoadImmediately") ?? "false"),
                SearchEnabled = bool.Parse(e.Xml.GetAttribute(@"SearchEnabled") ?? "true"),
                ShowAdd = bool.Parse(e.Xml.GetAttribute(@"ShowAdd") ?? "true"),
                ShowClear = bool.Parse(e.Xml.GetAttribute(@"ShowClear") ?? "true"),
                ShowEdit = bool.Parse(e.Xml.GetAttribute(@"ShowEdit") ?? "true"),
                ShowRefresh = bool.Parse(e.Xml.GetAttribute(@"ShowRefresh") ?? "true"),
                ShowOnlyDisplayProperty = bool.Parse(e.Xml.GetAttribute(@"ShowOnlyDisplayProperty") ?? "false"),
                ShowInWindow = bool.Parse(e.Xml.GetAttribute(@"ShowInWindow") ?? "false"),
                LoadMannualy = bool.Parse(e.Xml.GetAttribute(@"LoadMannualy") ?? "false"),
                ShowSettings = bool.Parse(e.Xml.GetAttribute(@"ShowSettings") ?? "false"),
                DisplayCount = e.Xml.GetAttribute(@"DisplayCount") ?? "Все"
            };

            // ParentProperty is optional. When given, it is looked up by name on the element type
            // for array properties and on the property's data type otherwise, the same choice
            // DisplayProperty makes below.
            var parentProperty = e.Xml.GetAttribute(@"ParentProperty");
            if (!string.IsNullOrWhiteSpace(parentProperty))
            {
                viewModel.ParentProperty = MetaPropertyHelper.IsArrayTypeProperty(entityPropertyInfo)
                    ? MetaPropertyHelper.GetArrayElementType(entityPropertyInfo).GetProperty(parentProperty)
                    : MetaPropertyHelper.GetDataType(entityPropertyInfo).GetProperty(parentProperty);
            }

            // DisplayProperty is always resolved, falling back to a property called Name when the
            // attribute is absent.
            viewModel.DisplayProperty = MetaPropertyHelper.IsArrayTypeProperty(entityPropertyInfo)
                ? MetaPropertyHelper.GetArrayElementType(entityPropertyInfo)
                    .GetProperty(e.Xml.GetAttribute(@"DisplayProperty") ?? @"Name")
                : MetaPropertyHelper.GetDataType(entityPropertyInfo)
                    .GetProperty(e.Xml.GetAttribute(@"DisplayProperty") ?? @"Name");

            var maxGridHeight = e.Xml.GetAttribute(@"MaxGridHeight");
            // A missing or blank height gives 500; otherwise double.Parse reads the text with the
            // current culture, so the decimal separator must match it, and non-numeric text
            // throws.
            viewModel.MaxHeight = !string.IsNullOrWhiteSpace(maxGridHeight) ? double.Parse(maxGridHeight) : 500;

            var gridViewStyle = e.Xml.GetAttribute(@"GridViewStyle");
            // Enum.Parse matches member names case-sensitively and throws on an unknown name; an
            // absent or blank style means GridViewStyle.None.
            viewModel.GridViewStyle = !string.IsNullOrWhiteSpace(gridViewStyle) ? (GridViewStyle)Enum.Parse(typeof(GridViewStyle), gridViewStyle) : GridViewStyle.None;

            var searchPanelFindMode = e.Xml.GetAttribute(@"SearchPanelFindMode");
            // The search and filter panel settings below are applied only when their attribute has
            // text, so the view model keeps its own defaults otherwise.
            if (!string.IsNullOrWhiteSpace(searchPanelFindMode))
            {
                viewModel.SearchPanelFindMode =
                    (FindMode) Enum.Parse(typeof(FindMode), searchPanelFindMode);
            }

            var showFilterPanelMode = e.Xml.GetAttribute(@"ShowFilterPanelMode");
            if (!string.IsNullOrWhiteSpace(showFilterPanelMode))
            {
                viewModel.ShowFilterPanelMode =
                    (ShowFilterPanelMode) Enum.Parse(typeof(ShowFilterPanelMode), showFilterPanelMode);
            }

            var showSearchPanelFindButton = e.Xml.GetAttribute(@"ShowSearchPanelFindButton");
            if (!string.IsNullOrWhiteSpace(showSearchPanelFindButton))
            {
                viewModel.ShowSearchPanelFindButton = bool.Parse(showSearchPanelFindButton);
            }

            var showSearchPanelMode = e.Xml.GetAttribute(@"ShowSearchPanelMode");
            if (!string.IsNullOrWhiteSpace(showSearchPanelMode))
            {
                viewModel.ShowSearchPanelMode =
                    (ShowSearchPanelMode) Enum.Parse(typeof(ShowSearchPanelMode), showSearchPanelMode);
            }

            return viewModel;
        }

        #endregion
    }
}
