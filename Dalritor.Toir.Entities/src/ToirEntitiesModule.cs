/*
 * Plugs the ToIR entity domain into the framework's module system. It gives the module an
 * identity, registers entity creators with the model entity factory, binds custom list viewers to
 * entity types found by name in the data model, and sets up security objects during
 * initialization. The security service goes straight to the securable base class. The data struct
 * service is kept only for the list-view lookups. Each override also runs the base implementation,
 * so the base behavior stays in place next to these additions.
 */
namespace Dalritor.Toir.Entities
{
    using System.Collections.Generic;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.Modules;
    using Dalritor.Core.DataStruct.Services;
    using Dalritor.Core.DataStruct.StandardEntities;
    using Dalritor.Core.DataStruct.Viewers;
    using Dalritor.Core.Module;
    using Dalritor.Core.Security;
    using Dalritor.Toir.Entities.Classifiers;
    using Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates;
    using Dalritor.Toir.Entities.Controllers.UninstallAiki;
    using Dalritor.Toir.Entities.Dictionary;
    using Dalritor.Toir.Entities.Documents;
    using Dalritor.Toir.Entities.Financials;
    using Dalritor.Toir.Entities.FlexibleResource;
    using Dalritor.Toir.Entities.History;
    using Dalritor.Toir.Entities.OrgStructure;
    using Dalritor.Toir.Entities.Planning;
    using Dalritor.Toir.Entities.Planning.Strategy;
    using Dalritor.Toir.Entities.ToirObjectStructure;

    /// <summary>
    /// Built by the container through the registry below, which adds it as one of the IModule
    /// implementations. Its constructor dependencies are therefore resolved from that container.
    /// </summary>
    public class ToirEntitiesModule : CoreSecurableModule
    {
        /// <summary>
        /// Read only in RegisterCustomListViews, where it supplies the model whose entity types the
        /// list viewers are bound to.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// The security service is not stored here; only the base class holds it.
        /// </summary>
        public ToirEntitiesModule(ISecurityService securityService, IDataStructService dataStructService) : base(securityService)
        {
            _dataStructService = dataStructService;
        }

        public override IModuleInfo ModuleInfo
        {
            // A new ModuleInfo is built on every read, so the values come from these two literals
            // and not from cached state. The first argument matches the class name, and the second
            // is the display title.
            get { return new ModuleInfo("ToirEntitiesModule", "Объекты ТОиР"); }
        }

        /// <summary>
        /// Each RegisterNewCreator call tells the factory how to create one entity class. The
        /// comment headings group the calls, and each group usually opens with its abstract-looking
        /// base class, such as BaseHistory before MovementHistory. Base classes are registered as
        /// well as the concrete ones, so the factory can handle either.
        /// </summary>
        public override void RegisterEntityCreators(IModelEntityFactory factory)
        {
            // These two entity classes sit outside any group, ahead of the object-structure block
            // that follows.
            factory.RegisterNewCreator<AnyToirObject>();
            factory.RegisterNewCreator<Country>();

            // Real object classes come first, then the standard (typical) object classes from
            // BaseStandardToirObject onward; both trees are registered in full.
            factory.RegisterNewCreator<BaseRealToirObject>();
            factory.RegisterNewCreator<BaseElementOfRealToirObjectStructure>();
            factory.RegisterNewCreator<BazovoeOsnovnoeIzdelieVS>();
            factory.RegisterNewCreator<Glavnij_reduktor>();
            factory.RegisterNewCreator<VSU>();
            factory.RegisterNewCreator<ResursnijUzelIliDetalj>();
            factory.RegisterNewCreator<Dvigatelj>();
            factory.RegisterNewCreator<Gsm>();
            factory.RegisterNewCreator<Aircraft>();
            factory.RegisterNewCreator<BaseStandardToirObject>();
            factory.RegisterNewCreator<BaseStandardToirObjectStructure>();
            factory.RegisterNewCreator<BazovijTipovojElementSostavaObjektaToiR>();
            factory.RegisterNewCreator<Tipovaya_VSU>();
            factory.RegisterNewCreator<Tipovoj_glavnij_reduktor>();
            factory.RegisterNewCreator<Tipovoe_resursnoe_izdelie>();
            factory.RegisterNewCreator<Tipovoj_GSM>();
            factory.RegisterNewCreator<Tipovoj_dvigatelj>();
            factory.RegisterNewCreator<Tipovoj_fiktivnij_element_sostava>();
            factory.RegisterNewCreator<Tipovaya_sistema_VS>();
            factory.RegisterNewCreator<StandardAircraftModification>();
            factory.RegisterNewCreator<StandardAircraft>();
            factory.RegisterNewCreator<IncludedInToirObjectStructure>();

            //Справочники
            factory.RegisterNewCreator<BaseNameToirObject>();
            factory.RegisterNewCreator<Naimenovanie_sistemi_OR>();
            factory.RegisterNewCreator<Naimenovanie_elementa_OR>();
            factory.RegisterNewCreator<Naimenovanie_fiktivnogo_elementa_OR>();
            factory.RegisterNewCreator<TemperaturnijRezhimDlyaGsm>();
            factory.RegisterNewCreator<ToirObjectStructureDictionary>();
            factory.RegisterNewCreator<KlassifikatorPriznakovPasporta>();
            factory.RegisterNewCreator<Klassifikator_sobytiy_VS>();
            factory.RegisterNewCreator<KlassifikatorOrgstrukturi>();

            // Истории
            factory.RegisterNewCreator<BaseHistory>();
            factory.RegisterNewCreator<MovementHistory>();
            factory.RegisterNewCreator<IstoriyaPeremescheniyaVS>();


            //Орг структура
            factory.RegisterNewCreator<BaseOrgStructureElement>();
            factory.RegisterNewCreator<Warehouse>();
            factory.RegisterNewCreator<LinearStation>();
            factory.RegisterNewCreator<Kompleks>();
            factory.RegisterNewCreator<Kontragent>();

            // Справочники прочие
            factory.RegisterNewCreator<Klassifikator_sobitij>();
            factory.RegisterNewCreator<StateClassifier>();
            factory.RegisterNewCreator<ToirObjectClass>();
            factory.RegisterNewCreator<Vidi_OPF>();
            factory.RegisterNewCreator<Klassifikator_vidov_dokumentov_TOiR>();

            // Документы
            factory.RegisterNewCreator<BaseDocument>();
            factory.RegisterNewCreator<DokumentIzdeliya>();
            factory.RegisterNewCreator<KartochkaAktaSnyatiyaUstanovki>();
            factory.RegisterNewCreator<SertifikatLetnojGodnostiVs>();
            factory.RegisterNewCreator<DokumentStrahovaniya>();
            factory.RegisterNewCreator<ProchiyDocument>();
            factory.RegisterNewCreator<ChastjDokumentaIzdeliya>();
            factory.RegisterNewCreator<ZastrahovannoeImuschestvo>();
            factory.RegisterNewCreator<ZamechanieSpecialistaPPI>();
            factory.RegisterNewCreator<SluchaySrabativaniyaAvarijnihRadiomayakov>();
            factory.RegisterNewCreator<Sluchay_travmatizma_ITP>();
            factory.RegisterNewCreator<Lyuboe_sobitie_VS>();

            // This block has no heading. It covers flights, counters, resources, certificates with
            // their fields, working-time data and planning-needs entities, all in one run.
            factory.RegisterNewCreator<Rejs>();
            factory.RegisterNewCreator<SpravochnikVidovSchetchikov>();
            factory.RegisterNewCreator<EdinicaIzmereniyaResursov>();
            factory.RegisterNewCreator<Schetchik>();
            factory.RegisterNewCreator<Resurs>();
            factory.RegisterNewCreator<BaseResourceChangingDocument>();
            factory.RegisterNewCreator<SpravkaTipovaya>();
            factory.RegisterNewCreator<PoleTipovojSpravki>();
            factory.RegisterNewCreator<Spravka>();
            factory.RegisterNewCreator<PoleRealjnojSpravki>();
            factory.RegisterNewCreator<DannieAktualjnie>();
            factory.RegisterNewCreator<DannieRuchnie>();
            factory.RegisterNewCreator<DannieIstoricheskie>();
            factory.RegisterNewCreator<Plan_Potrebnostj_v_GSM>();
            factory.RegisterNewCreator<Plan_Potrebnostj_v_zapchastyah>();
            factory.RegisterNewCreator<Plan_Potrebnostj_v_instrumentah>();
            factory.RegisterNewCreator<Plan_Tipovoj_instrument>();
            factory.RegisterNewCreator<Plan_Gruppa_instrumenta>();
            factory.RegisterNewCreator<Plan_Potrebnostj_v_rashodnih_materialah>();
            factory.RegisterNewCreator<Plan_Tipovoj_rashodnij_material>();
            factory.RegisterNewCreator<Plan_Potrebnostj_v_trudovih_resursah>();
            factory.RegisterNewCreator<Plan_Tipovoj_trudovoj_resurs>();
            factory.RegisterNewCreator<Plan_Tipovoj_perechenj_potrebnostej_v_GSM>();
            factory.RegisterNewCreator<Plan_Tipovoj_perechenj_potrebnostej_v_zapchastyah>();
            factory.RegisterNewCreator<Plan_Tipovoj_perechenj_potrebnostej_v_instrumentah>();
            factory.RegisterNewCreator<Plan_Tipovoj_perechenj_potrebnostej_v_rashodnih_materialah>();
            factory.RegisterNewCreator<Plan_Tipovoj_perechenj_potrebnostej_v_trudovih_resursah>();
            factory.RegisterNewCreator<Zamechanie_k_modifikacii_tipa_VS>();
            factory.RegisterNewCreator<PlanNerabochijDenj>();

            factory.RegisterNewCreator<Nabor_rabot>();
            factory.RegisterNewCreator<Klassifikator_vidov_naborov_rabot>();
            factory.RegisterNewCreator<KlassifikatorKlassovNaborovRabot>();

            // Стратегии планирования
            factory.RegisterNewCreator<BazovayaStrategiyaPlanirovaniya>();
            factory.RegisterNewCreator<PraviloPoKratnostiNarabotkiPpr>();
            factory.RegisterNewCreator<PraviloPoMezhremontnomuResursu>();
            factory.RegisterNewCreator<PraviloPoNaznachennomuResursu>();
            factory.RegisterNewCreator<PraviloProdleniyaResursa>();
            factory.RegisterNewCreator<PraviloDlyaSezonnogoTo>();
            factory.RegisterNewCreator<PraviloDobavleniyaRabotKDrugimRabotam>();
            factory.RegisterNewCreator<PraviloDlyaRazovojRaboti>();
            factory.RegisterNewCreator<PraviloPoDostizheniyuNarabotki>();
            // Tipovoj_nabor_rabot is registered in the strategy group rather than next to
            // Nabor_rabot above, so look for it here when editing work-set types.
            factory.RegisterNewCreator<Tipovoj_nabor_rabot>();

            factory.RegisterNewCreator<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>();
            factory.RegisterNewCreator<DanniePlan>();

            // Финансовые данные
            factory.RegisterNewCreator<OtchetnijPeriod>();
            factory.RegisterNewCreator<KlassifikatorFinansovihOperacij>();
            factory.RegisterNewCreator<FinansovayaOperaciya>();
            factory.RegisterNewCreator<Ostatki>();
            factory.RegisterNewCreator<Spisanie97Scheta>();

            // The last entity registration sits on its own, outside the headed groups.
            factory.RegisterNewCreator<SvyazjPoljzovatelyaS>();

            // The base call runs after all local registrations, so anything the base class
            // registers is added last.
            base.RegisterEntityCreators(factory);
        }

        /// <summary>
        /// Each entry pairs a viewer path string with the list of entity types it serves. The types
        /// are resolved by their model names, which are not the C# class names: "Dannie_aktualjnie"
        /// rather than DannieAktualjnie. Renaming an entity in the model without updating these
        /// strings breaks the pairing.
        /// </summary>
        public override void RegisterCustomListViews(ICustomListViewsProvider listViewsProvider)
        {
            // GetModel() is called again for every entry instead of once. Every viewer here is
            // bound to exactly one entity type.
            listViewsProvider.RegisterCustomListView(new EntityTypesCustomListViewInfo("Toir/ShowActualWorkingTimeRuntimeViewer",
                                                                                       new List<EntityType> {_dataStructService.GetModel().GetEntityType("Dannie_aktualjnie")}));
            listViewsProvider.RegisterCustomListView(new EntityTypesCustomListViewInfo("Toir/ShowHistoricalWorkingTimeRuntimeViewer",
                                                                                       new List<EntityType> {_dataStructService.GetModel().GetEntityType("Dannie_istoricheskie")}));
            listViewsProvider.RegisterCustomListView(new EntityTypesCustomListViewInfo("Toir/CertificateListViewer",
                                                                                       new List<EntityType> {_dataStructService.GetModel().GetEntityType("Spravka")}));
            // This is the same entity type as the historical working-time viewer above, so two
            // viewers are registered for "Dannie_istoricheskie".
            listViewsProvider.RegisterCustomListView(new EntityTypesCustomListViewInfo("Toir/ResourcesAccountingCardViewer",
                                                                                       new List<EntityType> {_dataStructService.GetModel().GetEntityType("Dannie_istoricheskie")}));
            // This uses the multi-line list form, but it still holds a single entity type like the
            // entries above.
            listViewsProvider.RegisterCustomListView(new EntityTypesCustomListViewInfo("Toir/BaseElementOfRealToirObjectStructureListViewer",
                                                                                       new List<EntityType>
                                                                                       {
                                                                                           _dataStructService.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR"),
                                                                                       }));
            // The manual-data entity type is bound to the initial discharges viewer; the list
            // again holds one type.
            listViewsProvider.RegisterCustomListView(new EntityTypesCustomListViewInfo("Toir/InitialDischargesViewer",
                                                                                       new List<EntityType>
                                                                                       {
                                                                                           _dataStructService.GetModel().GetEntityType("Dannie_ruchnie"),
                                                                                       }));
            // The base class registers its own views only after this module's six entries have
            // been added.
            base.RegisterCustomListViews(listViewsProvider);
        }

        /// <summary>
        /// Order matters here: base initialization completes before the module hands itself to
        /// SecurityObjects.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Passes the module instance itself, so any state the base set up in Initialize is
            // already present when the security objects are created.
            SecurityObjects.InitSecurityObjects(this);
        }
    }
}
