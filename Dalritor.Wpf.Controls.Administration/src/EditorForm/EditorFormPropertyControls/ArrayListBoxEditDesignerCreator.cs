/*
 * Designer creator for an array list-box property. It binds the editor's button and search options
 * to view-model flags and then applies the base creator's bindings.
 */
using System.Windows;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Administration.EditorForm.ValueToStringConverters;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.Design;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using DevExpress.Xpf.Editors;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    class ArrayListBoxEditDesignerCreator : EditorFormControlDesignCreator
    {
        /// <summary>
        /// The bindings use relative paths, so they resolve against whatever DataContext the editor
        /// has. The converter turns the ShowClear and SearchEnabled flags into button placements.
        /// The base SetBinding runs last, after these six bindings are in place.
        /// </summary>
        protected override void SetBinding(FrameworkElement editor, EditorLayoutDesignViewModel viewModel)
        {
            editor.SetBinding(ReferenceLookUpEdit.ShowEditProperty, new Binding("ShowEdit"));
            editor.SetBinding(ReferenceLookUpEdit.ShowAddProperty, new Binding("ShowAdd"));
            editor.SetBinding(ReferenceLookUpEdit.ShowSelectFromWindowProperty, new Binding("ShowInWindow"));
            editor.SetBinding(ButtonEdit.NullValueButtonPlacementProperty, new Binding("ShowClear") {Converter = new BooleanToEditorPlacementConverter()});
            editor.SetBinding(LookUpEditBase.FindButtonPlacementProperty, new Binding("SearchEnabled") { Converter = new BooleanToEditorPlacementConverter() });            
            editor.SetBinding(ReferenceLookUpEdit.ShowRefreshProperty, new Binding("ShowRefresh"));

            base.SetBinding(editor, viewModel);
        }

        public ArrayListBoxEditDesignerCreator(EditorFormControlCreator editorFormControlCreator) 
            : base(editorFormControlCreator)
        {
        }
    }
}
