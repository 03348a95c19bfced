//------------------------------------------------------------------------------
// User settings of the core (local desktop settings), in the form the settings designer writes.
//------------------------------------------------------------------------------

namespace Dalritor.Core.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConnectionString
        {
            get { return ((string)(this["ConnectionString"])); }
            set { this["ConnectionString"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection ConnectionStrings
        {
            get { return ((global::System.Collections.Specialized.StringCollection)(this["ConnectionStrings"])); }
            set { this["ConnectionStrings"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImportConnectionString
        {
            get { return ((string)(this["ImportConnectionString"])); }
            set { this["ImportConnectionString"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WorkPlanSyncConnectionString
        {
            get { return ((string)(this["WorkPlanSyncConnectionString"])); }
            set { this["WorkPlanSyncConnectionString"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LogsCatalog
        {
            get { return ((string)(this["LogsCatalog"])); }
            set { this["LogsCatalog"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UploadDirectory
        {
            get { return ((string)(this["UploadDirectory"])); }
            set { this["UploadDirectory"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ru-RU")]
        public string UICulture
        {
            get { return ((string)(this["UICulture"])); }
            set { this["UICulture"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserName
        {
            get { return ((string)(this["UserName"])); }
            set { this["UserName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InfragisticsControlsStyle
        {
            get { return ((string)(this["InfragisticsControlsStyle"])); }
            set { this["InfragisticsControlsStyle"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DevexpressControlsStyle
        {
            get { return ((string)(this["DevexpressControlsStyle"])); }
            set { this["DevexpressControlsStyle"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutomaticSelectionObjectInList
        {
            get { return ((bool)(this["AutomaticSelectionObjectInList"])); }
            set { this["AutomaticSelectionObjectInList"] = value; }
        }
    }
}
