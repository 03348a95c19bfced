// Stand-in for DevExpress.XtraGrid.Views.Base.BaseView (DevExpress 17.2 WinForms, not served here):
// a view of a grid control's data.
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                _gridControl = value;
                OnDataSourceChanged();
            }
        }

        protected internal virtual void OnDataSourceChanged()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
