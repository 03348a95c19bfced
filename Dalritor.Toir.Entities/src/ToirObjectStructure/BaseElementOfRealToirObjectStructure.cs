/*
 * Keeps the installation state of an element in a structure of real objects (parent, placement,
 * aircraft, storage site, install date, quantity) and moves elements between warehouses, parents
 * and aircraft while writing MovementHistory records. The move operations first reject any date
 * that is not later than the element's latest recorded movement. They then change ParentObject and
 * PlacementInStandardStructure and call SetVsForDetailAndChildrenAndGsmPlacements, which pushes
 * the aircraft, storage site and install date down to the element and every descendant and returns
 * them. The returned entities and the history records go to EntityManager.SaveEntities in one
 * call. The internally set static PropertyInfo members key the base indexer that every instance
 * property reads and writes through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Helpers;
using Dalritor.Core.QueryBuilder;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{

  /// <summary>
  /// Базовый класс для типов, входящих в состав объекта ТОиР, для которых необходимо хранение даты установки, количества, мест установки, мест хранения, мест склада
  /// </summary>
  public class BaseElementOfRealToirObjectStructure : BaseRealToirObject, IDetail
  {
    public const string Type = "Bazovij_element_sostava_objekta_TOiR";

    /// <summary>
    /// Extends the base PropertyName constants so inherited and new names are reached through one
    /// nested class. Volume and PlacementInStandardStructure use stored names that differ from the
    /// C# member names, so nameof is not used for them.
    /// </summary>
    public class PropertyName : BaseRealToirObject.PropertyName
    {
      public const string Data_ustanovki_na_VS = nameof(Data_ustanovki_na_VS);
      public const string Kod_mestonahozhdeniya = nameof(Kod_mestonahozhdeniya);
      public const string Kod_kartochki_KUNAT = nameof(Kod_kartochki_KUNAT);
      public const string Ustanovlen_na_VS = nameof(Ustanovlen_na_VS);
      public const string Volume = "Kolichestvo";
      public const string PlacementInStandardStructure = "temp_Tekuschee_mesto_v_tipovom_sostave";
    }

    public BaseElementOfRealToirObjectStructure(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
    {
    }

    #region PropertyInfo

    /// <summary>
    /// Дата установки на ВС
    /// </summary>
    public static IModelPropertyInfo Data_ustanovki_na_VSPropertyInfo { get; internal set; }

    /// <summary>
    /// Код местонахождения
    /// </summary>
    public static IModelPropertyInfo Kod_mestonahozhdeniyaPropertyInfo { get; internal set; }

    /// <summary>
    /// Код карточки КУНАТ
    /// </summary>
    public static IModelPropertyInfo Kod_kartochki_KUNATPropertyInfo { get; internal set; }

    /// <summary>
    /// ВС, на котором установлена
    /// </summary>
    public static IModelPropertyInfo Ustanovlen_na_VSPropertyInfo { get; internal set; }

    /// <summary>
    /// Количество
    /// </summary>
    public static IModelPropertyInfo VolumePropertyInfo { get; internal set; }

    /// <summary>
    /// Место в составе
    /// </summary>
    public static IModelPropertyInfo PlacementInStandardStructurePropertyInfo { get; internal set; }

    #endregion

    #region Properties

    /// <summary>
    /// Дата установки на ВС
    /// </summary>
    public DateTime? Data_ustanovki_na_VS
    {
      // Unboxing to DateTime? accepts only null or a boxed DateTime stored under this key; any
      // other stored type throws InvalidCastException.
      get => (DateTime?)this[Data_ustanovki_na_VSPropertyInfo];                              
      set => this[Data_ustanovki_na_VSPropertyInfo] = value;
    }

    /// <summary>
    /// Код местонахождения
    /// </summary>
    public string Kod_mestonahozhdeniya
    {
      get => (string)this[Kod_mestonahozhdeniyaPropertyInfo];
      set => this[Kod_mestonahozhdeniyaPropertyInfo] = value;
    }

    /// <summary>
    /// Код карточки КУНАТ
    /// </summary>
    public string Kod_kartochki_KUNAT
    {
      get => (string)this[Kod_kartochki_KUNATPropertyInfo];
      set => this[Kod_kartochki_KUNATPropertyInfo] = value;
    }

    /// <summary>
    /// ВС, на котором установлена
    /// </summary>
    public Aircraft Ustanovlen_na_VS
    {
      // Reference cast: a stored entity that is not an Aircraft throws InvalidCastException rather
      // than yielding null.
      get => (Aircraft) this[Ustanovlen_na_VSPropertyInfo];
      set => this[Ustanovlen_na_VSPropertyInfo] = value;
    }

    /// <summary>
    /// Количество
    /// </summary>
    public decimal? Volume 
    {
      // The stored value must be null or a boxed decimal; a boxed int or double under this key
      // would throw on unboxing.
      get => (decimal?)this[VolumePropertyInfo];
      set => this[VolumePropertyInfo] = value;
    }

    /// <summary>
    /// Место в составе
    /// </summary>
    public IncludedInToirObjectStructure PlacementInStandardStructure
    {
      // PlacementInStandardStructureWrapper below forwards to this property, so code typed as the
      // base class can set it.
      get => (IncludedInToirObjectStructure) this[PlacementInStandardStructurePropertyInfo];
      set => this[PlacementInStandardStructurePropertyInfo] = value;
    }

    #endregion

    /// <summary>
    /// Propagates an installation to the detail and its whole subtree and returns that subtree,
    /// detail first, unsaved. When a new parent is given, installDateTime is combined through
    /// DateTimeHelper.MaxDateTime with the movement date of every ancestor that has a history
    /// entry, so the subtree's date reflects the containers it sits in. Every caller in this file
    /// passes null for warehouse.
    /// </summary>
    private static IEnumerable<IEntity> SetVsForDetailAndChildrenAndGsmPlacements(BaseElementOfRealToirObjectStructure detail, BaseRealToirObject newParent, DateTime? installDateTime, Aircraft aircraft, Warehouse warehouse, IExpressionParsing expressionParsing)
    {
      if (newParent != null)
      {
        foreach (var parent in newParent.GetParentsCorrect(expressionParsing, out var parentMovementHistories))
        {
          if (parent is BaseElementOfRealToirObjectStructure parentElementOfRealToirObjectStructure 
              && parentMovementHistories.TryGetValue(parentElementOfRealToirObjectStructure, out var movementHistory))
          {
            installDateTime = DateTimeHelper.MaxDateTime(installDateTime, movementHistory.Data_peremescheniya);
          }
        }
      }

      // GetDescendantsCorrect also fills movementHistoriesList, which GetInstallDate uses for each
      // item. The cast fails at runtime if the returned sequence is not of this element type.
      // ToList makes the loop and the return share one materialized list.
      var detailAndDescendants = ((IEnumerable<BaseElementOfRealToirObjectStructure>)detail.GetDescendantsCorrect(expressionParsing, out var movementHistoriesList))
        .Prepend(detail)
        .ToList();

      foreach (var descendant in detailAndDescendants)
      {
        // Each item gets the same aircraft and storage site. With the null warehouse passed by
        // callers here, every item's StorageSite is cleared, which is why UninstallAiki sets its
        // own site after this call.
        descendant.Ustanovlen_na_VS = aircraft;

        descendant.StorageSite = warehouse;

        // Without an aircraft the date is cleared. Otherwise the item's own chain date from
        // GetInstallDate is combined with the possibly adjusted installDateTime.
        descendant.Data_ustanovki_na_VS = aircraft == null
          ? (DateTime?)null
          : DateTimeHelper.MaxDateTime(GetInstallDate(descendant, movementHistoriesList), installDateTime);
      }

      return detailAndDescendants;
    }

    /// <summary>
    /// Walks upward from the detail through its movement histories. Each step folds that history's
    /// Data_peremescheniya into the result and follows Mesto_ustanovki to the next element. The
    /// walk stops at null, at an element with no dictionary entry, or at an element whose
    /// IsAircraft is true, whose own history is not folded in. It returns the date gathered so far,
    /// or null if the first element is already absent.
    /// </summary>
    private static DateTime? GetInstallDate(BaseElementOfRealToirObjectStructure detail, Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> movementHistories)
    {
      DateTime? installDate = null;

      while (detail != null && movementHistories.ContainsKey(detail))
      {
        if (detail.IsAircraft)
        {
          return installDate;
        }

        var movementHistory = movementHistories[detail];
        installDate = DateTimeHelper.MaxDateTime(installDate, movementHistory.Data_peremescheniya);
        // Mesto_ustanovki must be null or of this element type; anything else throws
        // InvalidCastException here.
        detail = (BaseElementOfRealToirObjectStructure) movementHistory.Mesto_ustanovki;
      }

      return installDate;
    }

    /// <summary>
    /// Снять АиКИ с ВС
    /// </summary>
    public bool UninstallFromAircraft(MovementHistory historyItem, Warehouse selectedStore, IExpressionParsing expressionParsing, out string error)
    {
      // Any movement dated on or after the removal date blocks removal. Unlike the install
      // methods, this one reports the problem through error and a false result instead of
      // throwing.
      var latestMovementHistoryAfterDate = GetLatestMovementHistoryAfterDate(historyItem.Data_peremescheniya);

      if (latestMovementHistoryAfterDate != null)
      {
        error = $"Невозможно снять АиКИ \"{this}\", так как имеется более поздняя история перемещения \"{latestMovementHistoryAfterDate}\"." +
                $"{Environment.NewLine}{Environment.NewLine}Возможные пути решения проблемы:{Environment.NewLine}" +
                $"1. Отмените все перемещения данной АиКИ позднее даты {historyItem.Data_peremescheniya} и повторите операцию снятия АиКИ с ВС;{Environment.NewLine}" +
                $"2. Измените дату снятия АиКИ с ВС на дату позднее {latestMovementHistoryAfterDate.Data_peremescheniya}.";
        return false;
      }

      // A history item without Snyat_s_VS is read as the element already being in storage, so
      // nothing is changed or saved.
      if (historyItem.Snyat_s_VS == null)
      {
        error = $"Невозможно снять АиКИ \"{this}\" c ВС так как оно уже находится на складе.";
        return false;
      }

      historyItem.UpdatePropertiesBeforeSave();

      var entitiesToSave = new List<IEntity>();
      // UninstallAiki returns the ancestors whose Komplektnij flag changed plus the cleared
      // subtree; the history item is added so all are saved in one call.
      entitiesToSave.AddRange(UninstallAiki(selectedStore, expressionParsing));
      entitiesToSave.Add(historyItem);

      EntityManager.SaveEntities(entitiesToSave, true, true);

      error = null;

      return true;
    }

    /// <summary>
    /// Installs into an aircraft place. The date check throws AikiMovementException instead of
    /// returning an error. The target parent, structure placement and aircraft come from
    /// placeForDetail, and the history item is saved ahead of the subtree returned by InstallAiki.
    /// The last SaveEntities flag is false here but true in InstallOnAiki and
    /// UninstallFromAircraft.
    /// </summary>
    public void InstallOnAircraft(MovementHistory historyItem, SimplePlaceForDetail placeForDetail, IExpressionParsing expressionParsing)
    {
      var latestMovementHistoryAfterDate = GetLatestMovementHistoryAfterDate(historyItem.Data_peremescheniya);
      if (latestMovementHistoryAfterDate != null)
      {
        throw new AikiMovementException($"Невозможно установить АиКИ \"{this}\", так как имеется более поздняя история перемещения \"{latestMovementHistoryAfterDate}\"." +
                                        $"{Environment.NewLine}{Environment.NewLine}Возможные пути решения проблемы:{Environment.NewLine}" +
                                        $"1. Отмените все перемещения данной АиКИ позднее даты {historyItem.Data_peremescheniya} и повторите операцию установки АиКИ на ВС;{Environment.NewLine}" +
                                        $"2. Измените дату установки АиКИ на ВС на дату позднее {latestMovementHistoryAfterDate.Data_peremescheniya}.");
      }

      var parent = placeForDetail.RealParent;
      var placementInStandardStructure = placeForDetail.StructurePlacement;
      var aircraft = placeForDetail.Aircraft;

      var result = InstallAiki(parent, placementInStandardStructure, historyItem.Data_peremescheniya, aircraft, expressionParsing);

      historyItem.UpdatePropertiesBeforeSave();

      EntityManager.SaveEntities(result.Prepend(historyItem), true, false);
    }

    /// <summary>
    /// Installs into another element, not onto an aircraft. InstallAiki gets a null aircraft, so
    /// the whole subtree loses Ustanovlen_na_VS and Data_ustanovki_na_VS, and the history item
    /// records the parent as Mesto_ustanovki.
    /// </summary>
    public void InstallOnAiki(MovementHistory historyItem, SimplePlaceForDetail placeForDetail, IExpressionParsing expressionParsing)
    {
      var latestMovementHistoryAfterDate = GetLatestMovementHistoryAfterDate(historyItem.Data_peremescheniya);
      if (latestMovementHistoryAfterDate != null)
      {
        throw new AikiMovementException($"Невозможно установить АиКИ \"{this}\", так как имеется более поздняя история перемещения \"{latestMovementHistoryAfterDate}\"." +
                                        $"{Environment.NewLine}{Environment.NewLine}Возможные пути решения проблемы:{Environment.NewLine}" +
                                        $"1. Отмените все перемещения данной АиКИ позднее даты {historyItem.Data_peremescheniya} и повторите операцию установки АиКИ на ВС;{Environment.NewLine}" +
                                        $"2. Измените дату установки АиКИ на ВС на дату позднее {latestMovementHistoryAfterDate.Data_peremescheniya}.");
      }

      var parent = placeForDetail.RealParent;
      var placementInStandardStructure = placeForDetail.StructurePlacement;

      var result = InstallAiki(parent, placementInStandardStructure, historyItem.Data_peremescheniya, null, expressionParsing);

      historyItem.Mesto_ustanovki = parent;

      historyItem.UpdatePropertiesBeforeSave();

      EntityManager.SaveEntities(result.Prepend(historyItem), true, true);
    }

    public void MoveSilentlyToEmptyPlace(SimplePlaceForDetail targetStructurePlacement, DateTime movementDate, IExpressionParsing expressionParsing)
    {
      // Read before SetVsForDetailAndChildrenAndGsmPlacements overwrites Ustanovlen_na_VS with the
      // target aircraft, because the uninstall record needs the source aircraft.
      var sourceAircraft = Ustanovlen_na_VS;

      var latestMovementHistoryAfterDate = GetLatestMovementHistoryAfterDate(movementDate);

      if (latestMovementHistoryAfterDate != null)
      {
        throw new AikiMovementException($"Невозможно переместить АиКИ \"{this}\", так как имеется более поздняя история перемещения \"{latestMovementHistoryAfterDate}\"." +
                                        $"{Environment.NewLine}{Environment.NewLine}Возможные пути решения проблемы:{Environment.NewLine}" +
                                        $"1. Отмените все перемещения данной АиКИ позднее даты {movementDate} и повторите операцию перемещения АиКИ между ВС;{Environment.NewLine}" +
                                        $"2. Измените дату перемещения АиКИ между ВС на дату позднее " +
                                        $"{latestMovementHistoryAfterDate.Data_peremescheniya}.");
      }

      // The move passes through the transit warehouse, which the uninstall record points at.
      // Without it the move is refused before anything is changed.
      var warehouse = Warehouse.GetVirtualTransitWarehouse(EntityManager, EntityType.GetModel());

      if (warehouse == null)
      {
        throw new AikiMovementException(
          $"Невозможно переместить АиКИ \"{this}\", так как не удалось найти Виртуальный транзитный склад с кодом -1.");
      }

      var uninstallHistoryItem = MovementHistory.CreateUninstallAikiFromAircraft(this, sourceAircraft, warehouse, movementDate, EntityManager);
      // The install record is dated one second after the uninstall record, so the two sort in
      // order when histories are ordered by date. The subtree install date is shifted by the same
      // second.
      var installHistoryItem = MovementHistory.CreateInstallAikiOnAircraft(this, targetStructurePlacement, movementDate.AddSeconds(1), EntityManager);

      // Parent and placement are set before propagation, in the same order as InstallAiki.
      ParentObject = targetStructurePlacement.RealParent;
      PlacementInStandardStructure = targetStructurePlacement.StructurePlacement;

      var result = SetVsForDetailAndChildrenAndGsmPlacements(this, targetStructurePlacement.RealParent, movementDate.AddSeconds(1), targetStructurePlacement.Aircraft,
        null, expressionParsing);

      uninstallHistoryItem.UpdatePropertiesBeforeSave();

      installHistoryItem.UpdatePropertiesBeforeSave();

      // Union drops repeated entities, so the two history records and the subtree, which includes
      // this element, are each saved once in a single call.
      EntityManager.SaveEntities(new IEntity[] { uninstallHistoryItem, installHistoryItem }.Union(result), true, false);
    }

    /// <summary>
    /// Swaps the occupants of two places. Both occupants must pass the later-history check. Each
    /// then gets an uninstall record into the transit warehouse at movementDate and an install
    /// record into the other's place at movementDate plus one second. Each occupant takes the other
    /// place's parent, placement and aircraft, with its storage site cleared.
    /// </summary>
    public void ExchangeWithOtherAiki(SimplePlaceForDetail firstAiki, SimplePlaceForDetail secondAiki, DateTime movementDate, IExpressionParsing expressionParsing)
    {
      var latestMovementHistoryAfterDateForFirst = firstAiki.OccupiedBy.GetLatestMovementHistoryAfterDate(movementDate);
      if (latestMovementHistoryAfterDateForFirst != null)
      {
        throw new AikiMovementException($"Невозможно переместить АиКИ \"{firstAiki.OccupiedBy}\", так как имеется более поздняя история перемещения \"{latestMovementHistoryAfterDateForFirst}\"." +
                                        $"{Environment.NewLine}{Environment.NewLine}Возможные пути решения проблемы:{Environment.NewLine}" +
                                        $"1. Отмените все перемещения данной АиКИ позднее даты {movementDate} и повторите операцию перемещения АиКИ между ВС;{Environment.NewLine}" +
                                        $"2. Измените дату перемещения АиКИ между ВС на дату позднее " +
                                        $"{latestMovementHistoryAfterDateForFirst.Data_peremescheniya}.");
      }

      var latestMovementHistoryAfterDateForSecond = secondAiki.OccupiedBy.GetLatestMovementHistoryAfterDate(movementDate);
      if (latestMovementHistoryAfterDateForSecond != null)
      {
        throw new AikiMovementException($"Невозможно переместить АиКИ \"{secondAiki.OccupiedBy}\", так как имеется более поздняя история перемещения \"{latestMovementHistoryAfterDateForSecond}\"." +
                                        $"{Environment.NewLine}{Environment.NewLine}Возможные пути решения проблемы:{Environment.NewLine}" +
                                        $"1. Отмените все перемещения данной АиКИ позднее даты {movementDate} и повторите операцию перемещения АиКИ между ВС;{Environment.NewLine}" +
                                        $"2. Измените дату перемещения АиКИ между ВС на дату позднее " +
                                        $"{latestMovementHistoryAfterDateForSecond.Data_peremescheniya}.");
      }

      var warehouse = Warehouse.GetVirtualTransitWarehouse(EntityManager, EntityType.GetModel());

      if (warehouse == null)
      {
        throw new AikiMovementException(
          $"Невозможно переместить АиКИ \"{this}\", так как не удалось найти Виртуальный транзитный склад с кодом -1.");
      }

      // The source aircraft come from the place objects, and the records are built before the
      // reassignment below, so they describe the places as they were before the swap.
      var uninstallHistoryItemForFirst = MovementHistory.CreateUninstallAikiFromAircraft(firstAiki.OccupiedBy, firstAiki.Aircraft, warehouse, movementDate, EntityManager);
      var installHistoryItemForFirst = MovementHistory.CreateInstallAikiOnAircraft(firstAiki.OccupiedBy, secondAiki, movementDate.AddSeconds(1), EntityManager);

      var uninstallHistoryItemForSecond = MovementHistory.CreateUninstallAikiFromAircraft(secondAiki.OccupiedBy, secondAiki.Aircraft, warehouse, movementDate, EntityManager);
      var installHistoryItemForSecond = MovementHistory.CreateInstallAikiOnAircraft(secondAiki.OccupiedBy, firstAiki, movementDate.AddSeconds(1), EntityManager);

      firstAiki.OccupiedBy.ParentObject = secondAiki.RealParent;
      firstAiki.OccupiedBy.PlacementInStandardStructureWrapper = secondAiki.StructurePlacement;
      firstAiki.OccupiedBy.StorageSite = null;
      firstAiki.OccupiedBy.UstanovlenNaVSWrapper = secondAiki.Aircraft;

      // The occupant must be of this element type or the cast throws. The returned list starts
      // with the occupant, so the occupant is saved through firstResult.
      var firstResult = 
        SetVsForDetailAndChildrenAndGsmPlacements((BaseElementOfRealToirObjectStructure)firstAiki.OccupiedBy, secondAiki.RealParent, movementDate.AddSeconds(1), secondAiki.Aircraft, null,
          expressionParsing);

      secondAiki.OccupiedBy.ParentObject = firstAiki.RealParent;
      secondAiki.OccupiedBy.PlacementInStandardStructureWrapper = firstAiki.StructurePlacement;
      secondAiki.OccupiedBy.StorageSite = null;
      secondAiki.OccupiedBy.UstanovlenNaVSWrapper = firstAiki.Aircraft;

      var secondResult = 
        SetVsForDetailAndChildrenAndGsmPlacements((BaseElementOfRealToirObjectStructure)secondAiki.OccupiedBy, firstAiki.RealParent, movementDate.AddSeconds(1), firstAiki.Aircraft, null,
          expressionParsing);

      uninstallHistoryItemForFirst.UpdatePropertiesBeforeSave();
      installHistoryItemForFirst.UpdatePropertiesBeforeSave();

      uninstallHistoryItemForSecond.UpdatePropertiesBeforeSave();
      installHistoryItemForSecond.UpdatePropertiesBeforeSave();

      // The save includes this instance, the second occupant, the four history records and both
      // subtrees; Union removes entities that appear more than once.
      EntityManager.SaveEntities(
        new IEntity[] { this, secondAiki.OccupiedBy, uninstallHistoryItemForFirst, installHistoryItemForFirst, uninstallHistoryItemForSecond, installHistoryItemForSecond }
          .Union(firstResult).Union(secondResult),
        true, false);
    }

    /// <summary>
    /// The pattern test also returns an empty sequence when StandardToirObject is null. Otherwise
    /// the method finds the aircraft modifications that contain this standard structure and loads
    /// the aircraft with those modifications. It returns them sorted by presentation string and
    /// materialized.
    /// </summary>
    public IEnumerable<Aircraft> GetSuitableAircraftsForAiki()
    {
      if (!(StandardToirObject is BaseStandardToirObjectStructure structure))
      {
        return Enumerable.Empty<Aircraft>();
      }

      var aircrafts = Aircraft.GetAircraftsWithModifications(BaseStandardToirObjectStructure.GetContainingAircraftModifications(new List<BaseStandardToirObjectStructure>{structure}, EntityManager, EntityType.GetModel()).ToArray(), EntityManager, EntityType.GetModel());

      return aircrafts.OrderBy(a => a.GetPresentationString()).ToList();
    }

    /// <summary>
    /// Reverse lookup in the correspondence map: returns the first key whose value is this
    /// element's entity type, or null when none matches.
    /// </summary>
    public EntityType GetSuitableEntityTypeForStandardObjects()
    {
      foreach (var pair in ToirObjectStructureDictionary.GetCorrespondence(EntityManager, EntityType.GetModel()))
      {
        if (pair.Value == EntityType)
        {
          return pair.Key;
        }
      }

      return null;
    }

    /// <summary>
    /// Uses the same lookup as GetSuitableEntityTypeForStandardObjects, stops at the first match,
    /// and loads every entity of that key type with all properties. The Cast runs lazily and throws
    /// during enumeration if an entity is of another type.
    /// </summary>
    public IEnumerable<BazovijTipovojElementSostavaObjektaToiR> GetSuitableStandardObjects()
    {
      foreach (var pair in ToirObjectStructureDictionary.GetCorrespondence(EntityManager, EntityType.GetModel()))
      {
        if (pair.Value == EntityType)
        {
          var retrieveOptions = new RetrieveOptions(pair.Key) { PossibleChildTypes = null, LoadAllProperties = true };
          return EntityManager.GetEntities(retrieveOptions).Cast<BazovijTipovojElementSostavaObjektaToiR>();
        }
      }

      return Enumerable.Empty<BazovijTipovojElementSostavaObjektaToiR>();
    }

    /// <summary>
    /// Sets parent and placement on this element and propagates aircraft and install date to its
    /// subtree. It neither checks later histories nor saves, so callers must save the returned
    /// entities.
    /// </summary>
    public IEnumerable<IEntity> InstallAiki(BaseRealToirObject realParent, IncludedInToirObjectStructure placementInStandardStructure, DateTime? installDateTime, Aircraft aircraft, IExpressionParsing expressionParsing)
    {
      ParentObject = realParent;
      PlacementInStandardStructure = placementInStandardStructure;

      return SetVsForDetailAndChildrenAndGsmPlacements(this, realParent, installDateTime, aircraft, null, expressionParsing);
    }

    /// <summary>
    /// Detaches this element from its parent and returns, unsaved, everything that must be saved.
    /// Each ancestor whose Komplektnij is true or null is set to false and collected; ancestors
    /// already false are not collected.
    /// </summary>
    public IEnumerable<IEntity> UninstallAiki(Warehouse storageSite, IExpressionParsing expressionParsing)
    {
      List<IEntity> entitiesToSave = new List<IEntity>();

      var parent = ParentObject;

      while (parent != null)
      {
        if (parent.Komplektnij != false)
        {
          parent.Komplektnij = false;
          entitiesToSave.Add(parent);
        }

        parent = parent.ParentObject;
      }

      ParentObject = null;
      PlacementInStandardStructure = null;
      Data_ustanovki_na_VS = null;

      // Null parent, date and aircraft clear Ustanovlen_na_VS, Data_ustanovki_na_VS and
      // StorageSite across the subtree.
      var result = SetVsForDetailAndChildrenAndGsmPlacements(this, null, null, null, null, expressionParsing);

      // Must follow the propagation, which sets the StorageSite of every item, this one included,
      // to null.
      StorageSite = storageSite;

      entitiesToSave.AddRange(result);

      // Distinct keeps one reference per entity if an ancestor also appears in the subtree list.
      return entitiesToSave.Distinct();
    }

    /// <summary>
    /// Examines only the single latest history and returns it when its date is on or after
    /// dateTime. Example: with the latest movement on day 12, a request for day 11 or day 12
    /// returns it, and a request for day 13 returns null. A null date on either side returns null,
    /// which callers treat as no obstacle.
    /// </summary>
    public override MovementHistory GetLatestMovementHistoryAfterDate(DateTime? dateTime)
    {
      var latestMovementHistory = GetLatestMovementHistory();

      if (latestMovementHistory != null)
      {
        var latestMovementHistoryData_pemescheniya = latestMovementHistory.Data_peremescheniya;

        if (latestMovementHistoryData_pemescheniya != null && dateTime != null && latestMovementHistoryData_pemescheniya >= dateTime)
        {
          return latestMovementHistory;
        }
      }

      return null;
    }

    /// <summary>
    /// Обновление даты установки истории перемещения
    /// </summary>
    /// <param name="movementHistory"></param>
    /// <param name="installDate"></param>
    public void SetHistoryInstallDate(MovementHistory movementHistory, DateTime? installDate)
    {
      // Changes a history item's date in memory without saving. A null installDate throws, and a
      // history with no date is left unchanged. Otherwise the new date is refused when another
      // history of this element falls on or between the old and new dates, in either order.
      if (installDate == null)
      {
        throw new AikiMovementException("Дата установки на ВС должна быть задана");
      }

      if (movementHistory.Data_peremescheniya == null)
      {
        return;
      }

      var newValue = installDate.Value;
      var oldValue = movementHistory.Data_peremescheniya.Value;

      var historyCrossingIntervalBetweenOldAndNewInstallDate =
        GetMovementHistories()
          .ToArray()
          .FirstOrDefault(history => history != movementHistory && DateBetween(history.Data_peremescheniya, newValue, oldValue));

      if (historyCrossingIntervalBetweenOldAndNewInstallDate != null)
      {
        throw new AikiMovementException($"Между предыдущей и новой датой установки имеется история перемещения \"{historyCrossingIntervalBetweenOldAndNewInstallDate}\"");
      }

      movementHistory.Data_peremescheniya = newValue;
    }

    /// <summary>
    /// DateTime.Compare returns -1, 0 or 1, so equal results mean value lies strictly between x and
    /// y, whichever is larger, and a zero means it equals an endpoint. Example: x day 5, y day 10,
    /// value day 7 gives -1 and -1, so true. Swapping x and y gives 1 and 1, also true. Value day
    /// 12 gives -1 and 1, so false. A null value never counts as between.
    /// </summary>
    private static bool DateBetween(DateTime? value, DateTime x, DateTime y)
    {
      if (value == null)
      {
        return false;
      }

      var valueNonNullable = value.Value;

      var compareWithX = DateTime.Compare(x, valueNonNullable);
      var compareWithY = DateTime.Compare(valueNonNullable, y);

      return compareWithX == 0 || compareWithY == 0 || compareWithX == compareWithY;
    }

    /// <summary>
    /// Loads at most one history whose Objekt_peremescheniya is this element, with the newest
    /// Data_peremescheniya first. The query backend decides which record wins on equal dates. The
    /// listed properties, including the nested Mesto_v_sostave.Osobennostj_ustanovki path, are
    /// loaded with the record.
    /// </summary>
    public override MovementHistory GetLatestMovementHistory()
    {
      var filter = Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), this);
      var historyEntityType = EntityType.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI");
      var dataPeremeschenijaPropertyInfo = historyEntityType.GetProperty("Data_peremescheniya", true);
      var order = new[]
      {
        new OrderByProperty(dataPeremeschenijaPropertyInfo, SortDirection.Descending)
      };
      var retrieveOptions = new RetrieveOptions<MovementHistory>(EntityType.GetModel())
      {
        Filter = filter,
        OrderBy = order,
        LoadAllProperties = true,
        Top = 1
      };
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Dejstvie"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Objekt_peremescheniya"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Data_peremescheniya"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Ustanovlen_na_VS"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Mesto_ustanovki"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Peremeschenie_zaregistrovanno"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Mesto_v_sostave"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Mesto_skladirovaniya"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Prichina_snyatiya_ustanovki"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Akt_snyatiya_ustanovki"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Inventarnij_nomer"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType, "Kod_sobitiya"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Tekuschee_sostoyanie_izdeliya_1"));
      retrieveOptions
        .AddPropertyToLoad(new CombinedEntityPropertyInfo(historyEntityType,
          "Mesto_v_sostave.Osobennostj_ustanovki"));

      return EntityManager.GetEntities(retrieveOptions).FirstOrDefault();
    }

    /// <summary>
    /// These forwarders let code typed as the base class, such as ExchangeWithOtherAiki working
    /// through OccupiedBy, read and set placement and aircraft.
    /// </summary>
    public override IncludedInToirObjectStructure PlacementInStandardStructureWrapper
    {
      get => PlacementInStandardStructure;
      set => PlacementInStandardStructure = value;
    }

    public override Aircraft UstanovlenNaVSWrapper
    {
      get => Ustanovlen_na_VS;
      set => Ustanovlen_na_VS = value;
    }

    #region IDetail

    /// <summary>
    /// Получить список объектов, которые можно выбрать как родительский для данной АиКИ
    /// </summary>
    public IEnumerable<BaseElementOfRealToirObjectStructure> GetSuitableParentsForAiki()
    {
      // Returns candidate parents: elements whose Tipovoj_objekt_remonta is among the standard
      // types allowed as parents for this element's standard object, whose Komplektnij is false,
      // and that are not on an aircraft. LoadAllChildTypes includes derived element types in the
      // result.
      if (StandardToirObject == null)
      {
        return Enumerable.Empty<BaseElementOfRealToirObjectStructure>();
      }

      // Unlike GetSuitableAircraftsForAiki, this uses a direct cast, so a StandardToirObject of
      // another type throws InvalidCastException.
      var standardTypes = BaseStandardToirObjectStructure.GetSuitableForInstalationParents(new List<BaseStandardToirObjectStructure> { (BaseStandardToirObjectStructure)StandardToirObject }, EntityManager).Cast<IEntity>().ToArray();

      var expression = Expression.In(Expression.EntityProperty("Tipovoj_objekt_remonta"), standardTypes) &
                       Expression.Equal(Expression.EntityProperty("Komplektnij"), false) &
                       Expression.IsNull(Expression.EntityProperty("Ustanovlen_na_VS"));

      var retrieveOption = new RetrieveOptions<BaseElementOfRealToirObjectStructure>(EntityType.GetModel()) { Filter = expression, LoadAllChildTypes = true };

      return EntityManager.GetEntities(retrieveOption);
    }

    public override void OnBeforeDelete()
    {
      // Deletion is allowed only for elements that have a storage site; the check runs before the
      // base handler.
      if (StorageSite == null)
      {
        throw new RestrictionDeletePolicyViolation("Запрещено удалять АиКИ, расположенные не на складе");
      }

      base.OnBeforeDelete();
    }
    #endregion

    /// <summary>
    /// Explicit interface member that gives IDetailBase the inherited Name.
    /// </summary>
    string IDetailBase.Name => base.Name;
  }
}
