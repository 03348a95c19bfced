/*
 * Wraps one flight row of the certificate editor. It keeps an editable start time apart from the
 * flight entity, builds one FieldViewModel per certificate field and offers edit and delete
 * commands. Changes reach the owning CertificateEditorViewModel through OnUiPropertiesChanged and
 * RemoveFlghtViewModel. The start time is written into the entity only when ChangedEntity is read
 * or an edit begins.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dalritor.Core.Helpers;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    public class FlightViewModel : ViewModelBase
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly CertificateEditorViewModel _owner;
        private readonly RelayCommand _editFlightCommand;
        private readonly RelayCommand _deleteFlightCommand;
        /// <summary>
        /// Edited start time, held apart from Entity.StartDate until ChangedEntity or DoEditFlight
        /// copies it across.
        /// </summary>
        private DateTime _startDateTime;

        public FlightViewModel(CertificateEditorViewModel owner,
            FlightModel flight,
            string groupName,
            IUIApplicationService uiApplicationService,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IEntityCommandFactory entityCommandFactory,
            IUIEntityManager uiEntityManager)
        {
            // Only flight and owner are checked; the services are stored as they are given.
            if (flight == null) throw new ArgumentNullException("flight");
            if (owner == null) throw new ArgumentNullException("owner");
            GroupName = groupName;
            _uiApplicationService = uiApplicationService;
            _entityCommandFactory = entityCommandFactory;
            _uiEntityManager = uiEntityManager;
            Entity = flight.Flight;
            _owner = owner;
            _startDateTime = flight.StartDateTime;
            // Each field view model is given the same owner, so edits to a field reach the same
            // editor as edits to the flight.
            CertificateFields = new ObservableCollection<FieldViewModel>(flight.Fields.Select(f => new FieldViewModel(f, owner, entityManager, dataStructService)));
            // Both commands share EditEnable as their CanExecute check, so they are always enabled
            // or disabled together.
            _editFlightCommand = new RelayCommand(DoEditFlight, () => EditEnable);
            _deleteFlightCommand = new RelayCommand(DoDeleteFlight, () => EditEnable);
        }

        public ObservableCollection<FieldViewModel> CertificateFields
        {
            get;
        }

        public DateTime StartDateTime
        {
            get => _startDateTime;
            set
            {
                // SetPropertyValue reports whether the value actually changed, so the owner is
                // notified only on a real change.
                if (SetPropertyValue(ref _startDateTime, value, nameof(StartDateTime)))
                    _owner.OnUiPropertiesChanged();
            }
        }

        public Rejs Entity
        {
            get;
        }

        public Rejs ChangedEntity
        {
            // Reading this property writes the edited start time into Entity first, so it has a
            // side effect and returns the same instance as Entity.
            get
            {
                Entity.StartDate = StartDateTime;
                return Entity;
            }
        }

        public bool EditEnable
        {
            get
            {
                // Only the "2_Present" group can be edited, and only while the owner is not in
                // View mode; past and future flights stay read-only.
                return GroupName == "2_Present" && _owner.EditorMode != CertificateEditorMode.View;
            }
        }

        /// <summary>
        /// Call this after the owner's EditorMode changes, because EditEnable is computed and
        /// raises no notification of its own.
        /// </summary>
        public void FireEditEnableChanged()
        {
            OnPropertyChanged(nameof(EditEnable));
        }

        public Visibility EditButtonsVisibility
        {
            get
            {
                return EditEnable ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string GroupName
        {
            get;
        }

        /// <summary>
        /// Maps the group key to a fixed Russian header; an unknown key gives an empty string.
        /// </summary>
        public string GroupRowValue
        {
            get
            {
                switch (GroupName)
                {
                    case "3_Past":
                        return "Прошлые рейсы";
                    case "2_Present":
                        return "Текущие рейсы";
                    case "1_Future":
                        return "Будущие рейсы";
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsChanged
        {
            get
            {
                // Milliseconds are ignored, so 10:00:00.000 and 10:00:00.500 count as equal; any
                // changed field also marks the flight as changed.
                return Entity.IsChanged || !Entity.StartDate.IsEqualWithoutMilliseconds(StartDateTime) || CertificateFields.Any(f => f.IsChanged);
            }
        }

        public ICommand EditFlightCommand
        {
            get { return _editFlightCommand; }
        }

        public ICommand DeleteFlightCommand
        {
            get { return _deleteFlightCommand; }
        }

        private void DoEditFlight()
        {
            // The pending start time is pushed into the entity first, so the dialog shows it.
            Entity.StartDate = _startDateTime;
            // The dialog validates the entity but does not save, refresh or revert it; saving is
            // left to the editor.
            var result = _entityCommandFactory.EntityEdit(new EntityEditCommandContext
            {
                Entity = Entity,
                ShowDialog = true,
                NeedValidate = true,
                NeedSave = false,
                NeedRefresh = false,
                NeedRevert = false,
            });
            // The dialog can delete the flight; this row then leaves the owner and no date is read
            // back.
            if (Entity.IsDeleted)
            {
                _owner.RemoveFlghtViewModel(this);
                return;
            }
            if (result)
            {
                // A null start date after the edit falls back to the current time; the explicit
                // owner call below fires even when the date did not change.
                StartDateTime = Entity.StartDate.HasValue ? Entity.StartDate.GetValueOrDefault() : DateTime.Now;
                _owner.OnUiPropertiesChanged();
            }
        }

        private void DoDeleteFlight()
        {
            // Nothing is deleted unless the user confirms; after deletion the row is removed from
            // the owner.
            if (_uiApplicationService.ShowRemovalConfirmation(Entity))
            {
                _uiEntityManager.DeleteEntity(Entity);
                _owner.RemoveFlghtViewModel(this);
            }
        }
    }
}
