/*
 * Models a specialist remark tied to one aircraft. Its "VS" reference and "Data" date are what
 * Aircraft.GetEventArray filters on to return such remarks for a date range, sorted by Date.
 * Accessors read and write the entity indexer through static descriptors, which must be set before
 * use. Prichina exposes the stored cause text after passing it through TextTypeConverter.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities
{
    public class ZamechanieSpecialistaPPI : BaseEntity, IBaseAircraftEvent
    {
        public const string Type = "Zamechaniya_specialistov_PPI";

        public class PropertyName
        {
            public const string Date = "Data";
            /// <summary>
            /// Matches Aircraft.Type, the property name Aircraft.GetEventArray uses to find remarks
            /// of an aircraft.
            /// </summary>
            public const string VS = "VS";
            public const string Zamechanie = "Zamechanie";
            public const string PrichinaRtf = "Prichina_i_metod_ustraneniya";
        }

        /// <summary>
        /// Read-only: converts PrichinaRtf with TextTypeConverter.ConvertTo and returns an empty
        /// string, never null, when the stored value is null or empty.
        /// </summary>
        public string Prichina
        {
            get
            {
                var prichinaRtf = this.PrichinaRtf;
                if (!string.IsNullOrEmpty(prichinaRtf))
                {
                    return Dalritor.Core.Common.Converters.TextTypeConverter.ConvertTo(prichinaRtf, false);
                }
                return "";
            }
        }

        public ZamechanieSpecialistaPPI(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        /// <summary>
        /// Static and shared by every instance; internal setters mean they are assigned inside this
        /// assembly before the accessors are used.
        /// </summary>
        public static IModelPropertyInfo DatePropertyInfo { get; internal set; }
        public static IModelPropertyInfo VSPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ZamechaniePropertyInfo { get; internal set; }
        public static IModelPropertyInfo PrichinaRtfPropertyInfo { get; internal set; }
        #region Свойства

        /// <summary>
        /// Nullable, because the stored value may be absent; the cast throws if it holds anything
        /// other than a DateTime.
        /// </summary>
        public DateTime? Date
        {
            get { return (DateTime?)this[DatePropertyInfo]; }
            set { this[DatePropertyInfo] = value; }
        }

        public Aircraft VS
        {
            get { return (Aircraft)this[VSPropertyInfo]; }
            set { this[VSPropertyInfo] = value; }
        }

        /// <summary>
        /// Текст записи - обязательное поле ввода
        /// </summary>
        public string Zamechanie
        {
            get { return (string)this[ZamechaniePropertyInfo]; }
            set { this[ZamechaniePropertyInfo] = value; }
        }

        public string PrichinaRtf
        {
            get { return (string)this[PrichinaRtfPropertyInfo]; }
            set { this[PrichinaRtfPropertyInfo] = value; }
        }

        #endregion


    }
}
