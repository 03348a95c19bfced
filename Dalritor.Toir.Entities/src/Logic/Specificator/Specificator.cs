/*
 * Builds specification trees for aircraft and structure elements from the links of the standard
 * structure, then uses those trees in two ways. SpecifyAircraft turns a tree into new real
 * structure entities with installation history, replacing what is currently installed. GetPlaces
 * matches existing real details against a tree to report occupied places, vacant places and
 * details that fit nowhere. Tree building goes CreateChildTrees → CreateMultipliedTree →
 * GetAlternativeVariants/GetDirectAlternatives, recursing through the same StandardStructureInfo.
 * Other members delete dependent entities in chunks and copy standard-object attributes onto an
 * aircraft or element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class Specificator : ISpecificator
    {
        /// <summary>
        /// Shared services used by every public method; the class keeps no other state between
        /// calls.
        /// </summary>
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;

        public Specificator(IEntityManager entityManager, IDataStructService dataStructService,
            ISecurityService securityService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _securityService = securityService;
        }

        #region Создание деревьев спецификации

        /// <summary>
        /// Entry point for tree building; null structure info is replaced by a fresh load from the
        /// current model, so callers building several trees can pass one instance to avoid
        /// reloading it each time.
        /// </summary>
        public IEnumerable<INode> CreateChildTrees(BaseStandardToirObject standardObject,
            bool createEmptyNodeForNotMandatory, StandardStructureInfo standardStructureInfo = null)
        {
            if (standardObject == null)
                throw new ArgumentNullException("standardObject");
            if (standardStructureInfo == null)
                standardStructureInfo = StandardStructureInfo.GetStandardStructureInfo(_entityManager,
                    _dataStructService.GetModel());

            // Top-level call: no inherited possible places, no inherited logical place, and
            // multiplicity is taken from each link rather than forced to one.
            return CreateChildTrees(new StandardToirObjectWrapper(standardObject), standardStructureInfo, null, null,
                false, createEmptyNodeForNotMandatory);
        }

        /// <summary>
        /// Finds every structure link whose parent is the given standard object and builds one or
        /// more nodes per link; the results of all links are flattened into one array, so the whole
        /// subtree is built eagerly here.
        /// </summary>
        private IEnumerable<INode> CreateChildTrees(StandardToirObjectWrapper wrappedStandardObject,
            StandardStructureInfo standardStructureInfo, IEnumerable<StructureLinkWrapper> possiblePlacesForChildren,
            StructureLinkWrapper logicalPlaceForChildren, bool overrideNumberWithOne,
            bool createEmptyNodeForNotMandatory)
        {
            var standardObjectChildrenPlaces = standardStructureInfo.AllStructureLinksWrapped
                .Where(link => link.Parent == wrappedStandardObject);
            return standardObjectChildrenPlaces.SelectMany(link => CreateMultipliedTree(link, link.Child,
                                                                        standardStructureInfo, true,
                                                                        possiblePlacesForChildren,
                                                                        logicalPlaceForChildren, overrideNumberWithOne,
                                                                        createEmptyNodeForNotMandatory))
                .ToArray();
        }

        /// <summary>
        /// Builds the nodes for one structure link. When the link's place has more than one
        /// alternative, it yields AlternativeNodes, otherwise DetailNodes; one node per unit of the
        /// link's Number (null counts as 1). Possible and logical places accumulate as the
        /// recursion passes through fake groupings.
        /// </summary>
        private IEnumerable<INode> CreateMultipliedTree(StructureLinkWrapper directPlaceOfRoot,
            StandardToirObjectWrapper wrappedRoot, StandardStructureInfo standardStructureInfo,
            bool shouldSearchForAlternativeVariants, IEnumerable<StructureLinkWrapper> possiblePlacesOfRoot,
            StructureLinkWrapper logicalPlaceOfRoot, bool overrideNumberWithOne,
            bool createEmptyNodeForNotMandatory)
        {
            // A link whose child has no entity yields no nodes.
            if (wrappedRoot.Entity == null)
                return Enumerable.Empty<INode>();

            var root = wrappedRoot.Entity;
            // Without an inherited logical place the node's own link is its logical place; a fake
            // non-system parent overrides it for its children.
            if (logicalPlaceOfRoot == null)
                logicalPlaceOfRoot = directPlaceOfRoot;
            if (possiblePlacesOfRoot == null)
                possiblePlacesOfRoot = new[] { directPlaceOfRoot };
            else
            {
                // Union keeps each link once, so passing the same place down again does not
                // duplicate it in PossibleStructurePlacements.
                possiblePlacesOfRoot =
                    possiblePlacesOfRoot
                        .Union(new[] { directPlaceOfRoot })
                        .ToArray();
            }
            // Variant trees are built with this flag off, so alternatives are resolved only at the
            // outer level and never nested inside a variant.
            var alternativeVariants = shouldSearchForAlternativeVariants
                ? GetAlternativeVariants(directPlaceOfRoot, standardStructureInfo, createEmptyNodeForNotMandatory)
                    .ToArray()
                : new AlternativeInfo[0];

            var result = new List<INode>();

            // An optional place with createEmptyNodeForNotMandatory yields an empty alternative
            // plus its direct items, so even one real item gives 2 variants and an
            // AlternativeNode.
            if (alternativeVariants.Length > 1)
            {
                // Each of the Number copies gets its own AlternativeNode with independently built
                // variant trees; ordinals run 1..Number and stay null when Number is 1.
                var multiplicity = directPlaceOfRoot.Entity.Number ?? 1;
                for (int i = 1; i <= multiplicity; i++)
                {
                    var id = root.ToString();
                    var placement = logicalPlaceOfRoot.Entity.Placement;
                    var ordinalNumber = multiplicity > 1 ? (int?)i : null;
                    var volume = directPlaceOfRoot.Entity.Volume;
                    // Each variant is built with overrideNumberWithOne true, so a variant
                    // contributes a single node regardless of its own link's Number; the
                    // multiplicity belongs to the outer place.
                    var alternatives = alternativeVariants.Select(v =>
                        new AlternativeVariant(
                            CreateMultipliedTree(v.PlaceInStructure, v.WrappedStandardToirObject, standardStructureInfo,
                                                 false,
                                                 possiblePlacesOfRoot, logicalPlaceOfRoot, true,
                                                 createEmptyNodeForNotMandatory)))
                        .ToArray();

                    var alternativeNode = new AlternativeNode(id, placement, ordinalNumber, volume,
                                                              logicalPlaceOfRoot.Entity, directPlaceOfRoot.Entity,
                                                              wrappedRoot.Entity,
                                                              alternatives);

                    result.Add(alternativeNode);
                }
            }
            else
            {
                // Inside a variant the multiplicity is forced to 1; otherwise Number ?? 1.
                // Example: Number 3 gives three DetailNodes with ordinals 1, 2 and 3, while Number
                // 1 gives one node with a null ordinal.
                var multiplicity = overrideNumberWithOne ? 1 : directPlaceOfRoot.Entity.Number ?? 1;
                for (int i = 0; i < multiplicity; i++)
                {
                    // Fake or system objects become NodeType.Fake nodes; they are groupings rather
                    // than installable items.
                    var isGsm = root.IsFake() || root.IsSystem();
                    var id = root.ToString();
                    var name = root.Name;
                    var placement = logicalPlaceOfRoot.Entity.Placement;
                    var objectClass = root.ObjectClass == null ? null : root.ObjectClass.Name;
                    var icon = UIObjectInfo.GetInfo(root.EntityType).Icon;
                    var ordinalNumber = multiplicity > 1 ? (int?)i + 1 : null;
                    var volume = directPlaceOfRoot.Entity.Volume;
                    var nodeType = isGsm ? NodeType.Fake : NodeType.Real;
                    var placesInNode = possiblePlacesOfRoot.Select(x => x.Entity).ToArray();
                    // Only fake/system nodes pass their accumulated possible places to their
                    // children, so a real detail under a grouping can sit in any link collected
                    // along the way.
                    var childPlaces = isGsm ? possiblePlacesOfRoot : null;
                    // Only a fake non-system object passes its logical place down; a system object
                    // is fake-typed but does not.
                    var nextLogicalParentPlace = (root.IsFake() && !root.IsSystem()) ? logicalPlaceOfRoot : null;
                    var children =
                        CreateChildTrees(wrappedRoot, standardStructureInfo, childPlaces, nextLogicalParentPlace, false,
                                         createEmptyNodeForNotMandatory).ToArray();

                    var node = new DetailNode(id, name, placement, objectClass, icon, ordinalNumber, volume, nodeType,
                                              logicalPlaceOfRoot.Entity, directPlaceOfRoot.Entity, wrappedRoot.Entity,
                                              placesInNode, children);
                    result.Add(node);
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the choices for one place: an AlternativeInfo with no properties set comes
        /// first when the place is optional and empty nodes were requested, then the direct
        /// alternatives.
        /// </summary>
        private IEnumerable<AlternativeInfo> GetAlternativeVariants(StructureLinkWrapper placeInStructure,
            StandardStructureInfo standardStructureInfo, bool createEmptyNodeForNotMandatory)
        {
            var alternativeInfos = new List<AlternativeInfo>();
            if (placeInStructure.Entity.IsMandatory == false && createEmptyNodeForNotMandatory)
                alternativeInfos.Add(new AlternativeInfo());
            alternativeInfos.AddRange(GetDirectAlternatives(placeInStructure, standardStructureInfo));
            return alternativeInfos;
        }

        /// <summary>
        /// A fake non-system child is a grouping of interchangeable items, so its child links,
        /// skipping those without an entity, are expanded recursively and nested groupings are
        /// flattened into one list. Any other child is the single alternative for its own place.
        /// </summary>
        private IEnumerable<AlternativeInfo> GetDirectAlternatives(StructureLinkWrapper placeInStructure,
            StandardStructureInfo standardStructureInfo)
        {
            var alterableToirObject = placeInStructure.Child;
            if (alterableToirObject.Entity.IsFake() && !alterableToirObject.Entity.IsSystem())
            {
                var alternativeItemsPlaces = standardStructureInfo.AllStructureLinksWrapped
                    .Where(link => link.Parent == alterableToirObject && link.Child.Entity != null)
                    .ToArray();
                var result = new List<AlternativeInfo>();
                foreach (var item in alternativeItemsPlaces)
                {
                    result.AddRange(GetDirectAlternatives(item, standardStructureInfo));
                }
                return result;
            }
            else
            {
                var alternativeInfo = new AlternativeInfo
                {
                    PlaceInStructure = placeInStructure,
                    WrappedStandardToirObject = alterableToirObject
                };
                return new[] { alternativeInfo };
            }
        }

        /// <summary>
        /// Returns true when at least one detail is found installed on the aircraft. The
        /// Vhodit_v_sostav property of the base TOiR object type is the only property passed to the
        /// lookup.
        /// </summary>
        public bool IsAircraftNotEmpty(Aircraft aircraft)
        {
            var detailEntityType =
                aircraft.EntityType.Model.GetEntityType("Bazovij_objekt_TOiR");
            var detailsWithParentSetCorrectly = new IRuntimePropertyInfo[]
            {
                detailEntityType.GetProperty("Vhodit_v_sostav")
            };
            var details = aircraft.GetAllInstalledOnAircraftDetails(detailsWithParentSetCorrectly).ToArray();
            return details.Any();
        }

        /// <summary>
        /// Queries real objects of all subtypes whose Vhodit_v_sostav equals the element, loading
        /// only minimal properties, and reports whether any exist.
        /// </summary>
        public bool IsAikiNotEmpty(BaseElementOfRealToirObjectStructure aiki)
        {
            var filter = Expression.Equal(Expression.EntityProperty("Vhodit_v_sostav"), aiki);
            var options = new RetrieveOptions<BaseRealToirObject>(_dataStructService.GetModel())
            {
                Filter = filter,
                LoadAllChildTypes = true,
                LoadAllProperties = false
            };
            return _entityManager.GetEntities<BaseRealToirObject>(options).Any();
        }

        #endregion

        #region Удаляемые связанные сущности

        /// <summary>
        /// Deletes every detail installed on the aircraft in chunks of 300; returns false if any
        /// chunk failed, though remaining chunks are still attempted.
        /// </summary>
        public bool DeleteDependingEntities(Aircraft aircraft)
        {
            var detailEntityType =
                aircraft.EntityType.Model.GetEntityType("Bazovij_objekt_TOiR");
            var detailsWithParentSetCorrectly = new IRuntimePropertyInfo[]
            {
                detailEntityType.GetProperty("Vhodit_v_sostav")
            };
            var allDetails = aircraft.GetAllInstalledOnAircraftDetails(detailsWithParentSetCorrectly).ToArray();
            return ChunkedDeleteEntities(allDetails, 300);
        }

        /// <summary>
        /// Deletes everything hanging off an element: its descendants excluding itself, their
        /// movement history, and the three kinds of data records whose Realjnij_AiKI is the
        /// element. History comes first in the sequence, then descendants, then data records, all
        /// in chunks of 300.
        /// </summary>
        public bool DeleteDependingEntities(BaseElementOfRealToirObjectStructure aiki, IExpressionParsing expressionParsing)
        {
            // The dictionary produced by GetDescendantsCorrect is not needed here and is
            // discarded.
            Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> _;
            var descendants = aiki.GetDescendantsCorrect(expressionParsing, out _).Except(new[] { aiki }).ToArray();

            var movementHistoryItems = MovementHistory.GetHistoryItemsForTargets(descendants, _entityManager, _dataStructService.GetModel());
            var dannieRuchniPathes = _entityManager.GetEntities<DannieRuchnie>(
                Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), aiki), 
                null, -1, false, true);
            var dannieIstoricheskiePathes = _entityManager.GetEntities<DannieIstoricheskie>(
                Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), aiki), 
                null, -1, false, true);
            var dannieAktualjnieRecordsPathes = _entityManager.GetEntities<DannieAktualjnie>(
                Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), aiki), 
                null, -1, false, true);
            var allEntities =
                movementHistoryItems
                .Concat<IEntity>(descendants)
                .Concat(dannieRuchniPathes)
                .Concat(dannieIstoricheskiePathes)
                .Concat(dannieAktualjnieRecordsPathes);
            return ChunkedDeleteEntities(allEntities, 300);
        }

        /// <summary>
        /// Deletes in chunks of at most maxChunkSize. The &amp;= keeps going after a failed chunk,
        /// so all chunks are tried and the result is true only when every chunk succeeded; an empty
        /// sequence returns true.
        /// </summary>
        private bool ChunkedDeleteEntities<TEntity>(IEnumerable<TEntity> entities, int maxChunkSize = 1000)
            where TEntity : IEntity
        {
            var successfully = true;
            foreach (var chunk in entities.Cast<IEntity>().SplitIntoChunks(maxChunkSize))
            {
                successfully &= _entityManager.DeleteEntities(chunk);
            }
            return successfully;
        }

        #endregion

        #region Основной метод (выполнение спецификации)

        /// <summary>
        /// Replaces the aircraft's real structure with one generated from rootNodes. The new
        /// entities are generated in memory before anything is deleted, so a data error in the tree
        /// throws while the old structure is still intact. Then the old details and their history
        /// are deleted, and finally the aircraft and the new entities are saved in one call. The
        /// callbacks report entry into the delete and save phases.
        /// </summary>
        public void SpecifyAircraft(Aircraft aircraft, StandardAircraftModification standardObject, IEnumerable<INode> rootNodes,
            Action startedDeletingEntitiesCallback = null, Action startedSavingEntitiesCallback = null)
        {
            var detailEntityType =
                aircraft.EntityType.Model.GetEntityType("Bazovij_objekt_TOiR");
            var detailsWithParentSetCorrectly = new IRuntimePropertyInfo[]
            {
                detailEntityType.GetProperty("Vhodit_v_sostav")
            };
            // The current details and their history are captured before generation, so the
            // entities created below are not among those deleted.
            var allInstalledDetails = aircraft.GetAllInstalledOnAircraftDetails(detailsWithParentSetCorrectly).ToArray();
            var movementHistoryItems = MovementHistory.GetHistoryItemsForTargets(allInstalledDetails, _entityManager, _dataStructService.GetModel());

            aircraft.StandardToirObject = standardObject;
            aircraft.Priznak_pasporta = standardObject.Priznak_pasporta;
            aircraft.Organizaciya_izgotovitelj = standardObject.Organizaciya_izgotovitelj;

            // EntitiesToSave starts with the aircraft and collects every created element and
            // history record. The install date falls back to the current time when the factory
            // exit date is empty.
            var parameters = new GenerateRealEntitiesParams
                             {
                                 Aircraft = aircraft,
                                 StorageSite = null,
                                 MovementAction = "Установка",
                                 CauseOfInstallationOrRemoval = "Запись истории создана при спецификации ВС",
                                 InstallDate = aircraft.Data_vihoda_iz_zavoda_izgotovitelya ?? DateTime.Now,
                                 EntitiesToSave = new List<IEntity> { aircraft },
                                 Correspondence = ToirObjectStructureDictionary.GetCorrespondence(_entityManager, _dataStructService.GetModel()),
                                 AircraftRealStructureItems = new List<BaseElementOfRealToirObjectStructure>()
                             };
            GenerateRealEntities(parameters, rootNodes, parameters.Aircraft);
            if (startedDeletingEntitiesCallback != null)
                startedDeletingEntitiesCallback();

            // Uses the default chunk size of 1000; a failed chunk aborts before anything is saved.
            if (!ChunkedDeleteEntities(movementHistoryItems.Concat<IEntity>(allInstalledDetails)))
                throw new AircraftSpecificationException("Не удалось удалить существующий состав ВС");
            if (startedSavingEntitiesCallback != null)
                startedSavingEntitiesCallback();

            // Status is set just before saving, only after deletion succeeded.
            aircraft.Status_opredeleniya_sostava = "Специфицировано";
            _entityManager.SaveEntities(parameters.EntitiesToSave, true);
        }

        /// <summary>
        /// Walks the nodes depth-first and creates one real element per DetailNode whose standard
        /// type has a mapping in Correspondence. Each element gets a MovementHistory installation
        /// record, and both are appended to parameters.EntitiesToSave; nothing is saved here.
        /// </summary>
        private void GenerateRealEntities(GenerateRealEntitiesParams parameters, IEnumerable<INode> children,
            BaseRealToirObject parentItem, IEnumerable<BaseStandardToirObject> parentToirObjects = null)
        {
            parentToirObjects = (parentToirObjects ?? Enumerable.Empty<BaseStandardToirObject>()).ToArray();
            // The installed-on-aircraft state is fetched once and cached in parameters for all
            // recursive calls.
            if (parameters.StateClassifierInstalledOnAircraft == null)
                parameters.StateClassifierInstalledOnAircraft = StateClassifier.GetStateItemInstalledOnAircraft(_entityManager);

            foreach (var child in children)
            {
                if (child.StandardToirObject != null && parentToirObjects.Contains(child.StandardToirObject))
                {
                   throw new AircraftSpecificationException("Ошибка данных в типовом составе:" + Environment.NewLine +
                                                            "АиКИ \"" + child.StandardToirObject +
                                                            "\" входит в состав самого себя");
                }

                var childAsDetail = child as DetailNode;
                var childAsAlternative = child as AlternativeNode;
                // Nodes with IsGsm set are skipped together with their whole subtree.
                if (!child.IsGsm)
                {
                    if (childAsDetail != null)
                    {
                        if (childAsDetail.StandardToirObject != null 
                            && parameters.Correspondence.ContainsKey(childAsDetail.StandardToirObject.EntityType)) 
                        {
                            var standardDetail = childAsDetail.StandardToirObject;
                            var entityType = parameters.Correspondence[standardDetail.EntityType];
                            var newElementOfRealAircraftStructure = (BaseElementOfRealToirObjectStructure)_entityManager.CreateEntity(entityType);
                            newElementOfRealAircraftStructure.StandardToirObject = standardDetail;
                            newElementOfRealAircraftStructure.StorageSite = null;
                            newElementOfRealAircraftStructure.Ustanovlen_na_VS = parameters.Aircraft;
                            newElementOfRealAircraftStructure.ParentObject = parentItem;
                            newElementOfRealAircraftStructure.Comment
                                = standardDetail.Comment;
                            newElementOfRealAircraftStructure.ObjectClass = standardDetail.ObjectClass;
                            newElementOfRealAircraftStructure.Volume = childAsDetail.Volume;
                            newElementOfRealAircraftStructure.PlacementInStandardStructure = childAsDetail.LogicalPlaceInStructure;
                            newElementOfRealAircraftStructure.CurrentItemState = parameters.StateClassifierInstalledOnAircraft;
                             
                            newElementOfRealAircraftStructure.Kod_PDO_papka = standardDetail.Kod_PDO_papka;
                            newElementOfRealAircraftStructure.Priznak_pasporta = standardDetail.Priznak_pasporta;
                            // With an ordinal, the code becomes "<code>-<n>" and Placement becomes
                            // the ordinal; e.g. code 12 as the second of three copies gives "12-2"
                            // and Placement "2". Without one, both are copied unchanged.
                            if (childAsDetail.OrdinalNumber != null)
                            {
                                newElementOfRealAircraftStructure.Kod_PDO_nomer_v_papke =
                                    string.Format("{0}-{1}", standardDetail.Kod_PDO_nomer_v_papke, childAsDetail.OrdinalNumber);
                                newElementOfRealAircraftStructure.Placement = childAsDetail.OrdinalNumber.ToString();
                            }
                            else
                            {
                                newElementOfRealAircraftStructure.Kod_PDO_nomer_v_papke = standardDetail.Kod_PDO_nomer_v_papke;
                                newElementOfRealAircraftStructure.Placement = childAsDetail.Placement;
                            }
                            newElementOfRealAircraftStructure.Organizaciya_izgotovitelj = standardDetail.Organizaciya_izgotovitelj;
                            parameters.AircraftRealStructureItems.Add(newElementOfRealAircraftStructure);
                            parameters.EntitiesToSave.Add(newElementOfRealAircraftStructure);

                            var log = _entityManager.CreateEntity<MovementHistory>();
                            log.ActionTarget = newElementOfRealAircraftStructure;
                            log.InstalledOnAircraft = parameters.Aircraft;
                            log.Mesto_ustanovki = parentItem;
                            log.StorageSite = parameters.StorageSite;
                            log.Action = parameters.MovementAction;
                            log.Data_peremescheniya = parameters.InstallDate;
                            log.InstallationOrRemovalAct = null;
                            log.InventoryNumber = null;
                            log.CauseOfInstallationOrRemoval = parameters.CauseOfInstallationOrRemoval;
                            log.PlacementInStandardStructure = childAsDetail.LogicalPlaceInStructure;
                            log.Snyat_s_VS = null;
                            // Called after all fields are set, so any values it derives see the
                            // final state of the record.
                            log.UpdatePropertiesBeforeSave();
                            parameters.EntitiesToSave.Add(log);

                            var newParentItems = childAsDetail.Children;
                            // Children of a created element are attached to that element as their
                            // parent.
                            GenerateRealEntities(parameters, newParentItems, newElementOfRealAircraftStructure);
                        }
                        else
                        {
                            // A detail node without a mapped real type creates nothing; its
                            // children go straight under the current parent.
                            GenerateRealEntities(parameters, childAsDetail.Children, parentItem);
                        }
                    }
                    else if (childAsAlternative != null)
                    {
                        // Only the chosen variant is generated, under the current parent; an
                        // alternative with no selection contributes nothing.
                        if (childAsAlternative.SelectedIndex != null)
                        {
                            var selectedVariant = childAsAlternative.Alternatives[childAsAlternative.SelectedIndex.Value];
                            GenerateRealEntities(parameters, selectedVariant.Children, parentItem);
                        }
                    }
                    else
                        throw new ArgumentException("Узел дерева неизвестного типа", "children");
                }
            }
        }

        #endregion

        #region Получение свободных мест под агрегаты и пустых агрегатных гнезд

        /// <summary>
        /// Places under the container that are vacant and accept the given element.
        /// </summary>
        public IEnumerable<PlaceForDetail> GetVacantPlacesForDetail(BaseElementOfRealToirObjectStructure containerAiki,
            BaseElementOfRealToirObjectStructure aiki)
        {
            return GetPlaces(containerAiki).Places.Where(p => p.OccupiedBy == null && p.CanInstallHere(aiki));
        }

        /// <summary>
        /// All places on the aircraft that accept the element, occupied or not, materialized into
        /// an array.
        /// </summary>
        public IEnumerable<PlaceForDetail> GetAllPlacesForDetail(Aircraft aircraft, BaseElementOfRealToirObjectStructure aiki)
        {
            return GetPlaces(aircraft).Places.Where(n => n.CanInstallHere(aiki)).ToArray();
        }
        #endregion

        #region Получение мест/удаление места ( Получение мест/удаление гнезда)

        /// <summary>
        /// Builds the full tree for the root's standard object, with empty variants for optional
        /// places, then fits existing details into it. ExcessDetails are the given details that
        /// occupy no place. The root must have a standard object; missing details and structure
        /// info are loaded from the root.
        /// </summary>
        public GetPlacesResult GetPlaces(BaseRealToirObject rootObject,
            StandardStructureInfo standardStructureInfo = null, BaseRealToirObject[] allDetails = null)
        {
            var rootStandardObject = rootObject.StandardToirObject;
            if (rootStandardObject == null)
                throw new ArgumentException("aircraft.StandardToirObject == null", "rootObject");
            if (allDetails == null)
                allDetails = rootObject.GetDescendants().ToArray();
            if (standardStructureInfo == null)
                standardStructureInfo = StandardStructureInfo.GetStandardStructureInfo(_entityManager,
                    rootObject.EntityType.Model);

            var rootsOfChildTrees = CreateChildTrees(rootStandardObject, true, standardStructureInfo);
            // Aircraft stays null when the root is not an aircraft.
            var parameters = new GenerateVacantPlacesParams
                             {
                                 AllDetails = allDetails,
                                 StandardStructureInfo = standardStructureInfo,
                                 Aircraft = rootObject as Aircraft
                             };
            var generatedPlaceAndSelections = GenerateVacantPlaces(parameters, rootsOfChildTrees, rootObject);

            var usedDetails = generatedPlaceAndSelections.Places
                .Select(place => place.OccupiedBy)
                .Where(detail => detail != null);
            var excessDetails = allDetails.Except(usedDetails);

            return
                new GetPlacesResult
                {
                    Places = generatedPlaceAndSelections.Places.ToArray(),
                    ExcessDetails = excessDetails.ToArray()
                };
        }

        /// <summary>
        /// Public entry that treats missing AllDetails as an empty set and starts matching with no
        /// alternative context and no used details.
        /// </summary>
        public GenerateVacantPlacesResult GenerateVacantPlaces(GenerateVacantPlacesParams parameters,
            IEnumerable<INode> rootsOfChildTrees, BaseRealToirObject rootObject)
        {
            if (parameters.AllDetails == null)
                parameters.AllDetails = new BaseRealToirObject[0];
            return GenerateVacantPlaces(parameters, rootsOfChildTrees, rootObject, null, null);
        }

        /// <summary>
        /// Matches real details to nodes under parentDetail. usedDetails is copied on entry, so
        /// changes made here never flow back to the caller. Details claimed by earlier siblings in
        /// this call are not reused, which spreads N identical details over N repeated nodes.
        /// </summary>
        private GenerateVacantPlacesResult GenerateVacantPlaces(GenerateVacantPlacesParams parameters,
            IEnumerable<INode> rootsOfChildTrees, BaseRealToirObject parentDetail,
            AlternativeNode parentAlternativeNode, HashSet<BaseRealToirObject> usedDetails)
        {
            usedDetails = usedDetails == null
                ? new HashSet<BaseRealToirObject>()
                : new HashSet<BaseRealToirObject>(usedDetails);
            var result = new GenerateVacantPlacesResult
                         {
                             UsedDetails = usedDetails
                         };

            foreach (var root in rootsOfChildTrees)
            {
                var rootAsDetail = root as DetailNode;
                var rootAsAlternative = root as AlternativeNode;

                if (rootAsDetail != null)
                {
                    switch (rootAsDetail.NodeType)
                    {
                        // Fake nodes produce no place of their own; their children are matched
                        // against the same parent detail with a new empty used set.
                        case NodeType.Fake:
                            result.Merge(GenerateVacantPlaces(parameters, rootAsDetail.Children, parentDetail,
                                parentAlternativeNode, null));
                            continue;
                        case NodeType.Real:
                            // The first unused detail with the same parent and standard object,
                            // whose stored placement is one of the node's possible placements.
                            // Example: three repeated nodes and two matching details give two
                            // occupied places and one vacant one.
                            var detail = parameters.AllDetails.OfType<BaseElementOfRealToirObjectStructure>()
                                .FirstOrDefault(
                                    d =>
                                    d.ParentObject == parentDetail && d.StandardToirObject == rootAsDetail.StandardToirObject
                                    && !usedDetails.Contains(d) && rootAsDetail.PossibleStructurePlacements.Contains(d.PlacementInStandardStructure));
                            // Inside an alternative, the place is attributed to the
                            // AlternativeNode so it refers to the whole choice, not a single
                            // variant.
                            var place = new PlaceForDetail(parentAlternativeNode ?? (INode)rootAsDetail, parameters.Aircraft, parentDetail, detail);
                            result.Places.Add(place);
                            if (detail == null)
                                continue;
                            
                            usedDetails.Add(detail);
                            // A matched detail becomes the parent for matching its own children,
                            // starting a new used set.
                            result.Merge(GenerateVacantPlaces(parameters, rootAsDetail.Children, detail, null, null));
                            continue;
                        default:
                            throw new NotSupportedException("Обработка типа " + rootAsDetail.NodeType +
                                                            " для узла класса DetailNode не предусмотрена.");
                    }
                }
                else if (rootAsAlternative != null)
                {
                    // Every variant is evaluated because of the ToArray, each with its own copy of
                    // the used set. The first variant with any occupied place is taken as the
                    // selection; earlier variants win ties.
                    var selectedVariant = rootAsAlternative.Alternatives
                        .Select(variant => new Tuple<AlternativeVariant, GenerateVacantPlacesResult>(variant,
                                GenerateVacantPlaces(parameters, variant.Children, parentDetail, rootAsAlternative, usedDetails)))
                                .ToArray()
                        .FirstOrDefault(variant => variant.Item2.Places.Any(place => place.OccupiedBy != null));
                    if (selectedVariant != null)
                    {
                        result.Merge(selectedVariant.Item2);
                        result.Selections[rootAsAlternative] = selectedVariant.Item1;
                    }
                    else
                    {
                        // When no variant holds any detail, the alternative yields one vacant
                        // place and none of its variants' places are reported.
                        result.Places.Add(new PlaceForDetail(rootAsAlternative, parameters.Aircraft, parentDetail, null));
                    }
                }
                else
                    throw new ArgumentException("В коллекции обнаружен узел неизвестного типа " +
                                                (root == null ? "null" : root.GetType().ToString()), "rootsOfChildTrees");
            }

            return result;
        }

        #endregion

        #region Получение доступных модификаций ВС
        /// <summary>
        /// Flattens each standard aircraft with its modifications into one info item per pair.
        /// </summary>
        public IEnumerable<StandardAircraftModificationInfo> GetAircraftModifications()
        {
            var modifications = BaseStandardToirObject.GetAircraftsAndModifications(_securityService, _entityManager, _dataStructService.GetModel());

            var list = new List<StandardAircraftModificationInfo>();
            foreach (var pair in modifications)
            {
                var standardAircraft = pair.Item1;
                var items = pair.Item2
                    .Select(modification => new StandardAircraftModificationInfo(standardAircraft, modification));
                list.AddRange(items);
            }

            return list;
        }
        #endregion

        #region Получение, отключение, установка эталонов

        /// <summary>
        /// Describes where an element sits now, from its own stored placement, aircraft and parent,
        /// without building any tree.
        /// </summary>
        public SimplePlaceForDetail GetPlaceForDetail(BaseElementOfRealToirObjectStructure aiki)
        {
            return new SimplePlaceForDetail(aiki.PlacementInStandardStructure, aiki.Ustanovlen_na_VS, aiki.ParentObject, aiki);
        }
        
        /// <summary>
        /// Copies the passport flag and manufacturer from the new modification; saving is optional
        /// so callers can batch it.
        /// </summary>
        public void SetModification(Aircraft aircraft, StandardAircraftModification newModification, bool needSave = true)
        {
            aircraft.StandardToirObject = newModification;
            aircraft.Priznak_pasporta = newModification.Priznak_pasporta;
            aircraft.Organizaciya_izgotovitelj = newModification.Organizaciya_izgotovitelj;
            if (needSave)
                _entityManager.SaveEntity(aircraft);
        }

        /// <summary>
        /// Same copying as SetModification, for a structure element and its standard object; saves
        /// only when saveAiki is true.
        /// </summary>
        public void SetStandartToirObject(BaseElementOfRealToirObjectStructure aiki, BazovijTipovojElementSostavaObjektaToiR newStandardObject, bool saveAiki)
        {
            aiki.StandardToirObject = newStandardObject;
            aiki.Priznak_pasporta = newStandardObject.Priznak_pasporta;
            aiki.Organizaciya_izgotovitelj = newStandardObject.Organizaciya_izgotovitelj;
            if (saveAiki)
                _entityManager.SaveEntity(aiki);
        }

        #endregion
    }
}
