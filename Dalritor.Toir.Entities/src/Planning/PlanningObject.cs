using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.Planning.Strategy;
using Dalritor.Toir.Interfaces.Entity;
using NLog;
using ModelEntityManager = Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Toir.Entities.Planning
{
    /// <summary>
    /// Объект планирования: корневой объект ТОиР с деревом входящих в него объектов, их правилами
    /// планирования и актуальными данными о наработке, загруженными одним запросом с каталогами.
    /// </summary>
    public class PlanningObject : IPlanningObject
    {
        /// <summary>
        /// Объект планирования только с актуальными данными, без правил.
        /// </summary>
        public PlanningObject(ModelEntityManager.EntityResult root, RetrieveOptions dannieCatalog,
            IEnumerable<IGrouping<IDetail, ModelEntityManager.EntityResult>> detailGroups, ILogger logger, DateTime startDate)
            : this(root, null, dannieCatalog, detailGroups, null, null, null, logger, startDate)
        {
        }

        /// <summary>
        /// Each object of the tree gets its own rules from the rule catalog and, for repair, replacement and
        /// disposal, the default rule when it has no own rule of that kind.
        /// </summary>
        public PlanningObject(ModelEntityManager.EntityResult root, RetrieveOptions ruleCatalog, RetrieveOptions dannieCatalog,
            IEnumerable<IGrouping<IDetail, ModelEntityManager.EntityResult>> detailGroups,
            PraviloPoMezhremontnomuResursu defaultRepairProcess, PraviloPoMezhremontnomuResursu defaultRemoveProcess,
            PraviloPoNaznachennomuResursu defaultUtilizationProcess, ILogger logger, DateTime startDate)
        {
            var groups = detailGroups.Where(group => group.Key != null).ToList();
            var treeResults = new List<ModelEntityManager.EntityResult>();
            var stack = new Stack<ModelEntityManager.EntityResult>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                treeResults.Add(current);
                var children = groups.Where(group => group.Key.Equals((IDetail)current.Entity)).SelectMany(group => group);
                foreach (var child in children.Reverse())
                {
                    stack.Push(child);
                }
            }

            Root = (IDetail)root.Entity;
            Details = treeResults.Select(result => (IDetail)result.Entity).ToList();
            AllDetails = Details.ToList();

            var defaultRules = new IPlanningStrategy[] { defaultRepairProcess, defaultRemoveProcess, defaultUtilizationProcess }
                .Where(rule => rule != null).ToArray();
            Rules = new Dictionary<IDetail, IEnumerable<IGrouping<RulePriorityAndCompatibility, IPlanningStrategy>>>();
            ActualData = new Dictionary<IDetail, IEnumerable<ICalculatedCounterTotalValue>>();
            foreach (var result in treeResults)
            {
                var detail = (IDetail)result.Entity;
                var ownRules = GetCatalog(result, ruleCatalog).OfType<IPlanningStrategy>().ToList();
                var rules = ownRules
                    .Concat(defaultRules.Where(defaultRule => !ownRules.Any(rule => IsSameKind(rule, defaultRule))))
                    .ToList();
                Rules[detail] = rules.GroupBy(rule => rule.Prioritet).OrderByDescending(group => group.Key).ToList();
                ActualData[detail] = GetCatalog(result, dannieCatalog).OfType<ICalculatedCounterTotalValue>().ToList();
            }
        }

        public List<IDetail> Details { get; }

        public IDetail Root { get; }

        public Dictionary<IDetail, IEnumerable<IGrouping<RulePriorityAndCompatibility, IPlanningStrategy>>> Rules { get; set; }

        public Dictionary<IDetail, IEnumerable<ICalculatedCounterTotalValue>> ActualData { get; set; }

        public List<IDetail> AllDetails { get; set; }

        private static IEnumerable<IEntity> GetCatalog(ModelEntityManager.EntityResult result, RetrieveOptions catalog)
        {
            IEnumerable<ModelEntityManager.EntityResult> catalogResults;
            if (catalog == null || result.Catalogs == null || !result.Catalogs.TryGetValue(catalog, out catalogResults))
                return Enumerable.Empty<IEntity>();

            return catalogResults.Select(catalogResult => catalogResult.Entity);
        }

        /// <summary>
        /// Rules of one kind: the same rule class for the same class of standard work set (repair, replacement).
        /// </summary>
        private static bool IsSameKind(IPlanningStrategy rule, IPlanningStrategy defaultRule)
        {
            return rule.GetType() == defaultRule.GetType() && rule.StandardProcess?.Class == defaultRule.StandardProcess?.Class;
        }
    }
}
