// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItem (DevExpress 17.2 WinForms, not served here):
// the settings object of an editor.
using System.ComponentModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public string AccessibleDescription { get; set; }

        public string AccessibleName { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
