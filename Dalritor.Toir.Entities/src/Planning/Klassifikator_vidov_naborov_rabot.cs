namespace Dalritor.Toir.Entities.Planning
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Dictionary;

    /// <summary>
    /// Класс для классификатора видов наборов работ
    /// </summary>    
    public class Klassifikator_vidov_naborov_rabot : BaseEntity
    {        
        /// <summary>
        /// Логический тип сущности, например Тип_ObjectExternalLink
        /// </summary> 
        public const string Type = "Klassifikator_vidov_naborov_rabot";

        /// <summary>
        /// Инициализирует экземпляр класса (используется при десериализации из БД)
        /// </summary>
        /// <param name="entityType">Тип сущности предметной области</param>
        /// <param name="entityManager">Менеджер сущностей предметной области</param>
        public Klassifikator_vidov_naborov_rabot(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #region Описание динамических свойств        

        /// <summary>
        /// MetaInfo для свойства Sokraschenie
        /// </summary> 
        public static IModelPropertyInfo SokrascheniePropertyInfo
        {
            // These keys are assigned only from inside this assembly. Every accessor in this class
            // reads and writes through them, so all six must be set before an instance is used.
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Naimenovanie_vida_nabora_rabot
        /// </summary> 
        public static IModelPropertyInfo Naimenovanie_vida_nabora_rabotPropertyInfo
        {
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
        /// MetaInfo для свойства Vid_sostoyaniya
        /// </summary> 
        public static IModelPropertyInfo Vid_sostoyaniyaPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Vid_sobitiya
        /// </summary> 
        public static IModelPropertyInfo Vid_sobitiyaPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Poryadok
        /// </summary> 
        public static IModelPropertyInfo PoryadokPropertyInfo
        {
            get;
            internal set;
        }

        #endregion

        #region Доступ к хранилищу значений динамических свойств
        /// <summary>
        /// Сокращение
        /// </summary>
        public string Sokraschenie
        {
            get
            {
                // A stored value that is not a string or null makes this cast throw
                // InvalidCastException.
                return (string)this[Klassifikator_vidov_naborov_rabot.SokrascheniePropertyInfo];
            }
            
            set
            {
                this[Klassifikator_vidov_naborov_rabot.SokrascheniePropertyInfo] = value;
            }
        }

        /// <summary>
        /// Наименование вида набора работ
        /// </summary>
        public string Naimenovanie_vida_nabora_rabot
        {
            get
            {
                return (string)this[Klassifikator_vidov_naborov_rabot.Naimenovanie_vida_nabora_rabotPropertyInfo];
            }
            
            set
            {
                this[Klassifikator_vidov_naborov_rabot.Naimenovanie_vida_nabora_rabotPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Класс
        /// </summary>
        public KlassifikatorKlassovNaborovRabot Klass
        {
            get
            {
                // The stored value must be a KlassifikatorKlassovNaborovRabot or null. An entity
                // of any other type makes this cast throw InvalidCastException rather than return
                // null.
                return (KlassifikatorKlassovNaborovRabot)this[Klassifikator_vidov_naborov_rabot.KlassPropertyInfo];
            }
            
            set
            {
                this[Klassifikator_vidov_naborov_rabot.KlassPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Вид состояния (для плана)
        /// </summary>
        public StateClassifier Vid_sostoyaniya
        {
            get
            {
                // Same rule as Klass. Only a StateClassifier or null can be stored here, or
                // reading throws.
                return (StateClassifier)this[Klassifikator_vidov_naborov_rabot.Vid_sostoyaniyaPropertyInfo];
            }
            
            set
            {
                this[Klassifikator_vidov_naborov_rabot.Vid_sostoyaniyaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Вид события
        /// </summary>
        public Klassifikator_sobytiy_VS Vid_sobitiya
        {
            get
            {
                // Same rule as Klass. Only a Klassifikator_sobytiy_VS or null can be stored here,
                // or reading throws.
                return (Klassifikator_sobytiy_VS)this[Klassifikator_vidov_naborov_rabot.Vid_sobitiyaPropertyInfo];
            }
            
            set
            {
                this[Klassifikator_vidov_naborov_rabot.Vid_sobitiyaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Порядок вывода
        /// </summary>
        public int? Poryadok
        {
            get
            {
                // Unboxing to int? accepts only a boxed int or null, so a value stored as another
                // numeric type throws on read.
                return (int?)this[Klassifikator_vidov_naborov_rabot.PoryadokPropertyInfo];
            }
            
            set
            {
                this[Klassifikator_vidov_naborov_rabot.PoryadokPropertyInfo] = value;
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
            /// Name property "Sokraschenie"
            /// </summary>
            public const string Sokraschenie = "Sokraschenie";

            /// <summary>
            /// Name property "Naimenovanie_vida_nabora_rabot"
            /// </summary>
            public const string Naimenovanie_vida_nabora_rabot = "Naimenovanie_vida_nabora_rabot";

            /// <summary>
            /// Name property "Klass"
            /// </summary>
            public const string Klass = "Klass";

            /// <summary>
            /// Name property "Vid_sostoyaniya"
            /// </summary>
            public const string Vid_sostoyaniya = "Vid_sostoyaniya";

            /// <summary>
            /// Name property "Vid_sobitiya"
            /// </summary>
            public const string Vid_sobitiya = "Vid_sobitiya";

            /// <summary>
            /// Name property "Poryadok"
            /// </summary>
            public const string Poryadok = "Poryadok";
        }
        #endregion
    }
}
