/*
 * Tree node that offers a choice among variants, where each variant is a list of child nodes, and
 * tracks which variant is chosen. The constructor copies the variants, derives the starting
 * selection and the GSM and mandatory flags from them, and sets itself as parent of every child in
 * every variant. This links those children back to it and replaces any parent they had before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class AlternativeNode : INode
    {
        public AlternativeNode(string name,
            string placement, int? ordinalNumber, decimal? volume,
            IncludedInToirObjectStructure logicalPlaceInStructure, IncludedInToirObjectStructure directPlaceInStructure, BaseStandardToirObject standardToirObject,
            IEnumerable<AlternativeVariant> alternatives)
        {
            Name = name;
            Placement = placement;
            OrdinalNumber = ordinalNumber;
            Volume = volume;
            LogicalPlaceInStructure = logicalPlaceInStructure;
            DirectPlaceInStructure = directPlaceInStructure;
            StandardToirObject = standardToirObject;
            Alternatives = alternatives.ToArray();
            // Precondition: logicalPlaceInStructure must not be null. A mandatory place with
            // several variants starts with no selection (null), so a choice must still be made.
            // Otherwise index 0 is preselected: mandatory with 1 variant gives 0, and optional
            // with 3 variants also gives 0. An unset (null) IsMandatory counts as not mandatory.
            SelectedIndex = LogicalPlaceInStructure.IsMandatory == true && Alternatives.Length > 1 ? null : (int?)0;
            IsGsm = Alternatives.Any(variant => variant.Children.Any(n => n.IsGsm));
            // True when every variant has at least one child; with no variants at all, All yields
            // true.
            IsMandatory = Alternatives.All(variant => variant.Children.Any());

            foreach (var node in Alternatives.SelectMany(a => a.Children))
                node.Parent = this;
        }

        public AlternativeVariant[] Alternatives { get; }

        public int? SelectedIndex { get; set; }

        public string Name { get; }

        public string Text { get { return "Исполнение: "; } }

        public string Comment { get { return null; } }

        public string Placement { get; }

        public string Type { get { return null; } }

        public ImageSource Image { get { return null; } }

        public bool NeedShowInShortView { get { return true; } }

        public bool IsGsm { get; }

        public bool IsMandatory { get; }

        public int? OrdinalNumber { get; }

        public decimal? Volume { get; }

        public INode Parent { get; set; }

        public NodeType NodeType { get { return NodeType.Alternative; } }

        public IncludedInToirObjectStructure LogicalPlaceInStructure { get; }

        public IncludedInToirObjectStructure DirectPlaceInStructure { get; }

        public BaseStandardToirObject StandardToirObject { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
