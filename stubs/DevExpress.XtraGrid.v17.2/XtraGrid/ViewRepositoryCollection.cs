// Stand-in for DevExpress.XtraGrid.ViewRepositoryCollection (DevExpress 17.2 WinForms, not served here).
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
                Add(view);
        }
    }
}
