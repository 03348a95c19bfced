/*
 * Defines the strategy that turns detail view models into visible structure elements. It also
 * holds a shared CleanPresenter whose result is always empty, which the flat and folder presenters
 * assign to every item they flatten.
 */
using System.Collections.Generic;
using System.Linq;


namespace Dalritor.Toir.Controls.EditDetailStructure {
    internal abstract class ViewStructurePresenter {

        public abstract IEnumerable<IStructureElementViewModel> BuildVisibleChildren(IEnumerable<DetailViewModel> children);


        private class CleanStructurePresenter : ViewStructurePresenter {
            public override IEnumerable<IStructureElementViewModel> BuildVisibleChildren(IEnumerable<DetailViewModel> children) {
                return Enumerable.Empty<IStructureElementViewModel>();
            }
        }

        /// <summary>
        /// One shared instance. It keeps no state, so it can be assigned to any number of items.
        /// </summary>
        public static readonly ViewStructurePresenter CleanPresenter = new CleanStructurePresenter();

    }
}
