/*
 * Selects work sets (Nabor_rabot) for an interactive plan from the user's parameters, maps repair
 * objects to plan discharge contexts, and supplies the lookup lists behind the parameter choices.
 * Parameters2Model values become entity-filter expressions that IEntityManager runs, with extra
 * names and child catalogs loaded in the same query. GetOperationsSetsForPlan calls GetDescendants
 * to expand the chosen object groups into structure elements, and GetDischargeContextDict works
 * through IPlanManager instead. The only shared state is the four injected services.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Commands;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Algorithms.Plan;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Controllers.InteractivePlans
{
    public class InteractivePlan2Controller : IInteractivePlan2Controller
    {
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IPlanManager _planManager;

        public InteractivePlan2Controller(
            IEntityManager entityManager,
            IDataStructService dataStructService,
            ISecurityService securityService,
            IPlanManager planManager)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _securityService = securityService;
            _planManager = planManager;
        }

        public IEnumerable<ProcessModel> GetOperationsSetsForPlan(Parameters2Model parameters)
        {
            // Descendants are fetched only when groups were chosen; otherwise the empty sequence
            // makes the last In clause below match nothing.
            var descendants = parameters.GroupsOfToirObjects.Any()
                ? GetDescendants(parameters.IncludedArgegates, parameters.GroupsOfToirObjects)
                : Enumerable.Empty<BaseElementOfRealToirObjectStructure>();

            var toiroPropEx = Expression.EntityProperty("Objekt_remonta");
            var dictPropEx = Expression.EntityProperty("Objekt_remonta.Tipovoj_objekt_remonta");

            // C# gives & higher precedence than |, even for overloaded operators, so this reads A
            // | (B & C) | D. The group condition C narrows only the ValueFromChildFunction
            // alternative B, not the direct object match A or the descendant match D.
            var filterss = Expression.In(toiroPropEx, parameters.IncludedToirObjects) |
                        Expression.In(new ValueFromChildFunction(toiroPropEx, Expression.Constant("Bazovij_element_sostava_objekta_TOiR"), Expression.EntityProperty("Ustanovlen_na_VS")), parameters.IncludedToirObjects) &
                        Expression.In(new ValueFromChildFunction(dictPropEx, Expression.Constant("Bazovij_tipovoj_sostav_objekta_TOiR"), Expression.EntityProperty("Naimenovanie_tipovogo_elementa.Gruppa_polnaya")), parameters.GroupsOfToirObjects.Select(g => new ConstantExpression(g)).ToArray())
                        | Expression.In(toiroPropEx, descendants);


            // Keeps only top-level sets, meaning those not contained in another set.
            filterss &= Expression.IsNull(Expression.EntityProperty("V_sostave_nabora_rabot"));
            filterss &= Expression.In(Expression.EntityProperty("Tipovoj_nabor_rabot.Vid.Klass"),
                parameters.KindsOfOperationsSets);
            // Compound &= ANDs the whole right side, which is (not plan & fact-date window) |
            // (plan & plan-date window). A fact set qualifies if its StartDate falls between
            // StartDateTime and Date, or if it started by StartDateTime and has not finished
            // before then or has no FinishDate. A plan set qualifies if PlanStartDate is in the
            // window, or if its planned span covers StartDateTime, since & again binds before |.
            filterss &= Expression.Equal(Expression.EntityProperty("IsPlan"), false)
                        & (Expression.Between(parameters.StartDateTime, parameters.Date, Expression.EntityProperty("StartDate"))
                           | (Expression.LessOrEqual(Expression.EntityProperty("StartDate"), parameters.StartDateTime) &
                              (Expression.MoreOrEqual(Expression.EntityProperty("FinishDate"), parameters.StartDateTime) |
                               Expression.IsNull(Expression.EntityProperty("FinishDate")))))
                        | (Expression.Equal(Expression.EntityProperty("IsPlan"), true) &
                           (Expression.Between(parameters.StartDateTime, parameters.Date, Expression.EntityProperty("PlanStartDate")) |
                            Expression.LessOrEqual(Expression.EntityProperty("PlanStartDate"), parameters.StartDateTime) &
                            Expression.MoreOrEqual(Expression.EntityProperty("PlanFinishDate"), parameters.StartDateTime)));

            filterss &= Expression.In(Expression.EntityProperty("Staliya"),
                parameters.ProcessStages.Select(it => new ConstantExpression(it)).ToArray());

            // Violated keeps plan sets whose planned start is before the local current date.
            // NotViolated keeps non-plan sets plus plan sets starting today or later. Any other
            // non-All value adds nothing.
            if (parameters.StartDateStatus != StartDateStatusEnum.All)
            {
                if (parameters.StartDateStatus == StartDateStatusEnum.Violated)
                {
                    filterss &= Expression.Equal(Expression.EntityProperty("IsPlan"), true)
                                & Expression.Less(Expression.EntityProperty("PlanStartDate"), DateTime.Today);
                }

                if (parameters.StartDateStatus == StartDateStatusEnum.NotViolated)
                {
                    filterss &= Expression.NotEqual(Expression.EntityProperty("IsPlan"), true) |
                                Expression.MoreOrEqual(Expression.EntityProperty("PlanStartDate"), DateTime.Today);
                }
            }

            // The filter is applied by the query, and RefreshFromDb asks it to read stored values
            // rather than held ones.
            var options = new RetrieveOptions<Nabor_rabot>(_dataStructService.GetModel())
            {
                Filter = filterss,
                RefreshFromDb = true,
                LoadAllProperties = true,
            };
            var naborType = _dataStructService.GetModel().GetEntityType("Nabor_rabot");
            // The repair object's name is loaded in the same retrieval as the sets.
            options.AddPropertyToLoad(new CombinedEntityPropertyInfo(naborType, "Objekt_remonta.Name"), null, true);

            var vSostaveProp = naborType.GetProperty("V_sostave_nabora_rabot");
            // The returned catalog handle is the key later used to read each set's children from
            // nabor.Catalogs, so it must be kept.
            var childProcessesCatalog = options.AddCatalogToLoad(
                new RetrieveProperty(vSostaveProp, options),
                _securityService);
            childProcessesCatalog.AddPropertyToLoad("Name", null, true);


            var naborResult = _entityManager.GetEntitiesEx(options);
            var result = new List<ProcessModel>();

            foreach (var nabor in naborResult.Entities)
            {
                // Child sets are gathered through V_sostave_nabora_rabot and cast to Nabor_rabot,
                // with only their Name added to the load.
                var childs = nabor.Catalogs[childProcessesCatalog].Select(er => er.Entity).Cast<Nabor_rabot>();
                result.Add(new ProcessModel((Nabor_rabot)nabor.Entity) { ChildProcesses = childs });
            }

            // This is deferred LINQ and runs only when opt is used below, after result is
            // complete. Objects that are not structure elements are skipped.
            var objectsUids = result.Select(p => p.Entity.Objekt_remonta)
                .Where(or => or is BaseElementOfRealToirObjectStructure)
                .Select(or => or.UID);

            //Подгрузка свойств о установке у объектов
            var eSostavObj = _dataStructService.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR");

            var opt = new RetrieveOptions(eSostavObj)
            {
                UidList = objectsUids,
            };

            opt.AddPropertyToLoad(new CombinedEntityPropertyInfo(eSostavObj, "Ustanovlen_na_VS.Name"), default, true);
            // The returned entities are discarded. The call only loads Ustanovlen_na_VS.Name for
            // the objects already referenced by result.
            _entityManager.GetEntities(opt);

            return result;
        }

        public Dictionary<BaseRealToirObject, IPlanDischargeContext> GetDischargeContextDict(Parameters2Model parameters)
        {
            // Planning objects are requested for the UIDs of the included objects as of
            // StartDateTime.
            var contexts = _planManager.GetPlanningObjectsWithActualDataOnly(parameters.IncludedToirObjects.Select(to => to.UID), parameters.StartDateTime);

            // A null answer from the plan manager gives an empty dictionary, not an exception.
            if (contexts == null)
            {
                return new Dictionary<BaseRealToirObject, IPlanDischargeContext>();
            }

            var result = new Dictionary<BaseRealToirObject, IPlanDischargeContext>();

            // Tracks objects not yet assigned a context. Each object gets the context of the first
            // planning object whose Root equals it or whose Details contain it, and objects
            // matched by none are absent from the result.
            var notProceeded = new List<BaseRealToirObject>(parameters.IncludedToirObjects);

            foreach (var planningObject in contexts)
            {
                var processesInformations = _planManager.GetProcessesInformationForObject(planningObject).ToList();
                // The discharge window runs from the current local date to parameters.Date, not
                // from StartDateTime.
                var context = _planManager.GetPlanDischargeContext(planningObject, processesInformations, DateTime.Today,
                    parameters.Date);

                // ToArray snapshots the matches because the loop removes from notProceeded. That
                // removal also keeps result.Add from meeting a duplicate key.
                foreach (var toiro in notProceeded.Where(d => Equals(planningObject.Root, d) || planningObject.Details.Contains(d)).ToArray())
                {
                    result.Add(toiro, context);
                    notProceeded.Remove(toiro);
                }

                // Stops computing further contexts once every object has one.
                if (notProceeded.Any() == false)
                {
                    break;
                }
            }

            return result;
        }

        public IEnumerable<string> GetGroupsOfToirObjectsSource()
        {
            // Only the Gruppa_polnaya property metadata is needed here, to sort the query.
            var eBaseNameOfRealToirObject = _dataStructService.GetModel().GetEntityType("Bazovoe_naimenovanie_elementa_OR");
            var gruppaProp = eBaseNameOfRealToirObject.GetProperty("Gruppa_polnaya");

            var options = new RetrieveOptions<BaseNameToirObject>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadAllChildTypes = true,
                OrderBy = new[]
                    {
                        new OrderByProperty(gruppaProp, SortDirection.Ascending)
                    }
            };

            // Names come back sorted by group, and Distinct collapses groups shared by several
            // names into one entry.
            return _entityManager.GetEntities(options).Select(n => n.Gruppa_polnaya).Distinct();
        }

        public IEnumerable<KlassifikatorKlassovNaborovRabot> GetKindsOfOperationsSource()
        {
            var options = new RetrieveOptions<KlassifikatorKlassovNaborovRabot>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
            };

            return _entityManager.GetEntities(options);
        }

        /// <summary>
        /// Stage values come from the Staliya property's item list in the model metadata, not from
        /// stored sets.
        /// </summary>
        public IEnumerable<string> GetProcessStagesSource() =>
            _dataStructService.GetModel().GetEntityType("Nabor_rabot").GetProperty("Staliya").GetItemList().Cast<string>();

        public IEnumerable<BaseElementOfRealToirObjectStructure> GetDescendants(IEnumerable<BaseRealToirObject> roots, IEnumerable<string> groups)
        {
            // Runs a recursive retrieval. The anchor takes elements whose Vhodit_v_sostav is one
            // of roots, and each step takes elements whose Vhodit_v_sostav equals the UID given by
            // ArrayContainerPropertyExpression("UID", 1). The roots themselves are not in the
            // anchor, so only descendants come back.
            var options = new RetrieveOptions<BaseElementOfRealToirObjectStructure>(_dataStructService.GetModel())
            {
                LoadAllChildTypes = true,
                Recursion = new RetrieveOptions.RecursionDefinition()
                {
                    AnchorCondition = Expression.In(Expression.EntityProperty("Vhodit_v_sostav"), roots),
                    RecursionExpression = Expression.Equal(
                        Expression.EntityProperty("Vhodit_v_sostav"),
                        new ArrayContainerPropertyExpression("UID", 1)
                        )
                }
            };

            // Loads the group path that the in-memory filter below reads for each descendant.
            options.AddPropertyToLoad("Tipovoj_objekt_remonta.Naimenovanie_tipovogo_elementa.Gruppa_polnaya", default, true);

            var descendants = _entityManager.GetEntities(options);
            var groupsArr = groups.ToArray();

            // Filtering by group happens after retrieval. An element is kept when its standard
            // object's StockName group exactly equals one of the given strings, and groups is
            // materialized once so it is not re-enumerated per element.
            return descendants.Where(d => groupsArr.Contains(((BaseStandardToirObjectStructure)d.StandardToirObject).StockName.Gruppa_polnaya));
        }
    }
}
