using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    /// <summary>
    /// Tree node that only groups other nodes (columns, bands or detail grids); it carries no
    /// linked object of its own.
    /// </summary>
    public class GroupNode : ViewModelBase, IWpfTreeNode
    {
        #region Private Fields

        private bool _isExpanded;

        #endregion


        #region Public Properties

        /// <summary>
        /// Получить связанный объект.
        /// </summary>
        public object LinkedObject => null;

        /// <summary>
        /// Получить или установить родительский узел.
        /// </summary>
        public ITreeNode ParentNode { get; set; }

        /// <summary>
        /// Получить или установить коллекцию дочерних узлов.
        /// </summary>
        public IEnumerable<ITreeNode> Children { get; set; }

        /// <summary>
        /// Существуют ли дочерние узлы.
        /// </summary>
        public bool HasChildren => Children.Any();

        /// <summary>
        /// Получить или установить иконку для узла.
        /// </summary>
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Получить или установить заголовок для узла.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Развернуть данную ветку дерева?
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            // Raises change notification for IsExpanded so the bound tree expands or collapses the
            // branch.
            set => SetPropertyValue(ref _isExpanded, value, names: "IsExpanded");
        }

        /// <summary>
        /// Список коммандов доступных для детейлов
        /// </summary>
        public IEnumerable<BarItemViewModel> Commands { get; set; } = Enumerable.Empty<BarItemViewModel>();

        #endregion

        /// <summary>
        /// Factory methods below set only icon and caption; the caller must still assign Children
        /// and ParentNode.
        /// </summary>
        public static GroupNode CreateTableDetailsGroup()
        {
            return new GroupNode()
            {
                Icon = ImageResourceHelper.GetImage("Image/new_dalritor/Detail_16.png", "Dalritor.Common.Resource"),
                Caption = Resources.ListViewSettingsEditorForm_TableDetailsCaption
            };
        }

        public static GroupNode CreateBandsGroup()
        {
            return new GroupNode()
            {
                Icon = ImageResourceHelper.GetImage("Image/new_dalritor/Bands_16.png", "Dalritor.Common.Resource"),
                Caption = Resources.ListViewSettingsEditorForm_BandsCaption
            };
        }

        public static GroupNode CreateColumnsGroup()
        {
            return new GroupNode()
            {
                Icon = ImageResourceHelper.GetImage("Image/new_dalritor/Columns_16.png", "Dalritor.Common.Resource"),
                Caption = Resources.ListViewSettingsEditorForm_ColumnsCaption
            };
        }
    }


}
