/*
 * Shows a stored file's content as read-only HTML in a rich-edit control, for properties whose
 * type is named "File". The view-model overload of SetValue casts the bound value to an attached
 * file and loads its bytes from file storage by SHA-256 hash. It reads them as text into the
 * control, then hands off to the base. The simpler SetValue/GetValue pair moves HTML text straight
 * into and out of the control.
 */
using System.IO;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls;
using System.Windows;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using DevExpress.Xpf.RichEdit;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class HtmlFileViewerEditCreator : EditorFormControlCreator
    {
        private readonly IFileStorage _fileStorage;

        public HtmlFileViewerEditCreator(IFileStorage fileStorage)
        {
            _fileStorage = fileStorage;
        }

        protected override void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity, IRuntimePropertyInfo property, string prefix)
        {
            // The cast assumes the editor came from CreateControl, and ReadOnly is set on every
            // call whether or not a file is present.
            var htmlEditor = (RichEditControl) editor;
            htmlEditor.ReadOnly = true;
            var file = (IAttachedFile)viewModel.Value;
            // A null value leaves the control's current text as it is and goes straight to the
            // base call.
            if (file != null)
            {
                try
                {
                    StreamReader reader = new StreamReader(_fileStorage.LoadByHashSha256(file.HashSha256.ToArray()));
                    htmlEditor.HtmlText = reader.ReadToEnd();
                }
                catch(FileStorageException exception)
                {
                    // A storage failure shows its message in place of the content instead of
                    // propagating, but other exception types are not caught here.
                    htmlEditor.HtmlText = exception.Message;
                }
            }
            base.SetValue(editor, viewModel, entity, property, prefix);
        }

        public override void SetValue(FrameworkElement editor, object value)
        {
            (editor as RichEditControl).HtmlText = value as string;
        }

        public override object GetValue(FrameworkElement editor)
        {
            return (editor as RichEditControl).HtmlText;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new RichEditControl() { ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple , HandleWindowClose = false};
        }

        public override string Name
        {
            get { return "HtmlFileViewer"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            // Matching is by type name only, so any entity type named exactly "File" qualifies.
            return entityType.Name == "File";
        }
    }
}
