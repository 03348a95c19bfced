namespace Dalritor.Toir.Controls.Specification
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using Entities.Logic.Specificator;
    using Entities.ToirObjectStructure;
    using JetBrains.Annotations;

    /// <summary>
    /// One variant of an alternative: the nodes it puts in the structure. A variant of one node is
    /// shown as that node; the placeholder variant (asking the user to choose) has only a name.
    /// </summary>
    public class VariantViewModel : BaseNodeViewModel
    {
        private readonly List<BaseNodeViewModel> _children;
        private readonly string _name;

        public VariantViewModel([NotNull] SpecificationViewModel owner, [NotNull] AlternativeVariant variant, [NotNull] BaseStandardToirObject[] ancestors)
            : base(owner, null, ancestors)
        {
            Variant = variant;
            _children = variant.Children.Select(node => SpecificationViewModel.CreateNodeViewModel(owner, node, ancestors)).ToList();
            // A variant without nodes leaves the place empty.
            _name = _children.Count == 0 ? "<Не устанавливается>" : string.Join(", ", _children.Select(child => child.Name));
            UpdateFilteredChildren();
        }

        public VariantViewModel([NotNull] SpecificationViewModel owner, [NotNull] string name, [NotNull] BaseStandardToirObject[] ancestors)
            : base(owner, null, ancestors)
        {
            _children = new List<BaseNodeViewModel>();
            _name = name;
        }

        /// <summary>
        /// The variant of the alternative node, null for the placeholder.
        /// </summary>
        [CanBeNull]
        public AlternativeVariant Variant { get; }

        public override List<BaseNodeViewModel> Children => _children;

        public override string Name => _name;

        public override string Type => SingleChild?.Type;

        public override string Volume => SingleChild?.Volume;

        public override string Placement => SingleChild?.Placement;

        public override IEnumerable<string> Alternatives => null;

        /// <summary>
        /// A variant offers no choice of its own.
        /// </summary>
        public override int SelectedAlternativeIndex
        {
            get { return -1; }
            set { }
        }

        public override ImageSource Image => SingleChild?.Image;

        private BaseNodeViewModel SingleChild => _children.Count == 1 ? _children[0] : null;
    }
}
