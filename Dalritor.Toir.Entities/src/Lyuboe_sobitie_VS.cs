/*
 * Describes an aircraft event entity derived from AnyEvent. It adds the event kind, details,
 * repair object, state kind, current location and several day and hour durations, both actual and
 * planned. Each property pairs a static IModelPropertyInfo key with a typed accessor that casts
 * the value read from the base indexer, so the keys must be assigned in this assembly first.
 * PropertyName extends AnyEvent.PropertyName, so it carries both the inherited field names and
 * these.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities
{
    public class Lyuboe_sobitie_VS : AnyEvent
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public new const string Type = "Lyuboe_sobitie_VS";

        /// <summary>
        /// Класс названий свойств объекта
        /// </summary>
        public new class PropertyName : AnyEvent.PropertyName
        {
            public const string Vid_sobitiya_VS = "Vid_sobitiya_VS";
            public const string Svedeniya_o_sobitii = "Svedeniya_o_sobitii";
            public const string Dliteljnostj__dnej = "Dliteljnostj__dnej";
            /// <summary>
            /// The C# name starts with a capital V but the model field name is lowercase. Look-ups
            /// by string must use the value, not the constant's name.
            /// </summary>
            public const string Virt_Dliteljnostj__chasov = "virt_Dliteljnostj__chasov";
            public const string virt_Dliteljnostj__chasov_plan = "virt_Dliteljnostj__chasov_plan";
            public const string Objekt_remonta = "Objekt_remonta";
            public const string virt_Dliteljnostj__dnej_plan = "virt_Dliteljnostj__dnej_plan";
            public const string virt_Dliteljnostj__dnej = "virt_Dliteljnostj__dnej";
            public const string virt_Dliteljnostj__chasov_1 = "virt_Dliteljnostj__chasov_1";
            /// <summary>
            /// The constant is named StateClassifier but maps to the model field Vid_sostoyaniya.
            /// </summary>
            public const string StateClassifier = "Vid_sostoyaniya";
            public const string Tekuschee_mesto_nahozhdenie = "Tekuschee_mesto_nahozhdenie";
        }

        public static IModelPropertyInfo Vid_sobitiya_VSPropertyInfo { get; internal set; }

        /// <summary>ВИД СОБЫТИЯ ВС</summary>
        public Klassifikator_sobytiy_VS Vid_sobitiya_VS
        {
            get { return (Klassifikator_sobytiy_VS)this[Vid_sobitiya_VSPropertyInfo]; }

            set { this[Vid_sobitiya_VSPropertyInfo] = value; }
        }



        public static IModelPropertyInfo Svedeniya_o_sobitiiPropertyInfo { get; internal set; }

        /// <summary>СВЕДЕНИЯ О СОБЫТИИ</summary>
        public string Svedeniya_o_sobitii
        {
            get { return (string)this[Svedeniya_o_sobitiiPropertyInfo]; }

            set { this[Svedeniya_o_sobitiiPropertyInfo] = value; }
        }



        public static IModelPropertyInfo Dliteljnostj__dnejPropertyInfo { get; internal set; }

        /// <summary>ДЛИТЕЛЬНОСТЬ, Дней </summary>
        public int? Dliteljnostj__dnej
        {
            // Whole days as int?. A stored null gives null, and a stored boxed long, decimal or
            // other type makes the unboxing cast throw rather than convert.
            get { return (int?)this[Dliteljnostj__dnejPropertyInfo]; }

            set { this[Dliteljnostj__dnejPropertyInfo] = value; }
        }



        /// <summary>
        /// Exposed as decimal?, so fractional hours are kept, unlike the int? hour field
        /// virt_Dliteljnostj__chasov_1.
        /// </summary>
        public static IModelPropertyInfo Virt_Dliteljnostj__chasovPropertyInfo { get; internal set; }

        /// <summary>ДЛИТЕЛЬНОСТЬ, Часов</summary>
        public decimal? Virt_Dliteljnostj__chasov
        {
            get { return (decimal?)this[Virt_Dliteljnostj__chasovPropertyInfo]; }

            set { this[Virt_Dliteljnostj__chasovPropertyInfo] = value; }
        }



        public static IModelPropertyInfo virt_Dliteljnostj__chasov_planPropertyInfo { get; internal set; }

        /// <summary>ДЛИТЕЛЬНОСТЬ, Часов, План</summary>
        public decimal? virt_Dliteljnostj__chasov_plan
        {
            // Planned hours use decimal?, like the actual hours, so plan and fact can be compared
            // without rounding.
            get { return (decimal?)this[virt_Dliteljnostj__chasov_planPropertyInfo]; }

            set { this[virt_Dliteljnostj__chasov_planPropertyInfo] = value; }
        }



        public static IModelPropertyInfo Objekt_remontaPropertyInfo { get; internal set; }

        /// <summary>ОБЪЕКТ РЕМОНТА</summary>
        public BaseRealToirObject Objekt_remonta
        {
            // Any BaseRealToirObject subtype can be stored here; the cast accepts it and yields
            // the base type.
            get { return (BaseRealToirObject)this[Objekt_remontaPropertyInfo]; }

            set { this[Objekt_remontaPropertyInfo] = value; }
        }



        public static IModelPropertyInfo virt_Dliteljnostj__dnej_planPropertyInfo { get; internal set; }

        /// <summary>ДЛИТЕЛЬНОСТЬ, ПЛАН</summary>
        public int? virt_Dliteljnostj__dnej_plan
        {
            // Planned days use int?, like the stored day count.
            get { return (int?)this[virt_Dliteljnostj__dnej_planPropertyInfo]; }

            set { this[virt_Dliteljnostj__dnej_planPropertyInfo] = value; }
        }



        public static IModelPropertyInfo virt_Dliteljnostj__dnejPropertyInfo { get; internal set; }

        /// <summary>ДЛИТЕЛЬНОСТЬ</summary>
        public int? virt_Dliteljnostj__dnej
        {
            get { return (int?)this[virt_Dliteljnostj__dnejPropertyInfo]; }

            set { this[virt_Dliteljnostj__dnejPropertyInfo] = value; }
        }



        public static IModelPropertyInfo virt_Dliteljnostj__chasov_1PropertyInfo { get; internal set; }

        /// <summary>ДЛИТЕЛЬНОСТЬ, Часов 1</summary>
        public int? virt_Dliteljnostj__chasov_1
        {
            // Same unboxing rule as the day counts: the stored value must be a boxed int or null.
            get { return (int?)this[virt_Dliteljnostj__chasov_1PropertyInfo]; }

            set { this[virt_Dliteljnostj__chasov_1PropertyInfo] = value; }
        }

        /// <summary>
        /// Key for the Vid_sostoyaniya field, named after its C# property rather than the field.
        /// </summary>
        public static IModelPropertyInfo StateClassifierPropertyInfo { get; internal set; }

        /// <summary>ВИД СОСТОЯНИЯ </summary>
        public StateClassifier StateClassifier
        {
            get { return (StateClassifier)this[StateClassifierPropertyInfo]; }

            set { this[StateClassifierPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Tekuschee_mesto_nahozhdeniePropertyInfo { get; internal set; }

        /// <summary>ТЕКУЩЕЕ МЕСТО НАХОЖДЕНИЯ</summary>
        public string Tekuschee_mesto_nahozhdenie
        {
            // The current location is kept as free text, not as a link to an org-structure entity.
            get { return (string)this[Tekuschee_mesto_nahozhdeniePropertyInfo]; }

            set { this[Tekuschee_mesto_nahozhdeniePropertyInfo] = value; }
        }


        #region Constructor

        /// <summary>
        /// Passes the type and manager straight to AnyEvent. No property is initialized here.
        /// </summary>
        public Lyuboe_sobitie_VS(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Constructor

        #region Construct



        #endregion Construct
    }
}
