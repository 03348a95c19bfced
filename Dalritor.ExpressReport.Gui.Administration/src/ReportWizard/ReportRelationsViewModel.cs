/*
 * Keeps an editable list of custom data relations for a report wizard page. SetValue loads
 * relations into view models and GetValue reads them back as plain relations. Add and Edit open a
 * modal dialog through InternalEdit and change the list only when that dialog succeeds. Remove
 * asks for confirmation first. Edit and Remove are enabled only while CurrentRelation is set, so
 * every change to the selection or to the list contents refreshes the command states.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    public class ReportRelationsViewModel : ViewModelBase
    {
        private readonly Dalritor.ExpressReport.ExpressReport _report;
        private readonly IUIApplicationService _uiService;
        private readonly IReportWizardFormFactory _reportWizardFormFactory;
        /// <summary>
        /// Built once from the report in the constructor and passed to every edit dialog.
        /// </summary>
        private readonly ExtendedDataSet _dataSet;
        public ObservableList<ReportCustomRelationViewModel> Relations { get; } = new ObservableList<ReportCustomRelationViewModel>();

        public ReportRelationsViewModel(
            Dalritor.ExpressReport.ExpressReport report,
            IExpressReportCreator expressReportCreator,
            IUIApplicationService uiService,
            IReportWizardFormFactory reportWizardFormFactory)
        {
            _report = report;
            _uiService = uiService;
            _reportWizardFormFactory = reportWizardFormFactory;
            _dataSet = expressReportCreator.CreateEmptyDataSet(report);

            AddCommand = new RelayCommand(Add);
            EditCommand = new RelayCommand(Edit, () => CurrentRelation != null);
            RemoveCommand = new RelayCommand(Remove, () => CurrentRelation != null);
        }

        /// <summary>
        /// Replaces the whole list in one call and refreshes the commands, because Edit and Remove
        /// availability depends on the state.
        /// </summary>
        public void SetValue(List<ExpressReportDataRelation> relations)
        {
            Relations.ReplaceContents(relations.Select(r => new ReportCustomRelationViewModel(r)));
            UpdateCommands();
        }

        public List<ExpressReportDataRelation> GetValue()
        {
            // Returns the current relation objects, including any that were swapped in by Edit.
            return Relations.Select(r => r.Relation).ToList();
        }

        private ReportCustomRelationViewModel _currentRelation;

        public ReportCustomRelationViewModel CurrentRelation
        {
            get { return _currentRelation; }
            // Raising CanExecuteChanged here makes the Edit and Remove buttons follow the
            // selection.
            set
            {
                SetPropertyValue(ref _currentRelation, value, nameof(CurrentRelation));
                UpdateCommands();
            }
        }

        public RelayCommand AddCommand { get; }
        public RelayCommand EditCommand { get; }
        public RelayCommand RemoveCommand { get; }

        private void Add()
        {
            // The new relation starts with the report's data sources. Nothing is added if the
            // dialog is cancelled.
            ReportCustomRelationViewModel relationView = InternalEdit(new ReportCustomRelationViewModel(new ExpressReportDataRelation { DataSources = _report.DataSources }), true);
            if (relationView == null)
            {
                return;
            }
            Relations.Add(relationView);
            CurrentRelation = relationView;
        }

        private void Edit()
        {
            ReportCustomRelationViewModel relationView = InternalEdit(CurrentRelation, false);
            if (relationView == null)
            {
                return;
            }
            // The dialog may return a different instance, so the entry is replaced at its old
            // position rather than changed in place.
            int index = Relations.IndexOf(CurrentRelation);
            Relations[index] = relationView;
            CurrentRelation = relationView;
        }

        private void Remove()
        {
            if (!_uiService.ShowRemovalConfirmation(CurrentRelation.Name, Resources.Report_Relation, Resources.Report_Relations))
            {
                return;
            }

            // Moves the selection to a neighbour. With three items, removing index 2 leaves a
            // count of 2, so index becomes 1 and the last item is selected. When the only item is
            // removed, index becomes -1 and no new item is selected.
            int index = Relations.IndexOf(CurrentRelation);
            Relations.Remove(CurrentRelation);
            if (index >= Relations.Count)
            {
                index--;
            }
            if (index >= 0)
            {
                CurrentRelation = Relations[index];
            }
        }

        /// <summary>
        /// Public entry point for the double-click handler. Edit reads CurrentRelation without a
        /// check, so this method skips the call when nothing is selected.
        /// </summary>
        public void EditCurrent()
        {
            if (CurrentRelation == null)
            {
                return;
            }
            Edit();
        }

        private ReportCustomRelationViewModel InternalEdit(ReportCustomRelationViewModel relationView, bool isNew)
        {
            ReportCustomRelationEditViewModel viewModel = _reportWizardFormFactory.CreateReportCustomRelationEditViewModel(relationView, _report, _dataSet, isNew);
            ReportCustomRelationWindow window = new ReportCustomRelationWindow { DataContext = viewModel };
            // Gives back null unless the dialog result is Success. Callers use that null to mean
            // the change was cancelled.
            return _uiService.ShowDialog(window, viewModel.Title) != DalritorDialogResult.Success ? null : viewModel.GetRelationViewModel();
        }

        private void UpdateCommands()
        {
            AddCommand.OnCanExecuteChanged();
            EditCommand.OnCanExecuteChanged();
            RemoveCommand.OnCanExecuteChanged();
        }
    }
}
