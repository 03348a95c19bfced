/*
 * Presents an alternative node of the specification tree as one row that shows whichever variant
 * is selected. Each alternative becomes a VariantViewModel. When the place is mandatory and there
 * is more than one alternative, a prompt variant is put first, so view indexes run one ahead of
 * the node's SelectedIndex. Name, type, volume, placement, image and children all read from the
 * selected variant. Changing the selection writes back to the node, rebuilds the filtered children
 * and tells the owner that the tree changed.
 */
namespace Dalritor.Toir.Controls.Specification
{
    using System.Collections.Generic;
    using System.Linq;
    using Entities.Logic.Specificator;
    using Entities.ToirObjectStructure;
    using JetBrains.Annotations;
    using Properties;
    using System.Windows.Media;

    public class AlternativeViewModel : BaseNodeViewModel
    {
        private readonly SpecificationViewModel _owner;
        private readonly VariantViewModel[] _alternatives;
        private int _selectedAlternativeIndex;
        private readonly bool _hasDummy;

        public AlternativeViewModel([NotNull] SpecificationViewModel owner, [NotNull] AlternativeNode node, [NotNull] BaseStandardToirObject[] ancestors) 
            : base(owner, node, ancestors)
        {
            _owner = owner;

            _alternatives = node
                .Alternatives
                .Select(a => new VariantViewModel(_owner, a, ancestors))
                .ToArray();

            var logicalPlace = node.LogicalPlaceInStructure;
            // IsMandatory is compared with true, so a null value counts as not mandatory, and a
            // single mandatory alternative gets no prompt.
            if (logicalPlace.IsMandatory == true && node.Alternatives.Length > 1)
            {
                var dummy = new VariantViewModel(_owner, Resources.AlternativeViewModel_AlternativeViewModel_SelectMandatoryComponent, ancestors);
                _hasDummy = true;
                _alternatives = _alternatives.Prepend(dummy).ToArray();
                // With the prompt first, an unset node selection maps to the prompt and a stored
                // index shifts up by one: node index 2 becomes view index 3.
                _selectedAlternativeIndex = node.SelectedIndex == null ? 0 : node.SelectedIndex.Value + 1;
            }
            else
            {
                _hasDummy = false;
                // Without the prompt, an unset selection falls back to the first alternative.
                _selectedAlternativeIndex = node.SelectedIndex ?? 0;
            }

            // This runs only after _alternatives and the index are set, because Children reads
            // both; the base constructor does not fill the list.
            UpdateFilteredChildren();
        }

        public override List<BaseNodeViewModel> Children
        {
            get 
            {
                // A negative index means nothing is selected, and each getter here then returns
                // null.
                if (_selectedAlternativeIndex < 0)
                    return null;

                VariantViewModel alternative = _alternatives[_selectedAlternativeIndex];

                // When the selected variant has exactly one child, that child's own children are
                // shown instead, which skips the one-child level.
                return alternative.Children.Count == 1
                    ? alternative.Children.First().Children
                    : alternative.Children;
            }
        }

        public override string Name
        {
            get
            {
                if (_selectedAlternativeIndex < 0)
                    return null;
                return _alternatives[_selectedAlternativeIndex].Name;   
            }
        }

        public override string Type
        {
            get
            {
                if (_selectedAlternativeIndex < 0)
                    return null;
                return _alternatives[_selectedAlternativeIndex].Type;
            }
        }

        public override string Volume
        {
            get
            {
                if (_selectedAlternativeIndex < 0)
                    return null;
                return _alternatives[_selectedAlternativeIndex].Volume;
            }
        }

        public override string Placement
        {
            get
            {
                if (_selectedAlternativeIndex < 0)
                    return null;
                return _alternatives[_selectedAlternativeIndex].Placement;
            }
        }

        public override IEnumerable<string> Alternatives
        {
            get
            {
                return _alternatives.Select(a => a.Name);
            }
        }

        public override ImageSource Image
        {
            get
            {
                if (_selectedAlternativeIndex < 0)
                    return null;
                return _alternatives[_selectedAlternativeIndex].Image;
            }
        }

        public override int SelectedAlternativeIndex
        {
            get { return _selectedAlternativeIndex; }
            set
            {
                if (_selectedAlternativeIndex == value)
                    return;

                _selectedAlternativeIndex = value;
                var node = (AlternativeNode)Node;
                // Maps the view index back to the node. With the prompt, index 0 or less stores
                // null and index 3 stores 2. Without it, only negative values store null.
                if (_hasDummy)
                    node.SelectedIndex = value < 1 ? (int?)null : value - 1;
                else
                    node.SelectedIndex = value < 0 ? (int?)null : value;

                // This must follow the field assignment, since the filtered list is rebuilt from
                // the newly selected variant's children.
                UpdateFilteredChildren();

                OnPropertyChanged("Name");
                OnPropertyChanged("Type");
                OnPropertyChanged("Volume");
                OnPropertyChanged("Placement");
                OnPropertyChanged("Comment");
                OnPropertyChanged("Image");
                OnPropertyChanged("SelectedAlternativeIndex");
                // The owner is told last, after the node, the filtered children and the
                // notifications already reflect the new choice.
                _owner.OnTreeUpdated();
            }
        }
    }
}
