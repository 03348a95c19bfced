/*
 * Stores a weekly pattern as seven nullable flags, one per weekday, through the entity's property
 * indexer. GetSelectedDays and IsEmpty read the flags. SetWeekday turns one flag on, and
 * UnselectAllDays turns them all off.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Dalritor.Common;
using Dalritor.Core.DataStruct.CustomModel;

#endregion

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class WeekScheduleEntity : RootAdditional
    {
        #region Fields

        public const string Type = "WeekSchedule";

        #endregion

        #region Constructors

        public WeekScheduleEntity(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static indexer keys, assigned internally. They must be set before any day property is
        /// read or written.
        /// </summary>
        public static IModelPropertyInfo MondayPropertyInfo { get; internal set; }
        public static IModelPropertyInfo TuesdayPropertyInfo { get; internal set; }
        public static IModelPropertyInfo WednesdayPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ThursdayPropertyInfo { get; internal set; }
        public static IModelPropertyInfo FridayPropertyInfo { get; internal set; }
        public static IModelPropertyInfo SaturdayPropertyInfo { get; internal set; }
        public static IModelPropertyInfo SundayPropertyInfo { get; internal set; }

        /// <summary>
        /// A null value means the day was never set. It is treated the same as false when selected
        /// days are collected.
        /// </summary>
        public bool? Monday
        {
            get { return (bool?) this[MondayPropertyInfo]; }
            set { this[MondayPropertyInfo] = value; }
        }

        public bool? Tuesday
        {
            get { return (bool?) this[TuesdayPropertyInfo]; }
            set { this[TuesdayPropertyInfo] = value; }
        }

        public bool? Wednesday
        {
            get { return (bool?) this[WednesdayPropertyInfo]; }
            set { this[WednesdayPropertyInfo] = value; }
        }

        public bool? Thursday
        {
            get { return (bool?) this[ThursdayPropertyInfo]; }
            set { this[ThursdayPropertyInfo] = value; }
        }

        public bool? Friday
        {
            get { return (bool?) this[FridayPropertyInfo]; }
            set { this[FridayPropertyInfo] = value; }
        }

        public bool? Saturday
        {
            get { return (bool?) this[SaturdayPropertyInfo]; }
            set { this[SaturdayPropertyInfo] = value; }
        }

        public bool? Sunday
        {
            get { return (bool?) this[SundayPropertyInfo]; }
            set { this[SundayPropertyInfo] = value; }
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// Adds the day names to the base property names.
        /// </summary>
        public class PropertyName : RootAdditional.PropertyName
        {
            public const string Monday = "Monday";
            public const string Tuesday = "Tuesday";
            public const string Wednesday = "Wednesday";
            public const string Thursday = "Thursday";
            public const string Friday = "Friday";
            public const string Saturday = "Saturday";
            public const string Sunday = "Sunday";
        }

        #endregion

        /// <summary>
        /// Includes only flags that are exactly true, always in Monday-to-Sunday order. Example:
        /// Monday true, Wednesday null and Friday true give [Monday, Friday].
        /// </summary>
        public IEnumerable<DaysOfWeek> GetSelectedDays()
        {
            var result = new List<DaysOfWeek>();
            if (Monday == true)
            {
                result.Add(DaysOfWeek.Monday);
            }
            if (Tuesday == true)
            {
                result.Add(DaysOfWeek.Tuesday);
            }
            if (Wednesday == true)
            {
                result.Add(DaysOfWeek.Wednesday);
            }
            if (Thursday == true)
            {
                result.Add(DaysOfWeek.Thursday);
            }
            if (Friday == true)
            {
                result.Add(DaysOfWeek.Friday);
            }
            if (Saturday == true)
            {
                result.Add(DaysOfWeek.Saturday);
            }
            if (Sunday == true)
            {
                result.Add(DaysOfWeek.Sunday);
            }
            return result;
        }

        /// <summary>
        /// Only adds to the selection and never clears other days. To replace the selection, call
        /// UnselectAllDays first. Any value other than the seven named days leaves every flag
        /// unchanged.
        /// </summary>
        public void SetWeekday(DaysOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DaysOfWeek.Monday:
                    Monday = true;
                    break;
                case DaysOfWeek.Tuesday:
                    Tuesday = true;
                    break;
                case DaysOfWeek.Wednesday:
                    Wednesday = true;
                    break;
                case DaysOfWeek.Thursday:
                    Thursday = true;
                    break;
                case DaysOfWeek.Friday:
                    Friday = true;
                    break;
                case DaysOfWeek.Saturday:
                    Saturday = true;
                    break;
                case DaysOfWeek.Sunday:
                    Sunday = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets each flag to false rather than null, so every day afterwards reads as explicitly
        /// unselected.
        /// </summary>
        public void UnselectAllDays()
        {
            Monday = false;
            Tuesday = false;
            Wednesday = false;
            Thursday = false;
            Friday = false;
            Saturday = false;
            Sunday = false;
        }

        /// <summary>
        /// Rebuilds the selected list on each access. True when every flag is false or null.
        /// </summary>
        public bool IsEmpty
        {
            get { return !GetSelectedDays().Any(); }
        }
    }
}
