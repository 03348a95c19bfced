/*
 * Filter and view parameters for interactive plans: org-structure and object inclusions and
 * exclusions, work-set kinds, process stages, dates and display options. Each list is created in
 * the constructor and has a private setter, so it is never null and callers change its contents,
 * not the reference. Clone gives a copy whose lists can be edited without affecting the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.InteractivePlans
{
    public class Parameters2Model : ICloneable
    {
        public Parameters2Model()
        {
            OrgStructureElements = new List<BaseOrgStructureElement>();
            ExcludedOrgStructureElements = new List<BaseOrgStructureElement>();
            KindsOfOperationsSets = new List<KlassifikatorKlassovNaborovRabot>();
            IncludedToirObjects = new List<BaseRealToirObject>();
            ExcludedToirObjects = new List<BaseRealToirObject>();
            GroupsOfToirObjects = new List<string>();
            ProcessStages = new List<string>();
        }

        public List<BaseOrgStructureElement> OrgStructureElements { get; private set; }

        public List<BaseOrgStructureElement> ExcludedOrgStructureElements { get; private set; }

        public List<KlassifikatorKlassovNaborovRabot> KindsOfOperationsSets { get; private set; }

        public DateTime Date { get; set; }

        public List<BaseRealToirObject> IncludedToirObjects { get; private set; }

        /// <summary>
        /// Filters IncludedToirObjects lazily, so it reflects the list's contents at the time of
        /// enumeration.
        /// </summary>
        public IEnumerable<BazovoeOsnovnoeIzdelieVS> IncludedArgegates => IncludedToirObjects.OfType<BazovoeOsnovnoeIzdelieVS>();

        public List<BaseRealToirObject> ExcludedToirObjects { get; private set; }

        public DateTime StartDateTime { get; set; }

        public bool LoadCanceledSetOfOperations { get; set; }

        public List<string> ProcessStages { get; private set; }

        public StartDateStatusEnum StartDateStatus { get; set; }

        public SchedulerViewTypeEnum ViewType { get; set; }

        public List<string> GroupsOfToirObjects { get; private set; }

        public ResourceTypeEnum SelectedResourceType { get; set; }

        /// <summary>
        /// MemberwiseClone copies the dates, flags and enums. Each list is then replaced by a new
        /// list with the same elements, so the elements themselves stay shared.
        /// </summary>
        public object Clone()
        {
            var result = (Parameters2Model)MemberwiseClone();
            result.OrgStructureElements = new List<BaseOrgStructureElement>(OrgStructureElements);
            result.ExcludedOrgStructureElements = new List<BaseOrgStructureElement>(ExcludedOrgStructureElements);
            result.KindsOfOperationsSets = new List<KlassifikatorKlassovNaborovRabot>(KindsOfOperationsSets);
            result.IncludedToirObjects = new List<BaseRealToirObject>(IncludedToirObjects);
            result.ExcludedToirObjects = new List<BaseRealToirObject>(ExcludedToirObjects);
            result.GroupsOfToirObjects = new List<string>(GroupsOfToirObjects);
            result.ProcessStages = new List<string>(ProcessStages);
            return result;
        }
    }
}
