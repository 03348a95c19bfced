/*
 * Dialog window that hosts the entity form designer and guards against losing unsaved layout
 * changes. After saving, it closes with a positive result when the view asks for that; otherwise
 * it shows a confirmation message. Deleting does nothing here. On closing, it compares the last
 * saved form XML with the current layout XML after normalising both, and asks before discarding
 * any difference.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.DataStruct.Expressions;

namespace Dalritor.Wpf.Controls.TypeEditors.FormEditor
{
    public partial class EntityTypeFormEditor
    {
        public EntityTypeFormEditor()
        {
            InitializeComponent();

            Editor.SaveAction = () =>
            {
                if (View.CloseAfterSave)
                {
                    DialogResult = true;
                    Close();
                    return;
                }

                View.UiApplicationService.ShowMessageDialog("Форма успешно сохранена", "Сообщение");
            };
            Editor.DeleteAction = () => { };

            // add tab to ribbon
            Ribbon.Categories[0].Pages.Add(Editor.GetRibbonPage());
        }

        public EntityTypeFormEditorViewModel View
        {
            get => Editor.View;
            set => Editor.View = value;
        }
     

        private void EntityTypeFormEditor_OnClosing(object sender, CancelEventArgs e)
        {
            // A close triggered by a successful save skips the unsaved-changes check.
            if (DialogResult == true) return;
            var viewFormString = Editor.View.GetFormString();
            // An empty form string with more than one undo state lets the window close without
            // comparing.
            if (viewFormString.IsNullOrWhiteSpace() && Editor.View.StateUndo.Count > 1) return;
            // When no original is known, the view's form string is used as the baseline.
            var lastSaveXmlForm = Editor.GetOriginalFormString() ?? viewFormString; 
            // Both sides drop escaped quotes and replace the customizable control's type name with
            // LayoutControl, so these serialization differences do not count as changes.
            var lastSaveXml = (lastSaveXmlForm ?? string.Empty).Trim().Replace("\\\"", "\"").Replace(typeof(CustomizableLayoutControl).Name, typeof(LayoutControl).Name);
            var currentXml = Editor.GetLayoutXml().Trim().Replace("\\\"", "\"").Replace(typeof(CustomizableLayoutControl).Name, typeof(LayoutControl).Name);

            if (lastSaveXml == currentXml)
                return;

            // The prompt appears only when a saved form exists; a Cancel result from the dialog
            // keeps the window open.
            if (!lastSaveXmlForm.IsNullOrWhiteSpace()
                && Editor.View.UiApplicationService.ShowMessageDialog(
                    "Имеются несохраненные изменения. Выйти из редактирования формы, потеряв все изменения?",
                    "Предупреждение", ButtonsType.YesNo,
                    IconType.Question) == DalritorDialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

    }
}
