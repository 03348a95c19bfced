/*
 * Tree node for one detail, carrying its display data, structure places and child nodes. The
 * constructor checks both collections for null, copies the children, computes the short-view and
 * GSM flags, and sets itself as parent of each child, replacing any earlier parent. Unlike
 * AlternativeNode, whose mandatory flag depends on its variants, this node always reports itself
 * as mandatory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class DetailNode : INode
    {
        public DetailNode(string name, string text,
            string placement, string type, ImageSource image,
            int? ordinalNumber, decimal? volume,
            NodeType nodeType,
            IncludedInToirObjectStructure logicalPlaceInStructure, IncludedInToirObjectStructure directPlaceInStructure,
            BaseStandardToirObject standardToirObject,
            IncludedInToirObjectStructure[] possibleStructurePlacements, IEnumerable<INode> children)
        {
            if (possibleStructurePlacements == null) throw new ArgumentNullException(nameof(possibleStructurePlacements));
            if (children == null) throw new ArgumentNullException(nameof(children));
            Name = name;
            Text = text;
            Placement = placement;
            Type = type;
            Image = image;
            OrdinalNumber = ordinalNumber;
            Volume = volume;
            NodeType = nodeType;
            LogicalPlaceInStructure = logicalPlaceInStructure;
            DirectPlaceInStructure = directPlaceInStructure;
            StandardToirObject = standardToirObject;
            // The placements array is kept by reference, not copied, so later changes by the
            // caller show through PossibleStructurePlacements.
            _possibleStructurePlacements = possibleStructurePlacements;
            _children = children.ToArray();
            // A leaf gets false, since Any over no children is false; a node becomes true through
            // any child that is true, and AlternativeNode children always are.
            NeedShowInShortView = Children.Any(c => c.NeedShowInShortView);
            // True only when the standard object is a Tipovoj_GSM; a null StandardToirObject gives
            // false.
            IsGsm = StandardToirObject is Tipovoj_GSM;
            foreach (var node in _children)
                node.Parent = this;
        }

        public IEnumerable<INode> Children { get { return _children; } }
        public IEnumerable<IncludedInToirObjectStructure> PossibleStructurePlacements { get { return _possibleStructurePlacements; } }
        public string Name { get; }
        public string Text { get; }
        public string Placement { get; }
        public string Type { get; }
        public ImageSource Image { get; }
        public bool NeedShowInShortView { get; }
        public bool IsGsm { get; }
        /// <summary>
        /// Always true, whatever the logical structure link says.
        /// </summary>
        public bool IsMandatory { get { return true; } }
        public int? OrdinalNumber { get; }
        public decimal? Volume { get; }
        public INode Parent { get; set; }
        public NodeType NodeType { get; }
        public IncludedInToirObjectStructure LogicalPlaceInStructure { get; }
        public IncludedInToirObjectStructure DirectPlaceInStructure { get; }
        public BaseStandardToirObject StandardToirObject { get; }
        public override string ToString()
        {
            return Name;
        }

        private readonly INode[] _children;
        private readonly IncludedInToirObjectStructure[] _possibleStructurePlacements;

    }
}
