/*
 * Wraps a stored entity of type Bazovij_objekt_TOiR: each typed property reads or writes the
 * entity indexer through a static property info, and the remaining methods build RetrieveOptions
 * queries for the entity manager. Two notions of structure coexist. One is the stored ParentObject
 * link, walked by GetDescendants, GetAllInstalledDetails, GetParentsChain, FindParentDetail and
 * the parent-resource loop. The other is the chain of Istoriya_peremescheniya_AiKI movement
 * records, walked recursively by GetDescendantsCorrect and GetParentsCorrect. CheckCompletness
 * joins them: it takes history-based descendants, asks a specificator which places are empty, and
 * writes Komplektnij back to the affected objects. Resources merge the object's own records with
 * its standard object's, optionally cached per instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Comparers;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using static Dalritor.Core.DataStruct.RetrieveOptions;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Toir.Algorithms.Resource;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    /// <summary>
    /// Базовый эеземпляр (Реальный объект ТОиР)
    /// </summary>
    public class BaseRealToirObject : AnyToirObject, IDetailWithMethods, ISelectableEntity
    {
        /// <exclude/>
        public new class PropertyName : AnyToirObject.PropertyName
        {
            /// <summary>
            /// Инвентарный номер
            /// </summary>
            public new const string InventoryNumber = "Inventarnij_nomer";

            /// <summary>
            /// Особенности установки
            /// </summary>
            public new const string Placement = "Osobennostj_ustanovki";

            /// <summary>
            /// Входит в состав
            /// </summary>
            public new const string ParentObject = "Vhodit_v_sostav";

            /// <summary>
            /// Типовой объект ремонта
            /// </summary>
            public const string StandardToirObject = "Tipovoj_objekt_remonta";

            /// <summary>
            /// Текущее состояние изделия
            /// </summary>
            public const string CurrentItemState = "Tekuschee_sostoyanie_izdeliya";

            /// <summary>
            /// Место хранения
            /// </summary>
            public const string StorageSite = "Mesto_hraneniya";

            /// <summary>
            /// Дата начала эксплуатации
            /// </summary>
            public const string Data_nachala_ekspluatacii = "Data_nachala_ekspluatacii";

            /// <summary>
            /// Дата выхода из завода-изготовителя
            /// </summary>
            public const string Data_vihoda_iz_zavoda_izgotovitelya = "Data_vipuska";

            /// <summary>
            /// Дата последнего КР
            /// </summary>
            public const string Data_krajnego_KR = "Data_krajnego_remonta";

            /// <summary>
            /// Количество проведенных КР
            /// </summary>
            public const string Kolichestvo_provedennih_KR = "Kolichestvo_provedennih_KR";

            /// <summary>
            /// Заводской номер
            /// </summary>
            public const string Zavodskoj_nomer = "Zavodskoj_nomer";

            /// <summary>
            /// Страна изготовления
            /// </summary>
            public const string Strana_izgotovleniya = "Strana_izgotovleniya";

            /// <summary>
            /// Проверять уникальность заводского номера
            /// </summary>
            public const string Proveryatj_unikaljnostj_zavodskogo_nomera = "Proveryatj_unikaljnostj_zavodskogo_nomera";

            /// <summary>
            /// Дата начала срока консервации
            /// </summary>
            public const string Data_nachala_sroka_konservacii = "Data_nachala_sroka_konservacii";

            /// <summary>
            /// Дата окончания срока консервации
            /// </summary>
            public const string Data_okonchaniya_sroka_konservacii = "Data_okonchaniya_sroka_konservacii";

            /// <summary>
            /// Комплектный
            /// </summary>
            public const string Komplektnij = "Komplektnij";

            /// <summary>
            /// Дата окончания спецификации
            /// </summary>
            public const string Data_okonchaniya_specifikacii = "Data_okonchaniya_specifikacii";

            /// <summary>
            /// Дата начала гарантии
            /// </summary>
            public const string Data_nachala_garantii = "Data_nachala_garantii";

            /// <summary>
            /// Дата первой справки
            /// </summary>
            public new const string Data_pervoj_spravki = "Data_pervoj_spravki";

            /// <summary>
            /// Код класса
            /// </summary>
            public new const string virt_Kod_klassa = "virt_Kod_klassa";

            /// <summary>
            /// Модификация типа ВС
            /// </summary>
            public new const string grid_Modifikaciya_tipa_vs = "grid_Modifikaciya_tipa_vs";

            /// <summary>
            /// Организация-изготовитель
            /// </summary>
            public const string Organizaciya_izgotovitelj = "Organizaciya_izgotovitelj_1";

            /// <summary>
            /// Организация проводившая капитальный ремонт
            /// </summary>
            public const string Organizaciya_provodivshaya_krajnij_remont_1 = "Organizaciya_provodivshaya_krajnij_remont_1";

            /// <summary>
            /// Собственник
            /// </summary>
            public const string Sobstvennik = "Sobstvennik_1";

            /// <summary>
            /// Арендатор
            /// </summary>
            public const string Arendator_1 = "Arendator_1";

            /// <summary>
            /// Эксплуатант
            /// </summary>
            public const string Ekspluatant = "Ekspluatant_1";

            /// <summary>
            /// Текущее событие
            /// </summary>
            public new const string Tekuschee_sobitie = "Tekuschee_sobitie";

            /// <summary>
            /// Бизнес-тип
            /// </summary>
            public new const string Biznes_tip = "Biznes_tip";

            /// <summary>
            /// Текущее место нахождение
            /// </summary>
            public new const string Tekuschee_mesto_nahozhdenie = "Tekuschee_mesto_nahozhdenie";

            /// <summary>
            /// Арендодатель
            /// </summary>
            public new const string Arendodatelj = "Arendodatelj";

            /// <summary>
            /// Залогодержатель
            /// </summary>
            public new const string Zalogoderzhatelj = "Zalogoderzhatelj";

            /// <summary>
            /// Держатель ареста
            /// </summary>
            public new const string Derzhatelj_aresta = "Derzhatelj_aresta";

            /// <summary>
            /// Текущее право владения
            /// </summary>
            public new const string Tekuschee_pravo_vladeniya = "Tekuschee_pravo_vladeniya";

            /// <summary>
            /// В составе
            /// </summary>
            public new const string grid_V_sostave = "grid_V_sostave";

            /// <summary>
            /// Кол-во изделий в составе
            /// </summary>
            public new const string grid_Kol_vo_izdelij_v_sostave = "grid_Kol_vo_izdelij_v_sostave";

            /// <summary>
            /// Эксплуатант последний
            /// </summary>
            public new const string Ekspluatant_poslednij = "Ekspluatant_poslednij";

            /// <summary>
            /// Состояние объекта TOIR
            /// </summary>
            public new const string TOIRObjectState = "TOIRObjectState";

        }

        /// <exclude/>
        public class CheckCompletnessResult
        {
            /// <exclude/>
            public BaseRealToirObject[] ExcessDetails;
            /// <exclude/>
            public SimplePlaceForDetail[] MissingDetails;
        }

        /// <exclude/>
        public const string Type = "Bazovij_objekt_TOiR";

        /// <exclude/>
        public BaseRealToirObject(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #region Property infos
        /// <inheritdoc cref="PropertyName.InventoryNumber"/>
        public static IModelPropertyInfo InventoryNumberPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Placement"/>
        public static IModelPropertyInfo PlacementPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.ParentObject"/>
        public static IModelPropertyInfo ParentObjectPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.StandardToirObject"/>
        public static IModelPropertyInfo StandardToirObjectPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.CurrentItemState"/>
        public static IModelPropertyInfo CurrentItemStatePropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.StorageSite"/>
        public static IModelPropertyInfo StorageSitePropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_nachala_ekspluatacii"/>
        public static IModelPropertyInfo Data_nachala_ekspluataciiPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_vihoda_iz_zavoda_izgotovitelya"/>
        public static IModelPropertyInfo Data_vihoda_iz_zavoda_izgotovitelyaPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_krajnego_KR"/>
        public static IModelPropertyInfo Data_krajnego_KRPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Kolichestvo_provedennih_KR"/>
        public static IModelPropertyInfo Kolichestvo_provedennih_KRPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Zavodskoj_nomer"/>
        public static IModelPropertyInfo Zavodskoj_nomerPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Strana_izgotovleniya"/>
        public static IModelPropertyInfo Strana_izgotovleniyaPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Proveryatj_unikaljnostj_zavodskogo_nomera"/>
        public static IModelPropertyInfo Proveryatj_unikaljnostj_zavodskogo_nomeraPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_nachala_sroka_konservacii"/>
        public static IModelPropertyInfo Data_nachala_sroka_konservaciiPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_okonchaniya_sroka_konservacii"/>
        public static IModelPropertyInfo Data_okonchaniya_sroka_konservaciiPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Komplektnij"/>
        public static IModelPropertyInfo KomplektnijPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_okonchaniya_specifikacii"/>
        public static IModelPropertyInfo Data_okonchaniya_specifikaciiPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_nachala_garantii"/>
        public static IModelPropertyInfo Data_nachala_garantiiPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Data_pervoj_spravki"/>
        public static IModelPropertyInfo Data_pervoj_spravkiPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.virt_Kod_klassa"/>
        public static IModelPropertyInfo virt_Kod_klassaPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.grid_Modifikaciya_tipa_vs"/>
        public static IModelPropertyInfo grid_Modifikaciya_tipa_vsPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Organizaciya_izgotovitelj"/>
        public static IModelPropertyInfo Organizaciya_izgotoviteljPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Organizaciya_provodivshaya_krajnij_remont_1"/>
        public static IModelPropertyInfo Organizaciya_provodivshaya_krajnij_remont_1PropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Sobstvennik"/>
        public static IModelPropertyInfo SobstvennikPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Arendator_1"/>
        public static IModelPropertyInfo Arendator_1PropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Ekspluatant"/>
        public static IModelPropertyInfo EkspluatantPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Tekuschee_sobitie"/>
        public static IModelPropertyInfo Tekuschee_sobitiePropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Biznes_tip"/>
        public static IModelPropertyInfo Biznes_tipPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Tekuschee_mesto_nahozhdenie"/>
        public static IModelPropertyInfo Tekuschee_mesto_nahozhdeniePropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Arendodatelj"/>
        public static IModelPropertyInfo ArendodateljPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Zalogoderzhatelj"/>
        public static IModelPropertyInfo ZalogoderzhateljPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Derzhatelj_aresta"/>
        public static IModelPropertyInfo Derzhatelj_arestaPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Tekuschee_pravo_vladeniya"/>
        public static IModelPropertyInfo Tekuschee_pravo_vladeniyaPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.grid_V_sostave"/>
        public static IModelPropertyInfo grid_V_sostavePropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.grid_Kol_vo_izdelij_v_sostave"/>
        public static IModelPropertyInfo grid_Kol_vo_izdelij_v_sostavePropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.Ekspluatant_poslednij"/>
        public static IModelPropertyInfo Ekspluatant_poslednijPropertyInfo { get; internal set; }
        /// <inheritdoc cref="PropertyName.TOIRObjectState"/>
        public static IModelPropertyInfo TOIRObjectStatePropertyInfo { get; internal set; }
        #endregion

        #region Properties
        /// <exclude/>
        public string InventoryNumber
        {
            // Every property in this region reads and writes the entity indexer keyed by the
            // matching static property info. Those infos have internal setters, so they can only
            // be assigned from within this assembly, and the accessors depend on that assignment
            // having happened first. Each getter casts the stored value, so a value of another
            // runtime type makes the getter throw InvalidCastException.
            get { return (string)this[InventoryNumberPropertyInfo]; }
            set { this[InventoryNumberPropertyInfo] = value; }
        }

        /// <exclude/>
        public string Placement
        {
            get { return (string)this[PlacementPropertyInfo]; }
            set { this[PlacementPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseRealToirObject ParentObject
        {
            // ParentObject is the stored Vhodit_v_sostav link. FindParentDetail, GetParentsChain,
            // AddWithAllParents and the parent-resource loop all walk it until they reach null.
            // GetParentsCorrect follows installation history instead, so the two chains can
            // differ.
            get { return (BaseRealToirObject)this[ParentObjectPropertyInfo]; }
            set { this[ParentObjectPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseStandardToirObject StandardToirObject
        {
            // Null is allowed here: counters then come back empty, and only the object's own
            // resources are used.
            get { return (BaseStandardToirObject)this[StandardToirObjectPropertyInfo]; }
            set { this[StandardToirObjectPropertyInfo] = value; }
        }

        /// <exclude/>
        public StateClassifier CurrentItemState
        {
            get { return (StateClassifier)this[CurrentItemStatePropertyInfo]; }
            set { this[CurrentItemStatePropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement StorageSite
        {
            get { return (BaseOrgStructureElement)this[StorageSitePropertyInfo]; }
            set { this[StorageSitePropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_nachala_ekspluatacii
        {
            // Nullable value types are cast through DateTime?, so a null from the indexer comes
            // back as null instead of throwing. ServiceStartDate simply re-exposes this value.
            get { return (DateTime?)this[Data_nachala_ekspluataciiPropertyInfo]; }
            set { this[Data_nachala_ekspluataciiPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_vihoda_iz_zavoda_izgotovitelya
        {
            // The stored name behind this property is Data_vipuska, not the C# name. String paths
            // in the history queries, such as Objekt_peremescheniya.Data_vipuska, therefore use
            // the stored name.
            get { return (DateTime?)this[Data_vihoda_iz_zavoda_izgotovitelyaPropertyInfo]; }
            set { this[Data_vihoda_iz_zavoda_izgotovitelyaPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_krajnego_KR
        {
            // Stored as Data_krajnego_remonta; LastRepairDate returns this value unchanged.
            get { return (DateTime?)this[Data_krajnego_KRPropertyInfo]; }
            set { this[Data_krajnego_KRPropertyInfo] = value; }
        }

        /// <exclude/>
        public int? Kolichestvo_provedennih_KR
        {
            // Nullable count; RepairNumber turns a null here into 0.
            get { return (int?)this[Kolichestvo_provedennih_KRPropertyInfo]; }
            set { this[Kolichestvo_provedennih_KRPropertyInfo] = value; }
        }

        /// <exclude/>
        public string Zavodskoj_nomer
        {
            get { return (string)this[Zavodskoj_nomerPropertyInfo]; }
            set { this[Zavodskoj_nomerPropertyInfo] = value; }
        }

        /// <exclude/>
        public Country Strana_izgotovleniya
        {
            get { return (Country)this[Strana_izgotovleniyaPropertyInfo]; }
            set { this[Strana_izgotovleniyaPropertyInfo] = value; }
        }

        /// <exclude/>
        public bool? Proveryatj_unikaljnostj_zavodskogo_nomera
        {
            get { return (bool?)this[Proveryatj_unikaljnostj_zavodskogo_nomeraPropertyInfo]; }
            set { this[Proveryatj_unikaljnostj_zavodskogo_nomeraPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_nachala_sroka_konservacii
        {
            get { return (DateTime?)this[Data_nachala_sroka_konservaciiPropertyInfo]; }
            set { this[Data_nachala_sroka_konservaciiPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_okonchaniya_sroka_konservacii
        {
            get { return (DateTime?)this[Data_okonchaniya_sroka_konservaciiPropertyInfo]; }
            set { this[Data_okonchaniya_sroka_konservaciiPropertyInfo] = value; }
        }

        /// <exclude/>
        public bool? Komplektnij
        {
            // This is three-valued. CheckCompletness compares it with a plain bool, so a null here
            // always counts as a change and is overwritten with true or false and then saved.
            get { return (bool?)this[KomplektnijPropertyInfo]; }
            set { this[KomplektnijPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_okonchaniya_specifikacii
        {
            get { return (DateTime?)this[Data_okonchaniya_specifikaciiPropertyInfo]; }
            set { this[Data_okonchaniya_specifikaciiPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_nachala_garantii
        {
            get { return (DateTime?)this[Data_nachala_garantiiPropertyInfo]; }
            set { this[Data_nachala_garantiiPropertyInfo] = value; }
        }

        /// <exclude/>
        public DateTime? Data_pervoj_spravki
        {
            get { return (DateTime?)this[Data_pervoj_spravkiPropertyInfo]; }
            set { this[Data_pervoj_spravkiPropertyInfo] = value; }
        }

        /// <exclude/>
        public int? virt_Kod_klassa
        {
            // The PropertyName constant for this property redeclares an AnyToirObject.PropertyName
            // constant with new. Inside this class the name therefore resolves to this class's
            // copy.
            get { return (int?)this[virt_Kod_klassaPropertyInfo]; }
            set { this[virt_Kod_klassaPropertyInfo] = value; }
        }

        /// <exclude/>
        public string grid_Modifikaciya_tipa_vs
        {
            get { return (string)this[grid_Modifikaciya_tipa_vsPropertyInfo]; }
            set { this[grid_Modifikaciya_tipa_vsPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Organizaciya_izgotovitelj
        {
            // Backed by the stored name Organizaciya_izgotovitelj_1; the _1 suffix appears only in
            // the constant, not in the C# property name.
            get { return (BaseOrgStructureElement)this[Organizaciya_izgotoviteljPropertyInfo]; }
            set { this[Organizaciya_izgotoviteljPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Organizaciya_provodivshaya_krajnij_remont_1
        {
            get { return (BaseOrgStructureElement)this[Organizaciya_provodivshaya_krajnij_remont_1PropertyInfo]; }
            set { this[Organizaciya_provodivshaya_krajnij_remont_1PropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Sobstvennik
        {
            get { return (BaseOrgStructureElement)this[SobstvennikPropertyInfo]; }
            set { this[SobstvennikPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Arendator_1
        {
            get { return (BaseOrgStructureElement)this[Arendator_1PropertyInfo]; }
            set { this[Arendator_1PropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Ekspluatant
        {
            get { return (BaseOrgStructureElement)this[EkspluatantPropertyInfo]; }
            set { this[EkspluatantPropertyInfo] = value; }
        }

        /// <exclude/>
        public Klassifikator_sobytiy_VS Tekuschee_sobitie
        {
            get { return (Klassifikator_sobytiy_VS)this[Tekuschee_sobitiePropertyInfo]; }
            set { this[Tekuschee_sobitiePropertyInfo] = value; }
        }

        /// <exclude/>
        public string Biznes_tip
        {
            get { return (string)this[Biznes_tipPropertyInfo]; }
            set { this[Biznes_tipPropertyInfo] = value; }
        }

        /// <exclude/>
        public string Tekuschee_mesto_nahozhdenie
        {
            get { return (string)this[Tekuschee_mesto_nahozhdeniePropertyInfo]; }
            set { this[Tekuschee_mesto_nahozhdeniePropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Arendodatelj
        {
            get { return (BaseOrgStructureElement)this[ArendodateljPropertyInfo]; }
            set { this[ArendodateljPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Zalogoderzhatelj
        {
            get { return (BaseOrgStructureElement)this[ZalogoderzhateljPropertyInfo]; }
            set { this[ZalogoderzhateljPropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Derzhatelj_aresta
        {
            get { return (BaseOrgStructureElement)this[Derzhatelj_arestaPropertyInfo]; }
            set { this[Derzhatelj_arestaPropertyInfo] = value; }
        }

        /// <exclude/>
        public string Tekuschee_pravo_vladeniya
        {
            get { return (string)this[Tekuschee_pravo_vladeniyaPropertyInfo]; }
            set { this[Tekuschee_pravo_vladeniyaPropertyInfo] = value; }
        }

        /// <exclude/>
        public string grid_V_sostave
        {
            get { return (string)this[grid_V_sostavePropertyInfo]; }
            set { this[grid_V_sostavePropertyInfo] = value; }
        }

        /// <exclude/>
        public int? grid_Kol_vo_izdelij_v_sostave
        {
            get { return (int?)this[grid_Kol_vo_izdelij_v_sostavePropertyInfo]; }
            set { this[grid_Kol_vo_izdelij_v_sostavePropertyInfo] = value; }
        }

        /// <exclude/>
        public BaseOrgStructureElement Ekspluatant_poslednij
        {
            get { return (BaseOrgStructureElement)this[Ekspluatant_poslednijPropertyInfo]; }
            set { this[Ekspluatant_poslednijPropertyInfo] = value; }
        }

        /// <exclude/>
        public string TOIRObjectState
        {
            get { return (string)this[TOIRObjectStatePropertyInfo]; }
            set { this[TOIRObjectStatePropertyInfo] = value; }
        }
        #endregion

        /// <summary>
        /// Per-instance cache of this object's own resources plus its standard object's resources.
        /// InternalGetCountersAndResouces fills it only while UseResourceCache is true, and parent
        /// resources are never stored in it.
        /// </summary>
        private IEnumerable<IResourceWithMethods> _resourceCache;
        /// <summary>
        /// Off by default. It is switched through UseResourceCache, whose setter also drops the
        /// cache when the flag is turned off.
        /// </summary>
        private bool _useResourceCache;

        /// <summary>
        /// Отдает наследников
        /// </summary>
        /// <param name="expressionParsing">Парсинг выражений</param>
        /// <param name="movementHistories">Dictionary Target <-> Historiya (связка история - её цель)</param>
        /// <returns></returns>
        public List<BaseElementOfRealToirObjectStructure> GetDescendantsCorrect(IExpressionParsing expressionParsing, out Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> movementHistories)
        {
            // Resolves the movement-history type and two of its properties by stored name. The
            // property infos are wrapped in CombinedEntityPropertyInfo below, so the referenced
            // entities arrive loaded with each record.
            var movementHistoryType = EntityType.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI");
            var objectMovePropertyType = movementHistoryType.GetProperty("Objekt_peremescheniya");
            var locationMountPropertyType = movementHistoryType.GetProperty("Mesto_ustanovki");

            // Sets up a recursive query over movement records. The anchor takes records whose
            // Mesto_ustanovki is this object. The recursion expression ties Mesto_ustanovki and
            // Objekt_peremescheniya of records at the two indexed levels through a
            // Bazovij_objekt_TOiR entity of the same UID. Each step therefore reaches records
            // whose installation target is an object moved by a record already found, going
            // downward from this object.
            var recursionDefinition = new RecursionDefinition
            {
                AnchorCondition = Expression.Equal(Expression.EntityProperty("Mesto_ustanovki"), this),
                RecursionExpression =
                    /**
                     * ListContains(ByTypeList(type, 
                     *  (UID = $ArrayContainer$.Mesto_ustanovki:1) and (UID = $ArrayContainer$.Target:2), null())
                     * )
                     */
                    new ListContainsFunction(new CreateByTypeListFunction(new AggregateTypeArgumentExpression(Type),
                        Expression.Equal(Expression.EntityProperty("UID"), new ArrayContainerPropertyExpression("Mesto_ustanovki", 1)) &
                        Expression.Equal(Expression.EntityProperty("UID"), new ArrayContainerPropertyExpression("Objekt_peremescheniya", 2)),
                        new NullFunction(), null)
                    )
            };

            // The filter keeps a record only when its Dejstvie is "Установка" and no record for
            // the same Objekt_peremescheniya has a later Data_peremescheniya. Only an object's
            // most recent movement counts, and only if that movement is an installation. Example:
            // an object installed on day 1 and then moved by another action on day 4 yields
            // nothing, so it is not returned even though the day 1 installation record exists.
            var retrieveOptions = new RetrieveOptions<MovementHistory>(EntityType.GetModel())
            {
                Recursion = recursionDefinition,
                Filter = expressionParsing.Parse("MultyAndOp( ( Dejstvie = \"Установка\" ), ( not ListContains(ByTypeList(null(), \"\", MultyAndOp( ( Objekt_peremescheniya = $ArrayContainer$Objekt_peremescheniya:1 ), ( Data_peremescheniya > $ArrayContainer$Data_peremescheniya:1 ) ), ~Istoriya_peremescheniya_AiKI)) ))")
            };


            // Loads the moved object itself and then a list of its fields. Komplektnij and
            // Vhodit_v_sostav are among them because CheckCompletness reads and writes Komplektnij
            // on each descendant, and AddWithAllParents follows ParentObject through them.
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(objectMovePropertyType));
            retrieveOptions.AddPropertyToLoad("Data_peremescheniya");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Name");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Vhodit_v_sostav");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.temp_Tekuschee_mesto_v_tipovom_sostave");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Komplektnij");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.EntityIcon");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Kod_PDO_papka");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Kod_PDO_nomer_v_papke");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Inventarnij_nomer");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Zavodskoj_nomer");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Priznak_pasporta");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Data_nachala_ekspluatacii");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Data_vipuska");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Data_krajnego_remonta");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Kolichestvo_provedennih_KR");
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Tipovoj_objekt_remonta");
            // This nested path reaches two references deep: a field of the standard object
            // referenced by the moved object.
            retrieveOptions.AddPropertyToLoad("Objekt_peremescheniya.Tipovoj_objekt_remonta.Kolichestvo_schetchikov");
            // Loading Mesto_ustanovki as an entity gives each record its installation target
            // without a separate fetch.
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(locationMountPropertyType));


            var movements = EntityManager.GetEntities(retrieveOptions);

            // ToDictionary throws ArgumentException if two returned records share an ActionTarget.
            // The latest-movement filter is what normally keeps the targets distinct. The
            // dictionary lets callers find the installation record behind each returned object.
            movementHistories = movements.ToDictionary(movement => movement.ActionTarget);
            // The list holds the same ActionTarget objects as the dictionary keys, in query order.
            // No matching records give an empty list and an empty dictionary.
            return movements.Select(movement => movement.ActionTarget).ToList();
        }


        /// <exclude/>
        public IEnumerable<BaseElementOfRealToirObjectStructure> GetDescendants()
        {
            // Unlike GetDescendantsCorrect, this walks the stored Vhodit_v_sostav link. The anchor
            // takes objects whose ParentObject is this one. Each recursion step takes objects
            // whose ParentObject has the UID of an object found at the previous level.
            var recursionDefinition = new RecursionDefinition
            {
                AnchorCondition = Expression.Equal(Expression.EntityProperty(PropertyName.ParentObject), this),
                RecursionExpression = Expression.Equal(Expression.EntityProperty(PropertyName.ParentObject), new ArrayContainerPropertyExpression("UID", 1))
            };

            // LoadAllChildTypes returns entities of derived types as well. All properties and all
            // referenced entity types are loaded, so callers can inspect descendants without
            // further fetches.
            var retrieveOptions = new RetrieveOptions<BaseElementOfRealToirObjectStructure>(EntityType.GetModel())
            {
                LoadAllChildTypes = true,
                Recursion = recursionDefinition,
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };
            // Adds Tipovoj_objekt_remonta.Kolichestvo_schetchikov, which is a field of the
            // referenced standard object rather than of the descendant itself.
            retrieveOptions.AddPropertyToLoad("Tipovoj_objekt_remonta.Kolichestvo_schetchikov");

            var details = EntityManager.GetEntities(retrieveOptions);
            // ToList fixes the result as a list at call time.
            return details.ToList();
        }

        /// <exclude/>
        public T FindParentDetail<T>() where T : BaseRealToirObject
        {
            // The search includes this object itself, so it is returned if it is already a T. When
            // nothing matches, casting the null result to T yields null.
            return (T)FindParentDetail(detail => detail is T);
        }

        /// <exclude/>
        public BaseRealToirObject FindParentDetail(Func<BaseRealToirObject, bool> predicate)
        {
            // A null predicate is rejected before any ParentObject is read.
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            

            // Walks from this object up the stored ParentObject chain and returns the first match.
            // The chain has to end in null for the loop to stop.
            for (var current = this; current != null; current = current.ParentObject)
            {
                if (predicate(current))
                {
                    return current;
                }
            }

            return null;
        }

        /// <exclude/>
        public IncludedInToirObjectStructure GetPlacement(DateTime atDate)
        {
            // Resolves Data_peremescheniya on the movement-history type so that the query below
            // can sort by it.
            IRuntimePropertyInfo historyDatePropertyInfo = EntityType.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI").GetProperty("Data_peremescheniya", true);
            // Takes records for this object dated strictly before atDate, sorts them newest first
            // and keeps one. Any action counts, not only installations, and a record dated exactly
            // atDate is excluded. Example: with records on 1 Mar and 5 Mar and atDate of 5 Mar,
            // the 1 Mar record is used.
            var options = new RetrieveOptions<MovementHistory>(EntityType.GetModel())
            {
                Filter = Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), this) &
                    Expression.Less(Expression.EntityProperty("Data_peremescheniya"), atDate),
                OrderBy = new[] { new OrderByProperty(historyDatePropertyInfo, SortDirection.Descending) },
                Top = 1
            };
            var histories = EntityManager.GetEntities(options).ToArray();
            // No record before atDate gives null; otherwise the result is the
            // PlacementInStandardStructure of the newest record.
            return !histories.Any() ? null : histories.First().PlacementInStandardStructure;
        }

        /// <exclude/>
        public MovementHistory GetLastUninstallHistory(DateTime atDate)
        {
            IRuntimePropertyInfo historyDatePropertyInfo = EntityType.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI").GetProperty("Data_peremescheniya", true);
            // Same query shape as GetPlacement, with Dejstvie restricted to "Снятие".
            // FirstOrDefault yields null when no such record exists before atDate.
            var options = new RetrieveOptions<MovementHistory>(EntityType.GetModel())
            {
                Filter = Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), this) &
                    Expression.Equal(Expression.EntityProperty("Dejstvie"), "Снятие") &
                    Expression.Less(Expression.EntityProperty("Data_peremescheniya"), atDate),
                OrderBy = new[] { new OrderByProperty(historyDatePropertyInfo, SortDirection.Descending) },
                Top = 1
            };
            return EntityManager.GetEntities(options).FirstOrDefault();
        }

        /// <exclude/>
        public IEnumerable<MovementHistory> GetMovementHistories()
        {
            // Unordered and unlimited: returns every movement record whose Objekt_peremescheniya
            // is this object.
            var filter = Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), this);
            return EntityManager.GetEntities<MovementHistory>(filter);
        }

        /// <summary>
        /// Explicit interface member that exposes StandardToirObject; it returns null when none is
        /// set.
        /// </summary>
        IStandardDetail IDetail.StandardDetail
        {
            get { return StandardToirObject; }
        }

        /// <summary>
        /// Возвращает количество проведеных капитальных ремонтов (только за весь период), если номер не задан, то вернет ноль.
        /// </summary>
        public int RepairNumber
        {
            // Example: a Kolichestvo_provedennih_KR of null gives 0, and a value of 3 gives 3.
            get
            {
                // ReSharper disable once ConstantNullCoalescingCondition
                return Kolichestvo_provedennih_KR ?? 0;
            }
        }

        /// <summary>
        /// Возвращает значение из поля <see cref="Data_nachala_ekspluatacii">Дата начала эксплуатации</see>.
        /// </summary>
        public DateTime? ServiceStartDate
        {
            get { return Data_nachala_ekspluatacii; }
        }

        /// <summary>
        /// Возвращает значение из поля <see cref="Data_vihoda_iz_zavoda_izgotovitelya">Дата выхода из завода-изготовителя</see>.
        /// </summary>
        public DateTime? ProductionDate
        {
            get { return Data_vihoda_iz_zavoda_izgotovitelya; }
        }

        /// <summary>
        /// Возвращает значение из поля <see cref="Data_krajnego_KR">Дата последнего КР</see>.
        /// </summary>
        public DateTime? LastRepairDate
        {
            get { return Data_krajnego_KR; }
        }

        /// <summary>
        /// Возвращает значение из поля <see cref="Data_nachala_garantii">Дата начала гарантии</see>.
        /// </summary>
        public DateTime? GuaranteeStartDate
        {
            get { return Data_nachala_garantii; }
        }

        /// <summary>
        /// Элемент, входящий в состав ВС, в состав которого входит бывшее место установки (перефирийным устройствам).
        /// </summary>
        public virtual IncludedInToirObjectStructure PlacementInStandardStructureWrapper
        {
            // ReSharper disable once ValueParameterNotUsed
            set { throw new InvalidOperationException(); }
            // Both accessors throw InvalidOperationException in this class, so the property is
            // usable only through a derived class that overrides it.
            get { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Бывшее ВС, на котором производилась установка (для пепирийных устройств).
        /// </summary>
        public virtual Aircraft UstanovlenNaVSWrapper
        {
            // ReSharper disable once ValueParameterNotUsed
            set { throw new InvalidOperationException(); }
            // Same as PlacementInStandardStructureWrapper: both accessors throw
            // InvalidOperationException unless a derived class overrides them.
            get { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Возвращает Uid ТОиРного объекта
        /// </summary>
        /// <see cref="IUniqueIdentifiable"/>
        public IUniqueIdentifier Uid
        {
            // Exposes the base UID as IUniqueIdentifier; SelectableEntity reads it from here.
            get { return UID; }
        }

        /// <summary>
        /// Получает все ресурсы детали (только ее собственные, без ресурсов типовой детали).
        /// </summary>
        /// <returns>Ресурсы детали.</returns>
        public IEnumerable<IResourceWithMethods> GetResources()
        {
            // Reads the child Resurs entities linked through Realjnij_AiKI.
            // GetResourcesOfDetailAndStandardDetail merges these with the standard object's
            // resources.
            return GetChildEntities<Resurs>("Realjnij_AiKI", false);
        }

        /// <summary>
        /// Получает последний поставленный справочный лист детали.
        /// </summary>
        /// <returns>Последний поставленный справочный лист детали.</returns>
        public IWorkCertificate GetLatestDeliveredWorkCertificate()
        {
            var spravkaType = EntityType.GetModel().GetEntityType("Spravka");
            // Matches Spravka records whose VS is this object and whose Spravka_raznesena is true.
            var filter = Expression.Equal(Expression.EntityProperty("VS"), this) &
                         Expression.Equal(Expression.EntityProperty("Spravka_raznesena"), true);
            var sortProperty = spravkaType.GetProperty("Data");
            var orderBy = new[] { new OrderByProperty(sortProperty, SortDirection.Descending) };
            // Sorts newest Data first and keeps one record. FirstOrDefault then returns null when
            // there is none.
            var options = new RetrieveOptions<Spravka>(EntityType.GetModel())
            {
                Filter = filter,
                OrderBy = orderBy,
                Top = 1
            };
            return EntityManager.GetEntities(options).FirstOrDefault();
        }

        /// <summary>
        /// Родительский ТОиРный объект.
        /// Возвращает значение из поля <see cref="ParentObject">Входит в состав</see>.
        /// </summary>
        public IDetail Parent
        {
            // Returns the stored ParentObject, not the history-based parent that GetParentsCorrect
            // would find.
            get { return ParentObject; }
        }

        /// <summary>
        /// Получает последнюю историю перемещения.
        /// </summary>
        /// <returns>История перемещения.</returns>
        public virtual MovementHistory GetLatestMovementHistory()
        {
            // The base class returns null here; derived classes override this method to return a
            // real record.
            return null;
        }

        /// <summary>
        /// Получает последнюю предыдущую историю перемещения даты.
        /// </summary>
        /// <param name="dateTime">Дата, до которой ищется история перемещения.</param>
        /// <returns>История перемещения.</returns>
        public virtual MovementHistory GetLatestMovementHistoryAfterDate(DateTime? dateTime)
        {
            // The base class throws InvalidOperationException for any argument, including null;
            // only overrides produce a result.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Проверяет заполнение детали и проставляет признак комплектности части нижней структуры.
        /// </summary>
        /// <param name="specificator">Спецификатор.</param>
        /// <param name="expressionParsing">Парсинг выражений.</param>
        /// <param name="standardStructureInfo"><see cref="StandardStructureInfo"/>.</param>
        /// <returns>Результат проверки на комплектность.</returns>
        public CheckCompletnessResult CheckCompletness(ISpecificator specificator, IExpressionParsing expressionParsing, StandardStructureInfo standardStructureInfo = null)
        {
            // The history dictionary exists only to satisfy the out parameter; this method does
            // not read it.
            Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> movementHistories;
            // Descendants come from installation history, not from ParentObject. They are
            // converted to BaseRealToirObject so they can be passed to the specificator.
            BaseRealToirObject[] descendants = GetDescendantsCorrect(expressionParsing, out movementHistories).ToArray<BaseRealToirObject>();
            // The specificator matches this object and its descendants against structure places;
            // standardStructureInfo may be left null.
            var getPlacesResult = specificator.GetPlaces(this, standardStructureInfo, descendants);

            // A place counts as missing when nothing occupies it, its structure node is mandatory
            // and the node is not IsGsm. Places are grouped by structure node. Each node then
            // yields one SimplePlaceForDetail, built from the node's LogicalPlaceInStructure and
            // the first place's Aircraft and RealParent. Example: three empty mandatory places of
            // one node give one entry.
            SimplePlaceForDetail[] missings = getPlacesResult.Places.Where(place => place.OccupiedBy == null && place.StructureNode.IsMandatory && !place.StructureNode.IsGsm).GroupBy(place => place.StructureNode).Where(group => group.All(place => place.StructureNode.IsMandatory)).Select(group => new SimplePlaceForDetail(group.Key.LogicalPlaceInStructure, group.First().Aircraft, group.First().RealParent, null)).ToArray();

            // Collects the objects that are not complete. Each missing place marks its RealParent
            // and every ParentObject above it.
            var complitDetailsChangingSet = new HashSet<BaseRealToirObject>();
            foreach (SimplePlaceForDetail missing in missings)
            {
                // Example: this object A holds B, and B holds C. If a place under C is missing,
                // the set becomes C, B, A and anything above A.
                AddWithAllParents(ref complitDetailsChangingSet, missing.RealParent);
            }

            var saveEntities = new List<IEntity>();
            // Only the descendants and this object are updated. Ancestors above this object that
            // entered the set keep their stored Komplektnij value.
            foreach (var entity in (descendants.Concat(new[] { this })))
            {
                // An object is complete when it is absent from the set. The comparison with the
                // nullable Komplektnij treats null as differing from both true and false.
                bool isComplit = !complitDetailsChangingSet.Contains(entity);
                if (entity.Komplektnij != isComplit)
                {
                    entity.Komplektnij = isComplit;
                    saveEntities.Add(entity);
                }
            }

            // Saves all changed objects in one call, and makes no call when nothing changed.
            if (saveEntities.Any())
                EntityManager.SaveEntities(saveEntities);

            // ExcessDetails passes through from the specificator unchanged; MissingDetails is the
            // grouped array built above.
            return new CheckCompletnessResult { ExcessDetails = getPlacesResult.ExcessDetails, MissingDetails = missings };
        }

        /// <summary>
        /// Adds detail and each ParentObject above it. A null detail adds nothing, and the HashSet
        /// ignores entries that are already present.
        /// </summary>
        private static void AddWithAllParents(ref HashSet<BaseRealToirObject> detailsSet, BaseRealToirObject detail)
        {
            for (; detail != null; detail = detail.ParentObject)
            {
                detailsSet.Add(detail);
            }
        }

        /// <summary>
        /// Получает иерархию (список себя и всех родительских деталей).
        /// </summary>
        /// <returns>Список себя и всех родительских деталей.</returns>
        public IEnumerable<BaseRealToirObject> GetParentsChain()
        {
            // Lazy iterator: nothing is read until enumeration, and each step reads ParentObject
            // at that moment. The first element is always this object.
            for (var current = this; current != null; current = current.ParentObject)
            {
                yield return current;
            }
        }

        /// <summary>
        /// Получает родительские детали, структура которых действительно сформирована от детали вверх.
        /// </summary>
        /// <param name="expressionParsing">Парсинг выражений.</param>
        /// <param name="movementHistories">Связка "История-перемещения <-> Цель"</param>
        /// <returns>Список родительских деталей, структура которых действительно сформирована.</returns>
        public List<BaseRealToirObject> GetParentsCorrect(IExpressionParsing expressionParsing, out Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> movementHistories)
        {
            var movementHistoryType = EntityType.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI");
            var targetPropertyInfo = movementHistoryType.GetProperty("Objekt_peremescheniya");
            var locationMountPropertyInfo = movementHistoryType.GetProperty("Mesto_ustanovki");

            // Mirrors GetDescendantsCorrect. The anchor takes records whose moved object is this
            // one, and the recursion expression swaps the roles of Objekt_peremescheniya and
            // Mesto_ustanovki. Each step therefore follows records about the objects into which
            // the previous ones were installed.
            var recursionDefinition = new RecursionDefinition
            {
                AnchorCondition = Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), this),
                RecursionExpression =
                    /**
                     * ListContains(ByTypeList(type, 
                     *  (UID = $ArrayContainer$.Target:1) and (UID = $ArrayContainer$.Mesto_ustanovki:2), null())
                     * )
                     */
                    new ListContainsFunction(new CreateByTypeListFunction(new AggregateTypeArgumentExpression(Type),
                        Expression.Equal(Expression.EntityProperty("UID"), new ArrayContainerPropertyExpression("Objekt_peremescheniya", 1)) &
                        Expression.Equal(Expression.EntityProperty("UID"), new ArrayContainerPropertyExpression("Mesto_ustanovki", 2)),
                        new NullFunction(), null)
                    )
            };

            // Uses the same latest-movement filter: an object whose newest record is not an
            // installation ends the chain.
            var retrieveOptions = new RetrieveOptions<MovementHistory>(EntityType.GetModel())
            {
                Recursion = recursionDefinition,
                Filter = expressionParsing.Parse("MultyAndOp( ( Dejstvie = \"Установка\" ), ( not ListContains(ByTypeList(null(), \"\", MultyAndOp( ( Objekt_peremescheniya = $ArrayContainer$Objekt_peremescheniya:1 ), ( Data_peremescheniya > $ArrayContainer$Data_peremescheniya:1 ) ), ~Istoriya_peremescheniya_AiKI)) ))")
            };


            // These paths are built as CombinedEntityPropertyInfo on the history type. Unlike
            // GetDescendantsCorrect, Komplektnij and Vhodit_v_sostav are not requested.
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(targetPropertyInfo));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Data_peremescheniya"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Name"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.EntityIcon"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Kod_PDO_papka"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Kod_PDO_nomer_v_papke"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Inventarnij_nomer"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Zavodskoj_nomer"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Priznak_pasporta"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Data_nachala_ekspluatacii"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Data_vipuska"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Data_krajnego_remonta"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Kolichestvo_provedennih_KR"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Tipovoj_objekt_remonta"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementHistoryType, "Objekt_peremescheniya.Tipovoj_objekt_remonta.Kolichestvo_schetchikov"));
            retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(locationMountPropertyInfo));

            var movements = EntityManager.GetEntities(retrieveOptions);

            // Keyed by the moved object; ToDictionary throws if two records share an ActionTarget.
            movementHistories = movements.ToDictionary(movement => movement.ActionTarget);

            // The chain starts with this object even when no history record exists, so the result
            // is never empty.
            List<BaseRealToirObject> resultParents = new List<BaseRealToirObject>();
            var current = this;
            while (current != null)
            {
                resultParents.Add(current);

                MovementHistory installationHistory;
                // Stops when current is not a BaseElementOfRealToirObjectStructure, because only
                // those can be dictionary keys. It also stops when no installation record was
                // found for current.
                if (!(current is BaseElementOfRealToirObjectStructure && movementHistories.TryGetValue((BaseElementOfRealToirObjectStructure)current, out installationHistory)))
                {
                    break;
                }

                // Steps to the object recorded as the installation target. Example: if X is
                // installed in Y, Y in Z, and Z has no record, the result is X, Y, Z.
                current = installationHistory.Mesto_ustanovki;
            }
            return resultParents;
        }

        /// <summary>
        /// Получает список всех установленных элементов ТОиРной структуры (без дочерних элементов типовой структуры).
        /// </summary>
        /// <param name="propertiesToLoad">Свойства, которые нужно загрузить.</param>
        /// <returns>Список всех установленных элементов ТОиРной структуры (без дочерних элементов типовой структуры).</returns>
        public IEnumerable<BaseRealToirObject> GetAllInstalledDetails(IEnumerable<IRuntimePropertyInfo> propertiesToLoad = null)
        {
            // Same ParentObject-based recursion as GetDescendants, typed here as
            // BaseRealToirObject.
            var filter = Expression.Equal(Expression.EntityProperty(PropertyName.ParentObject), this);
            var recursionDefinition = new RecursionDefinition
            {
                AnchorCondition = filter,
                RecursionExpression = Expression.Equal(Expression.EntityProperty(PropertyName.ParentObject), new ArrayContainerPropertyExpression("UID", 1))
            };

            // LoadAllChildTypes makes the query return derived object types as well.
            var options = new RetrieveOptions<BaseRealToirObject>(EntityType.GetModel()) { LoadAllChildTypes = true, Recursion = recursionDefinition };
            // A null propertiesToLoad loads every property; otherwise only the given properties
            // are requested.
            if (propertiesToLoad == null)
            {
                options.LoadAllProperties = true;
            }
            else
            {
                options.AddProperties(propertiesToLoad);
            }

            // Returned without ToList, so the caller gets whatever GetEntities returns.
            return EntityManager.GetEntities(options);
        }

        /// <summary>
        /// Получает счетчики и ресурсы детали и типовой детали.
        /// </summary>
        /// <param name="includeParentCounters">Включать ресурсы типовой родительской детали.</param>
        /// <param name="includeParentResources">Включать ресурсы родительской детали.</param>
        /// <returns>Счетчики и ресурсы детали и типовой детали.</returns>
        public Tuple<IEnumerable<ICounter>, IEnumerable<IResourceWithMethods>> GetCountersAndResouces(bool includeParentCounters = false, bool includeParentResources = false)
        {
            // Requests both parts. includeParentCounters is passed to the standard object's
            // GetCounters, and includeParentResources adds the resources of the ParentObject
            // chain.
            return InternalGetCountersAndResouces(includeParentCounters, includeParentResources, includeCounters: true, includeResources: true);
        }

        /// <summary>
        /// Получает все ресурсы детали, включая ресурсы родительских деталей и типовых деталей.
        /// </summary>
        /// <returns>Все ресурсы детали, включая ресурсы родительских деталей и типовых деталей.</returns>
        public IEnumerable<IResourceWithMethods> GetAllResources()
        {
            // Counters are not requested, so Item1 is empty. Item2 holds this object's own
            // resources, its standard object's resources and those of the whole ParentObject
            // chain.
            return InternalGetCountersAndResouces(includeParentResources: true, includeResources: true).Item2;
        }

        /// <summary>
        /// Включает или выключает кеширование получения ресурсов.
        /// Включение кеширования относится к производительности и имеет смысл, если за одно подключение необходимо много раз получать ресурсы одних и тех же деталей.
        /// При отключении очищает кеш.
        /// </summary>
        public bool UseResourceCache
        {
            get { return _useResourceCache; }
            set
            {
                // Turning the cache on does not fill it; the next resource fetch does that.
                // Turning it off drops the stored list, so a later enable starts fresh.
                _useResourceCache = value;
                if (!value)
                {
                    _resourceCache = null;
                }
            }
        }

        private Tuple<IEnumerable<ICounter>, IEnumerable<IResourceWithMethods>> InternalGetCountersAndResouces(bool includeParentCounters = false, bool includeParentResources = false, bool includeCounters = false, bool includeResources = false)
        {
            // counters stays null when it is not requested or no standard object is set; it
            // becomes an empty sequence at return.
            List<ICounter> counters = null;
            if (includeCounters && StandardToirObject != null)
            {
                // Counters come only from the standard object, and includeParentCounters is handed
                // to it unchanged.
                counters = StandardToirObject.GetCounters(includeParentCounters).ToList();
            }

            List<IResourceWithMethods> resources = null;
            if (includeResources)
            {
                if (UseResourceCache && _resourceCache != null)
                {
                    // A cache hit returns a copy, so the AddRange of parent resources below never
                    // grows the cached list.
                    resources = _resourceCache.ToList();
                }
                else
                {
                    resources = GetResourcesOfDetailAndStandardDetail(this).ToList();
                    if (UseResourceCache)
                    {
                        // Stores a separate copy for the same reason: later AddRange calls change
                        // resources, not the cache.
                        _resourceCache = resources.ToList();
                    }
                }

                // Parent resources are appended after this object's own, each block sorted by
                // DateFrom on its own. The combined list is therefore not sorted as a whole, and
                // items repeated across levels are kept.
                if (includeParentResources)
                {
                    // Follows the stored ParentObject, not installation history. Parent resources
                    // are fetched on every call, since only this object's resources are cached.
                    for (var parentDetail = ParentObject; parentDetail != null; parentDetail = parentDetail.ParentObject)
                    {
                        resources.AddRange(GetResourcesOfDetailAndStandardDetail(parentDetail));
                    }
                }
            }

            // Neither part of the tuple is ever null: lists that were not built become empty
            // sequences.
            return Tuple.Create(counters ?? Enumerable.Empty<ICounter>(), resources ?? Enumerable.Empty<IResourceWithMethods>());
        }

        private static IEnumerable<IResourceWithMethods> GetResourcesOfDetailAndStandardDetail(BaseRealToirObject toirObject)
        {
            // A null object gives an empty sequence, so the parent loop and other callers need no
            // null check.
            if (toirObject == null)
            {
                return Enumerable.Empty<IResourceWithMethods>();
            }

            // Without a standard object, only the object's own resources are used.
            var standardResources = toirObject.StandardToirObject != null
                ? toirObject.StandardToirObject.GetResourcesForDetail()
                : Enumerable.Empty<IResourceWithMethods>();

            // Union yields the object's own resources first and drops any standard resource the
            // comparer deems equal to one already yielded. An own resource thus takes the place of
            // the matching standard one. The result is then ordered by DateFrom, newest first.
            // Example: an own resource dated day 2 and a matching standard resource dated day 5
            // give only the own one.
            return toirObject.GetResources().Union(standardResources, new ResourceCounterClassComparer<IResourceWithMethods>()).OrderByDescending(resource => resource.DateFrom);
        }

        /// <summary>
        /// Получает фактическую наработку.
        /// </summary>
        /// <returns>Фактическая наработка.</returns>
        public IEnumerable<ICalculatedCounterTotalValue> GetActualWorkingTime()
        {
            // Reads the child DannieAktualjnie entities linked through Realjnij_AiKI, passing true
            // as the second argument, unlike GetResources.
            return GetChildEntities<DannieAktualjnie>("Realjnij_AiKI", true);
        }

        /// <summary>
        /// Получает историческую наработку.
        /// </summary>
        /// <returns>Историческая наработка.</returns>
        public IEnumerable<ICalculatedCounterTotalValue> GetHistoricalWorkingTime()
        {
            // Same lookup as GetActualWorkingTime, but reads the DannieIstoricheskie child
            // entities.
            return GetChildEntities<DannieIstoricheskie>("Realjnij_AiKI", true);
        }

        /// <summary>
        /// Получает счетчики детали и типовой детали.
        /// </summary>
        /// <param name="includeParentCounters">Включать счетчики родительских деталей.</param>
        /// <returns>Счетчики детали и типовой детали.</returns>
        public IEnumerable<ICounter> GetCounters(bool includeParentCounters = false)
        {
            // Without a standard object this returns an empty sequence; otherwise it delegates to
            // the standard object, passing includeParentCounters on.
            return StandardToirObject == null ? Enumerable.Empty<Schetchik>() : StandardToirObject.GetCounters(includeParentCounters);
        }

        /// <summary>
        /// Признак, указывающий, что объект является воздушным судном.
        /// </summary>
        public virtual bool IsAircraft
        {
            // The base value is false; derived classes override it.
            get { return false; }
        }

        /// <summary>
        /// Представление объекта для выбора.
        /// </summary>
        public SelectableEntity SelectableEntity
        {
            get
            {
                // Builds a new SelectableEntity on every read, using the current ToString() text
                // and Uid.
                return new SelectableEntity
                {
                    Text = ToString(),
                    UID = Uid
                };
            }
        }

        string IDetailBase.Name
        {
            // Explicit interface member that returns the entity's Name.
            get { return Name; }
        }
    }
}
