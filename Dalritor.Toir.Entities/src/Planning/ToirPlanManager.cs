/*
 * Builds automatic maintenance plans for real objects over a date window. CreatePlan first deletes
 * previously generated work sets that match the filter, then loads the planning objects together
 * with their rules and current data. For each object it repeatedly looks ahead from a moving start
 * date to find the earliest due processes across all details. Candidates that match existing
 * processes are only recorded in the resource context. The rest are grouped by station and by
 * detail hierarchy, optionally packed into one packet process, and created. Each object runs in
 * its own update process, which is committed on success or rolled back on an exception, so one
 * failing object does not stop the others.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.Planning.Strategy;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Planning;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;
using ModelEntityManager = Dalritor.Core.DataStruct.ModelEntityManager;


namespace Dalritor.Toir.Entities.Planning
{
  /// <summary>
  /// Keeps no per-run state in fields. Everything a run needs is loaded inside CreatePlan and
  /// passed between the private helpers as arguments.
  /// </summary>
  public class ToirPlanManager : IPlanManager
  {
    private readonly IEntityManager _entityManager;
    private readonly ISqlAdapter _sqlAdapter;
    private readonly IQueryBuilder _queryBuilder;
    private readonly IDataStructService _dataStructService;
    /// <summary>
    /// Taken from the typed logger's Instance in the constructor, so all messages go to the logger
    /// bound to this class.
    /// </summary>
    private readonly NLog.ILogger _logger;
    private readonly IResourceManager _resourceManager;

    public ToirPlanManager(
      IEntityManager entityManager,
      ISqlAdapter sqlAdapter,
      IQueryBuilder queryBuilder,
      IDataStructService dataStructService,
      ITypedLogger<ToirPlanManager> logger,
      IResourceManager resourceManager)
    {
      this._entityManager = entityManager;
      this._sqlAdapter = sqlAdapter;
      this._queryBuilder = queryBuilder;
      this._dataStructService = dataStructService;
      this._logger = logger.Instance;
      this._resourceManager = resourceManager;
    }

    /// <summary>
    /// The start date is clamped to today, and the whole run is wrapped in a catch that only logs.
    /// Failures, including a failed delete in DropPlanInformation, end the run without reaching the
    /// caller.
    /// </summary>
    public void CreatePlan(
      DateTime startDateTime,
      DateTime endDateTime,
      EntityType planningType,
      EntityFilter.Expression filterExpression,
      bool createPlanForChildObjects,
      ILongOperationStatusUpdate update)
    {
      try
      {
        // Planning never begins in the past. For example, a start of 01.01 requested when today is
        // 15.03 becomes 15.03, while the end date is left as given.
        if (startDateTime < DateTime.Today)
          startDateTime = DateTime.Today;
        string startMessage = string.Format("Запущено планирование для типа \"{0}\" с фильтром \"{1}\" c {2:dd.MM.yy} до {3:dd.MM.yy}", planningType.DisplayName, filterExpression, startDateTime, endDateTime);
        update.Step = startMessage;
        this._logger.Info(startMessage);
        // Fetched once per run and reused for every object. A null result, which occurs when zero
        // or several packeting rules exist, turns packeting off in RePackProcesses.
        IPlanningStrategy packetingRule = this.GetPacketingRule();
        update.Step = "Удаляем все планируемые процессы, связанные с объектами ТОиР";
        this._logger.Info("Удаляем все планируемые процессы, связанные с объектами ТОиР");
        // Earlier automatic work sets are deleted before the existing processes are read.
        // GetProcessesInformationForObject then sees only work sets whose Staliya is not
        // "Автоматический", so old generated ones do not block new ones.
        this.DropPlanInformation(filterExpression, planningType, createPlanForChildObjects);
        update.Step = "Извлекаем объекты ТОиР, для которых будем выполнять планирование";
        this._logger.Info("Извлекаем объекты ТОиР, для которых будем выполнять планирование");
        // ToList materialises the lazy sequence once, so each PlanningObject is constructed a
        // single time and the count below is stable.
        List<IPlanningObject> planningObjects = this.GetPlanningObjects(planningType, filterExpression, createPlanForChildObjects, startDateTime)?.ToList<IPlanningObject>();
        // A null result means the loaded objects had no root group, that is, no entity without a
        // parent. This is told apart from an empty list only by the warning text.
        if (planningObjects == null)
        {
          this._logger.Warn("Не удалось поднять ни одного объекта, по которому возможно планирование. Возможно, что планирование запускалось на агрегатах, находящихся в составе ВС, что не поддерживается системой. Планирование завершено.");
          return;
        }
        // An empty but non-null list ends the run without touching the progress range.
        if (!planningObjects.Any<IPlanningObject>())
        {
          this._logger.Warn("Не удалось поднять ни одного объекта планирования. Планирование завершено.");
          return;
        }
        // Switches the progress bar to determinate mode with one step per object. The step is
        // advanced only after a successful commit, so failed objects leave the bar short of its
        // maximum.
        update.Indeterminate = false;
        update.SetRange(0, planningObjects.Count);
        int completedCount = 0;
        foreach (IPlanningObject planningObject in planningObjects)
        {
          update.Step = "Обработка объекта: " + planningObject.Root.Name;
          this._logger.Info("Обработка объекта: " + planningObject.Root.Name);
          try
          {
            // Each object gets its own update process. Commit and rollback below close it on both
            // paths before the next object starts its own.
            this._entityManager.StartUpdateProcess();
            DateTime chainStartDate = startDateTime;
            update.Step = string.Format("Обработка объекта: {0}; извлекаем информацию о существующих процессах", planningObject.Root.Name);
            this._logger.Info(string.Format("Обработка объекта: {0}; извлекаем информацию о существующих процессах", planningObject.Root.Name));
            // Existing non-automatic processes of all the object's details. The list is later
            // handed to Rule.Matches and extended with newly created processes, so later
            // iterations see what earlier ones planned.
            List<ISingleProcessInformation> processInformations = this.GetProcessesInformationForObject(planningObject).ToList<ISingleProcessInformation>();
            update.Step = string.Format("Обработка объекта: {0}; извлекаем информацию о ресурсах", planningObject.Root.Name);
            this._logger.Info(string.Format("Обработка объекта: {0}; извлекаем информацию о ресурсах", planningObject.Root.Name));
            // The resource context is created per object. It is queried for assigned resources,
            // cloned for look-ahead, and receives matched processes through
            // AddPlanProcessInformation.
            IResourceManagerContext resourceManagerContext = this._resourceManager.GetContext(planningObject);
            update.Step = string.Format("Обработка объекта: {0}; извлекаем информацию о плановых наработках", planningObject.Root.Name);
            this._logger.Info(string.Format("Обработка объекта: {0}; извлекаем информацию о плановых наработках", planningObject.Root.Name));
            // Built from the same processInformations list and window. Its clones drive the
            // look-ahead, while the original is passed to repacking and to CreateNewProcesses.
            IPlanDischargeContext planDischargeContext = this.GetPlanDischargeContext(planningObject, processInformations, startDateTime, endDateTime);
            update.Step = string.Format("Обработка объекта: {0}; планирование", planningObject.Root.Name);
            this._logger.Info(string.Format("Обработка объекта: {0}; планирование", planningObject.Root.Name));
            // Each pass moves chainStartDate to the date of the earliest processes found, or one
            // day later when all of them matched. The loop ends when no candidates remain, when an
            // assigned resource is zero, or when the end date is reached.
            while (chainStartDate < endDateTime)
            {
              bool assignedResourceIsZero = false;
              // Every counter class of the root is checked at the current chain date. The first
              // zero assigned resource stops planning for the whole object, while a null resource
              // is treated as not assigned and ignored.
              foreach (ICounterClass counterClass in resourceManagerContext.GetAllCounterClassesForDetail(planningObject.Root))
              {
                DateTime dateTime;
                IValue assignedResource = resourceManagerContext.GetAssignedResource(chainStartDate, counterClass, planningObject.Root, out dateTime);
                if (assignedResource != null && assignedResource.IsZero())
                {
                  this._logger.Info(string.Format("Дальнейшее планирование по объекту {0} проводиться не будет, так как назначенный ресурс по счетчику {1} равен 0, что означает, что объект ТОиР должен быть утилизирован.", planningObject.Root, counterClass.Name));
                  assignedResourceIsZero = true;
                  break;
                }
              }
              // Leaves the while loop only. Work already done for this object in the update
              // process is still committed below.
              if (assignedResourceIsZero)
                break;
              // The look-ahead works on clones, so the original contexts change only through the
              // matched or created processes handled further down.
              IResourceManagerContext resourceManagerContextCopy = (IResourceManagerContext) ((ICloneable) resourceManagerContext).Clone();
              IPlanDischargeContext planDischargeContextCopy = (IPlanDischargeContext) ((ICloneable) planDischargeContext).Clone();
              update.Step = string.Format("Обработка объекта: {0}; планирование от даты {1}", planningObject.Root.Name, chainStartDate);
              this._logger.Info(string.Format("Обработка объекта: {0}; планирование от даты {1}", planningObject.Root.Name, chainStartDate));
              // This upper bound shrinks as candidates are found, so each later rule and detail
              // searches only up to the earliest date seen so far.
              DateTime chainEndDate = endDateTime;
              List<ISingleProcessInformation> toirProcessInformations = new List<ISingleProcessInformation>();
              foreach (IDetail detail in planningObject.Details)
              {
                this._logger.Trace(string.Format("Обработка объекта: {0}; поиск процессов от даты {1}", detail.Name, chainStartDate));
                List<ISingleProcessInformation> detailProcesses = new List<ISingleProcessInformation>();
                // Rules for a detail come grouped by RulePriorityAndCompatibility. Each group is
                // asked for its next processes separately.
                foreach (IGrouping<RulePriorityAndCompatibility, IPlanningStrategy> rule in (IEnumerable<IGrouping<RulePriorityAndCompatibility, IPlanningStrategy>>) planningObject.Rules[detail])
                {
                  // Searches from chainStartDate up to the current chainEndDate using the cloned
                  // contexts, and may return null or an empty list when nothing is due.
                  List<ISingleProcessInformation> informationForCurrentRule = PlanningHelper.GetNextPlanProcessInformation(rule, chainStartDate, planDischargeContextCopy, detail, chainEndDate, resourceManagerContextCopy, this._logger);
                  if (informationForCurrentRule != null && informationForCurrentRule.Any<ISingleProcessInformation>())
                  {
                    // Only the first returned item's date narrows the window. For example, with
                    // chainEndDate 31.12 and a rule whose first item falls on 10.05, later rules
                    // are searched only up to 10.05.
                    if (informationForCurrentRule.First<ISingleProcessInformation>().Date < chainEndDate)
                      chainEndDate = informationForCurrentRule.First<ISingleProcessInformation>().Date;
                    detailProcesses.AddRange(informationForCurrentRule);
                  }
                }
                // Of all rule results for one detail, only those sharing the detail's earliest
                // date go forward to the object-level choice.
                if (detailProcesses.Any<ISingleProcessInformation>())
                {
                  List<ISingleProcessInformation> earliestProcesses = this.GetEarliestProcesses(detailProcesses);
                  toirProcessInformations.AddRange(earliestProcesses);
                }
              }
              // No detail has anything due before chainEndDate, so planning for this object is
              // finished.
              if (!toirProcessInformations.Any<ISingleProcessInformation>())
                break;
              this._logger.Trace("Найдены потенциальные процессы");
              // Among all details, only the processes on the single earliest date are planned in
              // this pass. Non-empty input is guaranteed by the check above.
              List<ISingleProcessInformation> creatingProcesses = this.GetEarliestProcesses(toirProcessInformations);
              // The chain advances to that date, which is never earlier than the previous
              // chainStartDate because the search started there.
              chainStartDate = creatingProcesses.First<ISingleProcessInformation>().Date;
              this._logger.Trace(string.Format("Будут запланированы процесс(ы) на дату {0}", chainStartDate));
              List<ISingleProcessInformation> singleProcessInformationList = new List<ISingleProcessInformation>();
              // Splits the candidates. A non-null result from the rule's Matches means the
              // candidate corresponds to something already present, so it is only recorded in the
              // original resource context. Candidates with a null result are collected for
              // creation.
              foreach (ISingleProcessInformation creatingProcess in creatingProcesses)
              {
                // Matching is checked against the original resource context, not the look-ahead
                // clone.
                if (creatingProcess?.MainInformation.Rule.Matches(creatingProcess, processInformations, resourceManagerContext) != null)
                  resourceManagerContext.AddPlanProcessInformation(creatingProcess);
                else
                  singleProcessInformationList.Add(creatingProcess);
              }
              // When every candidate matched, the next search would find the same date again.
              // Adding one day to chainStartDate moves the search past it.
              if (!singleProcessInformationList.Any<ISingleProcessInformation>())
              {
                this._logger.Trace("Ни один из рассчитанных процессов не будет создан, так как все процессы удалось сопоставить с существующими процессами и заявками. Чтобы планирование не зациклилось, увеличиваем дату, от которой ищем на один день");
                chainStartDate = chainStartDate.AddDays(1.0);
              }
              else
              {
                // New processes join the existing list before creation, so the next pass can match
                // against them.
                processInformations.AddRange(singleProcessInformationList);
                // Candidates are grouped by station and detail hierarchy and possibly packed, so
                // one created process may carry several candidates as inner information.
                List<IPlanProcessInformation> processInformationList = this.RePackProcesses(singleProcessInformationList, planDischargeContext, packetingRule, planningObject);
                if (processInformationList.Any<IPlanProcessInformation>())
                {
                  // Each repacked process creates its own entities through CreateNewProcesses,
                  // using the original, not cloned, contexts.
                  foreach (IPlanProcessInformation planProcess in processInformationList)
                    planProcess.CreateNewProcesses(planningObject, planDischargeContext, resourceManagerContext, this._logger);
                }
              }
            }
            // Reached only when the while loop ends without an exception. All entities created for
            // this object are then persisted together.
            this._entityManager.CommitUpdateProcess();
            ++completedCount;
            update.SetProgress(completedCount);
          }
          catch (Exception ex)
          {
            // Discards everything created for this object and logs the error, then continues with
            // the next object without advancing progress.
            this._entityManager.RollbackUpdateProcess();
            this._logger.Error(ex);
          }
        }
      }
      catch (Exception ex)
      {
        // Catches failures outside the per-object loop, such as a failed delete or load. None of
        // them propagate to the caller.
        this._logger.Error(ex);
      }
    }

    /// <summary>
    /// Turns same-date candidates into processes to create. It groups them by execution station,
    /// folds each station group along the detail hierarchy, and then either keeps them separate or
    /// packs them into one process with the packeting rule.
    /// </summary>
    private List<IPlanProcessInformation> RePackProcesses(
      List<ISingleProcessInformation> creatingProcesses,
      IPlanDischargeContext planDischargeContext,
      IPlanningStrategy defaultPacketProcess,
      IPlanningObject planningObject)
    {
      // GroupBy uses the station returned by each candidate's rule for its detail and date.
      // Candidates for which the rule returns the same station object share a group, and each
      // group is passed through AggregateProcessesByDetail.
      IEnumerable<List<IPlanProcessInformation>> stationGroups = creatingProcesses.GroupBy<ISingleProcessInformation, IStation>(it => it.MainInformation.Rule.GetProcessExecutionStation(it.Detail, planDischargeContext, it.Date)).Select<IGrouping<IStation, ISingleProcessInformation>, List<IPlanProcessInformation>>(it => this.AggregateProcessesByDetail(it.ToList<ISingleProcessInformation>()));
      List<IPlanProcessInformation> repackedProcesses = new List<IPlanProcessInformation>();
      foreach (List<IPlanProcessInformation> stationProcesses in stationGroups)
      {
        IPlanProcessInformation firstProcess = stationProcesses.First<IPlanProcessInformation>();
        // A station group that folds down to one process needs no packet. With several processes,
        // they are packed only when a packeting rule exists; otherwise each is created on its own.
        if (stationProcesses.Count == 1)
          repackedProcesses.Add(firstProcess);
        else if (defaultPacketProcess != null)
        {
          this._logger.Trace("Выполняется пакетирование процессов");
          // The packet takes the date of the first process. All candidates here came from
          // GetEarliestProcesses, so they share one date.
          PlanProcessInformation packetProcess = this.CreatePacketProcess(firstProcess.Date, planDischargeContext, planningObject, defaultPacketProcess, stationProcesses.ToList<IPlanProcessInformation>());
          repackedProcesses.Add(packetProcess);
        }
        else
        {
          foreach (IPlanProcessInformation process in stationProcesses)
            repackedProcesses.Add(process);
        }
      }
      return repackedProcesses;
    }

    /// <summary>
    /// Returns the single PraviloDobavleniyaRabotKDrugimRabotam entity. Zero entities, or more than
    /// one, log an error and yield null, and RePackProcesses treats null as no packeting.
    /// </summary>
    public IPlanningStrategy GetPacketingRule()
    {
      IList<PraviloDobavleniyaRabotKDrugimRabotam> entities = this._entityManager.GetEntities<PraviloDobavleniyaRabotKDrugimRabotam>(new RetrieveOptions<PraviloDobavleniyaRabotKDrugimRabotam>(this._dataStructService.GetModel())
      {
        LoadAllProperties = true
      });
      PraviloDobavleniyaRabotKDrugimRabotam packetingRule = null;
      // Unlike the default rules in GetPlanningObjects, several packeting rules are not resolved
      // by taking the first one. The result stays null.
      if (entities.Count == 0)
        this._logger.Error("Не найдено ни одного процесса пакетирования по-умолчанию");
      else if (entities.Count > 1)
        this._logger.Error("Найдено более одного процесса пакетирования по-умолчанию");
      else
        packetingRule = entities.First<PraviloDobavleniyaRabotKDrugimRabotam>();
      return packetingRule;
    }

    /// <summary>
    /// Builds one packet process for the root object on currentDate. Its discharge values come from
    /// the counter class of the first packed process, its main rule and standard process come from
    /// the packeting rule, and every packed process becomes inner information.
    /// </summary>
    private PlanProcessInformation CreatePacketProcess(
      DateTime currentDate,
      IPlanDischargeContext planDischargeContext,
      IPlanningObject planningObject,
      IPlanningStrategy defaultPacketProcess,
      List<IPlanProcessInformation> creatingProcesses)
    {
      // Only the first process's counter class is used for the whole packet, so the packet's
      // discharge totals reflect that counter alone.
      ICounterClass counterClass = creatingProcesses[0].CounterClass;
      // Discharge is read for the root on the packet date and then picked by that counter class.
      CounterClassDischargeInfo counterClassDischargeInfo = planDischargeContext.GetDischargeForDetailOnDate(planningObject.Root, currentDate)[counterClass];
      // InnerInformations holds one entry per packed process, with OriginalProcess set, followed
      // by the inner entries those processes already carried. Union drops entries that are equal
      // under the type's default equality.
      return new PlanProcessInformation()
      {
        Date = currentDate,
        CounterClass = counterClassDischargeInfo.CounterClass,
        PlanDischargeSne = counterClassDischargeInfo.TotalSne,
        PlanDischargeSneDelta = counterClassDischargeInfo.IncrementSne,
        MainInformation = new PlanProcessInnerInformation()
        {
          Order = 1000000,
          ToiRObject = planningObject.Root,
          Rule = defaultPacketProcess,
          StandardProcess = defaultPacketProcess.StandardProcess
        },
        InnerInformations = creatingProcesses.Select<IPlanProcessInformation, PlanProcessInnerInformation>(p => new PlanProcessInnerInformation()
        {
          PlanDischargeSne = p.PlanDischargeSne,
          Rule = p.MainInformation.Rule,
          CounterClass = p.CounterClass,
          Order = p.MainInformation.Order,
          StandardProcess = p.MainInformation.StandardProcess,
          ToiRObject = p.MainInformation.ToiRObject,
          OriginalProcess = (ISingleProcessInformation) p
        }).Union<PlanProcessInnerInformation>(creatingProcesses.SelectMany<IPlanProcessInformation, PlanProcessInnerInformation>(it => it.InnerInformations)).ToList<PlanProcessInnerInformation>()
      };
    }

    /// <summary>
    /// Folds candidates so that each group is keyed by the highest detail among them on its
    /// ancestor chain. A process joins a group keyed by its own detail or by an ancestor, and a new
    /// key absorbs any existing groups whose keys lie below it.
    /// </summary>
    private List<IPlanProcessInformation> AggregateProcessesByDetail(List<ISingleProcessInformation> planProcessInformations)
    {
      Dictionary<IDetail, List<ISingleProcessInformation>> groupsByDetail = new Dictionary<IDetail, List<ISingleProcessInformation>>();
      foreach (ISingleProcessInformation planProcessInformation in planProcessInformations)
      {
        // The first process always opens a group keyed by its own detail.
        if (!groupsByDetail.Any<KeyValuePair<IDetail, List<ISingleProcessInformation>>>())
          groupsByDetail.Add(planProcessInformation.Detail, new List<ISingleProcessInformation>()
          {
            planProcessInformation
          });
        else if (groupsByDetail.ContainsKey(planProcessInformation.Detail))
        {
          // Same detail as an existing key, so the process is added directly to that group.
          groupsByDetail[planProcessInformation.Detail].Add(planProcessInformation);
        }
        else
        {
          // Walks up the parents. The first ancestor that is already a key takes the process, and
          // the walk leaves detail non-null.
          IDetail detail;
          for (detail = planProcessInformation.Detail.Parent; detail != null; detail = detail.Parent)
          {
            if (groupsByDetail.ContainsKey(detail))
            {
              groupsByDetail[detail].Add(planProcessInformation);
              break;
            }
          }
          // No ancestor is a key, so this detail becomes a new key. For example, with group W
          // existing and W's parent being G, a process on G creates key G, W's list is moved into
          // G, and W is removed.
          if (detail == null)
          {
            groupsByDetail.Add(planProcessInformation.Detail, new List<ISingleProcessInformation>()
            {
              planProcessInformation
            });
            // Keys to drop are collected first and removed after the loop, because the dictionary
            // cannot change its keys while it is being enumerated.
            List<IDetail> detailList = new List<IDetail>();
            foreach (KeyValuePair<IDetail, List<ISingleProcessInformation>> keyValuePair in groupsByDetail)
            {
              for (IDetail parent = keyValuePair.Key.Parent; parent != null; parent = parent.Parent)
              {
                if (parent == planProcessInformation.Detail)
                {
                  groupsByDetail[planProcessInformation.Detail].AddRange(keyValuePair.Value);
                  detailList.Add(keyValuePair.Key);
                  break;
                }
              }
            }
            // Removes the groups that were merged into the new key, so no process remains in two
            // groups.
            foreach (IDetail removedDetail in detailList)
              groupsByDetail.Remove(removedDetail);
          }
        }
      }
      // Picks each group's main process as the highest Prioritet, then the highest Order, among
      // processes whose detail equals the key. One such process always exists, because keys are
      // created only from a process's own detail.
      return groupsByDetail.Select<KeyValuePair<IDetail, List<ISingleProcessInformation>>, IPlanProcessInformation>(it =>
      {
        IPlanProcessInformation newMainProcess = it.Value.OrderByDescending<ISingleProcessInformation, RulePriorityAndCompatibility>(p => p.MainInformation.Rule.Prioritet).ThenByDescending<ISingleProcessInformation, int>(p => p.MainInformation.Order).First<ISingleProcessInformation>(p => p.Detail == it.Key) as IPlanProcessInformation;
        // Reference comparison keeps every other process of the group, including ones with equal
        // values, as inner information of the main one.
        List<ISingleProcessInformation> innerProcesses = it.Value.Where<ISingleProcessInformation>(p => (object) p != (object) newMainProcess).ToList<ISingleProcessInformation>();
        // Inner entries are appended to the main process's own InnerInformations list, so the
        // returned objects are the original candidates themselves, mutated in place.
        newMainProcess.InnerInformations.AddRange(innerProcesses.Select<ISingleProcessInformation, PlanProcessInnerInformation>(p => new PlanProcessInnerInformation()
        {
          PlanDischargeSne = p.PlanDischargeSne,
          Rule = p.MainInformation.Rule,
          CounterClass = p.CounterClass,
          Order = p.MainInformation.Order,
          StandardProcess = p.MainInformation.StandardProcess,
          ToiRObject = p.MainInformation.ToiRObject,
          OriginalProcess = p
        }));
        return newMainProcess;
      }).ToList<IPlanProcessInformation>();
    }

    /// <summary>
    /// Returns every process sharing the minimum date. For example, dates 05.03, 01.03 and 01.03
    /// yield the two dated 01.03. First throws on an empty list, so callers check Any beforehand.
    /// </summary>
    private List<ISingleProcessInformation> GetEarliestProcesses(
      List<ISingleProcessInformation> possiblePlanProcessesForDetail)
    {
      return possiblePlanProcessesForDetail.OrderBy<ISingleProcessInformation, DateTime>(p => p.Date).GroupBy<ISingleProcessInformation, DateTime>(p => p.Date).First<IGrouping<DateTime, ISingleProcessInformation>>().ToList<ISingleProcessInformation>();
    }

    /// <summary>
    /// Loads real objects by UID together with their Dannie_aktualjnie catalog, but without rules
    /// or default processes. It then builds planning objects from those without a parent, and logs
    /// an error and returns null when none exist.
    /// </summary>
    public IEnumerable<IPlanningObject> GetPlanningObjectsWithActualDataOnly(
      IEnumerable<IUniqueIdentifier> uidList,
      DateTime parametersStartDateTime)
    {
      EntityType entityType = BaseDalritorModelEntity.GetEntityType<BaseRealToirObject>(this._dataStructService.GetModel());
      RetrieveOptions retrieveOptions = new RetrieveOptions(entityType)
      {
        UidList = uidList,
        LoadAllChildTypes = false,
        PossibleChildTypes = entityType.GetChildTypesAndSelf(),
        LoadAllProperties = true,
        LoadArrayProperties = false
      };
      // The catalog loads counter data type, name and Individualjnij_Ot_roditelya, and its filter
      // ties each Dannie_aktualjnie row to its object through Realjnij_AiKI.
      RetrieveOptions dannieCatalog = retrieveOptions.AddCatalogToLoad(this._dataStructService.GetModel().GetEntityType("Dannie_aktualjnie"));
      dannieCatalog.LoadAllProperties = true;
      dannieCatalog.LoadArrayProperties = false;
      dannieCatalog.AddPropertyToLoad("Schetchik.Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih", new bool?(), true);
      dannieCatalog.AddPropertyToLoad("Schetchik.Name", new bool?(), true);
      dannieCatalog.AddPropertyToLoad("Schetchik.Individualjnij_Ot_roditelya", new bool?(), true);
      dannieCatalog.Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Realjnij_AiKI"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("UID", 1));
      ModelEntityManager.EntitiesResult entitiesEx = this._entityManager.GetEntitiesEx(retrieveOptions);
      // Entities are grouped by parent. The group with a null key holds the roots, and the whole
      // grouping is passed to each PlanningObject, presumably so it can find its own children.
      List<IGrouping<IDetail, ModelEntityManager.EntityResult>> detailGroups = entitiesEx.Entities.GroupBy<ModelEntityManager.EntityResult, IDetail>(it => ((IDetail) it.Entity).Parent).ToList<IGrouping<IDetail, ModelEntityManager.EntityResult>>();
      IGrouping<IDetail, ModelEntityManager.EntityResult> rootGroup = detailGroups.FirstOrDefault<IGrouping<IDetail, ModelEntityManager.EntityResult>>(it => it.Key == null);
      IEnumerable<PlanningObject> planningObjects;
      if (rootGroup == null)
      {
        planningObjects = null;
      }
      else
      {
        // The Select is deferred, so each enumeration by the caller constructs new PlanningObject
        // instances.
        planningObjects = rootGroup.Select<ModelEntityManager.EntityResult, PlanningObject>(e =>
        {
          this._logger.Trace(string.Format("Обработка состава объекта {0}", e.Entity));
          return new PlanningObject(e, dannieCatalog, detailGroups, this._logger, parametersStartDateTime);
        });
      }
      if (planningObjects == null)
        this._logger.Error("Все переданные для планирования объекты входят в состав каких-либо других объектов - планирование по ним невозможно!");
      return planningObjects;
    }

    /// <summary>
    /// Loads the default repair, replacement and utilisation rules, meaning rules tied to neither
    /// Tipovie_izdeliya nor Izdeliya. It then loads objects of planningType matching the filter,
    /// with their applicable rules and current data, and wraps each root in a PlanningObject.
    /// Returns null when no root exists.
    /// </summary>
    protected IEnumerable<IPlanningObject> GetPlanningObjects(
      EntityType planningType,
      EntityFilter.Expression filterExpression,
      bool createPlanForChildObjects,
      DateTime startDate)
    {
      // Selects rules whose Tipovoj_nabor_rabot class equals "Ремонт" and that are bound to no
      // product and no product type.
      IList<PraviloPoMezhremontnomuResursu> repairRules = this._entityManager.GetEntities<PraviloPoMezhremontnomuResursu>(new RetrieveOptions<PraviloPoMezhremontnomuResursu>(this._dataStructService.GetModel())
      {
        Filter = EntityFilter.Expression.And(new EntityFilter.Expression[2]
        {
          EntityFilter.Expression.And(new EntityFilter.Expression[2]
          {
            EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Tipovie_izdeliya")),
            EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Izdeliya"))
          }),
          EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot.Vid.Klass.Klass"), EntityFilter.Expression.Constant("Ремонт"))
        }),
        LoadAllProperties = true
      });
      // Zero matches leaves the default null and logs an error. Several matches log a warning and
      // take the first one in the returned order.
      PraviloPoMezhremontnomuResursu defaultRepairProcess = null;
      if (repairRules.Count == 0)
        this._logger.Error("Не найдено ни одного ремонта по-умолчанию");
      else if (repairRules.Count > 1)
      {
        this._logger.Warn("Найдено более одного ремонта по-умолчанию");
        defaultRepairProcess = repairRules.First<PraviloPoMezhremontnomuResursu>();
      }
      else
        defaultRepairProcess = repairRules.First<PraviloPoMezhremontnomuResursu>();
      // Same selection as above with class "Замена", resolved by the same zero, one or many
      // handling.
      IList<PraviloPoMezhremontnomuResursu> removeRules = this._entityManager.GetEntities<PraviloPoMezhremontnomuResursu>(new RetrieveOptions<PraviloPoMezhremontnomuResursu>(this._dataStructService.GetModel())
      {
        Filter = EntityFilter.Expression.And(new EntityFilter.Expression[2]
        {
          EntityFilter.Expression.And(new EntityFilter.Expression[2]
          {
            EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Tipovie_izdeliya")),
            EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Izdeliya"))
          }),
          EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot.Vid.Klass.Klass"), EntityFilter.Expression.Constant("Замена"))
        }),
        LoadAllProperties = true
      });
      PraviloPoMezhremontnomuResursu defaultRemoveProcess = null;
      if (removeRules.Count == 0)
        this._logger.Error("Не найдено ни одной замены по-умолчанию");
      else if (removeRules.Count > 1)
      {
        this._logger.Warn("Найдено более одной замены по-умолчанию");
        defaultRemoveProcess = removeRules.First<PraviloPoMezhremontnomuResursu>();
      }
      else
        defaultRemoveProcess = removeRules.First<PraviloPoMezhremontnomuResursu>();
      // Queries PraviloPoNaznachennomuResursu with the same filter as the previous query, class
      // "Замена", and the same zero, one or many handling.
      IList<PraviloPoNaznachennomuResursu> utilizationRules = this._entityManager.GetEntities<PraviloPoNaznachennomuResursu>(new RetrieveOptions<PraviloPoNaznachennomuResursu>(this._dataStructService.GetModel())
      {
        Filter = EntityFilter.Expression.And(new EntityFilter.Expression[2]
        {
          EntityFilter.Expression.And(new EntityFilter.Expression[2]
          {
            EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Tipovie_izdeliya")),
            EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Izdeliya"))
          }),
          EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot.Vid.Klass.Klass"), EntityFilter.Expression.Constant("Замена"))
        }),
        LoadAllProperties = true
      });
      PraviloPoNaznachennomuResursu defaultUtilizationProcess = null;
      if (utilizationRules.Count == 0)
        this._logger.Error("Не найдено ни одной утилизации по-умолчанию");
      else if (utilizationRules.Count > 1)
      {
        this._logger.Warn("Найдено более одной утилизации по-умолчанию");
        defaultUtilizationProcess = utilizationRules.First<PraviloPoNaznachennomuResursu>();
      }
      else
        defaultUtilizationProcess = utilizationRules.First<PraviloPoNaznachennomuResursu>();
      // The query runs over BaseRealToirObject but admits only planningType and its child types
      // through PossibleChildTypes.
      EntityType entityType = BaseDalritorModelEntity.GetEntityType<BaseRealToirObject>(this._dataStructService.GetModel());
      RetrieveOptions trudoemkostRuleCatalog = new RetrieveOptions(entityType)
      {
        Filter = filterExpression,
        LoadAllChildTypes = false,
        PossibleChildTypes = planningType.GetChildTypesAndSelf(),
        LoadAllProperties = true,
        LoadArrayProperties = false
      };
      // The rule catalog is limited to the seven rule types listed, and
      // Tipovoj_nabor_rabot.Vid.Klass is also loaded.
      RetrieveOptions ruleCatalog = trudoemkostRuleCatalog.AddCatalogToLoad(this._dataStructService.GetModel().GetEntityType("Bazovaya_strategiya_planirovaniya"));
      ruleCatalog.PossibleChildTypes = new List<EntityType>()
      {
        BaseDalritorModelEntity.GetEntityType<PraviloDlyaSezonnogoTo>(this._dataStructService.GetModel()),
        BaseDalritorModelEntity.GetEntityType<PraviloDobavleniyaRabotKDrugimRabotam>(this._dataStructService.GetModel()),
        BaseDalritorModelEntity.GetEntityType<PraviloPoDostizheniyuNarabotki>(this._dataStructService.GetModel()),
        BaseDalritorModelEntity.GetEntityType<PraviloPoKratnostiNarabotkiPpr>(this._dataStructService.GetModel()),
        BaseDalritorModelEntity.GetEntityType<PraviloPoMezhremontnomuResursu>(this._dataStructService.GetModel()),
        BaseDalritorModelEntity.GetEntityType<PraviloPoNaznachennomuResursu>(this._dataStructService.GetModel()),
        BaseDalritorModelEntity.GetEntityType<PraviloProdleniyaResursa>(this._dataStructService.GetModel())
      };
      ruleCatalog.LoadArrayProperties = false;
      ruleCatalog.LoadAllProperties = true;
      ruleCatalog.AddPropertyToLoad(new CombinedEntityPropertyInfo(ruleCatalog.EntityType, "Tipovoj_nabor_rabot.Vid.Klass"), new bool?(), true);
      // A rule is attached to an object when its Izdeliya array or its Tipovie_izdeliya array
      // matches the container property expressions given here.
      ruleCatalog.Filter = EntityFilter.Expression.Or(new EntityFilter.Expression[2]
      {
        EntityFilter.Expression.ArrayContains(EntityFilter.Expression.EntityProperty("Izdeliya"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("UID", 1)),
        EntityFilter.Expression.ArrayContains(EntityFilter.Expression.EntityProperty("Tipovie_izdeliya"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("Tipovoj_objekt_remonta", 1))
      });
      // Current data per object, including four resource properties, each loaded with all of its
      // own properties, and counter details, filtered through Realjnij_AiKI as in
      // GetPlanningObjectsWithActualDataOnly.
      RetrieveOptions dannieCatalog = trudoemkostRuleCatalog.AddCatalogToLoad(this._dataStructService.GetModel().GetEntityType("Dannie_aktualjnie"));
      dannieCatalog.LoadAllProperties = true;
      dannieCatalog.LoadArrayProperties = false;
      dannieCatalog.AddPropertyToLoad("Resurs_Do_1_remonta", new bool?(), true).LoadAllProperties = true;
      dannieCatalog.AddPropertyToLoad("Resurs_Mezhremontnij", new bool?(), true).LoadAllProperties = true;
      dannieCatalog.AddPropertyToLoad("Resurs_Naznachennij", new bool?(), true).LoadAllProperties = true;
      dannieCatalog.AddPropertyToLoad("Resurs_Garantiya", new bool?(), true).LoadAllProperties = true;
      dannieCatalog.AddPropertyToLoad("Schetchik.Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih", new bool?(), true);
      dannieCatalog.AddPropertyToLoad("Schetchik.Name", new bool?(), true);
      dannieCatalog.AddPropertyToLoad("Schetchik.Individualjnij_Ot_roditelya", new bool?(), true);
      dannieCatalog.Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Realjnij_AiKI"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("UID", 1));
      // With child objects requested, the filter becomes the recursion anchor instead. Objects
      // linked through Vhodit_v_sostav are then loaded recursively starting from those matched by
      // the filter.
      if (createPlanForChildObjects)
      {
        trudoemkostRuleCatalog.Filter = null;
        trudoemkostRuleCatalog.Recursion = new RetrieveOptions.RecursionDefinition()
        {
          AnchorCondition = filterExpression,
          RecursionExpression = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Vhodit_v_sostav"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("UID", 1)),
          ChildTypes = entityType.GetChildTypesAndSelf()
        };
      }
      // A single query loads objects together with both catalogs. The results are grouped by
      // parent, and only entities with a null parent become planning objects.
      ModelEntityManager.EntitiesResult entitiesEx = this._entityManager.GetEntitiesEx(trudoemkostRuleCatalog);
      List<IGrouping<IDetail, ModelEntityManager.EntityResult>> detailGroups = entitiesEx.Entities.GroupBy<ModelEntityManager.EntityResult, IDetail>(it => ((IDetail) it.Entity).Parent).ToList<IGrouping<IDetail, ModelEntityManager.EntityResult>>();
      IGrouping<IDetail, ModelEntityManager.EntityResult> rootGroup = detailGroups.FirstOrDefault<IGrouping<IDetail, ModelEntityManager.EntityResult>>(it => it.Key == null);
      // Deferred Select. CreatePlan materialises it once with ToList, and the default rules
      // captured above are shared by every PlanningObject.
      return rootGroup == null ? (IEnumerable<IPlanningObject>) null : rootGroup.Select<ModelEntityManager.EntityResult, IPlanningObject>(e =>
      {
        this._logger.Trace(string.Format("Обработка состава объекта {0}", e.Entity));
        return new PlanningObject(e, ruleCatalog, dannieCatalog, detailGroups, defaultRepairProcess, defaultRemoveProcess, defaultUtilizationProcess, this._logger, startDate);
      });
    }

    /// <summary>
    /// Loads Znachenie_planovoj_narabotki_dlya_neskoljkih_VS records that reference the root and
    /// overlap the window, and wraps them with the current processes in a ToiRPlanDischargeContext.
    /// </summary>
    public IPlanDischargeContext GetPlanDischargeContext(
      IPlanningObject planningObject,
      List<ISingleProcessInformation> currentProcesses,
      DateTime startDateTime,
      DateTime endDateTime)
    {
      RetrieveOptions<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS> retrieveOptions = new RetrieveOptions<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>(this._dataStructService.GetModel())
      {
        LoadAllProperties = true
      };
      EntityFilter.Expression vozdushnieSuda = EntityFilter.Expression.EntityProperty("Vozdushnie_suda");
      EntityFilter.Expression left = EntityFilter.Expression.EntityProperty("Data_Po");
      EntityFilter.Expression right = EntityFilter.Expression.EntityProperty("Data_S");
      // Overlap test: Data_Po is on or after the start and Data_S is on or before the end. For
      // example, a record from 01.01 to 15.03 with a window of 01.03–31.12 qualifies.
      EntityFilter.Expression expression = (EntityFilter.Expression) new ArrayContainsFunction(vozdushnieSuda, (EntityFilter.Expression) new ConstantExpression(planningObject.Root)) & EntityFilter.Expression.MoreOrEqual(left, startDateTime) & EntityFilter.Expression.LessOrEqual(right, endDateTime);
      retrieveOptions.Filter = expression;
      return new ToiRPlanDischargeContext(planningObject, currentProcesses, this._entityManager.GetEntities<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>(retrieveOptions).ToList<Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>(), this._logger, startDateTime);
    }

    /// <summary>
    /// Deletes Nabor_rabot rows whose Staliya is "Автоматический" with one SQL delete, limited to
    /// the filtered objects when a filter is given. Any failure is logged and rethrown.
    /// </summary>
    protected void DropPlanInformation(
      EntityFilter.Expression filterExpression,
      EntityType planningType,
      bool createPlanForChildObjects)
    {
      // When the filter is null or empty, no object restriction is built and right keeps that
      // value.
      EntityFilter.Expression right = filterExpression;
      if (right != null && !right.IsEmpty())
      {
        // Links each work set to an object through UID and Objekt_remonta inside the subquery
        // condition.
        right = right.And(EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("Objekt_remonta", 1)));
        // Matches work sets whose Objekt_remonta is among the planningType entities that satisfy
        // the filter.
        right = (EntityFilter.Expression) new ListContainsFunction((EntityFilter.Expression) new CreateByTypeListFunction((EntityFilter.Expression) new AggregateTypeArgumentExpression(planningType.Name), right, (EntityFilter.Expression) null, (EntityFilter.Expression) null));
        // Child objects add a second, OR-ed condition covering work sets on
        // Bazovij_element_sostava_objekta_TOiR entities whose Ustanovlen_na_VS ties them to a
        // filtered planningType entity.
        if (createPlanForChildObjects)
        {
          EntityFilter.Expression expression = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), (EntityFilter.Expression) new ArrayContainerPropertyExpression("Objekt_remonta", 1)).And((EntityFilter.Expression) new ListContainsFunction((EntityFilter.Expression) new CreateByTypeListFunction((EntityFilter.Expression) new AggregateTypeArgumentExpression(planningType.Name), filterExpression.And(EntityFilter.Expression.Equal((EntityFilter.Expression) new ArrayContainerPropertyExpression("Ustanovlen_na_VS", 1), EntityFilter.Expression.EntityProperty("UID"))), (EntityFilter.Expression) null, (EntityFilter.Expression) null)));
          ListContainsFunction listContainsFunction = new ListContainsFunction((EntityFilter.Expression) new CreateByTypeListFunction((EntityFilter.Expression) new AggregateTypeArgumentExpression("Bazovij_element_sostava_objekta_TOiR"), expression, (EntityFilter.Expression) null, (EntityFilter.Expression) null));
          right |= (EntityFilter.Expression) listContainsFunction;
        }
      }
      // The Staliya condition is always ANDed on, so work sets with any other Staliya value are
      // never deleted here.
      EntityFilter.Expression deleteFilter = EntityFilter.Expression.And(right, EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Staliya"), "Автоматический"));
      try
      {
        ((SqlQueryBase) this._queryBuilder.GetDeleteEntitiesQuery(this._dataStructService.GetModel().GetEntityType("Nabor_rabot"), deleteFilter)).Execute((IDbExecutor) this._sqlAdapter);
      }
      catch (Exception ex)
      {
        // Rethrown so that CreatePlan stops before planning on top of work sets that were not
        // removed.
        this._logger.Error(ex, "Не удалось удалить плановые наборы работ");
        throw;
      }
    }

    /// <summary>
    /// Returns the existing processes of every detail of the object, meaning work sets whose
    /// Staliya is not "Автоматический". Those without PlanDischarge are logged and skipped.
    /// </summary>
    public IEnumerable<ISingleProcessInformation> GetProcessesInformationForObject(
      IPlanningObject planningObject)
    {
      // The In filter lists the UID of every detail, so processes of child details are loaded
      // together with those of the root.
      RetrieveOptions<Nabor_rabot> options = new RetrieveOptions<Nabor_rabot>(this._dataStructService.GetModel())
      {
        LoadAllChildTypes = true,
        LoadAllProperties = true,
        LoadReferencePropertyEntityTypes = true,
        LoadReferencePropertyDisplayNames = true,
        Filter = EntityFilter.Expression.And(new EntityFilter.Expression[2]
        {
          EntityFilter.Expression.In(EntityFilter.Expression.EntityProperty("Objekt_remonta"), planningObject.Details.Select<IDetail, ConstantExpression>(d => new ConstantExpression(((IUniqueIdentifiable) d).Uid)).ToArray<ConstantExpression>()),
          EntityFilter.Expression.NotEqual(EntityFilter.Expression.EntityProperty("Staliya"), "Автоматический")
        })
      };
      options.AddPropertyToLoad("V_sostave_nabora_rabot.Name", new bool?(), true);
      options.AddPropertyToLoad("Objekt_remonta.Name", new bool?(), true);
      options.AddPropertyToLoad("Narabotka_vid_schetchika.Edinica_izmereniya.Tip_dannih", new bool?(), true);
      // Entities are loaded and wrapped eagerly, and the final ToList fixes the result so that
      // later enumeration does not query again.
      return this._entityManager.GetEntities<Nabor_rabot>(options).Cast<IProcessData>().ToList<IProcessData>().Select<IProcessData, ProcessInformation>(p =>
      {
        // Only processes with PlanDischarge set can be placed on the discharge scale. The others
        // become null and are removed by the Where below.
        if (p.PlanDischarge != null)
          return new ProcessInformation(p, (List<IProcessData>) null);
        this._logger.Warn(string.Format("Для детали {0} сущетсвует процесс {1}, у которого не задана наработка СНЭ на дату начала. Он не будет учтен при планировании", p.ToiRObject.Name, p.ToString()));
        return (ProcessInformation) null;
      }).Where<ProcessInformation>(it => it != null).ToList<ProcessInformation>();
    }
  }
}
