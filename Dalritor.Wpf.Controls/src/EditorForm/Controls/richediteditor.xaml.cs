/*
 * Ribbon dialog for editing RTF text. OK copies the editor's RTF into RtfText and closes with a
 * true result, and Cancel closes with false. Any other close compares the current RTF with a
 * snapshot taken on first load and, if they differ, asks through UIApplicationService whether to
 * continue.
 */
using System.Windows;
using DevExpress.Xpf.Ribbon;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Components;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    public partial class RichEditEditor : DXRibbonWindow
    {
        public RichEditEditor()
        {
            InitializeComponent();
        }

        private string _rtfValue;
        /// <summary>
        /// Holds the RTF snapshot from the first Loaded. It stays null until then, so later Loaded
        /// events keep the first value.
        /// </summary>
        private string _initialRtfValue;

        public IUIApplicationService UIApplicationService { get; set; }

        void OKButton_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            _rtfValue = richEdit.RtfText;
            DialogResult = true;
            Close();
        }

        void CancelButton_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public string RtfText
        {
            get
            {
                // Stays null unless OK was pressed; Cancel and other closes leave it unchanged.
                return _rtfValue;
            }
        }

        private void RichEditEditor_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_initialRtfValue == null)
            {
                //Признак первого открытия, однозначно.
                _initialRtfValue = richEdit.RtfText;
            }
        }
        private void RichEditEditor_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // OK and Cancel set DialogResult before Close, so the prompt runs only for other
            // closes.
            if (DialogResult.HasValue)
            {
                return;
            }

            if (richEdit.RtfText != _initialRtfValue)
            {
                var message = "Закрытие окна приведет к потере изменений в документе. Продолжить?";
                // UIApplicationService must be assigned before the window is closed this way with
                // changed text.
                var result = UIApplicationService.ShowMessageDialog(message, Dalritor.Common.Resource.Properties.Resources.Warning, ButtonsType.YesNo, IconType.Warning);

                // Only No keeps the window open; any other answer lets it close and the edits are
                // lost.
                if (result == DalritorDialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
