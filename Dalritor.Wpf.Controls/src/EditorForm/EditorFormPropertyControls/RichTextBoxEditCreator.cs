/*
 * Supplies a rich text viewer for properties of the "Text" entity type, keeping the value as an
 * RTF string. On the form path, SetValue attaches the read-only and content bindings before
 * calling the base; the direct SetValue/GetValue pair reads and writes RtfText instead.
 */
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.RichEdit;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Converters;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class RichTextBoxEditCreator : EditorFormControlCreator
    {
        private readonly IUIApplicationService _uiService;

        public RichTextBoxEditCreator(IUIApplicationService uiService)
        {
            _uiService = uiService;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // The viewer receives the UI service passed in through the constructor.
            return new RichEditViewer()
            {
                UIApplicationService = _uiService,
            };
        }
        protected override void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity, IRuntimePropertyInfo property, string prefix)
        {

            RichEditViewer edit = (RichEditViewer)editor;
            // Bindings are attached on each SetValue call, and they resolve against the editor's
            // data context.
            edit.SetBinding(RichEditViewer.IsReadOnlyProperty, new Binding("ParentViewModel.IsReadOnly"));
            // TwoWay lets edits in the control flow back to Value through RtfToContentConverter.
            edit.RichEdit.SetBinding(RichEditControl.ContentProperty, new Binding("Value")
            {
                Converter = new RtfToContentConverter(),
                Mode = BindingMode.TwoWay,
            });
            // The base call comes after the bindings are in place.
            base.SetValue(editor, viewModel, entity, property, prefix);
        }
        public override string Name
        {
            get
            {
                return "RichTextBoxEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.Name == "Text";
        }
        public override void SetValue(FrameworkElement editor, object value)
        {
            ((editor as RichEditViewer)).RichEdit.RtfText = (string)value;
        }
        public override object GetValue(FrameworkElement editor)
        {
            return ((editor as RichEditViewer)).RichEdit.RtfText;
        }
    }
}
