/*
 * Declares an entity that links a text, a SysUser author, a creation date and a string state to a
 * BaseStandardToirObject held in Tipovoj_objekt. All five properties are read and written through
 * the base indexer with static descriptors assigned inside the assembly. No member sets the date
 * or the author automatically, so whoever creates an instance must fill them in.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    public class Zamechanie_k_modifikacii_tipa_VS : BaseEntity
    {
        #region Metadata

        public const string Type = "Zamechanie_k_modifikacii_tipa_VS";
        #region Reflection 
        /// <summary>
        /// These descriptors are static with internal setters, so they start as null and are shared
        /// by every instance once assigned.
        /// </summary>
        public static IModelPropertyInfo Tekst_soobscheniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_objektPropertyInfo { get; internal set; }
        public static IModelPropertyInfo AvtorPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Data_sozdaniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo SostoyaniePropertyInfo { get; internal set; }

        #endregion

        #region Fields Name

        public class PropertyName
        {
            /// <summary>
            /// The stored field name is "Fajl", not the property's name. Lookups by name for
            /// Tekst_soobscheniya must use this constant.
            /// </summary>
            public const string Tekst_soobscheniya = "Fajl";
            public const string Tipovoj_objekt = "Tipovoj_objekt";
            public const string Avtor = "Avtor";
            public const string Data_sozdaniya = "Data_sozdaniya";
            public const string Sostoyanie = "Sostoyanie";
        }

        #endregion 
        #endregion

        #region Properties

        public string Tekst_soobscheniya
        {
            get { return (string)this[Tekst_soobscheniyaPropertyInfo]; }
            set { this[Tekst_soobscheniyaPropertyInfo] = value; }
        }
        public BaseStandardToirObject Tipovoj_objekt
        {
            get { return (BaseStandardToirObject)this[Tipovoj_objektPropertyInfo]; }
            set { this[Tipovoj_objektPropertyInfo] = value; }
        }
        public SysUser Avtor
        {
            get { return (SysUser)this[AvtorPropertyInfo]; }
            set { this[AvtorPropertyInfo] = value; }
        }
        /// <summary>
        /// Nullable, so an unset date reads as null; nothing in this class fills it in at creation.
        /// </summary>
        public System.DateTime? Data_sozdaniya
        {
            get { return (System.DateTime?)this[Data_sozdaniyaPropertyInfo]; }
            set { this[Data_sozdaniyaPropertyInfo] = value; }
        }
        /// <summary>
        /// The state is a plain string with no enumeration or check here, so any value, including
        /// null, can be written.
        /// </summary>
        public string Sostoyanie
        {
            get { return (string)this[SostoyaniePropertyInfo]; }
            set { this[SostoyaniePropertyInfo] = value; }
        }        
        #endregion

        #region Methods

        /// <summary>
        /// Only forwards both arguments to BaseEntity; nothing is initialised here.
        /// </summary>
        public Zamechanie_k_modifikacii_tipa_VS(Dalritor.Core.DataStruct.EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        #endregion
    }
}
