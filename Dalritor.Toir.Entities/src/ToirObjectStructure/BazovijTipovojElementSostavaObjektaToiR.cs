// ReSharper disable once CheckNamespace
namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    using System;

    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.Arrays;
    using Dalritor.Core.DataStruct.CustomModel;

    /// <summary>
    /// Описывает объект базового справочника "Базовый типовой элемент состава объекта ТОиР".
    /// </summary>
    [AutoBindingToCode]
    public class BazovijTipovojElementSostavaObjektaToiR : BaseStandardToirObjectStructure
    {
        /// <summary>
        /// Идентификатор типа сущности элемента справочника "Базовый типовой элемент состава объекта ТОиР".
        /// </summary>
        public new const string Type = "Bazovij_tipovoj_element_sostava_objekta_TOiR";

        /// <summary>Конструктор для создания объекта сущности типа <see cref="BazovijTipovojElementSostavaObjektaToiR"/></summary>
        /// <param name="entityType">Тип сущности</param>
        /// <param name="entityManager">Хранилище объектов предметной области</param>
        public BazovijTipovojElementSostavaObjektaToiR(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        /// <summary>
        /// Дополнительные структурные подэлементы. <br/><br/>
        /// Тип: Массив сущностей.
        /// </summary>
        public static IModelPropertyInfo virt_V_sostave_SistemPropertyInfo { get; internal set; }

        #region Coupled Properties


        /// <inheritdoc cref="virt_V_sostave_SistemPropertyInfo"/>
        public IArrayType<IEntity> virt_V_sostave_Sistem
        {
            // The value is read through the static property info, which must be assigned first. A
            // stored value that is not an IArrayType<IEntity> makes the cast throw.
            get
            {
                // The element type is IEntity, so sub-elements of any entity type can be held
                // here.
                return (IArrayType<IEntity>)this[virt_V_sostave_SistemPropertyInfo];
            }
            // The whole array is replaced at once; this setter does no per-element update.
            set
            {
                this[virt_V_sostave_SistemPropertyInfo] = value;
            }
        }

        #endregion Свойства

        /// <summary>
        /// Имена свойств класса <see cref="BazovijTipovojElementSostavaObjektaToiR"/>
        /// </summary>
        public new class PropertyName : BaseStandardToirObjectStructure.PropertyName
        {

            /// <summary>
            /// Дополнительные структурные подэлементы. <br/><br/>
            /// Имя свойства: <see cref="virt_V_sostave_Sistem"/>.
            /// </summary>
            public const string virt_V_sostave_Sistem = "virt_V_sostave1";
        }
    }
}
