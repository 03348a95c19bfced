// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress 17.2 WinForms, not served here):
// a plain Control that holds a data source and its views; it draws nothing.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private object _dataSource;
        private BaseView _mainView;

        public GridControl()
        {
            ViewCollection = new ViewRepositoryCollection();
        }

        public ViewRepositoryCollection ViewCollection { get; }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value != null && !ViewCollection.Contains(value))
                    ViewCollection.Add(value);
            }
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                foreach (BaseView view in ViewCollection)
                    view.OnDataSourceChanged();
            }
        }

        /// <summary>The view shown at a point of the control: the main view anywhere inside it.</summary>
        public BaseView GetViewAt(Point point)
        {
            return ClientRectangle.Contains(point) ? MainView : null;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
