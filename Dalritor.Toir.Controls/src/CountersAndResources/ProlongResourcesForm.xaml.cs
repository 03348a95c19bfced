/*
 * Gives a window for prolonging resources its tree and list behaviour, plus view models for
 * choosing a parent counter. ProlongResourcesTemplateSelector gives root object rows of the tree a
 * detail template. ParentCountersViewModel wraps each supplied counter in a ParentCounterViewModel
 * for display and tracks a title, a current item and a selection. In the form, the OK button
 * closes the dialog only when the bound ProlongResourcesViewModel saves, or when no such view
 * model is bound. A bar item click queues expanding all nodes and then restoring the selection
 * onto the expanded nodes, and a list box switches the list view's row template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Interfaces.Entity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;

namespace Dalritor.Toir.Controls.CountersAndResources
{
    public class ProlongResourcesTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            TreeListRowData rowData = item as TreeListRowData;
            // Rows that are not ProlongResourceViewModel items, or items that are not
            // TreeListRowData, fall through to the base selector.
            ProlongResourceViewModel viewModel = rowData?.Row as ProlongResourceViewModel;
            if (viewModel != null && viewModel.IsRootToirObject)
            {
                // The template is found by key through the container's resource lookup, so it must
                // be defined where the row element can reach it.
                return (container as FrameworkElement).FindResource("NodeDetailTemplate") as DataTemplate;
            }
            return base.SelectTemplate(item, container);
        }
    }

    public class ParentCounterViewModel: Dalritor.Wpf.Controls.Core.ViewModelBase
    {
        public ParentCounterViewModel(ICounter counter)
        {
            this.Counter = counter;
        }

        public ICounter Counter {
            get;
            private set;
        }

        public string CounterNameString
        {
            get
            {
                // With no counter, a fixed placeholder string is shown instead of the counter's
                // text.
                return Counter == null ? "Не задан" : Counter.ToString();
            }
        }
        public string OwnerNameString
        {
            get
            {
                // The owner text is the counter's StandardDetail, with the same placeholder when
                // there is no counter.
                return Counter == null ? "Не задан" : Counter.StandardDetail.ToString();
            }
        }
    }

    public class ParentCountersViewModel: Dalritor.Wpf.Controls.Core.ViewModelBase{

        private readonly System.Collections.ObjectModel.ObservableCollection<ParentCounterViewModel> _detailViewModels = new System.Collections.ObjectModel.ObservableCollection<ParentCounterViewModel>();
        private readonly System.Collections.ObjectModel.ObservableCollection<ParentCounterViewModel> _selectedItems = new System.Collections.ObjectModel.ObservableCollection<ParentCounterViewModel>();
        private ParentCounterViewModel _currentItem;
        private string _title;

        public ParentCountersViewModel(IEnumerable<ICounter> counters)
        {
           
            // One wrapper is made per counter, in input order, and the list is not rebuilt after
            // construction.
            foreach(var c in counters)
            {
                _detailViewModels.Add(new ParentCounterViewModel(c));
            }

        }

        public string Title
        {
            get { return _title; }
            set
            {
                SetPropertyValue(ref _title, value, () => Title);
            }
        }

        public IEnumerable<ParentCounterViewModel> DetailViewModels
        {
            get
            {
                return _detailViewModels;
            }
        }

        public IEnumerable<ParentCounterViewModel> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }

        public ParentCounterViewModel CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                SetPropertyValue(ref _currentItem, value, () => CurrentItem);
            }
        }
    }

    public partial class ProlongResourcesForm: DXWindow
    {
        public ProlongResourcesForm()
        {
            InitializeComponent();
        }

        private void AddRoutineTasksAtTheEndOfGuiTaskQueue(object sender, ItemClickEventArgs args)
        {
            // Both actions are queued on the dispatcher so they run after the click's pending
            // work, expanding first and then reselecting.
            Dispatcher.BeginInvoke(new Action(TreeControl.View.ExpandAllNodes));
            Dispatcher.BeginInvoke(new Action(TreeControlSelectionWorkaround));
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            ProlongResourcesViewModel viewModel = DataContext as ProlongResourcesViewModel;
            // Failed saves keep the window open, while a missing or differently typed DataContext
            // closes it as accepted.
            if (viewModel != null && !viewModel.SaveChanges())
            {
                return;
            }
            DialogResult = true;
        }

        private void TreeControlSelectionWorkaround()
        {
            // The list grows while it is walked by index, so children of appended nodes are
            // appended in turn. For example, two roots with one child each reach four nodes by the
            // end.
            List<TreeListNode> allNodes = new List<TreeListNode>(TreeControl.View.Nodes);
            for (int i = 0; i < allNodes.Count;  i++)
            {
                allNodes.AddRange(allNodes[i].Nodes);
            }
            // The selection is copied to an array first because SelectItem changes SelectedItems
            // during the loop.
            var selectedViewModels = TreeControl.SelectedItems.OfType<ProlongResourceViewModel>().ToArray();
            foreach (TreeListNode node in allNodes.Where(n => selectedViewModels.Contains(n.Content as ProlongResourceViewModel)))
            {
                TreeControl.SelectItem(node);
            }
        }


        private void NodeTemplateListBoxSelectionChanged(object sender, EditValueChangedEventArgs e)
        {
            // Indexes 0 to 2 map to three templates from the window's own resources, and any other
            // index, including -1 for no selection, leaves the template unchanged.
            switch((sender as ListBoxEdit).SelectedIndex)
            {
                case 0:
                    this.listView.DataRowTemplate = this.Resources["ExpandableNodeDetailTemplate"] as DataTemplate;
                    break;
                case 1:
                    this.listView.DataRowTemplate = this.Resources["NodeDetailTemplate"] as DataTemplate;
                    break;
                case 2:
                    this.listView.DataRowTemplate = this.Resources["NodeToolTipTemplate"] as DataTemplate;
                    break;
                default:
                    break;
            }
        }
    }
}
