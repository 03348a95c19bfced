/*
 * Supplies a hyperlink target entity by evaluating a fixed URL formula against the current entity,
 * and reports whether the top-level form was opened only for viewing.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class EntityHyperlinkViewModel : BaseLayoutViewModel
    {
        public EntityHyperlinkViewModel(BaseLayoutViewModel parentViewModel, Expression urlFormula) : base(parentViewModel)
        {
            EntityUrlFormula = urlFormula;
        }

        public Expression EntityUrlFormula { get; }

        public bool IsParentControlOnlyForView
        {
            // Looks up the top-most ancestor from the parent and gives false when that ancestor is
            // not a LayoutControlViewModel.
            get { return ParentViewModel.GetTopMostParent()?.IsEntityOpenedOnlyForView ?? false; }
        }

        public IEntity UrlEntity
        {
            get
            {
                string error;
                return
                    (IEntity)
                        ExpressionEvaluatorInstance.Evaluate(EntityUrlFormula, Entity, out error);
            }
        }

        /// <summary>
        /// UrlEntity is recomputed on every read, so a notification after the base cascade is
        /// enough.
        /// </summary>
        public override void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            base.OnEntityPropertyChanged(refreshFromDb);
            OnPropertyChanged("UrlEntity");
        }
    }
}
