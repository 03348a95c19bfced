/*
 * Flattens a detail hierarchy into one list, breadth-first, and assigns each item CleanPresenter.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Controls.EditDetailStructure {
    internal class FlatStructurePresenter : ViewStructurePresenter {

        public override IEnumerable<IStructureElementViewModel> BuildVisibleChildren(IEnumerable<DetailViewModel> children) {
            var allChildren = new List<DetailViewModel>(children);
            // Count is re-read on each pass, so the children appended inside the loop are walked
            // too and every depth is reached.
            for (var i = 0; i < allChildren.Count; i++) {
                allChildren.AddRange(allChildren[i].Children);
                allChildren[i].Presenter = CleanPresenter;
            }
            return allChildren;
        }

    }
}
