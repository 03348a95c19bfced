/*
 * Edits one Nabor_rabot work set as a row owned by EditWorkSetsViewModel. The constructor copies
 * values from an existing entity, or, when given null, builds defaults. For those defaults it
 * takes the first counter class and the first strategy's organization, and uses the detail's
 * production date plus the owner's resource years for the finish date. The next number follows the
 * highest existing number. Each editable property tells the owner to refresh its commands. Save
 * either writes changed fields back or creates and saves a new entity, then sets its stage and
 * Vneshnij_zakaz and saves again if needed. HasChanges compares the same fields, and DeleteEntity
 * removes an existing entity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.Planning.Strategy;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.EditDetailStructure.EditWorkSets
{
    public class WorkSetViewModel : ViewModelBase
    {
        /// <summary>
        /// Null means the row is new, and Save replaces it with a newly created entity.
        /// </summary>
        private Nabor_rabot _workSet;
        private readonly EditWorkSetsViewModel _owner;
        private bool _deleted;
        private readonly IEntityManager _entityManager;
        private IValue _workTime;
        private DateTime _finishDate;
        private int? _number;
        private OrganizationViewModel _organization;
        private CounterClassViewModel _counterClass;

        /// <summary>
        /// Selected Organization and CounterClass values are taken from these collections, so bound
        /// selectors can match them.
        /// </summary>
        public ObservableCollection<OrganizationViewModel> OrganizationsSource { get; } = new ObservableCollection<OrganizationViewModel>();

        public ObservableCollection<CounterClassViewModel> CounterClassesSource { get; } = new ObservableCollection<CounterClassViewModel>();


        public WorkSetViewModel(Nabor_rabot workSet, EditWorkSetsViewModel owner)
        {
            _workSet = workSet;
            this._owner = owner;
            _entityManager = owner.EntityManager;
            foreach (BaseOrgStructureElement org in _owner.Organizations)
            {
                OrganizationsSource.Add(new OrganizationViewModel(org));
            }
            foreach (Schetchik counter in _owner.Counters)
            {
                CounterClassesSource.Add(new CounterClassViewModel(counter));
            }
            if (_workSet == null)
            {
                CounterClass = CounterClassesSource.FirstOrDefault();
                // A missing production date falls back to the minimum date constant, then
                // owner.ResourceMrrYearsValue is added when set.
                FinishDate = owner.Detail.ProductionDate ?? DateTimeHelper.MinimumDateTimeInDalritor;
                if (owner.ResourceMrrYearsValue != null)
                {
                    FinishDate += owner.ResourceMrrYearsValue.Value;
                }
                // A new row needs at least one strategy, since First throws on an empty list.
                BaseOrgStructureElement organization = owner.Strategies.First().Mesto_provedeniya;
                Organization = OrganizationsSource.FirstOrDefault(org => org.Organization == organization);
                // Max over nullable numbers skips nulls and gives null when empty. Numbers 1, 3
                // and null give 4, and no rows give 1.
                int maxNumber = owner.WorkSetsSource.Max(ws => ws.Number) ?? 0;
                Number = maxNumber + 1;
            }
            else
            {
                Number = _workSet.Nomer;
                FinishDate = _workSet.EffectiveFinishDate ?? DateTimeHelper.MinimumDateTimeInDalritor;
                Organization = OrganizationsSource.FirstOrDefault(org => org.Organization == workSet.Mesto_provedeniya);
                // The counter class matches on Spravochnik_schetchikov, and no match leaves it
                // null.
                CounterClass = CounterClassesSource.FirstOrDefault(c => c.Counter.Spravochnik_schetchikov == workSet.Narabotka_vid_schetchika);
                WorkTime = _workSet.PlanDischarge;
            }
        }

        public void Save()
        {
            if (_workSet != null)
            {
                // Only a changed finish date shifts the start dates, by subtracting each stored
                // duration. A finish on the 10th with a three-day Duration gives a StartDate of
                // the 7th.
                if (_workSet.EffectiveFinishDate != FinishDate)
                {
                    _workSet.StartDate = FinishDate - _workSet.Duration;
                    _workSet.PlanStartDate = FinishDate - _workSet.Dliteljnostj_planovaya;
                    _workSet.FinishDate = FinishDate;
                    _workSet.PlanFinishDate = FinishDate;
                }
                // The static Equals handles nulls on either side, and only differing values are
                // written.
                if (!Equals(_workSet.Mesto_provedeniya, Organization?.Organization))
                {
                    _workSet.Mesto_provedeniya = Organization?.Organization;
                }
                if (!Equals(_workSet.Narabotka_vid_schetchika, CounterClass?.Counter.Spravochnik_schetchikov))
                {
                    _workSet.Narabotka_vid_schetchika = CounterClass?.Counter.Spravochnik_schetchikov;
                }
                if (_workSet.Nomer != Number)
                {
                    _workSet.Nomer = Number;
                }
                // WorkTime is turned back into a decimal by its value type's converter, and no
                // WorkTime gives null.
                decimal? counter = WorkTime?.ValueType.Converter.ConvertBack(WorkTime);
                if (_workSet.Narabotka_znachenie != counter)
                {
                    _workSet.Narabotka_znachenie = counter;
                }
            }
            else
            {
                BazovayaStrategiyaPlanirovaniya strategy = _owner.Strategies.First();
                // The entity is saved here once, and the stage and Vneshnij_zakaz set below go
                // through the IsNew or IsChanged check at the end.
                _workSet = _entityManager.CreateEntity<Nabor_rabot>();
                _workSet.Nomer = Number;
                _workSet.Strategy = strategy;
                _workSet.Tipovoj_nabor_rabot = strategy.Tipovoj_nabor_rabot;
                _workSet.ToiRObject = _owner.Detail;
                // Start is finish minus the typical duration of the template set, and both
                // duration fields take a copy of its values.
                _workSet.StartDate = FinishDate - _workSet.Tipovoj_nabor_rabot.Tipovaya_dliteljnostj;
                _workSet.PlanStartDate = FinishDate - _workSet.Tipovoj_nabor_rabot.Tipovaya_dliteljnostj;
                _workSet.Dliteljnostj_planovaya.CopyFrom(_workSet.Tipovoj_nabor_rabot.Tipovaya_dliteljnostj);
                _workSet.Duration.CopyFrom(_workSet.Tipovoj_nabor_rabot.Tipovaya_dliteljnostj);
                _workSet.FinishDate = FinishDate;
                _workSet.PlanFinishDate = FinishDate;
                _workSet.Sozdan_vruchnuyu = true;
                _workSet.Obnovlyatj_avtomaticheski = false;
                _workSet.Narabotka_vid_schetchika = CounterClass?.Counter.Spravochnik_schetchikov;
                _workSet.Narabotka_znachenie = WorkTime?.ValueType.Converter.ConvertBack(WorkTime);
                _workSet.Mesto_provedeniya = Organization?.Organization;
                _entityManager.SaveEntity(_workSet);
            }

            // A start at or before now with a finish at or before now gives the first label. A
            // start at or before now with a later finish gives the second, and anything else gives
            // the third. A start yesterday with a finish tomorrow gives the second. The check uses
            // the entity's StartDate but this row's FinishDate.
            DateTime now = DateTime.Now;
            _workSet.Stadiya = _workSet.StartDate <= now && FinishDate <= now ? "Завершен" :
                               _workSet.StartDate <= now && FinishDate > now ? "Выполняется" :
                "Согласованная заявка";

            // Non-Kontragent organizations, or none, set Vneshnij_zakaz to false.
            Kontragent contractor = Organization?.Organization as Kontragent;
            _workSet.Vneshnij_zakaz = contractor != null ? contractor.Vhodit_v_gruppu_kompanij : false;

            if (_workSet.IsNew || _workSet.IsChanged)
            {
                _entityManager.SaveEntity(_workSet);
            }
        }

        /// <summary>
        /// Each setter calls _owner.UpdateCommands after notifying, so the owner's commands reflect
        /// every edit.
        /// </summary>
        public int? Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
                _owner.UpdateCommands();
            }
        }

        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                _finishDate = value;
                OnPropertyChanged("FinishDate");
                _owner.UpdateCommands();
            }
        }

        public OrganizationViewModel Organization
        {
            get { return _organization; }
            set
            {
                _organization = value;
                OnPropertyChanged("Organization");
                _owner.UpdateCommands();
            }
        }

        public CounterClassViewModel CounterClass
        {
            get { return _counterClass; }
            set
            {
                _counterClass = value;
                OnPropertyChanged("CounterClass");
                _owner.UpdateCommands();
            }
        }

        public string WorkTimeString => WorkTime?.StringPresentation;

        /// <summary>
        /// Setting this only marks the row, and removal happens through DeleteEntity.
        /// </summary>
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                SetPropertyValue(ref _deleted, value, () => Deleted);
                _owner.UpdateCommands();
            }
        }

        public void DeleteEntity()
        {
            // A row never saved has no entity, so there is nothing to delete.
            if (_workSet != null)
            {
                _entityManager.DeleteEntity(_workSet);
            }
        }

        public bool HasChanges
        {
            get
            {
                // Number and work time are compared the same way Save writes them, so editing only
                // those counts as a change.
                return Deleted || _workSet == null || _workSet.Nomer != Number ||
                    _workSet.Narabotka_znachenie != WorkTime?.ValueType.Converter.ConvertBack(WorkTime) ||
                    !((_workSet.EffectiveFinishDate == FinishDate) && (object)_workSet.Mesto_provedeniya == (object)Organization?.Organization && 
                    ((object)_workSet.Narabotka_vid_schetchika == (object)CounterClass?.Counter.Spravochnik_schetchikov));
            }
        }

        /// <summary>
        /// Mirrors the owner's read-only state for binding.
        /// </summary>
        public bool Readonly => _owner.Readonly;

        public IValue WorkTime
        {
            get
            {
                return _workTime;
            }
            set
            {
                // The notification covers WorkTimeString too, so the shown text follows the value.
                SetPropertyValue(ref _workTime, value, () => WorkTime, () => WorkTimeString);
                _owner.UpdateCommands();
            }
        }
    }
}
