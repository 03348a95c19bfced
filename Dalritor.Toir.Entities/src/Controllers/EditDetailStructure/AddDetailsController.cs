/*
 * Builds the model for the window that adds details under a root object. It derives the standard
 * structure tree below the root, matches its nodes against the places that real details already
 * occupy, and turns each node into a DetailToAddModel tree. GetModel drives the work and calls the
 * recursive GetDetailToAddModel once per top-level node. All those calls share one list of claimed
 * places, so during alternative selection a place is matched at most once. Items that are neither
 * vacant nor have remaining children are pruned, and a permission check decides for each item
 * whether adding is allowed.
 */
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.Models.EditDetailStructure.AddDetails;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Controllers.EditDetailStructure
{
    /// <summary>
    /// Контроллер окна добавления деталей
    /// </summary>
    public class AddDetailsController : IAddDetailsController
    {
        private readonly ISecurityService _securityService;

        private readonly IEntityManager _entityManager;

        private readonly IDataStructService _dataStructService;

        private readonly ISpecificator _specificator;

        #region Constructors

        public AddDetailsController(ISecurityService securityService, IEntityManager entityManager, IDataStructService dataStructService, ISpecificator specificator)
        {
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _specificator = specificator;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Throws ArgumentNullException for a null root, and a null placedDetails counts as no
        /// placed details. The root must be an Aircraft or a BaseElementOfRealToirObjectStructure,
        /// otherwise the cast that resolves the aircraft throws.
        /// </summary>
        public AddDetailsModel GetModel(BaseRealToirObject rootObject, IEnumerable<BaseRealToirObject> placedDetails)
        {
            // Every top-level call of GetDetailToAddModel uses this list as the set of places
            // already claimed, so a place matched under one alternative subtree is skipped by
            // later ones.
            var vacantPlaces = new List<PlaceForDetail>();
            if (rootObject == null)
            {
                throw new ArgumentNullException("rootObject");
            }
            if (placedDetails == null)
            {
                placedDetails = Enumerable.Empty<BaseRealToirObject>();
            }
            // An Aircraft root is itself the aircraft; any other root is cast and its
            // Ustanovlen_na_VS value is used.
            var pass = rootObject as Aircraft ?? ((BaseElementOfRealToirObjectStructure)rootObject).Ustanovlen_na_VS;
            var placedChildDetails = placedDetails.ToArray();

            // Extra property paths passed to GetStandardStructureInfo, listed for both Izdelie and
            // Izdelie_roditelj.
            var allAdditionalFieldsWithoutEntityIcon = new[]
            {
                "Izdelie.EntityIcon",
                "Izdelie.Kommentarij",
                "Izdelie.Priznak_pasporta",
                "Izdelie.Organizaciya_izgotovitelj_1",
                "Izdelie.Kolichestvo_schetchikov",
                "Izdelie_roditelj.EntityIcon",
                "Izdelie_roditelj.Kommentarij",
                "Izdelie_roditelj.Priznak_pasporta",
                "Izdelie_roditelj.Organizaciya_izgotovitelj_1",
                "Izdelie_roditelj.Kolichestvo_schetchikov",
            };
            var standardStructureInfo = StandardStructureInfo.GetStandardStructureInfo(
                rootObject.StandardToirObject,
                _entityManager,
                allAdditionalFieldsWithoutEntityIcon);
            var treeToCorrentEntityCorrespondence = ToirObjectStructureDictionary.GetCorrespondence(_entityManager, _dataStructService.GetModel());

            var generateVacantPlacesParams = new GenerateVacantPlacesParams
            {
                StandardStructureInfo = standardStructureInfo,
                Aircraft = pass,
                AllDetails = placedChildDetails,
            };
            // Materialised once so that GenerateVacantPlaces and the loop below work on the same
            // node objects, which the place lookups compare against StructureNode and the
            // Selections keys.
            var allNodes = _specificator.CreateChildTrees(rootObject.StandardToirObject, false, standardStructureInfo).ToArray();

            var dataModel = new AddDetailsModel
            {
                Aircraft = pass,
                NewDetailsState = StateClassifier.GetStateItemInstalledOnAircraft(_entityManager),
                // Все необходимые свободные места
                OccupiedPlacesInfo = _specificator.GenerateVacantPlaces(generateVacantPlacesParams, allNodes, rootObject),
                MapOfRealStructureEntityTypes = treeToCorrentEntityCorrespondence,
            };

            // Evaluated once here and passed down the recursion rather than queried for each item.
            var isAddingAikisWithFirstSecurityGroupAllowed = _securityService.IsSecurityAllowed(SecurityObjects.EditDetailStructureAddAikisWithFirstSecurityGroupSO, SecurityRightTypes.Execute);

            var allItems = new List<DetailToAddModel>();
            // GSM nodes are skipped here and at every level of the recursion, and filled nodes are
            // dropped so only items with something to add remain.
            foreach (var node in allNodes.Where(c => !c.IsGsm))
            {
                var nodeModel = GetDetailToAddModel(dataModel, node, null, false, vacantPlaces, isAddingAikisWithFirstSecurityGroupAllowed);
                if (!IsFilled(nodeModel))
                {
                    allItems.Add(nodeModel);
                }
            }
            var childrenToGetFurtherDetails = allItems.ToList();
            // Appending children to the list being walked makes this a breadth-first pass over the
            // whole tree. Count is re-read on each iteration, so nested items added by AddRange
            // are also visited and get their icon. Example: two top-level items with one child
            // each grow the list from 2 to 4 entries.
            for (var i = 0; i < childrenToGetFurtherDetails.Count; i++)
            {
                var child = childrenToGetFurtherDetails[i];
                childrenToGetFurtherDetails.AddRange(child.Children);

                child.Icon = child.StandardDetail != null ? UIObjectInfo.GetInfo(child.StandardDetail).Icon : null;
            }
            // Loads in one request the distinct standard objects behind all items at every depth,
            // with all child types and the two named properties.
            var loadOptions = new RetrieveOptions<BaseStandardToirObjectStructure>(_dataStructService.GetModel())
            {
                UidList = childrenToGetFurtherDetails.Select(i => i.StandardDetail).OfType<BaseStandardToirObjectStructure>().Distinct().Select(e => e.UID),
                LoadAllChildTypes = true
            };
            loadOptions.AddPropertyToLoad("Naimenovanie_tipovogo_elementa", true);
            loadOptions.AddPropertyToLoad("Remontoprigodnostj");
            _entityManager.GetEntities(loadOptions);

            // Only the top level is sorted here; each level of children is sorted by name when it
            // is built.
            dataModel.Items = allItems.OrderBy(i => i.Name).ToArray();
            return dataModel;
        }

        /// <summary>
        /// Builds the model for one node and, recursively, for its non-GSM children.
        /// isSelectionOfAlternative is the parent's IsCertain, so it is true below a certain
        /// alternative and stays true only through Fake nodes. Throws for a null node and for a
        /// node that is neither an Alternative nor a DetailNode.
        /// </summary>
        private DetailToAddModel GetDetailToAddModel(
            AddDetailsModel owner,
            INode node,
            DetailToAddModel parent,
            bool isSelectionOfAlternative,
            ICollection<PlaceForDetail> checkedPlaces,
            bool isAddingAikisWithFirstSecurityGroupAllowed)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // Создание моделей произвольный деталей непостоянного состава
            var result = new DetailToAddModel
            {
                Node = node,
                Parent = parent,
            };
            var fakeNode = node as DetailNode;
            IEnumerable<INode> childrenOfTheNode;
            if (node.NodeType == NodeType.Alternative)
            {
                var alternativeNode = (AlternativeNode)node;
                // Альтернативный составной элемент
                result.IsVacant = false;
                // An alternative is certain when it is being selected from above or when
                // GenerateVacantPlaces recorded a selection for it. A certain alternative exposes
                // only the selected variant's children, and an uncertain one exposes the children
                // of all its variants.
                result.IsCertain = isSelectionOfAlternative || owner.OccupiedPlacesInfo.Selections.ContainsKey(alternativeNode);
                childrenOfTheNode = result.IsCertain ? owner.OccupiedPlacesInfo.Selections[alternativeNode].Children.Where(c => !c.IsGsm) : alternativeNode.Alternatives.SelectMany(a => a.Children).Where(c => !c.IsGsm);
                result.Name = node.Name;
                result.StandardDetail = node.StandardToirObject;
            }
            else if (fakeNode != null)
            {
                // Произвольная деталь непостоянного состава
                result.StandardDetail = fakeNode.StandardToirObject;
                if (isSelectionOfAlternative)
                {
                    // Only Fake nodes stay certain, so the children of a Real node inside a
                    // selected alternative are built in the non-selection branch.
                    result.IsCertain = node.NodeType == NodeType.Fake;
                    // The walk starts from the parent and needs an Alternative ancestor. First
                    // then takes the first place of that ancestor not yet in checkedPlaces and
                    // throws if none is left. Example: an alternative with two places and two Real
                    // children gives the first place to the first child and the second place to
                    // the second child.
                    var ancestorWhichIsAlternative = GetAncestor(result, NodeType.Alternative);
                    // Если альтернатива выбирается, разворачиваем все вложенные
                    var associatedPlace = owner.OccupiedPlacesInfo.Places.Except(checkedPlaces).First(p => p.StructureNode == ancestorWhichIsAlternative.Node);
                    result.RealDetail = associatedPlace.OccupiedBy;
                    result.IsVacant = result.RealDetail == null;
                    if (node.NodeType == NodeType.Real)
                    {
                        // Every place matched by a real node is claimed, vacant or occupied, so
                        // later nodes match the next place. Fake nodes have no place of their own.
                        checkedPlaces.Add(associatedPlace);
                    }
                }
                else
                {
                    // Если выбирается VС, Комплект КП, узел - устанавливаем для всех без разворачивания
                    var associatedPlace = owner.OccupiedPlacesInfo.Places.FirstOrDefault(p => p.StructureNode == node);
                    // Outside selection, the place is looked up by the node itself, and when no
                    // place matches, RealDetail stays null.
                    result.RealDetail = associatedPlace?.OccupiedBy;
                    // Only Real nodes can be vacant; other detail nodes are shown only as
                    // containers for their children.
                    if (node.NodeType == NodeType.Real)
                    {
                        // Если это реальный объект, то его можно установить
                        result.IsVacant = result.RealDetail == null;
                    }
                    else
                    {
                        result.IsVacant = false;
                    }
                    result.IsCertain = false;
                }

                // An occupied place shows the name of the detail occupying it instead of the node
                // name.
                result.Name = result.RealDetail == null ? node.Name : result.RealDetail.Name;
                childrenOfTheNode = fakeNode.Children.Where(c => !c.IsGsm);
            }
            else
            {
                throw new ArgumentOutOfRangeException("node", node, "Не предусмотренный тип узла дерева");
            }
            // Depends only on the standard detail and the permission flag, not on vacancy or
            // children.
            result.IsAllowedToAdd = IsAllowedToAdd(result, isAddingAikisWithFirstSecurityGroupAllowed);

            // Children are built with this item as their parent, so GetAncestor can walk back up.
            // Filled children are dropped and the rest are sorted by name.
            result.Children = childrenOfTheNode
                .Select(n => GetDetailToAddModel(owner, n, result, result.IsCertain, checkedPlaces, isAddingAikisWithFirstSecurityGroupAllowed))
                .Where(m => !IsFilled(m))
                .OrderBy(m => m.Name)
                .ToArray();
            return result;
        }

        /// <summary>
        /// Проверяет, допустимо ли добавлять деталь на основе прав и других свойств
        /// </summary>
        private static bool IsAllowedToAdd(DetailToAddModel dataModel, bool isAddingAikisWithFirstSecurityGroupAllowed)
        {
            // Without the permission, an item is refused only when IsPervayaGruppaBezopasnosti is
            // exactly true; false or null still allow it. Items without a standard detail are
            // always allowed.
            if (!isAddingAikisWithFirstSecurityGroupAllowed && dataModel.StandardDetail != null)
            {
                var isPervayaGruppaBezopasnosti = dataModel.StandardDetail.IsPervayaGruppaBezopasnosti;
                return isPervayaGruppaBezopasnosti != true;
            }

            return true;
        }

        /// <summary>
        /// Starts at the parent, not at the item itself, and returns null when no ancestor has the
        /// requested node type.
        /// </summary>
        private static DetailToAddModel GetAncestor(DetailToAddModel dataModel, NodeType ancestorNodeType)
        {
            var parent = dataModel.Parent;
            while (parent != null && parent.Node.NodeType != ancestorNodeType)
            {
                parent = parent.Parent;
            }

            return parent;
        }

        /// <summary>
        /// A filled item has no free place of its own and no remaining children with something to
        /// add, so it is removed from the tree.
        /// </summary>
        private static bool IsFilled(DetailToAddModel dataModel)
        {
            return !dataModel.IsVacant && !dataModel.Children.Any();
        }

        #endregion Methods
    }
}
