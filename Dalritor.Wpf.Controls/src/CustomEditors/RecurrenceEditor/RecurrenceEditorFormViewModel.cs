/*
 * Edits a RecurrenceEntity through a detached copy of its fields. The constructor copies the
 * entity's values into nullable backing fields through InitFromEntity. The bindable properties
 * read and change only those copies, and FlushChanges writes all of them back to the entity. The
 * view model does not write to the entity before FlushChanges is called. Captions and numeric
 * limits are read from the entity type's metadata on every access, and a limit falls back to the
 * int range when the metadata defines none. The option lists for the enum-valued fields are built
 * once, in the constructor.
 */
using System;
using System.Collections.Generic;

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Common;

namespace Dalritor.Wpf.Controls.CustomEditors.RecurrenceEditor
{
    public class RecurrenceEditorFormViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Cached from the entity in the constructor; every caption and min/max lookup goes through
        /// it.
        /// </summary>
        private readonly EntityType _recurrenceEntityType;

        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _maxOccurrences;
        private RecurrenceFrequency? _frequency;
        private int? _interval;
        private int? _dayOfMonth;
        private OccurrenceOfDayInMonth? _occurrenceOfDayInMonth;
        private int? _monthOfYear;
        /// <summary>
        /// Starts as an empty list, and InitFromEntity fills this same instance in place.
        /// </summary>
        private List<DaysOfWeek> _daysOfWeek = new List<DaysOfWeek>();

        #endregion

        #region Constructors

        /// <summary>
        /// A null entity is rejected up front, because every caption and limit lookup goes through
        /// its EntityType. InitFromEntity runs last, after Recurrence and the cached entity type
        /// are set, because it reads from Recurrence.
        /// </summary>
        public RecurrenceEditorFormViewModel(RecurrenceEntity recurrenceEntity)
        {
            if (recurrenceEntity == null)
                throw new ArgumentNullException(nameof(recurrenceEntity));

            Recurrence = recurrenceEntity;
            _recurrenceEntityType = recurrenceEntity.EntityType;

            RecurrenceFrequencyList = EnumHelper.GetAllValuesAndDescriptions<RecurrenceFrequency>(true);
            OccurrenceOfDayInMonthList = EnumHelper.GetAllValuesAndDescriptions<OccurrenceOfDayInMonth>(true);
            DaysOfWeekList = EnumHelper.GetAllValuesAndDescriptions<DaysOfWeek>(true);

            InitFromEntity();
        }

        #endregion

        #region Properties

        public RecurrenceEntity Recurrence { get; }

        /// <summary>
        /// Caption properties look up the metadata on every read instead of storing the text.
        /// </summary>
        public string StartDateCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.StartDate).Caption;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { SetPropertyValue(ref _startDate, value, nameof(StartDate)); }
        }

        public string EndDateCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.EndDate).Caption;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set { SetPropertyValue(ref _endDate, value, nameof(EndDate)); }
        }

        public string MaxOccurrencesCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.MaxOccurrences).Caption;
        public decimal? MaxOccurrencesMinValue => GetPropertyMinValue(RecurrenceEntity.PropertyName.MaxOccurrences);
        public decimal? MaxOccurrencesMaxValue => GetPropertyMaxValue(RecurrenceEntity.PropertyName.MaxOccurrences);
        public int? MaxOccurrences
        {
            get { return _maxOccurrences; }
            set { SetPropertyValue(ref _maxOccurrences, value, nameof(MaxOccurrences)); }
        }

        public string FrequencyCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.Frequency).Caption;
        public RecurrenceFrequency? Frequency
        {
            get { return _frequency; }
            set { SetPropertyValue(ref _frequency, value, nameof(Frequency)); }
        }
        public IEnumerable<ValueDescription<RecurrenceFrequency>> RecurrenceFrequencyList { get; }

        public string IntervalCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.Interval).Caption;
        public decimal? IntervalMinValue => GetPropertyMinValue(RecurrenceEntity.PropertyName.Interval);
        public decimal? IntervalMaxValue => GetPropertyMaxValue(RecurrenceEntity.PropertyName.Interval);
        public int? Interval
        {
            get { return _interval; }
            set { SetPropertyValue(ref _interval, value, nameof(Interval)); }
        }

        public string DayOfMonthCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.DayOfMonth).Caption;
        public decimal? DayOfMonthMinValue => GetPropertyMinValue(RecurrenceEntity.PropertyName.DayOfMonth);
        public decimal? DayOfMonthMaxValue => GetPropertyMaxValue(RecurrenceEntity.PropertyName.DayOfMonth);
        public int? DayOfMonth
        {
            get { return _dayOfMonth; }
            set { SetPropertyValue(ref _dayOfMonth, value, nameof(DayOfMonth)); }
        }

        public string OccurrenceOfDayInMonthCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.OccurrenceOfDayInMonth).Caption;
        public OccurrenceOfDayInMonth? OccurrenceOfDayInMonth
        {
            get { return _occurrenceOfDayInMonth; }
            set { SetPropertyValue(ref _occurrenceOfDayInMonth, value, nameof(OccurrenceOfDayInMonth)); }
        }
        public IEnumerable<ValueDescription<OccurrenceOfDayInMonth>> OccurrenceOfDayInMonthList { get; }

        public string MonthOfYearCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.MonthOfYear).Caption;
        public decimal? MonthOfYearMinValue => GetPropertyMinValue(RecurrenceEntity.PropertyName.MonthOfYear);
        public decimal? MonthOfYearMaxValue => GetPropertyMaxValue(RecurrenceEntity.PropertyName.MonthOfYear);
        public int? MonthOfYear
        {
            get { return _monthOfYear; }
            set { SetPropertyValue(ref _monthOfYear, value, nameof(MonthOfYear)); }
        }

        public string DaysOfWeekCaption => _recurrenceEntityType.GetProperty(RecurrenceEntity.PropertyName.DaysOfWeek).Caption;
        /// <summary>
        /// The setter replaces the whole list. InitFromEntity instead changes the existing
        /// instance, so SetPropertyValue is not called for those changes.
        /// </summary>
        public List<DaysOfWeek> DaysOfWeek
        {
            get { return _daysOfWeek; }
            set { SetPropertyValue(ref _daysOfWeek, value, nameof(DaysOfWeek)); }
        }
        public IEnumerable<ValueDescription<DaysOfWeek>> DaysOfWeekList { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies every edited value back onto Recurrence in one pass.
        /// </summary>
        public void FlushChanges()
        {
            Recurrence.StartDate = StartDate;
            Recurrence.EndDate = EndDate;
            Recurrence.MaxOccurrences = MaxOccurrences;
            Recurrence.Frequency = Frequency;
            Recurrence.Interval = Interval;
            Recurrence.DayOfMonth = DayOfMonth;
            Recurrence.OccurrenceOfDayInMonth = OccurrenceOfDayInMonth;
            Recurrence.MonthOfYear = MonthOfYear;

            // Without this call, days removed from the list would keep the selection the entity
            // already had, because the loop below only calls SetWeekday for days that are in the
            // list.
            Recurrence.DaysOfWeek.UnselectAllDays();
            // Fill them from the _daysOfWeek list
            foreach (var day in DaysOfWeek)
            {
                Recurrence.DaysOfWeek.SetWeekday(day);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Assigns through the public setters, so each copied value goes through SetPropertyValue
        /// the same way a user edit does.
        /// </summary>
        private void InitFromEntity()
        {
            StartDate = Recurrence.StartDate;
            EndDate = Recurrence.EndDate;
            MaxOccurrences = Recurrence.MaxOccurrences;
            Frequency = Recurrence.Frequency;
            Interval = Recurrence.Interval;
            DayOfMonth = Recurrence.DayOfMonth;
            OccurrenceOfDayInMonth = Recurrence.OccurrenceOfDayInMonth;
            MonthOfYear = Recurrence.MonthOfYear;

            // Clear and AddRange rework the list created by the field initializer instead of
            // assigning a new one.
            DaysOfWeek.Clear();
            DaysOfWeek.AddRange(Recurrence.DaysOfWeek.GetSelectedDays());
        }

        /// <summary>
        /// Reads the minimum from the property's metadata and converts it to decimal. When no
        /// minimum is defined it returns int.MinValue, so the result is never null despite the
        /// nullable type. For example, a stored minimum of 1 gives 1m, and no minimum gives
        /// -2147483648m.
        /// </summary>
        private decimal? GetPropertyMinValue(string propertyName)
        {
            var minValue = MinMaxMetaProperty.GetMinValue(_recurrenceEntityType.GetProperty(propertyName));
            return minValue != null ? Convert.ToDecimal(minValue) : int.MinValue;
        }

        /// <summary>
        /// Mirrors GetPropertyMinValue: a missing maximum becomes int.MaxValue, which is
        /// 2147483647m.
        /// </summary>
        private decimal? GetPropertyMaxValue(string propertyName)
        {
            var maxValue = MinMaxMetaProperty.GetMaxValue(_recurrenceEntityType.GetProperty(propertyName));
            return maxValue != null ? Convert.ToDecimal(maxValue) : int.MaxValue;
        }

        #endregion
    }
}
