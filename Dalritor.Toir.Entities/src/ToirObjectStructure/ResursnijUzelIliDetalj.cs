// ReSharper disable once CheckNamespace
namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    using System;

    using Dalritor.Core.DataStruct;

    /// <summary>
    /// Объект справочника "Ресурсный узел или деталь"
    /// </summary>
    public class ResursnijUzelIliDetalj : BazovoeOsnovnoeIzdelieVS
    {
        /// <summary>
        /// Идентификатор типа сущности элемента справочника "Ресурсный узел или деталь".
        /// </summary>
        public new const string Type = "Izdelie";

        /// <summary>
        /// Конструктор для создания сущности типа <see cref="ResursnijUzelIliDetalj"/>
        /// </summary>
        /// <param name="entityType">Тип сущности</param>
        /// <param name="entityManager">Менеджер сущностей</param>
        public ResursnijUzelIliDetalj(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Определяет имена свойств класса
        /// </summary>
        public new class PropertyName : BazovoeOsnovnoeIzdelieVS.PropertyName
        {
        }

        /// <summary>
        /// Возможные значения признака СНЭ/ППР.
        /// </summary>
        public static class SnePprValue
        {
            /// <summary>
            /// Значение "СНЭ".
            /// </summary>
            public const string SNE = "СНЭ";

            /// <summary>
            /// Значение "ППР".
            /// </summary>
            public const string PPR = "ППР";
        }
    }
}
