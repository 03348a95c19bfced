/*
 * Records one emergency beacon activation for an aircraft: a date, the aircraft and a rich-text
 * description. Opisanie derives converted text from the stored OpisanieRtf through
 * TextTypeConverter. The class is also exposed as IBaseAircraftEvent.
 */
using System;

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Common.Converters;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities
{
    public class SluchaySrabativaniyaAvarijnihRadiomayakov : BaseEntity,IBaseAircraftEvent
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public new const string Type = "Sluchai_srabativaniya_avarijnih_radiomayakov";

        /// <summary>
        /// Класс названий свойств объекта
        /// </summary>
        public  class PropertyName
        {
            public const string Date = "Data";
            public const string VS = "VS";
            /// <summary>
            /// The C# name says Rtf while the model field is Opisanie_sluchaya_srabativaniya. The
            /// stored value is what Opisanie converts.
            /// </summary>
            public const string OpisanieRtf = "Opisanie_sluchaya_srabativaniya";
        }

        public static IModelPropertyInfo DatePropertyInfo { get; internal set; }

        /// <summary>Дата</summary>
        public DateTime? Date
        {
            get { return (DateTime?)this[DatePropertyInfo]; }

            set { this[DatePropertyInfo] = value; }
        }

        public static IModelPropertyInfo VSPropertyInfo { get; internal set; }

        /// <summary>ВС</summary>
        public Aircraft VS
        {
            get { return (Aircraft)this[VSPropertyInfo]; }

            set { this[VSPropertyInfo] = value; }
        }

        public static IModelPropertyInfo OpisanieRtfPropertyInfo { get; internal set; }

        /// <summary>Описание случая срабатывания</summary>
        public string OpisanieRtf
        {
            get { return (string)this[OpisanieRtfPropertyInfo]; }

            set { this[OpisanieRtfPropertyInfo] = value; }
        }

        /// <summary>
        /// Read-only and recomputed on each get, so nothing is cached between calls.
        /// </summary>
        public string Opisanie
        {
            get
            {
                var rtf = OpisanieRtf;
                // Null or empty input returns an empty string without calling the converter, so a
                // missing description gives "" rather than null.
                if (!string.IsNullOrEmpty(rtf))
                {
                    // The second argument is passed as false; its effect is decided inside the
                    // converter.
                    return TextTypeConverter.ConvertTo(rtf, false);
                }
                return "";
            }
        }


        #region Constructor

        public SluchaySrabativaniyaAvarijnihRadiomayakov(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Constructor
    }
}
