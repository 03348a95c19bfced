/*
 * Binds a design-time reference lookup editor's button options to flags on the design view model,
 * then lets the base designer creator add its own bindings. ShowEdit, ShowAdd, ShowInWindow and
 * ShowRefresh map directly, while ShowClear and SearchEnabled are booleans turned into button
 * placements by a converter.
 */
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.Administration.EditorForm.ValueToStringConverters;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class ReferenceLookUpEditDesignerCreator : EditorFormControlDesignCreator
    {
        protected override void SetBinding(FrameworkElement editor, EditorLayoutDesignViewModel viewModel)
        {
            // The string-path overload builds the same kind of binding as new Binding with that
            // path.
            editor.SetBinding(ReferenceLookUpEdit.ShowEditProperty, "ShowEdit");
            editor.SetBinding(ReferenceLookUpEdit.ShowAddProperty, new Binding("ShowAdd"));
            editor.SetBinding(ReferenceLookUpEdit.ShowSelectFromWindowProperty, new Binding("ShowInWindow"));
            // ShowClear is a boolean, so the converter turns it into the placement the clear
            // button needs.
            editor.SetBinding(ButtonEdit.NullValueButtonPlacementProperty,
                new Binding("ShowClear")
                {
                    Converter = new BooleanToEditorPlacementConverter()
                });
            editor.SetBinding(LookUpEditBase.FindButtonPlacementProperty,
                new Binding("SearchEnabled")
                {
                    Converter = new BooleanToEditorPlacementConverter()
                });
            editor.SetBinding(ReferenceLookUpEdit.ShowRefreshProperty, "ShowRefresh");
            // Base bindings are applied last, after the lookup-specific ones.
            base.SetBinding(editor, viewModel);
        }

        /// <summary>
        /// The runtime creator is passed to the base, which uses it to build the design-time
        /// editor.
        /// </summary>
        public ReferenceLookUpEditDesignerCreator(EditorFormControlCreator editorFormControlCreator) : base(editorFormControlCreator)
        {
        }
    }
}
