/*
 * Nabor_rabot is a work-set entity that adapts its dynamically stored properties to the planning
 * interfaces IProcessData, IProcess and IUniqueIdentifiable. Each typed property reads and writes
 * the inherited value store through the indexer. The key is a static property-info object,
 * assigned only from within this assembly. The interface members sit on top of those properties
 * and narrow incoming objects to the concrete entity types. After a value is set,
 * AfterSetPropertValue keeps the stage and IsPlan in step, and GetPropertiesUpdatedWith reports
 * which property names those side effects may touch.
 */
namespace Dalritor.Toir.Entities.Planning
{
    using Dalritor.Core.Common;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.ModelEntityManager;
    using Dalritor.Toir.Algorithms.Plan;
    using Dalritor.Toir.Entities.Dictionary;
    using Dalritor.Toir.Entities.FlexibleResource;
    using Dalritor.Toir.Entities.OrgStructure;
    using Dalritor.Toir.Entities.Planning.Strategy;
    using Dalritor.Toir.Entities.ToirObjectStructure;
    using Dalritor.Toir.Interfaces.DeliverCertificate;
    using Dalritor.Toir.Interfaces.Entity;
    using Dalritor.Toir.Interfaces.Helpers;
    using Dalritor.Toir.Interfaces.Planning;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Класс для набора работ
    /// </summary>    
    public class Nabor_rabot : Lyuboe_sobitie_VS, IProcessData, IProcess, IUniqueIdentifiable
    {        
        /// <summary>
        /// Логический тип сущности, например Тип_ObjectExternalLink
        /// </summary> 
        public const string Type = "Nabor_rabot";

        /// <summary>
        /// Техническое устройство, имеющее тип полный объект
        /// </summary>
        public IDetail ToiRObject
        {
            get
            {
                return this.Objekt_remonta;
            }

            set
            {
                // The `as` conversion gives null for any IDetail that is not a BaseRealToirObject,
                // so such an assignment clears the repair object instead of throwing. ToiRObject
                // and Detail both read this same stored value.
                this.Objekt_remonta = value as BaseRealToirObject;
            }
        }

        /// <summary>
        /// Счетчик
        /// </summary>
        public ICounterClass CounterClass
        {
            get
            {
                return this.Narabotka_vid_schetchika;
            }

            set
            {
                // Non-SpravochnikVidovSchetchikov values become null here. The counter class
                // drives the conversions in PlanDischarge, TotalSne and TotalPpr, so clearing it
                // changes all three.
                this.Narabotka_vid_schetchika = value as SpravochnikVidovSchetchikov;
            }
        }

        /// <summary>
        /// Плановая выработка
        /// </summary>
        public IValue PlanDischarge
        {
            get
            {
                // Returns null when no counter class is set. Otherwise it passes the raw decimal,
                // which may itself be null, to the counter class's value-type converter.
                return this.CounterClass?.ValueType.Converter.Convert(this.Narabotka_znachenie);
            }

            set
            {
                // Converts back with the converter of the incoming value's own value type, not the
                // counter class's. A null value stores null in Narabotka_znachenie.
                this.Narabotka_znachenie = value?.ValueType.Converter.ConvertBack(value);
            }
        }

        /// <summary>
        /// Родительский процесс
        /// </summary>
        public IProcessData ParentProcess
        {
            get
            {
                return this.V_sostave_nabora_rabot;
            }

            set
            {
                // Only a Nabor_rabot can be a parent. Any other IProcessData is stored as null
                // because of the `as` conversion.
                this.V_sostave_nabora_rabot = value as Nabor_rabot;
            }
        }                

        /// <summary>
        /// Деталь процесса
        /// </summary>
        public IDetail Detail
        {
            // A read-only view of the same stored object that ToiRObject returns.
            get { return this.Objekt_remonta; }
        }

        /// <summary>
        /// Шаблонный процесс
        /// </summary>
        public IStandardProcessData StandardProcess
        {
            get
            {
                return this.Tipovoj_nabor_rabot;
            }

            set
            {
                // A direct cast, unlike the other setters: a non-null value of any other type
                // throws InvalidCastException, while null is stored as is.
                this.Tipovoj_nabor_rabot = (Tipovoj_nabor_rabot)value;
            }
        }

        /// <summary>
        /// Стратегия планирования
        /// </summary>
        public IPlanningStrategy Strategy
        {
            get
            {
                return this.Bazovaya_strategiya_planirovaniya;
            }

            set
            {
                // Strategies that are not BazovayaStrategiyaPlanirovaniya are stored as null.
                this.Bazovaya_strategiya_planirovaniya = value as BazovayaStrategiyaPlanirovaniya;
            }
        }

        /// <summary>
        /// Место проведения развёртки
        /// </summary>
        public IStation Location
        {
            get
            {
                return this.Mesto_provedeniya;
            }

            set
            {
                // Stations that are not BaseOrgStructureElement are stored as null.
                this.Mesto_provedeniya = value as BaseOrgStructureElement;
            }
        }

        /// <summary>
        /// Общая наработка
        /// </summary>
        public IValue TotalSne
        {
            get
            {
                // Computed on every read from the stored value and the current counter class.
                // Nothing is cached, so a later change to either one changes the result.
                return this.Narabotka_znachenie.GetValue(CounterClass);
            }
        }

        /// <summary>
        /// Суммарная наработка с начала эксплуатации с учетом ремонтов
        /// </summary>
        public IValue TotalPpr
        {
            get
            {
                // Built the same way as TotalSne, but from Narabotka_PPR.
                return this.Narabotka_PPR.GetValue(CounterClass);
            }
        }

        /// <summary>
        /// Runs after a dynamic property has been written. Before handing off to the base hook, it
        /// corrects the stage and the plan/fact flag for the change that just happened.
        /// </summary>
        protected override void AfterSetPropertValue(IRuntimePropertyInfo propInfo, object value)
        {
            // Applies only to entities that already exist and only to changes of properties other
            // than the stage. A stage holding the literal "Автоматический", which is not among
            // StadiyaValue, becomes REQUEST on the first such edit. String == compares ordinally,
            // so case matters.
            if (!this.IsNew && propInfo.Name != PropertyName.Stadiya)
            {
                if (this.Stadiya == "Автоматический")
                    this.Stadiya = StadiyaValue.REQUEST;
            }

            // When the stage itself changes and IsPlan is null or true, the stages FINISHED and
            // IN_PROGRESS switch the entity to fact (IsPlan false).
            if (propInfo.Name == PropertyName.Stadiya)
            {
                if (!this.IsPlan.HasValue || this.IsPlan.Value == true)
                {
                    // переводим в факт план
                    if (this.Stadiya == StadiyaValue.FINISHED || this.Stadiya == StadiyaValue.IN_PROGRESS)
                       this.IsPlan = false;
                }
            }

            // Runs after the block above and reads IsPlan as that block may have just left it.
            // Combined result: FINISHED or IN_PROGRESS gives IsPlan false, and any other stage,
            // null included, gives true. Example: IsPlan null and stage FINISHED; the first block
            // sets false, then this block is entered but skips the assignment.
            if (propInfo.Name == PropertyName.Stadiya)
            {
                if (!this.IsPlan.HasValue || this.IsPlan.Value == false)
                {
                    // переводим в план
                    if (this.Stadiya != StadiyaValue.FINISHED && this.Stadiya != StadiyaValue.IN_PROGRESS)
                       this.IsPlan = true;
                }
            }
            // The base hook runs last, with the original propInfo and value, after both
            // adjustments have been applied.
            base.AfterSetPropertValue(propInfo, value);
        }

        /// <summary>
        /// Lists the names of properties that may change as a side effect of changing propInfoName.
        /// It starts from the base list and mirrors the rules in AfterSetPropertValue.
        /// </summary>
        public override IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName)
        {            
            var nameChangedProperties = base.GetPropertiesUpdatedWith(propInfoName).ToList();
            // Any change other than the stage is reported as also touching the stage. This holds
            // even for new entities and non-automatic stages, where AfterSetPropertValue leaves
            // the stage alone.
            if (propInfoName != PropertyName.Stadiya)
                nameChangedProperties.Add(PropertyName.Stadiya);
            if (propInfoName == PropertyName.Stadiya)
            {
                // IsPlan is listed only when it already has a value at call time.
                if(this.IsPlan.HasValue)
                {
                    nameChangedProperties.Add(nameof(IsPlan));
                    // The recursive call passes "IsPlan", which is not the stage name, so it does
                    // not recurse again, but it does add the stage name. Example: for a stage
                    // change with IsPlan true, the list is base(stage) + "IsPlan" + base("IsPlan")
                    // + the stage name. The list can therefore hold duplicates.
                    nameChangedProperties.AddRange(this.GetPropertiesUpdatedWith(nameof(IsPlan)));
                }
            }
                
                
            return nameChangedProperties;
        }

        /// <summary>
        /// Exposes the inherited UID through IUniqueIdentifiable.
        /// </summary>
        public IUniqueIdentifier Uid
        {
            get
            {
                return this.UID;
            }
        }
      

        /// <summary>
        /// Инициализирует экземпляр класса (используется при десериализации из БД)
        /// </summary>
        /// <param name="entityType">Тип сущности предметной области</param>
        /// <param name="entityManager">Менеджер сущностей предметной области</param>
        public Nabor_rabot(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #region Описание динамических свойств        

        /// <summary>
        /// MetaInfo для свойства Tipovoj_nabor_rabot
        /// </summary> 
        public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo
        {
            // Metadata key for the value store, settable only inside this assembly. The typed
            // property below uses it as the indexer key, so it must be assigned before that
            // property is used.
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства V_sostave_nabora_rabot
        /// </summary> 
        public static IModelPropertyInfo V_sostave_nabora_rabotPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Narabotka_vid_schetchika
        /// </summary> 
        public static IModelPropertyInfo Narabotka_vid_schetchikaPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Narabotka_znachenie
        /// </summary> 
        public static IModelPropertyInfo Narabotka_znacheniePropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Bazovaya_strategiya_planirovaniya
        /// </summary> 
        public static IModelPropertyInfo Bazovaya_strategiya_planirovaniyaPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Mesto_provedeniya
        /// </summary> 
        public static IModelPropertyInfo Mesto_provedeniyaPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Stadiya
        /// </summary> 
        public static IModelPropertyInfo StadiyaPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Zavershennij
        /// </summary> 
        public static IModelPropertyInfo ZavershennijPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Sozdan_vruchnuyu
        /// </summary> 
        public static IModelPropertyInfo Sozdan_vruchnuyuPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Obnovlyatj_avtomaticheski
        /// </summary> 
        public static IModelPropertyInfo Obnovlyatj_avtomaticheskiPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Vneshnij_zakaz
        /// </summary> 
        public static IModelPropertyInfo Vneshnij_zakazPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Nomer
        /// </summary> 
        public static IModelPropertyInfo NomerPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Zakaz
        /// </summary> 
        public static IModelPropertyInfo ZakazPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// MetaInfo для свойства Narabotka_PPR
        /// </summary> 
        public static IModelPropertyInfo Narabotka_PPRPropertyInfo
        {
            get;
            internal set;
        }

        #endregion

        #region Доступ к хранилищу значений динамических свойств
        /// <summary>
        /// Типовой набор работ
        /// </summary>
        public Tipovoj_nabor_rabot Tipovoj_nabor_rabot
        {
            get
            {
                // The cast throws if the store holds an object of another type. A null entry gives
                // null.
                return (Tipovoj_nabor_rabot)this[Nabor_rabot.Tipovoj_nabor_rabotPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Tipovoj_nabor_rabotPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Вышестоящий для процесса объект плана
        /// </summary>
        public Nabor_rabot V_sostave_nabora_rabot
        {
            get
            {
                // Links work sets into a parent chain. ParentProcess exposes this link to the
                // planning interfaces.
                return (Nabor_rabot)this[Nabor_rabot.V_sostave_nabora_rabotPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.V_sostave_nabora_rabotPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Вид счетчика
        /// </summary>
        public SpravochnikVidovSchetchikov Narabotka_vid_schetchika
        {
            get
            {
                return (SpravochnikVidovSchetchikov)this[Nabor_rabot.Narabotka_vid_schetchikaPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Narabotka_vid_schetchikaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Плановая выработка
        /// </summary>
        public decimal? Narabotka_znachenie
        {
            get
            {
                // An unboxing cast: the store must hold a boxed decimal or null. A boxed int or
                // double here throws InvalidCastException.
                return (decimal?)this[Nabor_rabot.Narabotka_znacheniePropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Narabotka_znacheniePropertyInfo] = value;
            }
        }

        /// <summary>
        /// Базовая стратегия планирования
        /// </summary>
        public BazovayaStrategiyaPlanirovaniya Bazovaya_strategiya_planirovaniya
        {
            get
            {
                return (BazovayaStrategiyaPlanirovaniya)this[Nabor_rabot.Bazovaya_strategiya_planirovaniyaPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Bazovaya_strategiya_planirovaniyaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Место проведения
        /// </summary>
        public BaseOrgStructureElement Mesto_provedeniya
        {
            get
            {
                return (BaseOrgStructureElement)this[Nabor_rabot.Mesto_provedeniyaPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Mesto_provedeniyaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Статус
        /// </summary>
        public string Stadiya
        {
            get
            {
                // The stage is kept as free text. AfterSetPropertValue compares it with the
                // StadiyaValue constants and one extra literal, so any other text counts as a
                // planned stage.
                return (string)this[Nabor_rabot.StadiyaPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.StadiyaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Завершен ли
        /// </summary>
        public bool? Zavershennij
        {
            get
            {
                // Unboxes to bool?, so the stored object must be a bool or null.
                return (bool?)this[Nabor_rabot.ZavershennijPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.ZavershennijPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Создан вручную
        /// </summary>
        public bool? Sozdan_vruchnuyu
        {
            get
            {
                return (bool?)this[Nabor_rabot.Sozdan_vruchnuyuPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Sozdan_vruchnuyuPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Обновлять ли автоматически
        /// </summary>
        public bool? Obnovlyatj_avtomaticheski
        {
            get
            {
                return (bool?)this[Nabor_rabot.Obnovlyatj_avtomaticheskiPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Obnovlyatj_avtomaticheskiPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Внешний заказ
        /// </summary>
        public bool? Vneshnij_zakaz
        {
            get
            {
                return (bool?)this[Nabor_rabot.Vneshnij_zakazPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Vneshnij_zakazPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Номер
        /// </summary>
        public int? Nomer
        {
            get
            {
                // The store must hold a boxed int or null for this unboxing cast to succeed.
                return (int?)this[Nabor_rabot.NomerPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.NomerPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Внешний заказ
        /// </summary>
        public IEntity Zakaz
        {
            get
            {
                // Accepts any IEntity. No narrower type is enforced on read or write.
                return (IEntity)this[Nabor_rabot.ZakazPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.ZakazPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Суммарная наработка с начала эксплуатации с учетом ремонтов
        /// </summary>
        public decimal? Narabotka_PPR
        {
            get
            {
                // Same unboxing rule as Narabotka_znachenie. TotalPpr converts this value with the
                // counter class.
                return (decimal?)this[Nabor_rabot.Narabotka_PPRPropertyInfo];
            }
            
            set
            {
                this[Nabor_rabot.Narabotka_PPRPropertyInfo] = value;
            }
        }
        #endregion

        #region Явная реализация интерфейсов

        /// <summary>
        /// Explicit implementations, reachable only through an interface reference. Through
        /// IProcessData the effective start date is read-only.
        /// </summary>
        DateTime? IProcessData.EffectiveStartDate
        {
            get
            {
                return this.EffectiveStartDate;
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to the inherited PlanStartDate.
        /// </summary>
        DateTime? IProcessData.PlanStartDate
        {
            get
            {
                return this.PlanStartDate;
            }

            set
            {
                this.PlanStartDate = value;
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to the inherited PlanFinishDate.
        /// </summary>
        DateTime? IProcessData.PlanFinishDate
        {
            get
            {
                return this.PlanFinishDate;
            }

            set
            {
                this.PlanFinishDate = value;
            }
        }

        /// <summary>
        /// Belongs to IProcess rather than IProcessData. It exposes the inherited effective finish
        /// date as read-only.
        /// </summary>
        DateTime? IProcess.EffectiveFinishDate
        {
            get
            {
                return this.EffectiveFinishDate;
            }
        }
        #endregion
        #region Имена свойств объекта

        /// <summary>
        /// Имена свойств объекта
        /// </summary>
        public new class PropertyName : Lyuboe_sobitie_VS.PropertyName
        {
            /// <summary>
            /// Name property "Tipovoj_nabor_rabot"
            /// </summary>
            public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";

            /// <summary>
            /// Name property "V_sostave_nabora_rabot"
            /// </summary>
            public const string V_sostave_nabora_rabot = "V_sostave_nabora_rabot";

            /// <summary>
            /// Name property "Narabotka_vid_schetchika"
            /// </summary>
            public const string Narabotka_vid_schetchika = "Narabotka_vid_schetchika";

            /// <summary>
            /// Name property "Narabotka_znachenie"
            /// </summary>
            public const string Narabotka_znachenie = "Narabotka_znachenie";

            /// <summary>
            /// Name property "Bazovaya_strategiya_planirovaniya"
            /// </summary>
            public const string Bazovaya_strategiya_planirovaniya = "Strategiya";

            /// <summary>
            /// Name property "Mesto_provedeniya"
            /// </summary>
            public const string Mesto_provedeniya = "Mesto_provedeniya";

            /// <summary>
            /// Name property "Stadiya"
            /// </summary>
            public const string Stadiya = "Staliya";

            /// <summary>
            /// Name property "Zavershennij"
            /// </summary>
            public const string Zavershennij = "Zavershennij";

            /// <summary>
            /// Name property "Sozdan_vruchnuyu"
            /// </summary>
            public const string Sozdan_vruchnuyu = "Sozdan_vruchnuyu";

            /// <summary>
            /// Name property "Obnovlyatj_avtomaticheski"
            /// </summary>
            public const string Obnovlyatj_avtomaticheski = "Obnovlyatj_avtomaticheski";

            /// <summary>
            /// Name property "Vneshnij_zakaz"
            /// </summary>
            public const string Vneshnij_zakaz = "Vneshnij_zakaz";

            /// <summary>
            /// Name property "Nomer"
            /// </summary>
            public const string Nomer = "Nomer";

            /// <summary>
            /// Name property "Zakaz"
            /// </summary>
            public const string Zakaz = "Zakaz";

            /// <summary>
            /// Name property "Narabotka_PPR"
            /// </summary>
            public const string Narabotka_PPR = "Narabotka_PPR";
        }

        #endregion
        /// <summary>
        /// Stage values that AfterSetPropertValue compares against. FINISHED and IN_PROGRESS mark
        /// fact, and every other stage marks plan. REQUEST is also the stage that replaces the
        /// automatic one.
        /// </summary>
        public static class StadiyaValue
        {
            /// <summary>
            ///Завершен
            /// </summary>
            public const string FINISHED = "Завершен";

            /// <summary>
            /// Выполняется
            /// </summary>

            public const string IN_PROGRESS = "Выполняется";

            /// <summary>
            /// Заявка
            /// </summary>
            public const string REQUEST = "Заявка";
            /// <summary>
            /// Отменен 
            /// </summary>

            public const string CANCELLED = "Отменен";

            /// <summary>
            /// Согласованная заявка 
            /// </summary>
            public const string APPROVED_REQUEST = "Согласованная заявка";

            /// <summary>
            /// Корректировка
            /// </summary>
            public const string CORRECTION = "Корректировка";

        }
    }
}
