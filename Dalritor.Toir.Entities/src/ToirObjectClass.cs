/*
 * Directory entry for a class of maintenance objects, identified by a string class code and an
 * optional integer code. Static helpers look up one entry by code. Each filters the entity manager
 * on Kod_klassa and requires exactly one match.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using System;
using System.Linq;

namespace Dalritor.Toir.Entities
{
    public class ToirObjectClass : BaseEntity
    {
        #region Constants

        /// <summary>Тип сущности</summary>
        public const string Type = "Spravochnik_klassov_objektov_TOiR";

        public static class ClassCodes
        {
            /// <summary>
            /// Codes are strings with a leading zero, and GetEntryByCode passes them to the filter
            /// unchanged.
            /// </summary>
            public const string SYSTEM = "03";
            public const string GSM = "09";
        }


        public class PropertyName
        {
            public const string ClassCode = "Kod_klassa";

            public const string KodKlassaCeloe = "KodKlassaCeloe";
        }

        #endregion

        #region PropertyInfo

        public static IModelPropertyInfo ClassCodePropertyInfo { get; internal set; }

        public static IModelPropertyInfo KodKlassaCeloePropertyInfo { get; internal set; }
        #endregion

        #region Properties

        /// <summary>Код объекта</summary>
        public string ClassCode
        {
            get { return (string)this[ClassCodePropertyInfo]; }

            set { this[ClassCodePropertyInfo] = value; }
        }

        public int? KodKlassaCeloe
        {
            get { return (int?)this[KodKlassaCeloePropertyInfo]; }
            set { this[KodKlassaCeloePropertyInfo] = value; }
        }

        private static ToirObjectClass GetEntryByCode(string code, IEntityManager entityManager)
        {
            // The filter uses the model field name from PropertyName, not the C# property name.
            Expression filter = Expression.Equal(Expression.EntityProperty(PropertyName.ClassCode), code);
            // Single throws when no entry or more than one entry has the code. A missing or
            // duplicated directory row therefore surfaces as an exception, not as null.
            return entityManager.GetEntities<ToirObjectClass>(filter).Single();
        }

        /// <summary>
        /// Returns the class with code 03, under the same exception rules as GetEntryByCode.
        /// </summary>
        public static ToirObjectClass GetClassAircraftSystems(IEntityManager entityManager)
        {
            return GetEntryByCode(ClassCodes.SYSTEM, entityManager);
        }

        public static ToirObjectClass GetClassGsm(IEntityManager entityManager)
        {
            // Код 09 - СПРАВОЧНИК КЛАССОВ ОБЪЕКТОВ ТОиР: Общетехнические средства обеспечения наземного обслуживания

            return GetEntryByCode(ClassCodes.GSM, entityManager);
        }


        #endregion

        #region Constructor

        public ToirObjectClass(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Constructor
    }
}
