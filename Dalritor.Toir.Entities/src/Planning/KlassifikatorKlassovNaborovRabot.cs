namespace Dalritor.Toir.Entities.Planning
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.Helpers;
    using System.Windows.Media;

    /// <summary>
    /// Класс ремонтных работа
    /// </summary>
    public class KlassifikatorKlassovNaborovRabot : BaseEntity
    {        
        /// <summary>
        /// Логический тип сущности, например Тип_ObjectExternalLink
        /// </summary> 
        public const string Type = "Klassifikator_klassov_naborov_rabot";

        /// <summary>
        /// Тип-структура (System.Windows.Media.Color) отображает 
        /// в себя свойство Цвет, которое хранится в виде целого числа
        /// в БД
        /// </summary>
        public Color? CvetColor
        {
            // Read-only view of Cvet for WPF colour use. To change the colour, write Cvet, which
            // holds the integer kept in the database.
            get
            {
                // With no stored value this returns null rather than a default Color, so callers
                // can tell an unset background from a set one.
                if (this.Cvet.HasValue)
                {
                    return this.Cvet.Value.ConvertFromInt32();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Инициализирует экземпляр класса (используется при десериализации из БД)
        /// </summary>
        /// <param name="entityType">Тип сущности предметной области</param>
        /// <param name="entityManager">Менеджер сущностей предметной области</param>
        public KlassifikatorKlassovNaborovRabot(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #region Описание динамических свойств        

        /// <summary>
        /// MetaInfo для свойства Poryadok
        /// </summary> 
        public static IModelPropertyInfo PoryadokPropertyInfo
        {
            // Assigned only from inside this assembly. Poryadok reads and writes through this key,
            // so it has to be set before any instance is touched.
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Klass
        /// </summary> 
        public static IModelPropertyInfo KlassPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Cvet
        /// </summary> 
        public static IModelPropertyInfo CvetPropertyInfo
        {
            get;
            internal set;
        }

        #endregion

        #region Доступ к хранилищу значений динамических свойств
        /// <summary>
        /// Порадок вывода
        /// </summary>
        public int? Poryadok
        {
            get
            {
                // Unboxing to int? accepts a stored boxed int or null. Any other boxed numeric
                // type, such as long or decimal, throws InvalidCastException.
                return (int?)this[KlassifikatorKlassovNaborovRabot.PoryadokPropertyInfo];
            }
            
            set
            {
                this[KlassifikatorKlassovNaborovRabot.PoryadokPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Класс
        /// </summary>
        public string Klass
        {
            get
            {
                return (string)this[KlassifikatorKlassovNaborovRabot.KlassPropertyInfo];
            }
            
            set
            {
                this[KlassifikatorKlassovNaborovRabot.KlassPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Цвет фона
        /// </summary>
        public int? Cvet
        {
            get
            {
                // Same unboxing rule as Poryadok: the stored value must be a boxed int or null, or
                // the cast throws.
                return (int?)this[KlassifikatorKlassovNaborovRabot.CvetPropertyInfo];
            }
            
            set
            {
                this[KlassifikatorKlassovNaborovRabot.CvetPropertyInfo] = value;
            }
        }

        #endregion

        #region Имена свойств объекта

        /// <summary>
        /// Имена свойств объекта
        /// </summary>
        public new class PropertyName
        {
            /// <summary>
            /// Name property "Poryadok"
            /// </summary>
            public const string Poryadok = "Poryadok";

            /// <summary>
            /// Name property "Klass"
            /// </summary>
            public const string Klass = "Klass";

            /// <summary>
            /// Name property "Cvet"
            /// </summary>
            public const string Cvet = "Cvet_fona";
        }
        #endregion
    }
}
