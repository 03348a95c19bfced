/*
 * Holds a snapshot of wrapped standard objects and the wrapped parent–child structure links
 * between them, and derives parent and child lookup maps from the links on demand. Three factory
 * methods fill it. One loads every standard object with every link, one loads only the links and
 * children under a given object through a recursive query, and one loads standard object
 * structures with every link. The array references are fixed at construction; the maps are built
 * on first access and then cached.
 */
using System.Collections.Generic;
using System.Linq;

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.Extensions;

using Dalritor.Toir.Entities.ToirObjectStructure;
using ListExpressions = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using AggregateExpressions = Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using ArrayExpressions = Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using CommonExpressions = Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;

namespace Dalritor.Toir.Entities.Logic
{
    public class StandardStructureInfo
    {
        /// <summary>
        /// Private, so instances come only from the factory methods; the arrays are stored without
        /// copying.
        /// </summary>
        private StandardStructureInfo(StructureLinkWrapper[] allStructureLinksWrapped, StandardToirObjectWrapper[] allStandardToirObjectsWrapped)
        {
            AllStructureLinksWrapped = allStructureLinksWrapped;
            AllStandardToirObjectsWrapped = allStandardToirObjectsWrapped;
        }

        public StructureLinkWrapper[] AllStructureLinksWrapped { get; }

        public StandardToirObjectWrapper[] AllStandardToirObjectsWrapped { get; }

        private Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> _mapOfParents;

        public Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> MapOfParents
        {
            // Built from the links on first read and then cached; changes to the array's elements
            // after that don't reach the map.
            get { return _mapOfParents ?? (_mapOfParents = StructureLinkWrapper.BuildMapOfParents(AllStructureLinksWrapped)); }
        }

        private Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> _mapOfChildren;

        public Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> MapOfChildren
        {
            // Made by inverting the parent map, so reading this also builds MapOfParents if
            // needed; both then stay cached.
            get { return _mapOfChildren ?? (_mapOfChildren = MapOfParents.MultiInvert()); }
        }

        public static StandardStructureInfo GetStandardStructureInfo(IEntityManager entityManager, IModel model)
        {
            // The object class code and name are loaded along with each standard object.
            var allStandardToirObjectsWrapped = BaseStandardToirObject
                .GetAllStandardToirObjects(entityManager, model, new string[]
                    {
                        $"{BaseStandardToirObject.PropertyName.ObjectClass}.{ToirObjectClass.PropertyName.ClassCode}",
                        $"{BaseStandardToirObject.PropertyName.ObjectClass}.{nameof(ToirObjectClass.Name)}"
                    })
                .Select(e => new StandardToirObjectWrapper(e)).ToArray();

            // Links come from a separate query, independent of the object set above.
            var allStructureLinksWrapped =
                IncludedInToirObjectStructure
                    .GetAllStructureLinks(entityManager, model)
                    .Select(s => new StructureLinkWrapper(s))
                    .ToArray();

            return new StandardStructureInfo(allStructureLinksWrapped, allStandardToirObjectsWrapped);
        }

        /// <summary>
        /// Precondition: standardToirObject must not be null, since its EntityType is read first.
        /// Loads only the links reached by the recursive query from the given object, plus the
        /// children they point to.
        /// </summary>
        public static StandardStructureInfo GetStandardStructureInfo(BaseStandardToirObject standardToirObject, IEntityManager entityManager,
            params string[] additionalPropertiesToLoad)
        {
            // The anchor picks links whose Parent is the given object. RecursionExpression then
            // decides which further links join, by matching UIDs of Bazovij_tipovoj_objekt_TOiR
            // objects against the link Parent and Child through array container expressions.
            // Distinct drops duplicate rows.
            var retrieveOptions = new RetrieveOptions<IncludedInToirObjectStructure>(standardToirObject.EntityType.Model)
            {
                Recursion = new RetrieveOptions.RecursionDefinition
                {
                    AnchorCondition = Expression.Equal(Expression.EntityProperty(IncludedInToirObjectStructure.PropertyName.Parent),
                        standardToirObject),
                    RecursionExpression =
                        new ListExpressions.ListContainsFunction(
                            new ListExpressions.CreateByTypeListFunction(new AggregateExpressions.AggregateTypeArgumentExpression("Bazovij_tipovoj_objekt_TOiR"),
                                Expression.Equal(Expression.EntityProperty("UID"),
                                    new ArrayExpressions.ArrayContainerPropertyExpression(IncludedInToirObjectStructure.PropertyName.Parent, 1)) &
                                Expression.Equal(Expression.EntityProperty("UID"),
                                    new ArrayExpressions.ArrayContainerPropertyExpression(IncludedInToirObjectStructure.PropertyName.Child, 2)),
                                new CommonExpressions.NullFunction(),
                                null))
                },
                Distinct = true
            };

            // The Child reference is loaded with its concrete entity types, limited to
            // Bazovij_tipovoj_sostav_objekta_TOiR and its descendant types.
            var izdelieProperty = retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child);
            izdelieProperty.LoadReferencePropertyEntityTypes = true;
            izdelieProperty.PossibleChildTypes = standardToirObject.EntityType.Model.GetEntityType("Bazovij_tipovoj_sostav_objekta_TOiR").GetChildTypesAndSelf();

            // These child and link properties are requested in the same query as the links.
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Name");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Identifikator");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Fiktivnostj_objekta");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Kod_PDO_nomer_v_papke");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Kod_PDO_papka");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Klass");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Klass.Kod_klassa");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Child + ".Klass.Name");
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Edinitsa_izmereniya);
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.IsMandatory);
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Number);
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Parent);
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Placement);
            retrieveOptions.AddPropertyToLoad(IncludedInToirObjectStructure.PropertyName.Volume);

            // Caller extras are added after the fixed set; an empty params array adds nothing.
            foreach (var p in additionalPropertiesToLoad)
                retrieveOptions.AddPropertyToLoad(p);

            var structuresList = entityManager.GetEntities<IncludedInToirObjectStructure>(retrieveOptions).ToList();

            var allStructureLinksWrapped =
                structuresList.Select(s => new StructureLinkWrapper(s)).ToArray();

            // The root is added because the anchor takes it only as a Parent, so it is missing
            // from the children unless some link also has it as Child. Union drops repeats using
            // the wrapper's default equality.
            var allStandardToirObjectsWrapped =
                //структурные детали
                structuresList.Select(s => new StandardToirObjectWrapper(s.Child))
                    .Union(new List<StandardToirObjectWrapper>() { new StandardToirObjectWrapper(standardToirObject) })
                    .ToArray();

            return new StandardStructureInfo(allStructureLinksWrapped, allStandardToirObjectsWrapped);
        }

        /// <summary>
        /// Same shape as the first factory, but the object set comes from the standard object
        /// structures query, while the links are loaded the same way.
        /// </summary>
        public static StandardStructureInfo GetStandardStructureInfoForNewDetails(IEntityManager entityManager, IModel model)
        {
            var allStandardToirObjectsWrapped = BaseStandardToirObjectStructure
                .GetAllStandardToirObjectStructures(entityManager, model, new string[]
                    {
                        $"{BaseStandardToirObject.PropertyName.ObjectClass}.{ToirObjectClass.PropertyName.ClassCode}",
                        $"{BaseStandardToirObject.PropertyName.ObjectClass}.{nameof(ToirObjectClass.Name)}"
                    })
                .Select(e => new StandardToirObjectWrapper(e)).ToArray();

            var allStructureLinksWrapped =
                IncludedInToirObjectStructure
                    .GetAllStructureLinks(entityManager, model)
                    .Select(s => new StructureLinkWrapper(s))
                    .ToArray();

            return new StandardStructureInfo(allStructureLinksWrapped, allStandardToirObjectsWrapped);
        }
    }
}
