/*
 * Turns a detail hierarchy into folder nodes. It flattens all descendants breadth-first, assigns
 * each one CleanPresenter, groups them by FolderName, and wraps each group in a FolderViewModel
 * that shares this presenter's owner.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;



namespace Dalritor.Toir.Controls.EditDetailStructure {
    internal class FolderStructurePresenter : ViewStructurePresenter {

        /// <summary>
        /// Each FolderViewModel built here receives this owner and reads its StructureType.
        /// </summary>
        private EditDetailStructureViewModel Owner { get; set; }

        public FolderStructurePresenter(EditDetailStructureViewModel owner) {
            Owner = owner;
        }

        public override IEnumerable<IStructureElementViewModel> BuildVisibleChildren(IEnumerable<DetailViewModel> children) {
            var allChildren = new List<DetailViewModel>(children);
            for (var i = 0; i < allChildren.Count; i++) {
                allChildren.AddRange(allChildren[i].Children);
                allChildren[i].Presenter = CleanPresenter;
            }

            // Groups keep the order in which their first member was reached. A null FolderName
            // forms its own group.
            var byFolders = from item in allChildren
                            group item by item.FolderName;

            var result = new List<IStructureElementViewModel>();
            foreach (var folder in byFolders) {
                var firstInFolder = folder.FirstOrDefault();
                if (firstInFolder != null) {
                    // The folder's icon comes from its first member only.
                    ImageSource icon = firstInFolder.FolderIcon;
                    // The folder counts as visible under the filter when at least one member is.
                    bool hasVisibleChildren = folder.Any(dvm => dvm.IsVisibleWhenFiltered);

                    var folderViewModel = new FolderViewModel(Owner, folder.Key, icon, hasVisibleChildren, folder);
                    result.Add(folderViewModel);
                }
            }
            return result;
        }
    }
}
