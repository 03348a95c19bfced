using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Редактор типовой справки: модификации ВС, к которым она относится, её поля (счётчик, место
    /// в составе, вид значения, формула) и форма редактирования справок по ней. Правки пишутся в
    /// сущности и сохраняются вместе.
    /// </summary>
    internal class StandardCertificateEditorViewModel : ViewModelBase
    {
        private readonly IRefreshableControl _parentControl;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;
        private readonly List<PoleTipovojSpravki> _deletedFields = new List<PoleTipovojSpravki>();
        private bool _allowEdit = true;
        private StandardFieldViewModel _selectedField;

        public StandardCertificateEditorViewModel(SpravkaTipovaya standardCertificate,
            IRefreshableControl parentControl,
            IUIApplicationService uiApplicationService,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IUIEntityManager uiEntityManager,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            StandardCertificate = standardCertificate ?? throw new ArgumentNullException(nameof(standardCertificate));
            _parentControl = parentControl;
            UiApplicationService = uiApplicationService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;

            CounterClassesSource = _entityManager.GetEntities<SpravochnikVidovSchetchikov>()
                .OrderBy(counterClass => counterClass.Priority)
                .Select(counterClass => new CounterClassViewModel(counterClass))
                .ToList();
            ModificationsSource = _entityManager.GetEntities<StandardAircraftModification>().ToList();

            AddFieldCommand = new RelayCommand(DoAddField, () => AllowEdit);
            DeleteFieldCommand = new RelayCommand(DoDeleteField, () => AllowEdit && SelectedField != null);
            EditListViewCommand = new RelayCommand(DoEditListView, () => AllowEdit);
            SaveCommand = new RelayCommand(() => SaveChanges(), () => CanSave && IsChanged);

            LoadFields();
        }

        public SpravkaTipovaya StandardCertificate { get; }

        public IUIApplicationService UiApplicationService { get; }

        /// <summary>
        /// False for the viewer: nothing can be changed then.
        /// </summary>
        public bool AllowEdit
        {
            get => _allowEdit;
            set
            {
                SetPropertyValue(ref _allowEdit, value, nameof(AllowEdit), nameof(CanSave));
                AddFieldCommand.OnCanExecuteChanged();
                DeleteFieldCommand.OnCanExecuteChanged();
                EditListViewCommand.OnCanExecuteChanged();
                SaveCommand.OnCanExecuteChanged();
            }
        }

        public ObservableCollection<StandardFieldViewModel> Fields { get; } = new ObservableCollection<StandardFieldViewModel>();

        public StandardFieldViewModel SelectedField
        {
            get => _selectedField;
            set
            {
                SetPropertyValue(ref _selectedField, value, nameof(SelectedField));
                DeleteFieldCommand.OnCanExecuteChanged();
            }
        }

        public List<CounterClassViewModel> CounterClassesSource { get; }

        public List<StandardAircraftModification> ModificationsSource { get; }

        /// <summary>
        /// Places a field may take its working time from: the airframe and the places of the
        /// structures of the selected modifications.
        /// </summary>
        public ObservableCollection<PathViewModel> PathsSource { get; } = new ObservableCollection<PathViewModel>();

        /// <summary>
        /// The aircraft modifications the standard certificate applies to.
        /// </summary>
        public List<object> SelectedModifications
        {
            get => StandardCertificate.Modifikacii_VS.Cast<object>().ToList();
            set
            {
                StandardCertificate.Modifikacii_VS.Clear();
                StandardCertificate.Modifikacii_VS.AddRange(value.OfType<IEntity>());
                OnPropertyChanged(nameof(SelectedModifications));
                RefreshPaths();
                OnFieldsChanged();
            }
        }

        public RelayCommand AddFieldCommand { get; }

        public RelayCommand DeleteFieldCommand { get; }

        public RelayCommand EditListViewCommand { get; }

        public RelayCommand SaveCommand { get; }

        public bool CanSave => AllowEdit;

        public bool IsChanged => StandardCertificate.IsChanged || _deletedFields.Any() || Fields.Any(fieldViewModel => fieldViewModel.Entity.IsNew || fieldViewModel.Entity.IsChanged);

        public string ChangebleObjectDisplayName => StandardCertificate.ToString();

        /// <summary>
        /// Called by the fields after the user changed one of them.
        /// </summary>
        public void OnFieldsChanged()
        {
            OnPropertyChanged(nameof(IsChanged));
            SaveCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Validates the standard certificate and its fields and saves them; the removed fields
        /// are deleted. Returns false when a rule is broken or the save failed.
        /// </summary>
        public bool SaveChanges()
        {
            var entities = new List<IEntity> { StandardCertificate };
            entities.AddRange(Fields.Select(field => field.Entity));
            var messages = new StringBuilder();
            var valid = true;
            foreach (var entity in entities)
            {
                var brokenRuleArgs = new BrokenRuleArgs();
                if (!entity.Validate(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, brokenRuleArgs))
                {
                    valid = false;
                    messages.AppendLine(brokenRuleArgs.Description);
                }
            }

            if (!valid)
            {
                UiApplicationService.ShowMessage(messages.ToString(), "Ошибка при сохранении", ButtonsType.Ok, IconType.Error);
                return false;
            }

            try
            {
                _uiEntityManager.SaveEntities(entities.Where(entity => entity.IsNew || entity.IsChanged).ToArray());
                if (_deletedFields.Any())
                {
                    _uiEntityManager.DeleteEntities(_deletedFields.Where(field => !field.IsNew).Cast<IEntity>().ToArray());
                    _deletedFields.Clear();
                }
            }
            catch (Exception exception)
            {
                UiApplicationService.ShowMessage(exception.Message, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error);
                return false;
            }

            _parentControl?.Refresh(false, RefreshFormDb.Yes);
            OnFieldsChanged();
            return true;
        }

        public void RejectChanges()
        {
            StandardCertificate.RejectChanges();
            foreach (var field in Fields)
            {
                field.Entity.RejectChanges();
            }

            _deletedFields.Clear();
            LoadFields();
        }

        private void LoadFields()
        {
            RefreshPaths();
            Fields.Clear();
            if (!StandardCertificate.IsNew)
            {
                var options = new RetrieveOptions<PoleTipovojSpravki>(_dataStructService.GetModel())
                {
                    Filter = Expression.Equal(Expression.EntityProperty(PoleTipovojSpravki.PropertyName.Tipovaya_spravka), StandardCertificate)
                };
                foreach (var field in _entityManager.GetEntities(options))
                {
                    Fields.Add(CreateFieldViewModel(field));
                }
            }

            OnFieldsChanged();
        }

        private StandardFieldViewModel CreateFieldViewModel(PoleTipovojSpravki field)
        {
            var counterClass = CounterClassesSource.FirstOrDefault(c => Equals(c.Entity, field.Spravochnik_schetchikov));
            var path = PathsSource.FirstOrDefault(p => Equals(p.Placement, field.Putj));
            return new StandardFieldViewModel(field, this, counterClass, path);
        }

        private void RefreshPaths()
        {
            PathsSource.Clear();
            PathsSource.Add(new PathViewModel(null, null));
            foreach (var modification in StandardCertificate.Modifikacii_VS.OfType<StandardAircraftModification>())
            {
                var options = new RetrieveOptions<IncludedInToirObjectStructure>(_dataStructService.GetModel())
                {
                    Filter = Expression.Equal(Expression.EntityProperty(IncludedInToirObjectStructure.PropertyName.Parent), modification)
                };
                foreach (var placement in _entityManager.GetEntities(options))
                {
                    PathsSource.Add(new PathViewModel(modification, placement));
                }
            }
        }

        private void DoAddField()
        {
            var field = _entityManager.CreateEntity<PoleTipovojSpravki>();
            field.Tipovaya_spravka = StandardCertificate;
            field.Uchastvuet_pri_vvode_dannih = true;
            var fieldViewModel = CreateFieldViewModel(field);
            Fields.Add(fieldViewModel);
            SelectedField = fieldViewModel;
            OnFieldsChanged();
        }

        private void DoDeleteField()
        {
            var field = SelectedField;
            Fields.Remove(field);
            _deletedFields.Add(field.Entity);
            SelectedField = Fields.FirstOrDefault();
            OnFieldsChanged();
        }

        private void DoEditListView()
        {
            var editor = new StandardCertificateListViewEditor(UiApplicationService)
            {
                Title = "Форма редактирования: " + StandardCertificate,
                DataContext = new StandardCertificateListViewEditorViewModel(StandardCertificate, Fields.Select(field => field.Entity))
            };
            editor.RefreshPreview();
            if (UiApplicationService.ShowWpfDialog(editor) == true)
            {
                OnFieldsChanged();
            }
        }
    }
}
