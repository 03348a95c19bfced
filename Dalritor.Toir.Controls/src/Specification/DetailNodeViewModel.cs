namespace Dalritor.Toir.Controls.Specification
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Media;
    using Entities.Logic.Specificator;
    using Entities.ToirObjectStructure;
    using JetBrains.Annotations;

    /// <summary>
    /// Tree node of one part type in the structure being specified, with the nodes of its own
    /// structure below it.
    /// </summary>
    public class DetailNodeViewModel : BaseNodeViewModel
    {
        private readonly DetailNode _node;
        private readonly List<BaseNodeViewModel> _children;

        public DetailNodeViewModel([NotNull] SpecificationViewModel owner, [NotNull] DetailNode node, [NotNull] BaseStandardToirObject[] ancestors)
            : base(owner, node, ancestors)
        {
            _node = node;
            // The part type joins the ancestors of its own structure, so a part type included in
            // itself is found when its children are built.
            var childAncestors = node.StandardToirObject == null ? ancestors : ancestors.Concat(new[] { node.StandardToirObject }).ToArray();
            _children = node.Children.Select(child => SpecificationViewModel.CreateNodeViewModel(owner, child, childAncestors)).ToList();
            UpdateFilteredChildren();
        }

        public override List<BaseNodeViewModel> Children => _children;

        public override string Name => _node.Name;

        public override string Type => _node.Type;

        public override string Volume => _node.Volume?.ToString(CultureInfo.CurrentCulture);

        public override string Placement => _node.Placement;

        public override IEnumerable<string> Alternatives => null;

        /// <summary>
        /// A part type node offers no choice.
        /// </summary>
        public override int SelectedAlternativeIndex
        {
            get { return -1; }
            set { }
        }

        public override ImageSource Image => _node.Image;
    }
}
