/*
 * Base for the rows of the specification tree. It holds the node, its owning specification view
 * model and a filtered copy of the children that the view binds to. The constructor rejects a node
 * whose standard object already appears among its ancestors. It then subscribes to the owner's
 * property changes, so a change of ShowAll rebuilds the filtered list. Derived classes supply
 * Children and the display properties, and they call UpdateFilteredChildren once their own state
 * is ready and again whenever the shown children change.
 */
namespace Dalritor.Toir.Controls.Specification
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Entities.Exceptions;
    using Entities.Logic.Specificator;
    using Entities.ToirObjectStructure;
    using JetBrains.Annotations;
    using Wpf.Controls.Core;
    using System.Windows.Media;
    using System.Text;

    public abstract class BaseNodeViewModel : ViewModelBase
    {
        private readonly SpecificationViewModel _owner;
        private readonly ObservableCollection<BaseNodeViewModel> _filteredChildren = new ObservableCollection<BaseNodeViewModel>();
        private readonly INode _node;
        private readonly IEnumerable<string> _wrappedAlternatives;

        [CanBeNull, ItemNotNull]
        public abstract List<BaseNodeViewModel> Children { get; }

        [CanBeNull]
        public abstract string Name { get; }

        [CanBeNull]
        public abstract string Type { get; }

        [CanBeNull]
        public abstract string Volume { get; }

        [CanBeNull]
        public abstract string Placement { get; }

        [CanBeNull, ItemNotNull]
        public abstract IEnumerable<string> Alternatives { get; }

        public abstract int SelectedAlternativeIndex { get; set; }

        [CanBeNull]
        public abstract ImageSource Image { get; }

        protected BaseNodeViewModel(SpecificationViewModel owner, INode node, BaseStandardToirObject[] ancestors)
        {
            // The ancestor check runs only when the node has a standard object; ancestors is read
            // only in that case, and then it must not be null.
            if (node != null && node.StandardToirObject != null && ancestors.Contains(node.StandardToirObject))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Ошибка данных в типовом составе: ИЕТ \"{0}\" входит в состав самого себя. Путь к ИЕТ:", node.StandardToirObject);
                // Ancestors are written in reverse order, the last one first, each on its own
                // indented line after the message.
                foreach (var ancestor in Enumerable.Reverse(ancestors))
                {
                    sb.AppendFormat("{0}    {1}", Environment.NewLine, ancestor);
                }
                throw new AircraftSpecificationException(sb.ToString());
            }
            // The wrapper reads this object's Name and Alternatives only when asked, so creating
            // it before the fields below are set causes no early reads.
            _wrappedAlternatives = new AlternativesWrapper(this);
            _owner = owner;
            _node = node;
            _owner.PropertyChanged += OwnerPropertyChanged;
        }

        private void OwnerPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only ShowAll matters here, because it decides which children pass the filter;
                // other owner properties are ignored.
                case "ShowAll":
                    UpdateFilteredChildren();
                    break;
            }
        }

        [NotNull]
        public ObservableCollection<BaseNodeViewModel> FilteredChildren
        {
            get { return _filteredChildren; }
            
        }

        [NotNull, ItemNotNull]
        public IEnumerable<string> WrappedAlternatives
        {
            get { return _wrappedAlternatives; }            
        }

        [NotNull]
        public INode Node
        {
            get { return _node; }
        }

        protected void UpdateFilteredChildren()
        {
            // The list is cleared only when it is non-empty, so an already empty list raises no
            // reset notification.
            if (FilteredChildren.Any())
                FilteredChildren.Clear();

            // Filtering covers one level only. A child is kept when the owner shows all rows or
            // when the child's node is marked for the short view. Each child filters its own list.
            if (Children != null)
                foreach (var child in Children)            
                    if (_owner.ShowAll || child.Node.NeedShowInShortView)
                        FilteredChildren.Add(child);

        }
    }
}
