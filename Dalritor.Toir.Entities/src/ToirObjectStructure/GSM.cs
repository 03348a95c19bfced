// ReSharper disable once CheckNamespace
namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    using System;

    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Dictionary;

    /// <summary>
    /// Объект справочника 'GSM'.
    /// </summary>
    [AutoBindingToCode]
    public class Gsm : BaseElementOfRealToirObjectStructure
    {
        /// <summary>
        /// Идентификатор типа сущности элемента справочника "GSM".
        /// </summary>
        public new const string Type = "GSM";

        /// <summary>
        /// Конструктор для создания сущности типа <see cref="Gsm"/>.
        /// </summary>
        /// <param name="entityType">Тип сущности.</param>
        /// <param name="entityManager">Хранилище объектов предметной области.</param>
        public Gsm(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        /// <summary>
        /// Температурный режим хранения ГСМ. <br/><br/>
        /// Тип: Кортеж указатель на сущность.
        /// </summary>
        public static IModelPropertyInfo Temperaturnij_rezhimPropertyInfo { get; internal set; }

        #region Coupled Properties


        /// <inheritdoc cref="Temperaturnij_rezhimPropertyInfo"/>
        public TemperaturnijRezhimDlyaGsm Temperaturnij_rezhim
        {
            // The value is read through the static property info, which must be assigned before
            // first access.
            get
            {
                // The property holds a reference to a temperature regime entity. Any other stored
                // type makes the cast throw.
                return (TemperaturnijRezhimDlyaGsm)this[Temperaturnij_rezhimPropertyInfo];
            }
            // Only the reference is stored; the regime entity itself is not changed.
            set
            {
                this[Temperaturnij_rezhimPropertyInfo] = value;
            }
        }

        #endregion Свойства

        /// <summary>
        /// Имена свойств класса <see cref="Gsm"/>
        /// </summary>
        public new class PropertyName : BaseElementOfRealToirObjectStructure.PropertyName
        {
            /// <summary>
            /// Температурный режим хранения ГСМ. <br/><br/>
            /// Тип: Кортеж указатель на сущность.
            /// Имя свойства: <see cref="Temperaturnij_rezhim"/>
            /// </summary>
            public const string Temperaturnij_rezhim = "Temperaturnij_rezhim";
        }
    }
}
