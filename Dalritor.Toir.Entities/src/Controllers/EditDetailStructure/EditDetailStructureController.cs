/*
 * Builds the tree of detail models used to edit the composition of a repair object. The tree
 * starts at a root object. GetModel first makes one recursive query through
 * GetToirObjectDescendantsAdv, which returns the descendants with their latest install history,
 * manual data and finished repair. It then loads the same data for the root separately, groups the
 * descendants by parent in CreateChildrenMap, and builds models depth-first: GetDetailModel and
 * CreateTreeOfChildren call each other. The other two public entry points build the tree from
 * descendants they are given, without the extra data. Folder info objects are cached in a
 * dictionary that lasts as long as the controller, so nodes with the same folder code share one
 * instance.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Models.EditDetailStructure;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Boolean = System.Boolean;

namespace Dalritor.Toir.Entities.Controllers.EditDetailStructure
{
  /// <summary>
  /// Each pair of GetDetailModel and CreateTreeOfChildren overloads does the same walk. One pair
  /// marks discharges from a set of objects; the other uses the manual-data and repair
  /// dictionaries.
  /// </summary>
  public class EditDetailStructureController : IEditDetailStructureController
  {
    private readonly ISecurityService _securityService;
    private readonly IEntityManager _entityManager;
    private readonly IDataStructService _dataStructService;

    /// <summary>
    /// Maps a trimmed folder code to its FolderInfoModel. The dictionary is filled lazily by
    /// CreateFolderStructure and never cleared, so it spans every model built by this instance.
    /// </summary>
    private readonly Dictionary<string, FolderInfoModel> _allFolders;

    public EditDetailStructureController(ISecurityService securityService, IEntityManager entityManager, IDataStructService dataStructService)
    {
      _securityService = securityService;
      _entityManager = entityManager;
      _dataStructService = dataStructService;

      _allFolders = new Dictionary<string, FolderInfoModel>();
    }

    /// <summary>
    /// Returns the full editing model for rootObject. In DetailOnWarehouse mode, a new root element
    /// gets an unsaved movement to its warehouse as its offered history.
    /// </summary>
    public EditDetailStructureModel GetModel(BaseRealToirObject rootObject, EditDetailStructureMode mode = EditDetailStructureMode.Common)
    {
      // Описание структуры запроса с вложенными запросами/объединениями можно прочитать здесь:
      // https://msdn.microsoft.com/ru-ru/library/ms186243(v=sql.110).aspx#Joined

      var models = _dataStructService.GetModel();
      Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> treeHistories;
      Dictionary<BaseRealToirObject, DannieRuchnie> ruchnieDannie;
      Dictionary<BaseRealToirObject, Nabor_rabot> raboty;
      // The recursive query starts at rootObject's direct children, so the root itself is missing
      // from all three dictionaries. Lines below add its entries by hand.
      var allDetails = GetToirObjectDescendantsAdv(rootObject, out treeHistories, out ruchnieDannie, out raboty);

      var passportCharacteristics = KlassifikatorPriznakovPasporta.GetAll(_entityManager, models).ToArray();
      var counterKinds = SpravochnikVidovSchetchikov.GetAll(_entityManager, models);
      var result = new EditDetailStructureModel {DateTime = DateTime.Now, Descendants = allDetails, PassportCharacteristics = passportCharacteristics, CounterKinds = counterKinds};
      // The root's manual data is the record linked to it whose Data equals the root's
      // first-certificate date, which is the same rule the recursive query uses for descendants.
      var parentFilter = Expression.And(Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), rootObject),
                                        Expression.Equal(Expression.EntityProperty("Data"), rootObject.Data_pervoj_spravki));
      var dannieListForRoot = _entityManager.GetEntities<DannieRuchnie>(parentFilter, null, -1, false);
      // Add would throw if the root already had a key. It has none, because the recursive query's
      // anchor excludes the root, and the entry may be null when no record matches.
      ruchnieDannie.Add(rootObject, dannieListForRoot.FirstOrDefault());
      
      IEnumerable<MovementHistory> offeredMovementHistories;
      var currentElementOfToirObject = rootObject as BaseElementOfRealToirObjectStructure;

      // The unsaved history is offered only for a new element placed on a warehouse. For stored
      // objects the existing histories are read instead.
      if (currentElementOfToirObject != null && currentElementOfToirObject.IsNew && mode == EditDetailStructureMode.DetailOnWarehouse)
      {
        var newMovementHistory = _entityManager.CreateEntity<MovementHistory>();
        newMovementHistory.Action = "Перемещение";
        newMovementHistory.ActionTarget = currentElementOfToirObject;
        newMovementHistory.Data_peremescheniya = DateTime.Now;
        newMovementHistory.StorageSite = currentElementOfToirObject.StorageSite as Warehouse;
        offeredMovementHistories = new[] { newMovementHistory };
      }
      else
      {
        // The history action to look up follows the mode: moves for a detail on a warehouse,
        // installations otherwise.
        var action = mode == EditDetailStructureMode.DetailOnWarehouse ? "Перемещение" : "Установка";
        var filter = Expression.And(
          Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), rootObject),
          Expression.Equal(Expression.EntityProperty("Dejstvie"), action)
          );

        offeredMovementHistories = _entityManager.GetEntities<MovementHistory>(filter, null, -1, false);
      }

      // Descendants add one latest install each; the root adds at most its two newest histories.
      // With root histories on days 30, 20 and 10, days 30 and 20 are kept, so the root's
      // MovementHistory is day 30 and its MinimumInstallDate is day 20.
      var takenMovementHistories = treeHistories.Values.Concat(
        offeredMovementHistories.OrderByDescending(h => h.Data_peremescheniya).Take(2)).ToList();

      // ReSharper disable AssignNullToNotNullAttribute
      var laborRepairFilter = Expression.And(
          Expression.Equal(Expression.EntityProperty("Objekt_remonta"), rootObject),
          Expression.Equal(Expression.EntityProperty("Staliya"), Expression.Constant(MagicStrings.ProcessFinished)),
          Expression.Equal(Expression.EntityProperty("Tipovoj_nabor_rabot.Vid.Klass.Klass"), Expression.Constant(MagicStrings.ProcessTypeRepair)));

      var options = new RetrieveOptions<Nabor_rabot>(models)
      {
          Filter = laborRepairFilter,
          LoadAllProperties = true
      };

      var naborsRabotForRoot = _entityManager.GetEntities(options);
      // Only the finished repair with the latest actual end is kept for the root, and the value is
      // null when there is none. Descendants get their value from the recursive query.
      raboty.Add(rootObject, naborsRabotForRoot.OrderByDescending(nr => nr.Okonchanie_aktualjnoe).FirstOrDefault());
      // ReSharper restore AssignNullToNotNullAttribute

      var childrenMap = CreateChildrenMap(allDetails);
        // Passing true makes the root visible in the filtered tree whatever its resources.
        // Children use the default false, so they are visible only through their own resources or
        // visible descendants.
        result.RootDetailModel = GetDetailModel(rootObject, childrenMap, takenMovementHistories, ruchnieDannie, raboty, true);

      return result;
    }

    /// <summary>
    /// Builds a lighter tree from rootObject.GetDescendants() with no histories, manual data or
    /// repairs. The root node here gets no folder info or icon.
    /// </summary>
    public EditDetailStructureModel GetProlongResourcesModel(BaseRealToirObject rootObject)
    {
      var result = new EditDetailStructureModel();
      result.DateTime = DateTime.Now;
      result.Descendants = rootObject.GetDescendants();
      result.PassportCharacteristics = KlassifikatorPriznakovPasporta.GetAll(_entityManager, _dataStructService.GetModel()).ToArray();

      var childrenMap = CreateChildrenMap(result.Descendants);

      var detailModel = new DetailModel
      {
        ToirObject = rootObject,
        Name = rootObject is Aircraft ? "Планер" : rootObject.ToString(),
        Children = CreateTreeOfChildren(rootObject, childrenMap, null, new List<MovementHistory>(), true).ToList()
      };

      result.RootDetailModel = detailModel;
      return result;
    }

    /// <summary>
    /// Builds a tree for target from the descendants and histories given. The manual-data
    /// dictionary is empty and raboty is null, so neither discharges nor repair dates are set.
    /// </summary>
    public DetailModel CreateDetailModel(BaseRealToirObject target, IEnumerable<BaseElementOfRealToirObjectStructure> descendants, IEnumerable<MovementHistory> movementHistories)
    {
      var childrenMap = CreateChildrenMap(descendants);

      // Reuses the sequence when it already is an array, which avoids a second enumeration.
      var movementHistoriesArray = movementHistories as MovementHistory[] ?? movementHistories.ToArray();

      return GetDetailModel(target, childrenMap, new List<MovementHistory>(movementHistoriesArray),
          new Dictionary<BaseRealToirObject, DannieRuchnie>(),
          null);
    }

    /// <summary>
    /// Groups objects by ParentObject so the tree walk can look up a node's children. Fuel and
    /// lubricant objects (Gsm) are left out of the tree entirely.
    /// </summary>
    private Dictionary<BaseRealToirObject, List<BaseRealToirObject>> CreateChildrenMap([NotNull] IEnumerable<BaseRealToirObject> details)
    {
      var childrenMap = new Dictionary<BaseRealToirObject, List<BaseRealToirObject>>();
      foreach (var toirObject in details.Where(o => !(o is Gsm)))
      {
        // Objects without a parent are keyed under an entity newly created by the entity manager
        // rather than under a real parent, so a lookup from the root does not reach them.
        BaseRealToirObject parentObject = toirObject.ParentObject ?? _entityManager.CreateEntity<BaseRealToirObject>();

        List<BaseRealToirObject> childList;
        if (!childrenMap.TryGetValue(parentObject, out childList))
        {
          childList = new List<BaseRealToirObject>();
          childrenMap.Add(parentObject, childList);
        }

        childList.AddDistinct(toirObject);
      }

      return childrenMap;
    }

    /// <summary>
    /// Overload used by GetProlongResourcesModel: discharges are marked from a set of objects
    /// rather than from manual data.
    /// </summary>
    private DetailModel GetDetailModel(BaseRealToirObject toirObject, IDictionary<BaseRealToirObject, List<BaseRealToirObject>> childrenMap, HashSet<BaseRealToirObject> toirObjectsWithInitialDischarges, List<MovementHistory> movementHistories, bool isReductiveModel = false)
    {
      var model = new DetailModel
      {
        ToirObject = toirObject,
        Name = toirObject is Aircraft ? "Планер" : toirObject.ToString(),
        Children = CreateTreeOfChildren(toirObject, childrenMap, toirObjectsWithInitialDischarges, movementHistories).ToList()
      };

      CreateFolderStructure(model);

      // Children are already built by the initializer, so visibility propagates upward. A node
      // shows if it, or anything below it, has a resource.
      model.IsVisibleInFilteredTree = isReductiveModel || model.HasResource || model.Children.Any(c => c.IsVisibleInFilteredTree);

      model.SetIcon(UIObjectInfo.GetInfo(toirObject).Icon);

      if (toirObjectsWithInitialDischarges != null)
      {
        // Set only when a set is supplied. With null, the property keeps its default.
        model.IsThereAnyInitialDischarge = toirObjectsWithInitialDischarges.Contains(toirObject);
      }

      var histories = movementHistories.Where(h => h.ActionTarget == toirObject).ToList();
      model.MovementHistory = histories.FirstOrDefault();

      // не может же установка на вышестоящее быть ДО даты нашей первичной установки на текущий склад?
      var previousInstall = histories.Skip(1).FirstOrDefault();
      model.MinimumInstallDate = previousInstall?.Data_peremescheniya;

      return model;
    }

    /// <summary>
    /// Overload used by GetModel and CreateDetailModel. It takes per-object manual data and latest
    /// finished repair, either of which may be absent or null.
    /// </summary>
    private DetailModel GetDetailModel(BaseRealToirObject toirObject, IDictionary<BaseRealToirObject, List<BaseRealToirObject>> childrenMap, List<MovementHistory> movementHistories, Dictionary<BaseRealToirObject, DannieRuchnie> additionalInformation, Dictionary<BaseRealToirObject, Nabor_rabot> raboty, bool isReductiveModel = false)
    {
      var model = new DetailModel
      {
        ToirObject = toirObject,
        Name = toirObject is Aircraft ? "Планер" : toirObject.ToString(),
        Children = CreateTreeOfChildren(toirObject, childrenMap, movementHistories, additionalInformation, raboty).ToList()
      };

      CreateFolderStructure(model);

      model.IsVisibleInFilteredTree = isReductiveModel || model.HasResource || model.Children.Any(c => c.IsVisibleInFilteredTree);

      model.SetIcon(UIObjectInfo.GetInfo(toirObject).Icon);

      DannieRuchnie additionalInfoForModel;
      if (additionalInformation != null && additionalInformation.TryGetValue(model.ToirObject, out additionalInfoForModel))
      {
        // An entry that exists but holds null means the object was returned with no matching
        // manual data, so it is marked as having no initial discharge.
        model.IsThereAnyInitialDischarge = (additionalInfoForModel != null);
      }

      Nabor_rabot naborRabotForModel;
      if (raboty != null && raboty.TryGetValue(model.ToirObject, out naborRabotForModel))
      {
        // Objects without a finished repair keep a null LastRepairDate.
        model.LastRepairDate = naborRabotForModel?.Okonchanie_aktualjnoe;
      }

      var histories = movementHistories.Where(h => Equals(h.ActionTarget, toirObject)).ToList();
      model.MovementHistory = histories.FirstOrDefault();

      // не может же установка на вышестоящее быть ДО даты нашей первичной установки на текущий склад?
      var previousInstall = histories.Skip(1).FirstOrDefault();
      model.MinimumInstallDate = previousInstall?.Data_peremescheniya;

      return model;
    }

    /// <summary>
    /// Null or whitespace-only codes get an EmptyFolderInfo. Other codes are trimmed, so "A " and
    /// "A" map to the same cached FolderInfoModel.
    /// </summary>
    private void CreateFolderStructure([NotNull] DetailModel detailModel)
    {
      var folder = (detailModel.ToirObject.Kod_PDO_papka ?? "").Trim();
      if (string.IsNullOrEmpty(folder))
      {
        detailModel.FolderInfo = new EmptyFolderInfo();
      }
      else
      {
        FolderInfoModel fim;
        if (!_allFolders.TryGetValue(folder, out fim))
        {
          fim = new FolderInfoModel(folder);
          _allFolders.Add(folder, fim);
        }

        detailModel.FolderInfo = fim;
      }
    }

    private IEnumerable<DetailModel> CreateTreeOfChildren(BaseRealToirObject toirObject, IDictionary<BaseRealToirObject, List<BaseRealToirObject>> childrenMap, HashSet<BaseRealToirObject> toirObjectsWithInitialDischarges, List<MovementHistory> movementHistories, bool isReductiveModel = false)
    {
      List<BaseRealToirObject> children;
      // An object with no entry in the map is a leaf and yields an empty sequence.
      if (!childrenMap.TryGetValue(toirObject, out children))
      {
        children = new List<BaseRealToirObject>();
      }

      // ToList forces the recursive build of every child subtree before the children are sorted.
      var itemSourceList = children.Select(o => GetDetailModel(o, childrenMap, toirObjectsWithInitialDischarges, movementHistories, isReductiveModel)).ToList();
      var leafWithResourceList = new List<DetailModel>();
      var nonLeafsWithResourceList = new List<DetailModel>();
      var withoutResourceList = new List<DetailModel>();

      foreach (var item in itemSourceList)
      {
        if (item.HasResource)
        {
          if (item.ToirObject is ResursnijUzelIliDetalj)
          {
            nonLeafsWithResourceList.Add(item);
          }
          else
          {
            leafWithResourceList.Add(item);
          }
        }
        else
        {
          withoutResourceList.Add(item);
        }
      }
      // Children are ordered in three groups, each sorted by Name: resource items that are not
      // ResursnijUzelIliDetalj, then ResursnijUzelIliDetalj with a resource, then items without
      // one. For example, "Z" (resource, plain), "A" (resource, ResursnijUzelIliDetalj) and "B"
      // (no resource) come out as Z, A, B.
      return
        leafWithResourceList.OrderBy(item => item.Name).Concat(nonLeafsWithResourceList.OrderBy(item => item.Name)).Concat(withoutResourceList.OrderBy(item => item.Name));
    }

    private IEnumerable<DetailModel> CreateTreeOfChildren(BaseRealToirObject toirObject, IDictionary<BaseRealToirObject, List<BaseRealToirObject>> childrenMap, List<MovementHistory> movementHistories, Dictionary<BaseRealToirObject, DannieRuchnie> additionalInformation, Dictionary<BaseRealToirObject, Nabor_rabot> raboty, bool isReductiveModel = false)
    {
      List<BaseRealToirObject> children;
      if (!childrenMap.TryGetValue(toirObject, out children))
      {
        children = new List<BaseRealToirObject>();
      }

      // isReductiveModel is passed down unchanged, so its value applies to every node below this
      // one.
      var itemSourceList = children.Select(o => GetDetailModel(o, childrenMap, movementHistories, additionalInformation, raboty, isReductiveModel)).ToList();
      var leafWithResourceList = new List<DetailModel>();
      var nonLeafsWithResourceList = new List<DetailModel>();
      var withoutResourceList = new List<DetailModel>();

      foreach (var item in itemSourceList)
      {
        if (item.HasResource)
        {
          if (item.ToirObject is ResursnijUzelIliDetalj)
          {
            nonLeafsWithResourceList.Add(item);
          }
          else
          {
            leafWithResourceList.Add(item);
          }
        }
        else
        {
          withoutResourceList.Add(item);
        }
      }
      return
        leafWithResourceList.OrderBy(item => item.Name).Concat(nonLeafsWithResourceList.OrderBy(item => item.Name)).Concat(withoutResourceList.OrderBy(item => item.Name));
    }

        /// <summary>
        /// Loads every structure element under toirObject in one recursive query, together with
        /// three related lists for each element. It returns only elements that have at least one
        /// install history.
        /// </summary>
        public List<BaseElementOfRealToirObjectStructure> GetToirObjectDescendantsAdv(BaseRealToirObject toirObject, out Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> movementHistory, out Dictionary<BaseRealToirObject, DannieRuchnie> ruchnieDannie, out Dictionary<BaseRealToirObject, Nabor_rabot> naboryRabot)
        {
            // The anchor selects elements directly inside toirObject. The recursion step then
            // matches elements whose Vhodit_v_sostav equals a UID from the previous level, walking
            // down the composition tree level by level.
            var recursion = new RetrieveOptions.RecursionDefinition
            {
                AnchorCondition = Expression.Equal(Expression.EntityProperty("Vhodit_v_sostav"), toirObject),
                RecursionExpression = Expression.Equal(Expression.EntityProperty("Vhodit_v_sostav"), new ArrayContainerPropertyExpression("UID", 1)),
            };

            var options = new RetrieveOptions<BaseElementOfRealToirObjectStructure>(_dataStructService.GetModel())
            {
                LoadAllChildTypes = true,
                Recursion = recursion,
            };

    // Only the listed properties, including fields reached through the typical repair object, are
    // loaded for each element.
    options.AddPropertyToLoad("Name", null, true);
    options.AddPropertyToLoad("EntityIcon", null, true);
    options.AddPropertyToLoad("Kod_PDO_papka", null, true);
    options.AddPropertyToLoad("Kod_PDO_nomer_v_papke", null, true);
    options.AddPropertyToLoad("Priznak_pasporta", null, true);
    options.AddPropertyToLoad("Proveryatj_unikaljnostj_zavodskogo_nomera", null, true);
    options.AddPropertyToLoad("Inventarnij_nomer", null, true);
    options.AddPropertyToLoad("Zavodskoj_nomer", null, true);
    options.AddPropertyToLoad("Data_nachala_ekspluatacii", null, true);
    options.AddPropertyToLoad("Data_vipuska", null, true);
    options.AddPropertyToLoad("Data_pervoj_spravki", null, true);
    options.AddPropertyToLoad("Data_krajnego_remonta", null, true);
    options.AddPropertyToLoad("Vhodit_v_sostav", null, true);
    options.AddPropertyToLoad("Kolichestvo_provedennih_KR", null, true);
    options.AddPropertyToLoad("Tipovoj_objekt_remonta", null, true);
    options.AddPropertyToLoad("Tipovoj_objekt_remonta.Name", null, true);
    options.AddPropertyToLoad("Tipovoj_objekt_remonta.Kolichestvo_schetchikov", null, true);
    options.AddPropertyToLoad("Tipovoj_objekt_remonta.Remontoprigodnostj", null, true);
    options.AddPropertyToLoad("temp_Tekuschee_mesto_v_tipovom_sostave", null, true);
    options.AddPropertyToLoad("Data_ustanovki_na_VS", null, true);

    // Manual data matches when its Data equals the root's first-certificate date, the element's
    // own first-certificate date, or the element's install-on-aircraft date. The | operator joins
    // the conditions as alternatives.
    var dannieFilter = Expression.Equal(Expression.EntityProperty("Data"), Expression.Constant(toirObject.Data_pervoj_spravki));
    dannieFilter = dannieFilter | Expression.Equal(Expression.EntityProperty("Data"), new ArrayContainerPropertyExpression("Data_pervoj_spravki", 1));
    dannieFilter = dannieFilter | Expression.Equal(Expression.EntityProperty("Data"), new ArrayContainerPropertyExpression("Data_ustanovki_na_VS", 1));

    var dannieCatalogOptions = options.AddCatalogToLoad(new RetrieveProperty("Realjnij_AiKI", _dataStructService.GetModel().GetEntityType("Dannie_ruchnie"), options) { Filter = dannieFilter }, _securityService);

    var movementEntityType = _dataStructService.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI");

    // Install histories are sorted newest first, so taking the first item later gives the latest
    // install.
    var movementProperty = new RetrieveProperty("Objekt_peremescheniya", movementEntityType, options)
    {
        Filter = Expression.Equal(Expression.EntityProperty("Dejstvie"), "Установка"),
        OrderBy = new List<OrderByProperty>
    {
        new OrderByProperty(new CombinedEntityPropertyInfo(movementEntityType, "Data_peremescheniya"), SortDirection.Descending)
    },
    };
    movementProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementEntityType, "Data_peremescheniya"), null);
    movementProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementEntityType, "Objekt_peremescheniya"), null);
    movementProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementEntityType, "Mesto_ustanovki"), null);
    movementProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(movementEntityType, "Dejstvie"), null);
    var movementCatalogOptions = options.AddCatalogToLoad(movementProperty, _securityService);

    var naborRabotEntityType = _dataStructService.GetModel().GetEntityType("Nabor_rabot");

    // Only finished repair work sets are loaded, newest actual end first, and only that end date
    // is read.
    var naborRabotProperty = new RetrieveProperty("Objekt_remonta", naborRabotEntityType, options)
    {
        Filter = Expression.And(
        Expression.Equal(Expression.EntityProperty("Staliya"), Expression.Constant(MagicStrings.ProcessFinished)),
        Expression.Equal(Expression.EntityProperty("Tipovoj_nabor_rabot.Vid.Klass.Klass"), Expression.Constant(MagicStrings.ProcessTypeRepair))
        ),
        OrderBy = new List<OrderByProperty>
    {
        new OrderByProperty(new CombinedEntityPropertyInfo(naborRabotEntityType, "Okonchanie_aktualjnoe"), SortDirection.Descending)
    },
    };
    naborRabotProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(naborRabotEntityType, "Okonchanie_aktualjnoe"), null);
    var naborRabotCatalogOptions = options.AddCatalogToLoad(naborRabotProperty, _securityService);

    var entitiesResult = _entityManager.GetEntitiesEx<BaseElementOfRealToirObjectStructure>(options);
    var all = entitiesResult.AsEntityCollection().Cast<BaseElementOfRealToirObjectStructure>().ToList();

    // Only elements with at least one install history get an entry, holding their newest install.
    // ToDictionary throws if an element appears twice.
    movementHistory = entitiesResult.Entities.Where(
    pair => pair.Catalogs[movementCatalogOptions].Any()).ToDictionary(pair => pair.Entity as BaseElementOfRealToirObjectStructure, pair => pair.Catalogs[movementCatalogOptions].Select(item => item.Entity).FirstOrDefault() as MovementHistory);
    // Every returned element gets an entry here, holding null when no manual data matched.
    // GetDetailModel reads that null as no initial discharge.
    ruchnieDannie = entitiesResult.Entities.ToDictionary(pair => pair.Entity as BaseRealToirObject, pair => pair.Catalogs[dannieCatalogOptions].Select(item => item.Entity).FirstOrDefault() as DannieRuchnie);
    naboryRabot = entitiesResult.Entities.ToDictionary(pair => pair.Entity as BaseRealToirObject, pair => pair.Catalogs[naborRabotCatalogOptions].Select(item => item.Entity).FirstOrDefault() as Nabor_rabot);
    // Elements without an install history are dropped from the list, and so from the tree. Their
    // manual-data and repair entries stay in the dictionaries.
    return all.Where(movementHistory.ContainsKey).ToList();
        }
    }
}
