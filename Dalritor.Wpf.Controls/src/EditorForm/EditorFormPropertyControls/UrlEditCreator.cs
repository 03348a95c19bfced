using System;
using System.Diagnostics;
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class UrlEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel )
        {
            var be = new ButtonEdit { AllowDefaultButton = true };
            // The handler reads the editor from the sender, so one method serves every editor
            // created.
            be.DefaultButtonClick += BEdit_DefaultButtonClick;
            return be;
        }
        private const string HTTP = "http://";
        private void BEdit_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            object oUrl = (sender as ButtonEdit)?.EditValue;
            // Empty or whitespace text does nothing.
            if (string.IsNullOrWhiteSpace((string)oUrl))
                return;
            string url;
            try
            {
                url = (string)oUrl;
                if (!url.StartsWith(HTTP) && !url.StartsWith("https://"))
                {
                    url = HTTP + url;
                }
            }
            catch
            {
                // Any exception falls back to opening the bare prefix.
                url = HTTP;
            }
            // Process.Start hands the string to the shell, which opens it with the system's
            // default handler.
            Process.Start(url);
        }
        public override string Name
        {
            get
            {
                return "UrlEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            // Accepts exactly the same types as StringEditCreator.
            return entityType.SystemType == typeof(string);
        }
        /// <summary>
        /// Values pass through unchanged; the editor must be a BaseEdit.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            (editor as BaseEdit).EditValue = value;
        }
        public override object GetValue(FrameworkElement editor)
        {
            return (editor as BaseEdit).EditValue;
        }
    }
}
