/*
 * Lists duplicate standard-structure details for the user to pick from, and merges the picked ones
 * together with the records that point at them, inside database transactions. DoRefresh fills
 * ItemsSource from the duplicates controller, wrapping each model in an item view model that also
 * receives this view model. The merge command becomes enabled once two or more items are selected.
 * DoMergeDuplicates runs MergeDuplicatesRecursive on a long-operation executor; it groups the
 * selected details by stock name and, for each group, merges duplicate inclusion links, counters
 * and resources before merging the details themselves into one survivor. Conflicts are collected
 * as text and shown afterwards, and the user may then reload the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.DataStruct.Meta;
using Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Models.StandardDetailDuplicates;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Dialogs;
using static Dalritor.Core.DataStruct.StructureProvider.SqlStructureProvider;

namespace Dalritor.Toir.Controls.StandardDetailDuplicates
{
    /// <summary>
    /// View model behind the duplicates window; it keeps no selection state of its own and reads it
    /// from the IsSelected flag of each item.
    /// </summary>
    internal class StandardDetailsDuplicatesViewModel : ViewModelBase
    {
        #region Поля
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IStandardDetailDuplicatesController _standardDetailDuplicatesController;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IStructureProvider _structureProvider;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Both commands are created once in the constructor and exposed through the ICommand
        /// properties below, so bindings always see the same instances.
        /// </summary>
        private readonly RelayCommand _mergeDuplicatesCommand;
        private readonly RelayCommand _refreshCommand;
        #endregion
        #region Свойства
        /// <summary>
        /// DoRefresh rebuilds this collection in place rather than replacing it, so bindings stay
        /// attached. It is also the source for selection, for the merge enable flag and for the
        /// survivor choice during a merge.
        /// </summary>
        public ObservableCollection<StandardDetailDuplicatesItemViewModel> ItemsSource { get; } =
            new ObservableCollection<StandardDetailDuplicatesItemViewModel>();
        #endregion

        public StandardDetailsDuplicatesViewModel(IUIApplicationService uiApplicationService,
            ISqlAdapter sqlAdapter,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IStandardDetailDuplicatesController standardDetailDuplicatesController,
            ILongOperationExecutor longOperationExecutor,
            IStructureProvider structureProvider,
            IConfigurationService configurationService)
        {
            _uiApplicationService = uiApplicationService;
            _sqlAdapter = sqlAdapter;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _standardDetailDuplicatesController = standardDetailDuplicatesController;
            _longOperationExecutor = longOperationExecutor;
            _structureProvider = structureProvider;
            _configurationService = configurationService;
            _mergeDuplicatesCommand = new RelayCommand(DoMergeDuplicates);
            _refreshCommand = new RelayCommand(DoRefresh);
            // Null marks that no merge has run yet.
            IsMergeComplete = null;
            // Loads the list synchronously during construction, so the controller query runs
            // before the view model is returned.
            DoRefresh();
        }

        #region Свойства
        /// <summary>
        ///     Выбор/снятие выбора со всех элементов
        /// </summary>
        public bool AllItemsSelected
        {
            get {
  // All over an empty list returns true, so with no items this reports everything as selected.
  return @ItemsSource.All(item => item.IsSelected); }
            set
            {
                // Sets the flag on every item, then raises a single notification for this
                // property; any notifications for the items themselves depend on the item view
                // model.
                foreach (var item in ItemsSource)
                {
                    item.IsSelected = value;
                }
                OnPropertyChanged(nameof(AllItemsSelected));
            }
        }

        /// <summary>
        ///     Признак доступности возможности объединения элементов
        /// </summary>
        public void OnMergeDuplicatesCommandIsEnablePropertyChanged()
        {
            // MergeDuplicatesCommandIsEnable is computed and has no setter, so a change in any
            // item's selection has to be signalled through this method for bindings to re-read it.
            OnPropertyChanged(nameof(MergeDuplicatesCommandIsEnable));
        }
        #endregion

        #region Команды
        /// <summary>
        ///     Команда контрола
        /// </summary>
        public RelayCommand ExportCommand { get; set; }

        /// <summary>
        ///     Объединение элементов
        /// </summary>
        public ICommand MergeDuplicatesCommand
        {
            get { return _mergeDuplicatesCommand; }
        }

        /// <summary>
        ///     Обновление списка элементов
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
        }

        public bool MergeDuplicatesCommandIsEnable
        {
            // True only when at least two items are selected, since a merge needs a survivor and
            // at least one duplicate.
            get { return ItemsSource.MoreThanOne(o => o.IsSelected); }
        }
        #endregion

        #region Функции объединения

        /// <summary>
        /// Picks the survivor of a group of details as the one with the most dependent records. The
        /// objects must be item view models, which is why the detail merge passes the matching
        /// ItemsSource entries as group info. Example: an item whose counts are 3, 0, 1, 0 and 2
        /// sums to 6 and wins over one summing to 1. OrderByDescending is stable, so on a tie the
        /// earliest item wins. An empty sequence makes First throw.
        /// </summary>
        public IEntity ParentStandardObjectSelector(IEnumerable<object> objects)
        {
            return objects.Cast<StandardDetailDuplicatesItemViewModel>().OrderByDescending(item =>
                item.CountersCount + item.InitialDatasCount + item.RealDetailsCount + item.RealResourcesCount +
                item.StandardResourcesCount).First().StandardToirObjectStructure;
        }

        /// <summary>
        /// Keeps the first entity of the group as the survivor. It is used for links, counters and
        /// resources, where the order is the order in which the entity manager returned them.
        /// </summary>
        public IEntity ParentDefaultSelector(IEnumerable<object> objects)
        {
            return objects.Cast<IEntity>().First();
        }

        /// <summary>
        /// Tri-state merge flag: null before any merge, false while a merge is running, and true
        /// after it ends, including when conflicts were reported.
        /// </summary>
        public bool? IsMergeComplete { get; private set; }

        /// <summary>
        /// Runs on the calling thread up to the await. The merge itself runs inside the executor's
        /// task, and the dialogs are shown only after that task completes.
        /// </summary>
        private async void DoMergeDuplicates()
        {
            IsMergeComplete = false;
            // The selected details are captured in a list before the background work starts, so
            // selection changes made during the merge do not affect it.
            var selectedObjects = ItemsSource.Where(o => o.IsSelected).Select(o => o.StandardToirObjectStructure).ToList();
            var conflictsInfo = "";
            await _longOperationExecutor.ExecuteTaskAsync(status =>
            {
                // The work runs on another thread, so its UI culture is set from configuration;
                // resource strings such as the status title are then looked up in the configured
                // language.
                Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
                status.Title = Resources.GetStandardDetailsDuplicatesCommand_Caption;
                status.Indeterminate = true;
                //Объединяем группами по наименованию
                // Объединение типовых АиКИ в составе предков
                MergeDuplicatesRecursive(selectedObjects, ParentStandardObjectSelector, out conflictsInfo);
                // The task's result is not read here; the conflict text reaches the code after the
                // await through the captured conflictsInfo variable.
                return conflictsInfo;
            });
            if (!string.IsNullOrEmpty(conflictsInfo))
            {
                // The text holds one line per group that failed, each prefixed with the entity
                // type caption and the group name.
                _uiApplicationService.ShowMessageDialog(conflictsInfo, "Конфликт объединения", ButtonsType.Ok);
            }
            IsMergeComplete = true;
            // The list is not reloaded automatically; merged details stay in ItemsSource until the
            // user agrees to refresh.
            if (_uiApplicationService.ShowMessageDialog("Объединение типовых АиКИ завершено. Обновить список? Это может занять некоторое время.",
                "Вопрос", ButtonsType.YesNo, IconType.Question) == DalritorDialogResult.Yes)
            {

                DoRefresh();
            }
        }

        /// <summary>
        /// Groups the details by StockName, keeps only groups with more than one member, and
        /// handles each group in its own transaction. A conflict or an exception rolls back the
        /// current group and returns at once, so groups committed earlier stay merged and later
        /// groups are not processed. conflictsOutInfo is empty on return only when every group
        /// committed; a single-detail input yields no groups and writes nothing.
        /// </summary>
        private void MergeDuplicatesRecursive(IEnumerable<BaseStandardToirObjectStructure> standartDetails, Func<IEnumerable<object>, IEntity> parentSelector, out string conflictsOutInfo)
        {
            conflictsOutInfo = "";
            //Объединяем группами по наименованию
            // Объединение типовых АиКИ в составе предков
            var groupedDetails = standartDetails
                .GroupBy(o => o.StockName)
                .Where(g => g.Count() > 1)
                .ToList();
            // The steps for one stock-name group share one transaction and one conflictsInfo
            // string; a non-empty value after any step triggers the rollback.
            foreach (var groupedDetail in groupedDetails)
            {
                // Opened before the try so that the catch block can roll it back; every return
                // path below also rolls back before leaving.
                SqlTransaction trans = _sqlAdapter.OpenTransaction();
                try
                {
                string conflictsInfo = "";                
                // переносим ссылки на изделия в новое типовое состав при объединении
                // изделий ТОиР
                var includedInOptions = new RetrieveOptions<IncludedInToirObjectStructure>(_dataStructService.GetModel())
                {
                    Filter = Expression.In(Expression.EntityProperty("Izdelie"),
                        groupedDetail.Select(gd => gd.Uid).ToArray()),
                    LoadAllProperties = false,
                    LoadReferencePropertyEntityTypes = true
                };
                // Only these three properties are loaded, because LoadAllProperties is false; the
                // grouping key below reads them.
                includedInOptions.AddPropertyToLoad("Izdelie");
                includedInOptions.AddPropertyToLoad("Izdelie_roditelj");
                includedInOptions.AddPropertyToLoad("Osobennostj_ustanovki");
                // Fetches the inclusion records whose Izdelie is one of the group's details.
                // Grouping by the child's name rather than the child entity lets records that
                // point at different details of this group fall into one group.
                var includedIn = _entityManager.GetEntities<IncludedInToirObjectStructure>(includedInOptions);
                //Получение дубликатов элементов (встречающихся более одного раза), группируя по совпадению сышки и места
                var includedInDetailGroups = includedIn.GroupBy(up => new
                {
                    up.Parent,
                    up.Child.Name,
                    up.Placement
                }).Where(gr => gr.Count() > 1);

                foreach (var group in includedInDetailGroups)
                {
                    var gr = new List<IEntity>(group);
                    List<AdditionalReferencingPropertyInfo> addiRefPropertiesIncludedIn;
                    List<IRuntimePropertyInfo> arrayPropertiesIncludedIn;
                    // Collects the referencing and array properties of Mesto_v_tipovom_sostave
                    // that the merge helper receives for this entity type.
                    GetPropertiesInfoForMergingEntities(_dataStructService.GetModel().GetEntityType("Mesto_v_tipovom_sostave"), out addiRefPropertiesIncludedIn, out arrayPropertiesIncludedIn,
                        _structureProvider);
                    // The label used in messages is the key's name concatenated with the string
                    // form of its placement.
                    MergeDuplicatesInGroup(ParentDefaultSelector, ref conflictsInfo, gr, addiRefPropertiesIncludedIn, arrayPropertiesIncludedIn, group.Key.Name + group.Key.Placement);
                    if (!string.IsNullOrEmpty(conflictsInfo))
                    {
                        conflictsOutInfo += groupedDetail.First().EntityType.GetCaption() + ", имя группы " + groupedDetail.Key.Name + " : " + conflictsInfo + "\r\n";
                        // Rolling back undoes every step already taken for this group, including
                        // link merges that succeeded earlier in the loop.
                        trans.Rollback();
                        return;
                    }
                }
                // аналогично изделий ТОиР более высоких уровней
                var parentIncludedInOptions = new RetrieveOptions<IncludedInToirObjectStructure>(_dataStructService.GetModel())
                {
                    Filter = Expression.In(Expression.EntityProperty("Izdelie_roditelj"),
                        groupedDetail.Select(gd => gd.Uid).ToArray()),
                    LoadAllProperties = false,
                    LoadReferencePropertyEntityTypes = true
                };
                parentIncludedInOptions.AddPropertyToLoad("Izdelie");
                parentIncludedInOptions.AddPropertyToLoad("Izdelie_roditelj");
                parentIncludedInOptions.AddPropertyToLoad("Osobennostj_ustanovki");
                // Second pass over the inclusion records whose Izdelie_roditelj is one of the
                // group's details. They are grouped by parent name, Child and Placement, so links
                // from different details of this group to the same child are merged.
                includedIn = _entityManager.GetEntities<IncludedInToirObjectStructure>(parentIncludedInOptions);
                //Получение дубликатов элементов (встречающихся более одного раза), группируя по совпадению сышки и места
                var parentIncludedInDetailGroups = includedIn.GroupBy(up => new
                {
                    up.Parent.Name,
                    up.Child,
                    up.Placement
                }).Where(gr => gr.Count() > 1);

                foreach (var group in parentIncludedInDetailGroups)
                {
                    var gr = new List<IEntity>(group);
                    List<AdditionalReferencingPropertyInfo> addiRefPropertiesIncludedIn;
                    List<IRuntimePropertyInfo> arrayPropertiesIncludedIn;
                    GetPropertiesInfoForMergingEntities(_dataStructService.GetModel().GetEntityType("Mesto_v_tipovom_sostave"), out addiRefPropertiesIncludedIn, out arrayPropertiesIncludedIn,
                        _structureProvider);
                    MergeDuplicatesInGroup(ParentDefaultSelector, ref conflictsInfo, gr, addiRefPropertiesIncludedIn, arrayPropertiesIncludedIn, group.Key.Name + group.Key.Placement);
                    if (!string.IsNullOrEmpty(conflictsInfo))
                    {
                        conflictsOutInfo += groupedDetail.First().EntityType.GetCaption() + ", имя группы " + groupedDetail.Key.Name + " : " + conflictsInfo + "\r\n";
                        trans.Rollback();
                        return;
                    }
                }

                //объединение счетчиков
                var countersOptions = new RetrieveOptions<Schetchik>(_dataStructService.GetModel())
                {
                    Filter = Expression.In(Expression.EntityProperty("Tipovoj_AiKI"),
                        groupedDetail.Select(gd => gd.Uid).ToArray()),
                    LoadAllProperties = false,
                    LoadReferencePropertyEntityTypes = true
                };
                countersOptions.AddPropertyToLoad("Spravochnik_schetchikov");
                // Counters of the group's details are grouped by detail name and counter
                // dictionary entry, and the first counter in each group is kept.
                var counters = _entityManager.GetEntities<Schetchik>(countersOptions);

                //Получение дубликатов счетчиков (встречающихся более одного раза), группируя по совпадению наименования
                var countersGroups = counters.GroupBy(up => new
                {
                    up.Tipovoj_AiKI.Name,
                    up.Spravochnik_schetchikov
                }).Where(gr => gr.Count() > 1);

                foreach (var group in countersGroups)
                {
                    var detailsInGroup = new List<IEntity>(group);
                    List<AdditionalReferencingPropertyInfo> addiRefPropertiesCounters;
                    List<IRuntimePropertyInfo> arrayPropertiesCounters;
                    GetPropertiesInfoForMergingEntities(_dataStructService.GetModel().GetEntityType("Schetchik"), out addiRefPropertiesCounters, out arrayPropertiesCounters,
                        _structureProvider);
                    // An empty group name is passed, so conflict text for counters carries no
                    // group label from this call.
                    MergeDuplicatesInGroup(ParentDefaultSelector, ref conflictsInfo, detailsInGroup, addiRefPropertiesCounters, arrayPropertiesCounters, "");

                    if (!string.IsNullOrEmpty(conflictsInfo))
                    {
                        conflictsOutInfo += groupedDetail.First().EntityType.GetCaption() + ", имя группы " + groupedDetail.Key.Name + " : " + conflictsInfo + "\r\n";
                        trans.Rollback();
                        return;
                    }
                }

                // объединение ресурсов
                var resourcesOptions = new RetrieveOptions<Resurs>(_dataStructService.GetModel())
                {
                    Filter = Expression.In(Expression.EntityProperty("Tipovoj_AiKI"),
                        groupedDetail.Select(gd => gd.Uid).ToArray()),
                    LoadAllProperties = false,
                    LoadReferencePropertyEntityTypes = true
                };
                resourcesOptions.AddPropertyToLoad("Spravochnik_schetchikov");
                resourcesOptions.AddPropertyToLoad("Data_s");
                resourcesOptions.AddPropertyToLoad("Vid");
                // Resources count as duplicates when the detail name, the counter dictionary
                // entry, Vid and Data_s all match.
                var resources = _entityManager.GetEntities<Resurs>(resourcesOptions);
                //Получение дубликатов ресурсов (встречающихся более одного раза), группируя по совпадению наименования, состава счетчика, вида, даты с
                var resourcesGroups = resources.GroupBy(up => new
                                                                {
                                                                    up.Tipovoj_AiKI.Name,
                                                                    up.Spravochnik_schetchikov,
                                                                    up.Vid,
                                                                    up.Data_s
                                                                }).Where(gr => gr.Count() > 1);

                foreach (var group in resourcesGroups)
                {
                    var detailsInGroup = new List<IEntity>(group);

                    List<AdditionalReferencingPropertyInfo> addiRefPropertiesResources;
                    List<IRuntimePropertyInfo> arrayPropertiesResources;
                    GetPropertiesInfoForMergingEntities(_dataStructService.GetModel().GetEntityType("Resurs"), out addiRefPropertiesResources, out arrayPropertiesResources,
                        _structureProvider);
                    MergeDuplicatesInGroup(ParentDefaultSelector, ref conflictsInfo, detailsInGroup, addiRefPropertiesResources, arrayPropertiesResources, "");

                    if (!string.IsNullOrEmpty(conflictsInfo))
                    {
                        conflictsOutInfo += groupedDetail.First().EntityType.GetCaption() + ", имя группы " + groupedDetail.Key.Name + " : " + conflictsInfo + "\r\n";
                        trans.Rollback();
                        return;
                    }
                }

                List<AdditionalReferencingPropertyInfo> addiRefPropertiesDetails;
                List<IRuntimePropertyInfo> arrayPropertiesDetails;
                GetPropertiesInfoForMergingEntities(_dataStructService.GetModel().GetEntityType("Bazovij_tipovoj_sostav_objekta_TOiR"), 
                    out addiRefPropertiesDetails, out arrayPropertiesDetails, _structureProvider);
                // The details are merged last, after their dependent records have been
                // deduplicated. The survivor comes from parentSelector applied to the matching
                // ItemsSource entries, and the conflict text goes straight into conflictsOutInfo,
                // which is still empty at this point.
                MergeDuplicatesInGroup(parentSelector, ref conflictsOutInfo, groupedDetail.ToArray(), addiRefPropertiesDetails, arrayPropertiesDetails, groupedDetail.Key.Name,
                    ItemsSource.Where(item => groupedDetail.Any(groupItem => groupItem == item.StandardToirObjectStructure)));
                if (!string.IsNullOrEmpty(conflictsOutInfo))
                {
                    trans.Rollback();
                    return;
                }
                // Commits only when no step for this group produced conflict text.
                trans.Commit();
                }
                catch (Exception ex)
                {
                    // An exception from any query or merge rolls back the group and ends
                    // processing; the exception message is recorded against the group's caption
                    // and name.
                    trans.Rollback();
                    conflictsOutInfo += groupedDetail.First().EntityType.GetCaption() + ", имя группы " + groupedDetail.Key.Name + " : " + ex.Message + "\r\n";
                    return;
                }
            }
        }

        /// <summary>
        /// Builds, for entityType and each of its base types except the root types, the property
        /// lists the merge helper needs. These are the direct non-additional references to the
        /// type, wrapped with cascade delete policy and joined with non-array references from
        /// additional types, plus the array-type references. Each array property is kept only on
        /// the type that declares it, so an inherited one is not listed again for a derived type.
        /// </summary>
        private static void GetPropertiesInfoForMergingEntities(EntityType entityType, out List<AdditionalReferencingPropertyInfo> refProps,
            out List<IRuntimePropertyInfo> arrayProperties, IStructureProvider structureProvider)
        {
            // перебираем все свойства всех типов сущностей
            IEnumerable<AdditionalReferencingPropertyInfo> addiRefProperties1 = 
                entityType.GetBaseTypesAndSelf().Where(t => !DataStructConstants.RootTypeNames.Contains(t.Name))
                .SelectMany(structureProvider.GetNonAdditionalPropertiesReferansedDirectlyOnType)
                .Select(prop => new AdditionalReferencingPropertyInfo(DeletePolicy.Cascade, prop, prop.Name));

            // Second source: referencing properties held in additional types, without array
            // properties, which are gathered separately below.
            IEnumerable<AdditionalReferencingPropertyInfo> addiRefProperties2 = 
                entityType.GetBaseTypesAndSelf().Where(t => !DataStructConstants.RootTypeNames.Contains(t.Name))
                .SelectMany(t => SqlStructureProvider.ReferencingPropertiesFromAdditionalTypesListGet(t)
                .Where(info => !info.Property.IsArrayTypeProperty()));

            // Union drops entries that appear in both sources, as judged by
            // AdditionalReferencingPropertyInfo equality, and ToList fixes the result.
            refProps = addiRefProperties1.Union(addiRefProperties2).ToList();

            // перебираем все свойства всех типов сущностей
            arrayProperties =
                entityType.GetBaseTypesAndSelf().Where(t => !DataStructConstants.RootTypeNames.Contains(t.Name))
                    .SelectMany(t => t.GetReferences(true, true, false)
                    .Where(r => r.IsArrayTypeProperty())
                    .Where(p => p.DeclaringType == p.ReflectedType)).ToList();
        }

        /// <summary>
        /// Splits a group into a survivor and the rest, and hands them to
        /// StandardDetailDuplicatesHelper.MergeDuplicatesSimple with the given property lists.
        /// groupInfo lets the survivor be chosen from a different sequence than the entities being
        /// merged; when it is omitted, the group itself is used.
        /// </summary>
        private void MergeDuplicatesInGroup(Func<IEnumerable<object>, IEntity> parentSelector, ref string conflictsOutInfo, IEnumerable<IEntity> group,
            List<AdditionalReferencingPropertyInfo> refProps, List<IRuntimePropertyInfo> arrayProperties, string groupName, IEnumerable<object> groupInfo = null)
        {
            if (groupInfo == null)
            {
                groupInfo = group;
            }
            var detailsInGroup = new List<IEntity>();
            var parent = parentSelector(groupInfo);
            detailsInGroup.AddRange(group);
            // Removes the survivor so that it is never merged into itself; if the selector returns
            // an entity that is not in the group, nothing is removed.
            detailsInGroup.Remove(parent);
            string conflicts;
            StandardDetailDuplicatesHelper.MergeDuplicatesSimple(parent, detailsInGroup, refProps,
                arrayProperties, out conflicts, _sqlAdapter, _entityManager, _structureProvider);
            if (!string.IsNullOrEmpty(conflicts))
            {
                // Conflicts are appended with the first entity's type caption and the group name;
                // callers check the string afterwards to decide whether to roll back.
                conflictsOutInfo += group.First().EntityType.GetCaption() + ", имя группы " + groupName + " : " + conflicts + "\r\n";
                return;
            }
        }

        /// <summary>
        /// Rebuilds the list from the controller, so any selections made before a refresh are lost.
        /// </summary>
        private void DoRefresh()
        {
            var itemsSource = _standardDetailDuplicatesController.GetDuplicates();
            ItemsSource.Clear();
            foreach (StandardDetailDuplicatesItemModel item in itemsSource)
            {
                // Each item receives this view model as its owner.
                ItemsSource.Add(new StandardDetailDuplicatesItemViewModel(item, this));
            }
        }
        #endregion
    }
}
