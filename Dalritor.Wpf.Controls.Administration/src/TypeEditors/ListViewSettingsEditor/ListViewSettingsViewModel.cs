/*
 * Keeps one editor form per non-predefined list view of an entity type in step with a list form
 * that owns the list views themselves. The constructor builds the list form and creates an
 * editable editor form for each own, non-predefined item in its ItemsSource. It also creates a
 * read-only one for each non-predefined item of another entity type, then subscribes through weak
 * event managers. Collection changes, caption edits and changes of the list's current item arrive
 * through ReceiveWeakEvent and keep the editor forms and the selected editor in line. Saving,
 * change tracking and rejecting go to the list form, and Changed is re-raised from the list form
 * and the selected editor form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Dalritor.Common.Resource;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class ListViewSettingsViewModel : ViewModelBase, IEntityTypeEditorPageViewModel, IWeakEventListener
    {

        #region Fields
        private readonly EntityType _entityType;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IUIApplicationService _uiService;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private ListViewSettingsEditorFormVm _selectedListViewSettingsEditorForm;
        /// <summary>
        /// Created up front so the constructor can add to it; forms in it are looked up by the pair
        /// Name and EntityType, which must therefore match the list view they were built from.
        /// </summary>
        private ObservableCollection<ListViewSettingsEditorFormVm> _listViewSettingsEditorForms = new ObservableCollection<ListViewSettingsEditorFormVm>();
        /// <summary>
        /// Always assigned together with SelectedListViewSettingsEditorForm, so both hold the same
        /// form.
        /// </summary>
        private ListViewSettingsEditorFormVm _selectedMasterDetailViewModel;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        #endregion

        #region Properties
        public ObservableCollection<ListViewSettingsEditorFormVm> ListViewSettingsEditorForms
        {
            get
            {
                return _listViewSettingsEditorForms;
            }
            set
            {
                // Replacing the collection raises no property change notification; later adds,
                // removes and lookups work on whatever collection is set here.
                _listViewSettingsEditorForms = value;
            }
        }

        #endregion

        public ListViewSettingsViewModel(
            EntityType entityType,
            IListViewSettingsService listViewSettingsService,
            IUIApplicationService uiService,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IExpressionEditorFactory expressionEditorFactory,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter,
            ILongOperationExecutor longOperationExecutor,
            IConfigurationService configurationService,
            IDalritorDependencyService dalritorDependencyService,
            IExpressionValidator expressionValidator)
        {
            _entityType = entityType;
            _listViewSettingsService = listViewSettingsService;
            _uiService = uiService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
            ListViewSettingsListForm = new ListViewSettingsListFormVm(entityType, listViewSettingsService, _uiService, longOperationExecutor, configurationService, dalritorDependencyService);
            // Any change reported by the list form is passed on through this view model's own
            // Changed event.
            ListViewSettingsListForm.Changed += FireChanged;

            // Predefined items get no editor form; AddListViewSettingsEditorViewModel repeats this
            // check for items that arrive later through the collection change handler.
            foreach (ListViewSettingsVm listViewVm in ListViewSettingsListForm.ItemsSource.Where(item => !item.IsPredefined))
            {
                AddListViewSettingsEditorViewModel(entityType, listViewVm);
            }
            // Items of other entity types are shown read-only and built with their own EntityType;
            // no Caption listener is added for them, so their captions are copied only once.
            foreach (ListViewSettingsVm listView in ListViewSettingsListForm.AllItems.Where(item => item.IsNotCurrentEntityTypeListView && !item.IsPredefined))
            {
                AddReadOnlyListViewSettingsEditorViewModel(listView.ListViewSettings.EntityType, listView);
            }

            // The weak managers hold this view model only weakly, so the list form and its
            // collection do not keep it alive; both notifications arrive through ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(ListViewSettingsListForm.ItemsSource, this);
            PropertyChangedEventManager.AddListener(ListViewSettingsListForm, this, "CurrentItem");
            // The list form may already have a current item before the listener is attached, so
            // the selection is set once here.
            OnListViewSettingsListForm_CurrentItemChanged();
        }

        public ListViewSettingsListFormVm ListViewSettingsListForm { get; set; }
        public ListViewSettingsEditorFormVm SelectedListViewSettingsEditorForm
        {
            get { return _selectedListViewSettingsEditorForm; }
            set
            {
                // Detaching the old form before the swap keeps exactly one editor form forwarding
                // Changed, namely the selected one.
                if (_selectedListViewSettingsEditorForm != null)
                {
                    _selectedListViewSettingsEditorForm.Changed -= FireChanged;
                }

                SetPropertyValue(ref _selectedListViewSettingsEditorForm, value);

                if (_selectedListViewSettingsEditorForm != null)
                {
                    _selectedListViewSettingsEditorForm.Changed += FireChanged;
                }

                // A newly selected form starts at its first root node, or at none when it has no
                // roots.
                if (_selectedListViewSettingsEditorForm != null)
                {
                    _selectedListViewSettingsEditorForm.CurrentNode = _selectedListViewSettingsEditorForm.Roots.FirstOrDefault();
                }
            }
        }

        public ListViewSettingsEditorFormVm SelectedMasterDetailViewModel
        {
            get { return _selectedMasterDetailViewModel; }
            set
            {
                SetPropertyValue(ref _selectedMasterDetailViewModel, value);
            }
        }

        public void SaveChanges(IEnumerable<string> tags, DateTime now)
        {
            ListViewSettingsListForm.SaveChanges(tags, now);
        }
        
        /// <summary>
        /// Runs no validation: errors is always an empty list and the result is always true.
        /// </summary>
        public bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            errors = new List<ValidationModelResult>();

            SaveChanges(tags, now);
            return true;
        }

        public bool HasChanges
        {
            // Only the list form's change tracking counts; the editor forms are not asked.
            get { return ListViewSettingsListForm.IsChanged; }
        }

        public event Action Changed;
        /// <summary>
        /// Sender and arguments are dropped, since Changed carries no data.
        /// </summary>
        void FireChanged(object sender, EventArgs e)
        {
            if (Changed != null)
                Changed();
        }

        /// <summary>
        /// Discards the list form's pending changes.
        /// </summary>
        public void UpdateModel()
        {
            ListViewSettingsListForm.RejectChanges();
        }

        private void AddListViewSettingsEditorViewModel(EntityType entityType, ListViewSettingsVm listViewSettingsVm)
        {
            // Predefined list views are never editable, so no form or Caption listener is created
            // for them.
            if (listViewSettingsVm.IsPredefined)
            {
                return;
            }

            // Caption is copied once here and kept current afterwards by the Caption listener
            // added below.
            var editorForm = new ListViewSettingsEditorFormVm(
                listViewSettingsVm.View,
                entityType,
                listViewSettingsVm.Name,
                _entityManager,
                _dataStructService,
                _uiService,
                _expressionEditorFactory,
                _listViewSettingsService,
                _expressionEvaluator,
                _expressionParsing,
                _expressionConverter,
                _expressionValidator)
            {
                Caption = listViewSettingsVm.Caption
            };
            ListViewSettingsEditorForms.Add(editorForm);
            // Caption changes of this item reach ListViewSettingsVm_PropertyChanged, which finds
            // the form again by Name and EntityType.
            PropertyChangedEventManager.AddListener(listViewSettingsVm, this, "Caption");
        }

        private void AddReadOnlyListViewSettingsEditorViewModel(EntityType entityType, ListViewSettingsVm listViewSettingsVm)
        {
            // Same construction as the editable form, but with editing and the column chooser
            // turned off.
            var editorForm = new ListViewSettingsEditorFormVm(
                listViewSettingsVm.View,
                entityType,
                listViewSettingsVm.Name,
                _entityManager,
                _dataStructService,
                _uiService,
                _expressionEditorFactory,
                _listViewSettingsService,
                _expressionEvaluator,
                _expressionParsing,
                _expressionConverter,
                _expressionValidator)
            {
                Caption = listViewSettingsVm.Caption,
                CanEdit = false,
                ColumnChooserIsVisible = false
            };
            ListViewSettingsEditorForms.Add(editorForm);
        }

        /// <summary>
        /// Sorts weak notifications by manager type and then by sender type; a property
        /// notification from any other sender falls through to false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                ItemsSource_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                return true;
            }

            if (managerType == typeof(PropertyChangedEventManager))
            {
                PropertyChangedEventArgs args = (PropertyChangedEventArgs)e;
                if (sender is ListViewSettingsVm)
                {
                    ListViewSettingsVm_PropertyChanged(sender, args);
                    return true;
                }
                if (sender is ListViewSettingsListFormVm)
                {
                    ListViewSettingsListForm_PropertyChanged(sender, args);
                    return true;
                }
            }

            return false;
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Remove and Reset are handled; new predefined items are skipped inside
            // AddListViewSettingsEditorViewModel.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (ListViewSettingsVm listViewVm in e.NewItems.OfType<ListViewSettingsVm>())
                {
                    AddListViewSettingsEditorViewModel(_entityType, listViewVm);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Each removed item needs a form with the same Name and EntityType, because First
                // throws InvalidOperationException when none matches.
                foreach (ListViewSettingsVm listView in e.OldItems.OfType<ListViewSettingsVm>())
                {
                    ListViewSettingsEditorForms.Remove(ListViewSettingsEditorForms.First(lv => lv.Name == listView.ListViewSettings.Name && lv.EntityType == listView.ListViewSettings.EntityType));
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset the forms are rebuilt from scratch in the same way as in the
                // constructor, so the old form objects are discarded.
                ListViewSettingsEditorForms.Clear();
                foreach (ListViewSettingsVm listViewVm in ListViewSettingsListForm.ItemsSource.Where(item => !item.IsPredefined))
                {
                    AddListViewSettingsEditorViewModel(_entityType, listViewVm);
                }
                foreach (ListViewSettingsVm listViewVm in ListViewSettingsListForm.AllItems.Where(item => item.IsNotCurrentEntityTypeListView && !item.IsPredefined))
                {
                    AddReadOnlyListViewSettingsEditorViewModel(listViewVm.ListViewSettings.EntityType, listViewVm);
                }
                // The previous selection pointed at a discarded form, so it is looked up again
                // among the new ones.
                OnListViewSettingsListForm_CurrentItemChanged();
            }
        }

        private void ListViewSettingsListForm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "CurrentItem") return;
            OnListViewSettingsListForm_CurrentItemChanged();
        }

        private void OnListViewSettingsListForm_CurrentItemChanged()
        {
            // No current item or a predefined one yields null; otherwise the form with the same
            // Name and EntityType is taken, or null if none exists. For example, a current
            // non-predefined item named "A" of the edited entity type selects the form built for
            // "A".
            ListViewSettingsEditorFormVm editorVm = ListViewSettingsListForm.CurrentItem?.IsPredefined == false
                ? ListViewSettingsEditorForms.FirstOrDefault(vm => vm.Name == ListViewSettingsListForm.CurrentItem.ListViewSettings.Name && vm.EntityType == ListViewSettingsListForm.CurrentItem.ListViewSettings.EntityType)
                : null;
            // The chained assignment sets the selected editor first, whose setter moves the
            // Changed subscription, and then the master-detail property to the same form.
            SelectedMasterDetailViewModel = SelectedListViewSettingsEditorForm = editorVm;
        }

        private void ListViewSettingsVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Caption") return;

            var listViewVm = (ListViewSettingsVm)sender;
            // The sender is always an editable, non-predefined item here, since only those got a
            // Caption listener, so a matching form is expected; First throws if none is found.
            ListViewSettingsEditorFormVm editorVm = ListViewSettingsEditorForms.First(lv => lv.Name == listViewVm.ListViewSettings.Name && lv.EntityType == listViewVm.ListViewSettings.EntityType);
            editorVm.Caption = listViewVm.Caption;
        }

        /// <summary>
        /// Loads the editor with the current value and shows the dialog; the edited value is
        /// written back only when the dialog returns true, while false or null leaves the value
        /// unchanged.
        /// </summary>
        public void EditValue<T>(Window editorForm, IMetapropertyValueEditor<T> editor, Func<T> valueGetter, Action<T> valueSetter)
        {
            editor.Value = valueGetter();
            if (_uiService.ShowWpfDialog(editorForm) == true)
            {
                valueSetter(editor.Value);
            }
        }
    }
}
