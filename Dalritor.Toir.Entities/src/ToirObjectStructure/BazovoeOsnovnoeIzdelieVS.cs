// ReSharper disable once CheckNamespace
namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    using Dalritor.Core.DataStruct;

    /// <summary>
    /// Объект базового справочника "Базовое ресурсное изделие ВС"
    /// </summary>
    [AutoBindingToCode]
    public class BazovoeOsnovnoeIzdelieVS : BaseElementOfRealToirObjectStructure
    {
        /// <summary>
        /// Идентификатор типа сущности элемента справочника "Базовое ресурсное изделие ВС".
        /// </summary>
        public new const string Type = "Bazovoe_resursnoe_izdelie_VS";

        /// <summary>
        /// Конструктор для создания сущности типа <see cref="BazovoeOsnovnoeIzdelieVS"/>
        /// </summary>
        /// <param name="entityType">Тип сущности</param>
        /// <param name="entityManager">Менеджер сущностей</param>
        public BazovoeOsnovnoeIzdelieVS(EntityType entityType, IEntityManager entityManager) 
            : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Определяет имена свойств класса
        /// </summary>
        public new class PropertyName : BaseElementOfRealToirObjectStructure.PropertyName
        {
        }
    }
}
