/*
 * Supplies the defaults and performs the work behind the automatic planning screen. It gives today
 * as the start date and builds a default end date from the latest planned-usage record linked to
 * the selected aircraft. It lists the real ToIR entity types and turns a selection of ToIR objects
 * into a filter. Plan then reduces the chosen types to one common type and calls the plan manager.
 * GetStartDate is the shared lower bound: GetEndDate never returns an earlier date.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using System.Linq;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.LongOperation;

namespace Dalritor.Toir.Entities.Controllers.AutomaticNewPlanning
{
    /// <summary>
    /// Holds only the three injected services, so each call queries fresh and no results are cached
    /// between calls.
    /// </summary>
    public class AutomaticNewPlanningController : IAutomaticNewPlanningController
    {
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IPlanManager _planManager;

        public AutomaticNewPlanningController(IEntityManager entityManager, IDataStructService dataStructService, IPlanManager planManager)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _planManager = planManager;
        }

        public DateTime GetStartDate()
        {
            return DateTime.Today;
        }

        public DateTime GetDefaultEndDate()
        {
            return new DateTime(DateTime.Now.Year,12,31);
        }

        /// <summary>
        /// Returns the latest Data_Po among planned-usage records tied to the aircraft selected by
        /// the expression, but never a date before today.
        /// </summary>
        public DateTime GetEndDate(Expression expression)
        {
            // Names Data_Po once so that the same property info drives both the sort and the
            // property loading.
            var dateProperty = new CombinedEntityPropertyInfo<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>("Data_Po", _dataStructService.GetModel());

            // Top 1 combined with a descending sort on Data_Po returns at most the record with the
            // latest Data_Po.
            var retrieveOptions = new RetrieveOptions<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>(_dataStructService.GetModel())
            {
                Top = 1,
                OrderBy = new[]
                {
                    new OrderByProperty(dateProperty, SortDirection.Descending),
                }
            };
            // Only Data_Po is requested, since no other field of the record is read.
            retrieveOptions.AddPropertyToLoad(dateProperty);

            var startDate = GetStartDate();

            // Keeps records whose Vozdushnie_suda array shares at least one element with a list
            // built over type "VS" from the caller's expression.
            retrieveOptions.Filter = new ArrayIntersectNotEmptyFunction(
                Expression.EntityProperty("Vozdushnie_suda"),
                new CreateByTypeListFunction(new AggregateTypeArgumentExpression("VS"), expression, new NullFunction(), Expression.Empty));

            try
            {
                var znachenie = _entityManager.GetEntities(retrieveOptions)
                    .FirstOrDefault();

                // For example, a latest Data_Po ten days ahead is returned as is, while a past
                // date, a null Data_Po or no record at all gives today.
                return znachenie?.Data_Po != null && znachenie.Data_Po.Value >= startDate
                    ? znachenie.Data_Po.Value
                    : startDate;
            }
            catch (Exception e)
            {
                // Any failure of the query is printed to the console, and planning continues with
                // today as the end date.
                Console.WriteLine(e);

                return startDate;
            }
        }

        public IEnumerable<EntityType> GetEntityTypes()
        {
            // The BaseRealToirObject entity type together with all its descendant types, used as
            // the choices for the planning type.
            return BaseDalritorModelEntity.GetEntityType<BaseRealToirObject>(_dataStructService.GetModel()).GetChildTypesAndSelf();
        }

        /// <summary>
        /// Builds a filter from the selected objects, for example two aircraft and one type object
        /// give (UID in [a, b]) OR (Tipovoj_objekt_remonta == t).
        /// </summary>
        public Expression GetDefaultExpression(IEnumerable<AnyToirObject> toirObjects)
        {
            var toirObjectsArray = toirObjects?.ToArray();
            // A null or empty selection returns a constant true filter, so nothing is excluded.
            if(toirObjectsArray == null || toirObjectsArray.Empty())
                return Expression.Constant(true);

            var realObjects = toirObjectsArray.OfType<BaseRealToirObject>().ToArray();
            // Everything that is not a BaseRealToirObject counts as a type object. Except also
            // removes repeated entries from this part.
            var typeObjects = toirObjectsArray.Except(realObjects.Cast<AnyToirObject>()).ToArray();

            Expression expression = Expression.Empty;
            if (realObjects.Any())
            {
                var uidProperty = Expression.EntityProperty("UID");

                //если выбран один объект, нужно использовать оптимизированное выражение
                expression = realObjects.Length == 1
                    ? Expression.Equal(uidProperty, realObjects.First())
                    : Expression.In(uidProperty, realObjects);
            }

            if (typeObjects.Any())
            {
                var typeProperty = Expression.EntityProperty("Tipovoj_objekt_remonta");

                // Type matches are ORed onto any UID condition. When there are no real objects,
                // they are ORed onto Expression.Empty.
                expression |= typeObjects.Length == 1
                    ? Expression.Equal(typeProperty, typeObjects.First())
                    : Expression.In(typeProperty, typeObjects);
            }

            return expression;
        }

        public string GetTitle()
        {
            // A fixed title that does not depend on the selection.
            return "Актуализация планов работ";
        }

        /// <summary>
        /// Сформирует план-график для выбранных воздушных судов
        /// </summary>
        public void Plan(DateTime start, DateTime end, IEnumerable<EntityType> selectedPlanningTypes, Expression filterExpression, 
            bool shouldCreatePlanForChildObjects, ILongOperationStatusUpdate update)
        {
            // Several selected types are reduced to one through EntityTypeHelper.GetCommonType,
            // because CreatePlan takes a single entity type.
            var commonType = EntityTypeHelper.GetCommonType(selectedPlanningTypes);

            // All the other arguments pass through unchanged, including the progress reporter the
            // caller supplies.
            _planManager.CreatePlan(start, end, commonType, filterExpression, shouldCreatePlanForChildObjects, update);
        }
    }
}
