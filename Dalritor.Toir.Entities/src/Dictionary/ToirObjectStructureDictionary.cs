/*
 * Maps the standard parts of a TOiR object structure to their real parts. Each record holds two
 * EntityType values read through the base indexer. GetCorrespondence loads all records with every
 * property and folds them into a dictionary keyed by the standard type.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Параметры соответствия типов в структуре объекта ТОиР
    /// </summary>
    public class ToirObjectStructureDictionary : BaseEntity
    {
        public class PropertyName
        {
            public const string StandardType = "Tipovaya_chastj";
            public const string RealType = "Realjnaya_chastj";
        }

        public const string Type = "Parametri_sootvetstviya_tipov_v_strukture_objekta_TOiR";

        public ToirObjectStructureDictionary(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo StandardTypePropertyInfo { get; internal set; }

        public static IModelPropertyInfo RealTypePropertyInfo { get; internal set; }

        /// <summary>
        /// The cast throws if the stored value is not an EntityType; a null value comes back as
        /// null.
        /// </summary>
        public EntityType StandardType
        {
            get { return (EntityType)this[StandardTypePropertyInfo]; }
            set { this[StandardTypePropertyInfo] = value; }
        }

        public EntityType RealType
        {
            get { return (EntityType)this[RealTypePropertyInfo]; }
            set { this[RealTypePropertyInfo] = value; }
        }
        
        public EntityType GetStandardType()
        {
            return StandardType;
        }

        public EntityType  GetRealType()
        {
            return RealType;
        }

        /// <summary>
        /// Получение соответствий
        /// </summary>
        /// <returns>Словарь соответствия, где ключ — типовая часть, а значение - реальная часть</returns>
        public static Dictionary<EntityType, EntityType> GetCorrespondence(IEntityManager entityManager, IModel model)
        {
            var loaded = entityManager.GetEntities<ToirObjectStructureDictionary>(
                new RetrieveOptions<ToirObjectStructureDictionary>(model) { LoadAllProperties = true });

            // Presized to the record count, an upper bound because skipped rows add nothing.
            var result = new Dictionary<EntityType, EntityType>(loaded.Count);
            foreach (var item in loaded)
            {
                var standardType = item.GetStandardType();
                // Rows without a standard type are dropped, since Add throws on a null key.
                if (standardType == null)
                    continue;

                // Add throws ArgumentException when two records share a standard type, while a
                // null real type is kept as a value. Example: rows A→X, null→Y and B→null give
                // {A:X, B:null}.
                result.Add(standardType, item.GetRealType());
            }

            return result;
        }
    }
}
