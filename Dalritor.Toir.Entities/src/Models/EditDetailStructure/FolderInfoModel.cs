/*
 * Folder node in the detail structure tree, with a shared folder icon and an editable name. A
 * subclass provides a fixed-name folder.
 */
using System.Windows.Media;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Entities.Models.EditDetailStructure
{
    public class FolderInfoModel : ItemModel
    {
        /// <summary>
        /// Loaded once and shared by every folder node.
        /// </summary>
        private static readonly ImageSource _folderIcon = ImageResourceHelper.GetImage("Image/new_dalritor/catalog_16.png", "Dalritor.Common.Resource");
        private string _name;

        public FolderInfoModel(string name)
        {
            _name = name;
        }

        public override ImageSource Icon => _folderIcon;

        public override bool IsVisibleInFilteredTree { get; set; }

        public override string Name
        {
            get => _name;
            set => _name = value;
        }
    }

    public class EmptyFolderInfo : FolderInfoModel
    {
        /// <summary>
        /// Always starts with the same fixed caption. Like any folder, it can be renamed through
        /// Name.
        /// </summary>
        public EmptyFolderInfo() : base("Без папки")
        {
        }
    }
}
