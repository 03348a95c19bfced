/*
 * Keeps the tree shape: only the given top-level items are returned, unflattened, and each is
 * assigned this presenter.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Controls.EditDetailStructure {
    internal class TreeStructurePresenter : ViewStructurePresenter {

        public override IEnumerable<IStructureElementViewModel> BuildVisibleChildren(IEnumerable<DetailViewModel> children) {
            // A List argument is reused rather than copied, so the caller's list is the returned
            // result.
            var clones = children as List<DetailViewModel> ?? children.ToList();
            clones.ForEach(child => child.Presenter = this);
            return clones;
        }

    }
}
