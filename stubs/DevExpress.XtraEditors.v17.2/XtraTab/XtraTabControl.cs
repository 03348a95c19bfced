// Stand-in for DevExpress.XtraTab.XtraTabControl (DevExpress 17.2 WinForms, not served here): a plain TabControl.
// A page chosen as SelectedTabPage before it is added is selected once it is added.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _pendingSelectedTabPage;

        public XtraTabPage SelectedTabPage
        {
            get => _pendingSelectedTabPage ?? SelectedTab as XtraTabPage;
            set
            {
                if (value != null && !TabPages.Contains(value))
                {
                    _pendingSelectedTabPage = value;
                    return;
                }
                _pendingSelectedTabPage = null;
                SelectedTab = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == _pendingSelectedTabPage)
                SelectedTabPage = _pendingSelectedTabPage;
        }
    }
}
