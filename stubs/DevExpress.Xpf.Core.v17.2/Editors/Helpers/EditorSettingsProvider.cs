// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Helpers.EditorSettingsProvider. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections.Generic;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors.Helpers
{
    /// <summary>Knows which settings go with which editor, and makes them.</summary>
    public class EditorSettingsProvider
    {
        private readonly Dictionary<Type, Func<IBaseEdit>> _editorsBySettings = new Dictionary<Type, Func<IBaseEdit>>();
        private readonly Dictionary<Type, Func<BaseEditSettings>> _settingsByEditor = new Dictionary<Type, Func<BaseEditSettings>>();

        public static readonly EditorSettingsProvider Default = new EditorSettingsProvider();

        public void RegisterUserEditor(Type editorType, Type editorSettingsType, Func<IBaseEdit> createEditor, Func<BaseEditSettings> createEditorSettings)
        {
            _editorsBySettings[editorSettingsType] = createEditor;
            _settingsByEditor[editorType] = createEditorSettings;
        }

        public IBaseEdit CreateEditor(Type editorSettingsType)
        {
            Func<IBaseEdit> create;
            return _editorsBySettings.TryGetValue(editorSettingsType, out create) ? create() : null;
        }

        public BaseEditSettings CreateEditorSettings(Type editorType)
        {
            Func<BaseEditSettings> create;
            return _settingsByEditor.TryGetValue(editorType, out create) ? create() : null;
        }
    }
}
