namespace Dalritor.Toir.Controls.Specification
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Entities.Logic.Specificator;
    using Entities.ToirObjectStructure;
    using JetBrains.Annotations;
    using Wpf.Controls.Core;

    /// <summary>
    /// Specification of an object by its standard structure: the tree of the places of the
    /// structure, where the user picks a variant for every place that has several. The choices are
    /// kept in the alternative nodes themselves, which the specificator then reads.
    /// </summary>
    public class SpecificationViewModel : ViewModelBase
    {
        private bool _showAll;

        public SpecificationViewModel([NotNull] string title, [NotNull] BaseStandardToirObject standardObject, [NotNull] IEnumerable<INode> rootNodes)
        {
            if (standardObject == null) throw new ArgumentNullException(nameof(standardObject));
            Title = title;
            RootNodes = rootNodes.ToArray();
            var ancestors = new[] { standardObject };
            RootNodeViewModels = RootNodes.Select(node => CreateNodeViewModel(this, node, ancestors)).ToList();
            UpdateFilteredRootNodes();
        }

        public string Title { get; }

        /// <summary>
        /// The nodes of the standard structure, carrying the choices made.
        /// </summary>
        public IReadOnlyList<INode> RootNodes { get; }

        public List<BaseNodeViewModel> RootNodeViewModels { get; }

        public ObservableCollection<BaseNodeViewModel> FilteredRootNodes { get; } = new ObservableCollection<BaseNodeViewModel>();

        /// <summary>
        /// When false, only the places that matter for the choice (the short view) are shown.
        /// </summary>
        public bool ShowAll
        {
            get { return _showAll; }
            set
            {
                if (SetPropertyValue(ref _showAll, value, nameof(ShowAll)))
                {
                    UpdateFilteredRootNodes();
                }
            }
        }

        /// <summary>
        /// Every mandatory place with several variants has one chosen.
        /// </summary>
        public bool IsComplete => RootNodes.All(IsNodeComplete);

        /// <summary>
        /// Called by an alternative after the user picked another variant.
        /// </summary>
        public void OnTreeUpdated()
        {
            OnPropertyChanged(nameof(IsComplete));
        }

        internal static BaseNodeViewModel CreateNodeViewModel(SpecificationViewModel owner, INode node, BaseStandardToirObject[] ancestors)
        {
            var alternativeNode = node as AlternativeNode;
            if (alternativeNode != null)
            {
                return new AlternativeViewModel(owner, alternativeNode, ancestors);
            }

            return new DetailNodeViewModel(owner, (DetailNode)node, ancestors);
        }

        private static bool IsNodeComplete(INode node)
        {
            var alternativeNode = node as AlternativeNode;
            if (alternativeNode != null)
            {
                if (alternativeNode.SelectedIndex == null)
                {
                    return false;
                }

                return alternativeNode.Alternatives[alternativeNode.SelectedIndex.Value].Children.All(IsNodeComplete);
            }

            return ((DetailNode)node).Children.All(IsNodeComplete);
        }

        private void UpdateFilteredRootNodes()
        {
            FilteredRootNodes.Clear();
            foreach (var node in RootNodeViewModels.Where(node => ShowAll || node.Node.NeedShowInShortView))
            {
                FilteredRootNodes.Add(node);
            }
        }
    }
}
