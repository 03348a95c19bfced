/*
 * User control whose popup menus fill in their sub-items on demand. When a menu is about to open,
 * its bound view model loads sub-items only if it reports having any.
 */
namespace Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor
{
    using DevExpress.Xpf.Bars;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// 属性层级编辑窗口
    /// </summary>
    public partial class PropertyHierarchyEditorForm : UserControl
    {
        #region 初始化
        /// <summary>
        /// 属性层级编辑窗口
        /// </summary>
        public PropertyHierarchyEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 上下文菜单正在打开
        /// </summary>
        /// <param name="sender">上下文菜单</param>
        /// <param name="e">打开事件参数</param>
        private void BarPopupBase_OnOpening(object sender, CancelEventArgs e)
        {
            // A sender that is not a PopupMenu, or a DataContext of another type, lets the menu
            // open unchanged. The event is never cancelled.
            if (!((sender as PopupMenu)?.DataContext is BarItemLinkViewModel subMenuViewModel))
            {
                return;
            }

            //判断节点上下文菜单是否需要加载
            if (subMenuViewModel.HasSubItems)
            {
                // Called on every opening while HasSubItems is true.
                subMenuViewModel.LoadSubItems();
            }
        }
        #endregion
    }
}
