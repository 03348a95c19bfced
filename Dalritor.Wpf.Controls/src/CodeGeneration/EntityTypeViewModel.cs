/*
 * View model for one node of the entity type tree. The constructor wraps the model's children
 * recursively, drops simple types that have nothing visible below them when simple types are
 * hidden, and sorts siblings by display name. The other members expose model data for binding.
 */
using System.Windows.Media;
using Dalritor.Core.Extensions;
using System.Linq;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.UI;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.CodeGeneration
{
    class EntityTypeViewModel : ViewModelBase
    {
        public EntityTypeViewModel(EntityTypeModel model, bool areSimpleTypesVisible)
        {
            EntityTypeModel = model;
            Icon = UIObjectInfo.GetInfo(model.EntityType).Icon;
            DisplayName = model.PresentationString;
            IsInCode = model.HasRegisteredWrapperInCode;
            var subtypes = model.ChildEntityTypes.Select(m => new EntityTypeViewModel(m, areSimpleTypesVisible));
            if (!areSimpleTypesVisible)
            {
                // Filtering works bottom-up because each child has already filtered its own
                // subtypes, so a hidden-mode tree keeps a simple type only when it has some
                // non-simple descendant.
                subtypes = subtypes.Where(IsVisibleWhenSimpleTypesInvisible);
            }
            Subtypes = new ObservableList<EntityTypeViewModel>(subtypes.OrderBy(vm => vm.DisplayName));
        }

        public bool? IsInCode { get; }
        public ImageSource Icon { get; }
        public string DisplayName { get; }
        /// <summary>
        /// Recomputed on every read from EntityTypeModel's namespace and class-name rules.
        /// </summary>
        public string ClassName => $"{EntityTypeModel.GetNamespace()}.{EntityTypeModel.GetClassName()}";
        public string EntityTypeName => EntityTypeModel.EntityType.Name;
        public string EntityTypeGroup => EntityTypeModel.EntityTypeGroup;

        public ObservableList<EntityTypeViewModel> Subtypes { get; }
        public EntityTypeModel EntityTypeModel { get; }

        public static bool IsVisibleWhenSimpleTypesInvisible(EntityTypeViewModel viewModel)
        {
            return !viewModel.EntityTypeModel.IsSimple || viewModel.Subtypes.Any();
        }
    }
}
