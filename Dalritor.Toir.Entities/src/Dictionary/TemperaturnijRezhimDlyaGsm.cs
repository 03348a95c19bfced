/*
 * Typed entity for fuel-and-lubricant temperature modes, with no mapped values of its own, plus a
 * GetAll that loads every record of its model type.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Температурные режимы ГСМ
    /// </summary>
    public class TemperaturnijRezhimDlyaGsm : BaseEntity
    {
        public class PropertyName
        {
        }

        public const string Type = "Klassifikator_rezhimov_dlya_GSM";

        public static IEnumerable<TemperaturnijRezhimDlyaGsm> GetAll(IEntityManager entityManager, IModel model)
        {
            var entityType = model.GetEntityType(Type);
            // Cast throws InvalidCastException for any entity not of this class, and ToList runs
            // that check here.
            return entityManager.GetEntities(entityType).Cast<TemperaturnijRezhimDlyaGsm>().ToList();
        }

        public TemperaturnijRezhimDlyaGsm(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }
    }
}
