/*
 * Builds the actual working time view for an object as two grids. The main grid has one row per
 * counter, ordered by counter class priority. The guarantee grid has rows only for counters with
 * guarantee data. For each counter, totals from GetActualWorkingTime and resources from
 * GetCountersAndResouces are matched by counter class, and their values are rendered as strings.
 * DisplayGuaranteeData turns true as soon as any guarantee row has a non-empty value. A null
 * object yields empty grids with the flag false.
 */
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.ShowActualWorkingTime;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalritor.Toir.Entities.Controllers
{
   public class ShowActualWorkingTimeController : IShowActualWorkingTimeController
   {
      public ActualWorkingTimeListModel GetModel(BaseRealToirObject aiki)
      {
         var model = new ActualWorkingTimeListModel {DisplayGuaranteeData = false};
         var mainGridSource = new List<ActualWorkingTimeModel>();
         var guaranteeGridSource = new List<ActualWorkingTimeModel>();

         if (aiki != null)
         {
            // The totals and resources are turned into arrays once, so the per-counter
            // FirstOrDefault lookups below do not re-enumerate the sources.
            var totalValues = aiki.GetActualWorkingTime().ToArray();
            var (counters, resources) = aiki.GetCountersAndResouces(false, true);
            // OrderBy is stable, so counters with equal Priority keep their original order, and
            // rows in both grids follow this order.
            var orderedCounters = counters.OrderBy(c => c.CounterClass.Priority).ToArray();
            var resourcesArray = resources.ToArray();

            foreach (var counter in orderedCounters)
            {
               // Totals are matched by CounterClass, not by the counter itself. If several totals
               // share a class, the first one is used.
               var totalValue = totalValues.FirstOrDefault(ad => ad.Counter.CounterClass == counter.CounterClass);
               var mainGridModel = new ActualWorkingTimeModel {Name = counter.Name};

               if (totalValue != null)
               {
                  // A missing value is shown as an empty string rather than null.
                  mainGridModel.RemainingPpr = totalValue.RemainderPpr != null ? totalValue.RemainderPpr.StringPresentation : string.Empty;
                  mainGridModel.RemainingSne = totalValue.RemainderSne != null ? totalValue.RemainderSne.StringPresentation : string.Empty;
                  mainGridModel.TotalPpr = totalValue.TotalPpr != null ? totalValue.TotalPpr.StringPresentation : string.Empty;
                  mainGridModel.TotalSne = totalValue.TotalSne != null ? totalValue.TotalSne.StringPresentation : string.Empty;
               }

               // Only the first Assigned resource for the counter class is used. A Cancel action
               // shows the cancel text even if a Value exists. A non-cancelled resource with a
               // null Value leaves AssignedResource unset.
               var resourceToInstall = resourcesArray.FirstOrDefault(r => r.ResourceKind == ResourceKind.Assigned && r.CounterClass == counter.CounterClass);
               if (resourceToInstall != null)
               {
                  if (resourceToInstall.Action == ResourceAction.Cancel)
                  {
                     mainGridModel.AssignedResource = Resurs.ConvertResourceActionToString(ResourceAction.Cancel);
                  }
                  else if (resourceToInstall.Value != null)
                  {
                     mainGridModel.AssignedResource = resourceToInstall.Value.StringPresentation;
                  }
               }

               // If the object has a LastRepairDate, BeforeFirstRepair resources are ignored and
               // only BetweenRepair is used. Without that date, a BeforeFirstRepair resource is
               // preferred. For example, with no repair date and only a BetweenRepair resource for
               // the class, the BetweenRepair value is shown.
               var startParameter = aiki.LastRepairDate.HasValue
                  ? null
                  : resourcesArray.FirstOrDefault(r => r.ResourceKind == ResourceKind.BeforeFirstRepair && r.CounterClass == counter.CounterClass);

               var beforeFirstRepairOrBetweenRepairResource = startParameter ?? resourcesArray.FirstOrDefault(r => r.ResourceKind == ResourceKind.BetweenRepair && r.CounterClass == counter.CounterClass);
               if (beforeFirstRepairOrBetweenRepairResource != null)
               {
                  if (beforeFirstRepairOrBetweenRepairResource.Action == ResourceAction.Cancel)
                  {
                     mainGridModel.BeforeFirstRepairOrBetweenRepairResource = Resurs.ConvertResourceActionToString(ResourceAction.Cancel);
                  }
                  else if (beforeFirstRepairOrBetweenRepairResource.Value != null)
                  {
                     mainGridModel.BeforeFirstRepairOrBetweenRepairResource = beforeFirstRepairOrBetweenRepairResource.Value.StringPresentation;
                  }
               }

               mainGridSource.Add(mainGridModel);

               var guaranteeResource = resourcesArray.FirstOrDefault(r => r.ResourceKind == ResourceKind.Guarantee && r.CounterClass == counter.CounterClass);
               // && binds tighter than ||, so a guarantee row is built when a Guarantee resource
               // exists, or when a total exists with a guarantee total or remainder.
               if (guaranteeResource != null || totalValue != null && (totalValue.TotalGuarantee != null || totalValue.RemainderGuarantee != null))
               {
                  var guaranteeGridModel = new ActualWorkingTimeModel
                  {
                     Name = counter.Name
                  };
                  if (totalValue != null)
                  {
                     guaranteeGridModel.TotalGuarantee = totalValue.TotalGuarantee != null ? totalValue.TotalGuarantee.StringPresentation : string.Empty;
                     guaranteeGridModel.RemainingGuarantee = totalValue.RemainderGuarantee != null ? totalValue.RemainderGuarantee.StringPresentation : string.Empty;
                  }

                  // The cancel and null-Value handling here is the same as for the assigned
                  // resource above.
                  if (guaranteeResource != null)
                  {
                     if (guaranteeResource.Action == ResourceAction.Cancel)
                     {
                        guaranteeGridModel.GuaranteeResource = Resurs.ConvertResourceActionToString(ResourceAction.Cancel);
                     }
                     else if (guaranteeResource.Value != null)
                     {
                        guaranteeGridModel.GuaranteeResource = guaranteeResource.Value.StringPresentation;
                     }
                  }

                  // A row can be added with all three values empty, for example when the resource
                  // is not cancelled and has a null Value. Such a row does not set the flag. Once
                  // the flag is true, later rows never reset it.
                  if (!string.IsNullOrEmpty(guaranteeGridModel.GuaranteeResource) ||
                      !string.IsNullOrEmpty(guaranteeGridModel.TotalGuarantee) ||
                      !string.IsNullOrEmpty(guaranteeGridModel.RemainingGuarantee))
                  {
                     model.DisplayGuaranteeData = true;
                  }

                  guaranteeGridSource.Add(guaranteeGridModel);
               }
            }
         }

         // Both lists are assigned even when empty, so the grid sources are never null after this
         // method.
         model.MainGridSource = mainGridSource;
         model.GuaranteeGridSource = guaranteeGridSource;

         return model;
      }
   }
}
