/*
 * Holds a form layout string in a field rather than writing it anywhere else: the constructor
 * stores the given string, GetFormString hands it to the editor, and SaveLayout replaces it with
 * the edited layout. The save button reads as ending the edit, shows success icons, and the editor
 * closes after saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.Wpf.Controls.TypeEditors.FormEditor
{
    public class EntityTypeFormPropertyEditorViewModel : EntityTypeFormEditorViewModel
    {
        /// <summary>
        /// Starts as the constructor's value and is overwritten by each SaveLayout, so
        /// GetFormString returns the latest saved layout.
        /// </summary>
        private string _value;

        public EntityTypeFormPropertyEditorViewModel(string value, EntityType type, IExpressionEditorFactory expressionEditorFactory, IDesignerFormService editorFormWpfFactory, IUIApplicationService uiApplicationService, IListViewSettingsService listViewSettingsService, IExpressionConverter expressionConverter, IDesignerEntityFormService designerEntityFormService) : base(type, expressionEditorFactory, editorFormWpfFactory, uiApplicationService, listViewSettingsService, expressionConverter, designerEntityFormService)
        {
            _value = value;
        }

        public override string SaveButtonCaption => Resources.ExtendedActions_EndEditing;

        public override ImageSource SaveButtonIcon => ImageResourceHelper.GetImage("Image/new_dalritor/operation_success_16.png", "Dalritor.Common.Resource");

        public override ImageSource SaveButtonLargeIcon => ImageResourceHelper.GetImage("Image/new_dalritor/operation_success_32.png", "Dalritor.Common.Resource");

        public override bool CloseAfterSave => true;

        public override string GetFormString()
        {
            return _value;
        }

        /// <summary>
        /// Tags and the timestamp are discarded; only the layout string is kept.
        /// </summary>
        public override void SaveLayout(string stringLayout, IEnumerable<string> tags, DateTime now)
        {
            _value = stringLayout;
        }
    }
}
