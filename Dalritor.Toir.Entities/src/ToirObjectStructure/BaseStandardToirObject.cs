/*
 * Represents a standard object in a parent/child structure graph and exposes its stored properties
 * as typed accessors that read and write through static model property infos. Instance and static
 * methods query related entities through the entity manager: structure links, real objects, Resurs
 * and Schetchik children. They also walk the parent and child maps of a StandardStructureInfo
 * breadth-first to find ancestors, descendants and every distinct upward path. UpdateAllParents
 * uses those maps to rebuild the cached parent arrays of every standard object and save only the
 * changed ones. GetResourcesInherited merges dated resource intervals along each upward path, so
 * an object's own intervals win and ancestors only fill the gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.Models;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using IResource = Dalritor.Toir.Interfaces.Entity.IResource;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class BaseStandardToirObject : AnyToirObject,
        IStandardDetail, IEquatable<IStandardDetail>, IStandardDetailWithMethods
    {
        public const string Type = "Bazovij_tipovoj_objekt_TOiR";

        /// <summary>
        /// Default returned by MaybeGet when an object has no entry in the parent map, so callers
        /// can compare against an empty set instead of null.
        /// </summary>
        private static readonly StandardToirObjectWrapper[] _emptyArrayOfWrappedStandardToirObjects = new StandardToirObjectWrapper[0];

        /// <summary>
        /// Seed for GetIntervalsForPath: merging starts from no intervals, and the first object on
        /// the path supplies the base list.
        /// </summary>
        private static readonly ResourceWithDateInterval[] _emptyInervals = new ResourceWithDateInterval[0];

        public BaseStandardToirObject(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Called by CheckInstancesCompletness with the number of instances checked so far and the
        /// total count.
        /// </summary>
        public delegate void ProgressCallback(int value, int maximum);

        public class PropertyName : AnyToirObject.PropertyName
        {
            public const string virt_V_sostave = "virt_V_sostave";
            public const string Code = "Identifikator";
            public const string Fake = "Fiktivnostj_objekta";
            public const string grid_Aljternativi = "grid_Aljternativi";
            public const string grid_V_sostave = "grid_V_sostave";
            public const string grid_Roditeli = "grid_Roditeli";
            public const string IsPervayaGruppaBezopasnosti = "__1_ya_gruppa_bezopasnosti";
            public const string Kolichestvo_schetchikov = "Kolichestvo_schetchikov";
            public const string grid_V_sostave_Modifikacij = "grid_V_sostave_Modifikacij";
            public const string Organizaciya_izgotovitelj = "Organizaciya_izgotovitelj_1";
            public const string Osnovnoj_schetchik = "Osnovnoj_schetchik";
            public const string grid_Aljternativi100 = "grid_Aljternativi100";
            public const string grid_V_sostave100 = "grid_V_sostave100";
            public const string grid_V_sistemah100 = "grid_V_sistemah100";
            public const string grid_Kolichestvo_ekzemplyarov = "grid_Kolichestvo_ekzemplyarov";
        }

        /// <summary>
        /// These property infos have an internal setter and are assigned outside this class; every
        /// typed accessor below indexes the entity by the matching info.
        /// </summary>
        public static IModelPropertyInfo virt_V_sostavePropertyInfo { get; internal set; }

        public static IModelPropertyInfo CodePropertyInfo { get; internal set; }

        public static IModelPropertyInfo FakePropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_AljternativiPropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_V_sostavePropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_RoditeliPropertyInfo { get; internal set; }

        public static IModelPropertyInfo IsPervayaGruppaBezopasnostiPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Kolichestvo_schetchikovPropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_V_sostave_ModifikacijPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Organizaciya_izgotoviteljPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Osnovnoj_schetchikPropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_Aljternativi100PropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_V_sostave100PropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_V_sistemah100PropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_Kolichestvo_ekzemplyarovPropertyInfo { get; internal set; }

        /// <summary>
        /// Read-only view of the cached parent array; UpdateParents and UpdateAllParents change its
        /// contents in place rather than replacing it.
        /// </summary>
        public IArrayType<BaseStandardToirObject> virt_V_sostave => (IArrayType<BaseStandardToirObject>)this[virt_V_sostavePropertyInfo];

        public string Code { get => (string)this[CodePropertyInfo]; set { this[CodePropertyInfo] = value; } }

        public bool? Fake { get => (bool?)this[FakePropertyInfo]; set { this[FakePropertyInfo] = value; } }

        public string grid_Aljternativi { get => (string)this[grid_AljternativiPropertyInfo]; set { this[grid_AljternativiPropertyInfo] = value; } }

        public string grid_V_sostave { get => (string)this[grid_V_sostavePropertyInfo]; set { this[grid_V_sostavePropertyInfo] = value; } }

        public string grid_Roditeli { get => (string)this[grid_RoditeliPropertyInfo]; set { this[grid_RoditeliPropertyInfo] = value; } }

        public bool? IsPervayaGruppaBezopasnosti { get => (bool?)this[IsPervayaGruppaBezopasnostiPropertyInfo]; set { this[IsPervayaGruppaBezopasnostiPropertyInfo] = value; } }

        public int? Kolichestvo_schetchikov { get => (int?)this[Kolichestvo_schetchikovPropertyInfo]; set { this[Kolichestvo_schetchikovPropertyInfo] = value; } }

        public string grid_V_sostave_Modifikacij { get => (string)this[grid_V_sostave_ModifikacijPropertyInfo]; set { this[grid_V_sostave_ModifikacijPropertyInfo] = value; } }

        public OrgStructure.BaseOrgStructureElement Organizaciya_izgotovitelj { get => (OrgStructure.BaseOrgStructureElement)this[Organizaciya_izgotoviteljPropertyInfo]; set { this[Organizaciya_izgotoviteljPropertyInfo] = value; } }

        public Schetchik Osnovnoj_schetchik { get => (Schetchik)this[Osnovnoj_schetchikPropertyInfo]; set { this[Osnovnoj_schetchikPropertyInfo] = value; } }

        public string grid_Aljternativi100 { get => (string)this[grid_Aljternativi100PropertyInfo]; set { this[grid_Aljternativi100PropertyInfo] = value; } }

        public string grid_V_sostave100 { get => (string)this[grid_V_sostave100PropertyInfo]; set { this[grid_V_sostave100PropertyInfo] = value; } }

        public string grid_V_sistemah100 { get => (string)this[grid_V_sistemah100PropertyInfo]; set { this[grid_V_sistemah100PropertyInfo] = value; } }

        public int? grid_Kolichestvo_ekzemplyarov { get => (int?)this[grid_Kolichestvo_ekzemplyarovPropertyInfo]; set { this[grid_Kolichestvo_ekzemplyarovPropertyInfo] = value; } }

        /// <summary>
        /// StandardAircraft and StandardAircraftModification instances are never fake, whatever
        /// Fake holds. For every other object an unset Fake is treated as a data error, not as
        /// false.
        /// </summary>
        public bool IsFake()
        {
            if (this is StandardAircraft || this is StandardAircraftModification)
            {
                return false;
            }

            var fake = Fake;
            if (fake == null)
            {
                // Throwing here also stops GetAllSubDetails, which calls IsFake on every
                // non-system object it visits.
                throw new AircraftSpecificationException(
                    $"У типовой детали {this} фиктивность имеет неопределённое значение");
            }

            return (bool)fake;
        }

        public bool IsSystem()
        {
            // A missing ObjectClass counts as not a system, so this never throws.
            return ObjectClass != null && ObjectClass.ClassCode == "03";
        }

        public IEnumerable<BaseStandardToirObject> GetChildToirObjects()
        {
            // Selects the structure links whose Izdelie_roditelj points at this object, which
            // gives its direct children only.
            var expression =
                Expression.Equal(
                    Expression.EntityProperty("Izdelie_roditelj"),
                    this);

            var options = new RetrieveOptions<IncludedInToirObjectStructure>(EntityType.GetModel())
            {
                Filter = expression,
                LoadAllChildTypes = true
            };

            // Loads every property of the link type so the returned children come back fully
            // populated and need no further query.
            options.AddProperties(EntityType.GetModel().GetEntityType("Mesto_v_tipovom_sostave")
                .GetProperties(true, null));
            // First throws if the link type has no property named Izdelie among those loaded.
            options.GetPropertiesToLoad().First(p => p.Property.Name == "Izdelie").LoadAllProperties = true;

            // ToArray runs the query right away, so later enumeration does not hit the entity
            // manager again.
            return
                EntityManager.GetEntities(options)
                    .Select(e => e.Child)
                    .ToArray();
        }

        public IEnumerable<BaseRealToirObject> GetRealToirObjects()
        {
            // Real objects are matched by their Tipovoj_objekt_remonta reference to this standard
            // object, and all subtypes and properties are loaded.
            var expression = Expression.Equal(
                Expression.EntityProperty("Tipovoj_objekt_remonta"),
                this);

            var options = new RetrieveOptions<BaseRealToirObject>(EntityType.GetModel())
            {
                Filter = expression,
                LoadAllChildTypes = true,
                LoadAllProperties = true,
            };

            return
                EntityManager.GetEntities(options);
        }

        /// <summary>
        /// Loads every StandardAircraft in one query, together with a catalog of its structure
        /// links. It pairs each aircraft with the children of those links that the caller may read.
        /// </summary>
        public static IEnumerable<Tuple<StandardAircraft, IEnumerable<StandardAircraftModification>>>
            GetAircraftsAndModifications(ISecurityService securityService, IEntityManager entityManager, IModel model)
        {
            var structureType = model.GetEntityType("Mesto_v_tipovom_sostave");
            var standardObjectReference = structureType.GetProperty("Izdelie_roditelj");

            var options = new RetrieveOptions<StandardAircraft>(model)
            {
                LoadAllProperties = true,
            };

            // The catalog is keyed by the Izdelie_roditelj reference, so each aircraft's catalog
            // holds the links in which it is the parent.
            var structureCatalog = options
                .AddCatalogToLoad(new RetrieveProperty(standardObjectReference, options), securityService);

            structureCatalog.AddProperties(structureType.GetProperties(true));
            structureCatalog.GetPropertiesToLoad().First(propperty => propperty.Property.Name == "Izdelie")
                .LoadAllProperties = true;

            var aircraftsResult = entityManager.GetEntitiesEx(options);

            var result = new List<Tuple<StandardAircraft, IEnumerable<StandardAircraftModification>>>();
            foreach (var aircraft in aircraftsResult.Entities)
            {
                // Cast throws InvalidCastException if any child of an aircraft is not a
                // StandardAircraftModification. The Where is deferred, so the read-rights check
                // runs again each time a caller enumerates the inner sequence.
                var modifications =
                    aircraft.Catalogs[structureCatalog].Select(ent => ent.Entity)
                        .Cast<IncludedInToirObjectStructure>()
                        .Select(structure => structure.Child)
                        .Cast<StandardAircraftModification>()
                        .Where(modif => securityService.IsSecurityAllowed(modif, SecurityRightTypes.Read, false));

                result.Add(new Tuple<StandardAircraft, IEnumerable<StandardAircraftModification>>((StandardAircraft)
                    aircraft.Entity, modifications));
            }

            return result;
        }

        /// <summary>
        /// Builds the same pairs as the overload above from an already loaded
        /// StandardStructureInfo, with no query and no security filter.
        /// </summary>
        public static IEnumerable<Tuple<StandardAircraft, IEnumerable<StandardAircraftModification>>>
            GetAircraftsAndModifications(StandardStructureInfo structureInfo)
        {
            var aircrafts = structureInfo.AllStandardToirObjectsWrapped.Where(wrapper => wrapper.Entity is StandardAircraft);

            var result = new List<Tuple<StandardAircraft, IEnumerable<StandardAircraftModification>>>();
            foreach (var aircraft in aircrafts)
            {
                // MultiGet on MapOfChildren gives the direct children of the aircraft. The Cast is
                // deferred and throws during enumeration if a child is not a
                // StandardAircraftModification.
                var child = structureInfo.MapOfChildren
                    .MultiGet(aircraft)
                    .Select(modification => modification.Entity)
                    .Cast<StandardAircraftModification>();
                
                result.Add(new Tuple<StandardAircraft, IEnumerable<StandardAircraftModification>>((StandardAircraft) aircraft.Entity, child));
            }

            return result;
        }

        /// <summary>
        /// Depth-first walk that appends each level's structure links to the caller's list before
        /// it descends. A child reachable through several parents is visited once per path, so its
        /// links appear more than once, and every level issues its own query.
        /// </summary>
        public void GetMestaVSostave(List<IncludedInToirObjectStructure> mestaVSostave)
        {
            var children = GetChildEntities<IncludedInToirObjectStructure>("Izdelie_roditelj", false);
            mestaVSostave.AddRange(children);

            foreach (var entity in children)
            {
                entity.Child.GetMestaVSostave(mestaVSostave);
            }
        }

        /// <summary>
        /// Rebuilds virt_V_sostave from the links in which this object is the Izdelie: each
        /// distinct, non-null Parent is kept. Only the in-memory array changes; nothing is saved
        /// here.
        /// </summary>
        public void UpdateParents()
        {
            var expression =
                Expression.Equal(
                    Expression.EntityProperty("Izdelie"),
                    this);

            var options = new RetrieveOptions<IncludedInToirObjectStructure>(EntityType.GetModel())
            {
                Filter = expression,
            };

            // Only the parent reference and its display name are loaded, which is all that Parent
            // needs here.
            options.AddPropertyToLoad("Izdelie_roditelj", loadDisplayName: true);

            var eles = EntityManager.GetEntities(options);

            // The array is cleared and refilled rather than merged, so parents that no longer have
            // a link disappear.
            virt_V_sostave.Clear();
            virt_V_sostave.AddRange(eles.Where(structure => structure.Parent != null).Select(structure => structure.Parent).Distinct());
        }

        /// <summary>
        /// Loads every standard object of every subtype with all properties. Each extra name in
        /// additionalPropertiesToLoad is also requested with its display name.
        /// </summary>
        public static IEnumerable<BaseStandardToirObject> GetAllStandardToirObjects(IEntityManager entityManager, IModel model, params string[] additionalPropertiesToLoad)
        {
            var options = new RetrieveOptions<BaseStandardToirObject>(model)
            {
                LoadAllChildTypes = true,
                LoadAllProperties = true,
            };

            foreach (var propertyName in additionalPropertiesToLoad)
            {
                options.AddPropertyToLoad(propertyName, loadDisplayName: true);
            }

            return entityManager.GetEntities(options);
        }

        /// <summary>
        /// Recomputes three cached parent arrays for all standard objects from the structure map
        /// and saves, in one call, only the objects whose arrays differ. The three passes are:
        /// direct parents (virt_V_sostave); nearest StandardAircraftModification ancestors on
        /// structure subtypes; nearest Tipovaya_sistema_VS ancestors on
        /// BazovijTipovojElementSostavaObjektaToiR.
        /// </summary>
        public static void UpdateAllParents(IEntityManager entityManager, IModel model)
        {
            // ToArray makes sure the wrappers and the LoadSubtype calls work on the same entity
            // instances, so later edits land on the objects that get saved.
            var allToirObjects = GetAllStandardToirObjects(entityManager, model).ToArray();
            var loadedArray = allToirObjects.Select(e => new StandardToirObjectWrapper(e)).ToArray();

            // Both LoadSubtype calls run before the passes below, which read the subtype arrays of
            // these same instances.
            LoadHelper.LoadSubtype<BaseStandardToirObjectStructure>(allToirObjects, entityManager, new List<string>{"virt_V_sostave_modifikacijVS"});
            LoadHelper.LoadSubtype<BazovijTipovojElementSostavaObjektaToiR>(allToirObjects, entityManager, new List<string>{"virt_V_sostave1"});

            var mapOfParents =
                StandardStructureInfo
                    .GetStandardStructureInfo(entityManager, model)
                    .MapOfParents;

            // A HashSet means an object changed by more than one pass is still saved only once;
            // this relies on StandardToirObjectWrapper equality to match the same object.
            var entityToUpdate = new HashSet<StandardToirObjectWrapper>();

            foreach (var detail in loadedArray)
            {
                // Direct parents according to the structure map; an object with no entry gets the
                // shared empty array.
                var backlinks = mapOfParents.MaybeGet(detail, _emptyArrayOfWrappedStandardToirObjects);
                var detailLinks = detail.Entity.virt_V_sostave
                    .Select(toirObj => new StandardToirObjectWrapper(toirObj))
                    .ToArray();

                // Set comparison in both directions ignores order and duplicates, so an array with
                // the same parents in another order is left untouched and not saved.
                if (backlinks.Except(detailLinks).Any() || detailLinks.Except(backlinks).Any())
                {
                    var detailParents = detail.Entity.virt_V_sostave;
                    detailParents.Clear();
                    detailParents.AddRange(backlinks.Select(parent => parent.Entity));
                    entityToUpdate.Add(detail);
                }
            }

            foreach (var detail in loadedArray)
            {
                if (detail.Entity is BaseStandardToirObjectStructure detailStructure)
                {
                    // Walks up until it meets StandardAircraftModification objects and returns
                    // only those, not the structure objects passed on the way.
                    var backlinks = FindParentsRecursiveUpTo(detail, o => o.Entity is StandardAircraftModification, mapOfParents).ToArray();
                    var detailLinks = detailStructure.virt_V_sostave_Modifikacij
                        .Select(toirObj => new StandardToirObjectWrapper(toirObj))
                        .ToArray();

                    if (backlinks.Except(detailLinks).Any() || detailLinks.Except(backlinks).Any())
                    {
                        var detailParents = detailStructure.virt_V_sostave_Modifikacij;
                        detailParents.Clear();
                        detailParents.AddRange(backlinks.Select(parent => parent.Entity));
                        entityToUpdate.Add(detail);
                    }
                }
            }

            foreach (var detail in loadedArray)
            {
                if (detail.Entity is BazovijTipovojElementSostavaObjektaToiR detailStructure)
                {
                    // Same comparison as above, but the walk stops at the nearest
                    // Tipovaya_sistema_VS ancestors and the target array is virt_V_sostave_Sistem.
                    var backlinks = FindParentsRecursiveUpTo(detail, o => o.Entity is Tipovaya_sistema_VS, mapOfParents).ToArray();
                    var detailLinks = detailStructure.virt_V_sostave_Sistem
                        .Cast<Tipovaya_sistema_VS>()
                        .Select(toirObj => new StandardToirObjectWrapper(toirObj))
                        .ToArray();

                    if (backlinks.Except(detailLinks).Any() || detailLinks.Except(backlinks).Any())
                    {
                        var detailParents = detailStructure.virt_V_sostave_Sistem;
                        detailParents.Clear();
                        detailParents.AddRange(backlinks.Select(parent => parent.Entity));
                        entityToUpdate.Add(detail);
                    }
                }
            }

            // Nothing is written when no array changed, since entityToUpdate then stays empty.
            entityManager.SaveEntities(entityToUpdate.Select(wrapper => wrapper.Entity));
        }

        /// <summary>
        /// Returns every ancestor in breadth-first order. Climbing stops on each branch at a
        /// StandardAircraftModification, which is itself included. When no StandardStructureInfo is
        /// passed, a fresh one is built from the entity manager.
        /// </summary>
        public IEnumerable<StandardToirObjectWrapper> GetAllParents(StandardStructureInfo standardStructureInfo = null)
        {
            if (standardStructureInfo == null)
            {
                standardStructureInfo = StandardStructureInfo.GetStandardStructureInfo(EntityManager, EntityType.GetModel());
            }

            var mapOfParents = standardStructureInfo.MapOfParents;

            var wrapper = new StandardToirObjectWrapper(this);
            return FindParentsRecursiveAll(wrapper, w => w.Entity is StandardAircraftModification, mapOfParents);
        }

        /// <summary>
        /// Breadth-first climb that returns only the ancestors that match filter. A match is
        /// collected but not climbed past, so the result holds the nearest matching ancestors on
        /// each branch. Non-matching ancestors are climbed through but never returned. Example: X
        /// under A under M1, and X also under M2, with the filter matching M1 and M2: the result is
        /// M2 then M1, and A is left out.
        /// </summary>
        private static IEnumerable<StandardToirObjectWrapper> FindParentsRecursiveUpTo(
            StandardToirObjectWrapper toirObject, 
            Func<StandardToirObjectWrapper, bool> filter, 
            Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> parentsDictionary)
        {
            var result = new List<StandardToirObjectWrapper>();

            var visited = new HashSet<StandardToirObjectWrapper>();
            // A "column" is one breadth-first level, starting from the object itself.
            var currentColumn = new[] {toirObject};

            while (currentColumn.Length > 0)
            {
                var nextColumn = new List<StandardToirObjectWrapper>();
                // Marking the whole level as visited first stops a node from being re-queued
                // through a sibling on the same level, and it guards against cycles in the parent
                // map.
                visited.AddRange(currentColumn);

                foreach (var detail in currentColumn)
                {
                    foreach (var parent in parentsDictionary.MultiGet(detail))
                    {
                        // Each ancestor is looked at only once, even when several children share
                        // it, so the result has no duplicates.
                        if (!visited.Contains(parent))
                        {
                            visited.Add(parent);
                            if (filter(parent))
                                result.Add(parent);
                            else
                                nextColumn.Add(parent);
                        }
                    }
                }

                // The loop ends when a level adds no new, non-matching ancestors.
                currentColumn = nextColumn.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Like FindParentsRecursiveUpTo, but every ancestor found goes into the result. stopAt
        /// only decides whether the climb goes on above a node, so a stop node is returned while
        /// its own ancestors are not.
        /// </summary>
        private IEnumerable<StandardToirObjectWrapper> FindParentsRecursiveAll(
            StandardToirObjectWrapper toirObject, 
            Func<StandardToirObjectWrapper, bool> stopAt, 
            Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> parentsDictionary)
        {
            var result = new List<StandardToirObjectWrapper>();

            var visited = new HashSet<StandardToirObjectWrapper>();
            var currentColumn = new[] {toirObject};

            while (currentColumn.Length > 0)
            {
                var nextColumn = new List<StandardToirObjectWrapper>();
                visited.AddRange(currentColumn);

                foreach (var detail in currentColumn)
                {
                    foreach (var parent in parentsDictionary.MultiGet(detail))
                    {
                        if (!visited.Contains(parent))
                        {
                            visited.Add(parent);
                            result.Add(parent);
                            if (!stopAt(parent))
                                nextColumn.Add(parent);
                        }
                    }
                }

                currentColumn = nextColumn.ToArray();
            }

            return result;
        }

        /// <summary>
        /// The detail interface's Name is simply the entity's string form.
        /// </summary>
        string IDetailBase.Name => ToString();

        #region IStandardDetailWithMethods Members

        /// <summary>
        /// Resurs entities whose Tipovoj_AiKI points at this object; resources of ancestors are not
        /// included.
        /// </summary>
        public IEnumerable<IResourceWithMethods> GetResourcesForDetail()
        {
            return GetChildEntities<Resurs>("Tipovoj_AiKI", false);
        }

        /// <summary>
        /// Fetches the Resurs entities of all given objects, and of every Resurs subtype, in one
        /// query by using an In filter over the Tipovoj_AiKI reference.
        /// </summary>
        private static IEnumerable<Resurs> GetResourcesForDetails(
            IEnumerable<BaseStandardToirObject> standardObjects, IEntityManager entityManager, IModel model)
        {
            if (standardObjects == null)
            {
                throw new ArgumentNullException("standardObjects");
            }

            var type = model.GetEntityType("Resurs");

            var expression = Expression.In(Expression.EntityProperty("Tipovoj_AiKI"),
                                           standardObjects.Cast<IEntity>().ToArray());


            var retrieveOptions = new RetrieveOptions<Resurs>(model)
            {
                Filter = expression,
                PossibleChildTypes = type.GetChildTypesAndSelf(),
                LoadAllProperties = true,
            };

            return entityManager.GetEntities(retrieveOptions);
        }

        /// <summary>
        /// Explicit interface form that forwards to the public overload below; that overload's
        /// element type matches the interface through covariance.
        /// </summary>
        IEnumerable<IResourcesForInheritancePath<IStandardDetail>> IStandardDetailWithMethods.GetResourcesInherited(bool filterByDetailCounters)
        {
            return GetResourcesInherited(filterByDetailCounters);
        }
        
        /// <summary>
        /// For each distinct upward path from this object, builds one merged timeline per
        /// (ResourceKind, CounterClass) group. On that timeline the object's own resources take
        /// precedence and each ancestor only fills periods not yet covered. When
        /// filterByDetailCounters is true, only resources whose counter class matches one of this
        /// object's own counters are kept.
        /// </summary>
        public IEnumerable<IResourcesForInheritancePath<BaseStandardToirObject>> GetResourcesInherited(bool filterByDetailCounters)
        {
            // One StandardStructureInfo is built here and shared by GetAllParents and the path
            // generation, so both see the same graph.
            var structureInfo = StandardStructureInfo.GetStandardStructureInfo(EntityManager, EntityType.GetModel());

            // This object and all its ancestors up to the nearest modifications are queried
            // together, so every resource that any path could need is loaded once.
            var resources = GetResourcesForDetails(new[] {this}.Concat(GetAllParents(structureInfo).Select(wrapper => wrapper.Entity)).ToArray(), EntityManager,
                                                   EntityType.GetModel());

            if (filterByDetailCounters)
            {
                // Only this object's own counters are used for the filter, because GetCounters
                // defaults includeParentCounters to false.
                IEnumerable<ICounter> counters = GetCounters();
                resources = resources.Where(resource => counters.Any(counter => UniqueIdentifiableHelper.Equals(resource.CounterClass, counter.CounterClass)));
            }

            // Resources of different kinds or counter classes never compete for the same period,
            // so each group is merged on its own. Inside a group, resources are then keyed by the
            // Tipovoj_AiKI object they belong to.
            var groups =
                resources.GroupBy(res => new Tuple<ResourceKind, ICounterClass>(res.ResourceKind, res.CounterClass))
                         .Select(group => group.GetBacklinks(resource => resource.Tipovoj_AiKI));

            // Turns each object's resources into back-to-back validity intervals before any
            // merging across objects is done.
            var intervalsMapGroups = groups.Select(@group => group.ToDictionary(pair => pair.Key,
                                                                                pair =>
                                                                                this.GetIntervalsFromResources(pair.Value).ToArray()));

            // One result per path. An object reachable through two parents therefore yields two
            // results, whose timelines may differ.
            return
                GetUniqueParentDetailsPaths(this, structureInfo)
                    .Select(
                        path => new ResourcesForStandardToirObjectInheritancePath(intervalsMapGroups.SelectMany(
                            intervalsMap => this.GetIntervalsForPath(path, intervalsMap)), path));
        }

        /// <summary>
        /// Folds the path in order, starting with the object itself and moving upward. Each later
        /// object's intervals go into the gaps left by earlier ones, so nearer objects win. An
        /// object with no resources in this group adds nothing.
        /// </summary>
        private IEnumerable<ResourceWithDateInterval> GetIntervalsForPath(
            IEnumerable<BaseStandardToirObject> path, Dictionary<BaseStandardToirObject, ResourceWithDateInterval[]> intervalsMap)
        {
            var current = _emptyInervals.AsEnumerable();
            foreach (var toirObject in path)
            {
                var resourceIntervals = intervalsMap.MultiGet(toirObject);
                current = InsertIntervals(current, resourceIntervals);
            }

            return current;
        }

        /// <summary>
        /// Recursively extends a path upward. The array holds the topmost object reached so far
        /// first, and new parents are prepended. StandardAircraft parents are ignored, so a path
        /// ends at the first object whose remaining parents are all aircraft, or that has no
        /// parents. Example: X has parents P1 and P2, and P1 has parent M, whose only parent is an
        /// aircraft: the result gets X, P1, M and X, P2.
        /// </summary>
        private static void GenerateUniqueParentDetailsPaths(ref List<IEnumerable<BaseStandardToirObject>> result,
                                                             IEnumerable<StandardToirObjectWrapper> currentPathReversed,
                                                             StandardStructureInfo standardStructureInfo)
        {
            var currentPathReversed_ = currentPathReversed.ToArray();
            var parentDetails =
                standardStructureInfo
                    .MapOfParents.MultiGet(currentPathReversed_.First())
                    .Where(detail => !(detail.Entity is StandardAircraft))
                    .ToArray();

            // No further non-aircraft parent means the path is complete. It is stored reversed, so
            // it starts at the original object and runs upward.
            if (parentDetails.Length == 0)
            {
                result.Add(Enumerable.Reverse(currentPathReversed_).Select(w => w.Entity));
            }
            else
            {
                foreach (var newDetail in parentDetails)
                {
                    // Each parent branches into its own path; no visited set is kept, so shared
                    // ancestors appear in several paths.
                    GenerateUniqueParentDetailsPaths(ref result, currentPathReversed_.Prepend(newDetail), standardStructureInfo);
                }
            }
        }

        /// <summary>
        /// Seeds the recursion with a path that holds only standardDetail.
        /// </summary>
        private IEnumerable<IEnumerable<BaseStandardToirObject>> GetUniqueParentDetailsPaths(BaseStandardToirObject standardDetail,
                                                                                             StandardStructureInfo standardStructureInfo)
        {
            if (standardStructureInfo == null)
            {
                throw new ArgumentNullException("standardStructureInfo");
            }

            var result = new List<IEnumerable<BaseStandardToirObject>>();

            GenerateUniqueParentDetailsPaths(ref result, new[] { new StandardToirObjectWrapper(standardDetail)}, standardStructureInfo);
            
            return result;
        }

        /// <summary>
        /// Each resource is valid from its own DateFrom until the next resource's DateFrom, and the
        /// latest resource has no end. Example: resources starting on days 1, 5 and 9 give
        /// intervals 1–5, 5–9 and 9–open. Two resources with the same DateFrom give a zero-length
        /// interval for the first one after sorting. An empty input gives an empty result.
        /// </summary>
        private IEnumerable<ResourceWithDateInterval> GetIntervalsFromResources(IEnumerable<Resurs> resources)
        {
            var result = new List<ResourceWithDateInterval>();
            var resourceArray = resources.OrderBy(resource => resource.DateFrom).ToArray();

            for (var i = 0; i < resourceArray.Length - 1; i++)
            {
                result.Add(new ResourceWithDateInterval(resourceArray[i], resourceArray[i].DateFrom, resourceArray[i + 1].DateFrom));
            }

            if (resourceArray.Length > 0)
            {
                var last = resourceArray[resourceArray.Length - 1];
                result.Add(new ResourceWithDateInterval(last, last.DateFrom, null));
            }

            return result;
        }

        /// <summary>
        /// Lazily merges two date-ordered, non-overlapping interval lists. Every interval from
        /// intervals is kept as is, and each interval to insert is clipped to the gaps between and
        /// after them. Example: intervals holds A from day 10 to 20, and R from day 5 with no end
        /// is inserted. The output is R 5–10, A 10–20, then R 20–open. Because this is an iterator,
        /// the null checks above run only when enumeration starts.
        /// </summary>
        public static IEnumerable<ResourceWithDateInterval> InsertIntervals(IEnumerable<ResourceWithDateInterval> intervals,
                                                                            IEnumerable<ResourceWithDateInterval> intervalsToInsert)
        {
            if (intervals == null)
            {
                throw new ArgumentNullException("intervals");
            }

            if (intervalsToInsert == null)
            {
                throw new ArgumentNullException("intervalsToInsert");
            }

            var intervalsEnumerator = intervals.GetEnumerator();
            var intervalsToInsertEnumerator = intervalsToInsert.GetEnumerator();

            // GetNextItem returns null at the end, so a null value in either sequence marks the
            // end of that list.
            ResourceWithDateInterval interval = GetNextItem(intervalsEnumerator);
            ResourceWithDateInterval intervalToInsert = GetNextItem(intervalsToInsertEnumerator);

            // End of the last kept interval that has already been yielded. A piece of an inserted
            // interval may not start before it.
            DateTime? lastIntervalFinish = null;

            while (interval != null && intervalToInsert != null)
            {
                // A kept interval that starts no later than the pending insert goes out first and
                // unchanged.
                if (interval.StartDate <= intervalToInsert.StartDate)
                {
                    yield return interval;
                    if (interval.FinishDate != null)
                    {
                        lastIntervalFinish = interval.FinishDate;
                        interval = GetNextItem(intervalsEnumerator);
                    }
                    else
                    {
                        // An open-ended kept interval covers all later time, so enumeration stops
                        // here. Any kept intervals or inserts that remain are never yielded.
                        yield break;
                    }
                }
                else
                {
                    // The inserted piece starts at the later of its own start and the end of the
                    // previous kept interval. While that end is null the comparison is false, and
                    // the insert's own start is used.
                    DateTime start = lastIntervalFinish > intervalToInsert.StartDate
                                         ? (DateTime)lastIntervalFinish
                                         : intervalToInsert.StartDate;
                    // The piece ends at the start of the next kept interval, or earlier if the
                    // insert ends first; an open-ended insert always stops at the next kept
                    // interval.
                    DateTime finish = intervalToInsert.FinishDate != null
                                          ? interval.StartDate < intervalToInsert.FinishDate
                                                ? interval.StartDate
                                                : (DateTime)intervalToInsert.FinishDate
                                          : interval.StartDate;
                    // An empty or inverted piece is dropped, which happens when the insert lies
                    // entirely inside time already covered.
                    if (start < finish)
                    {
                        yield return new ResourceWithDateInterval(intervalToInsert.Resource, start, finish);
                    }

                    // When part of the insert lies past the next kept interval's start, the
                    // remainder is kept as the pending insert. It is cut to begin at finish, and
                    // the next round compares it again.
                    if (intervalToInsert.FinishDate == null || finish < intervalToInsert.FinishDate)
                    {
                        intervalToInsert = new ResourceWithDateInterval(intervalToInsert.Resource, finish,
                                                                        intervalToInsert.FinishDate);
                    }
                    else
                    {
                        intervalToInsert = GetNextItem(intervalsToInsertEnumerator);
                    }
                }
            }

            // Any kept intervals still left once the inserts run out are passed through unchanged.
            while (interval != null)
            {
                yield return interval;
                interval = GetNextItem(intervalsEnumerator);
            }

            // The inserts that remain lie after every kept interval. Each one is trimmed to begin
            // no earlier than the last kept finish, and it is dropped if it ends by then.
            while (intervalToInsert != null)
            {
                if (lastIntervalFinish == null || lastIntervalFinish <= intervalToInsert.StartDate)
                {
                    yield return intervalToInsert;
                }
                else
                {
                    if (intervalToInsert.FinishDate == null || intervalToInsert.FinishDate > lastIntervalFinish)
                    {
                        yield return new ResourceWithDateInterval(intervalToInsert.Resource, (DateTime)lastIntervalFinish,
                                                                  intervalToInsert.FinishDate);
                    }
                }

                intervalToInsert = GetNextItem(intervalsToInsertEnumerator);
            }
        }

        /// <summary>
        /// The class constraint lets null stand for the end of the sequence.
        /// </summary>
        private static T GetNextItem<T>(IEnumerator<T> enumerator) where T : class
        {
            return enumerator.MoveNext() ? enumerator.Current : null;
        }

        #endregion

        #region IStandardDetail Members

        /// <summary>
        /// Counters of this object, optionally joined by those of all its ancestors. An ancestor's
        /// counter is added only when no counter already collected has the same CounterClass.
        /// </summary>
        public IEnumerable<ICounter> GetCounters(bool includeParentCounters = false)
        {
            // Starts as an empty list so that, without parent counters,
            // InternalGetCountersAndResouces receives no details to merge.
            IEnumerable<BaseStandardToirObject> parents = Enumerable.ToList(Array.Empty<BaseStandardToirObject>());
            if (includeParentCounters)
            {
                // GetAllParents is called without a StandardStructureInfo here, so a fresh one is
                // built on every call that includes parent counters.
                parents = GetAllParents().Select(wrapper => wrapper.Entity).ToList();
            }
            return InternalGetCountersAndResouces(parents, includeParentCounters, true).Item1;
        }

        /// <summary>
        /// Convenience overload that builds a fresh StandardStructureInfo.
        /// </summary>
        public IEnumerable<IStandardDetailWithPlacement> GetAllSubDetails()
        {
            return GetAllSubDetails(null);
        }

        /// <summary>
        /// Breadth-first walk down the structure links, returning this object with no placement
        /// followed by each descendant paired with the link that places it. Fake non-system objects
        /// pass their own incoming link on to their children, so those children are placed as if
        /// attached to the nearest non-fake ancestor. A child reachable through several links is
        /// listed once per link, but its subtree is expanded only once.
        /// </summary>
        public IEnumerable<IStandardDetailWithPlacement> GetAllSubDetails(StandardStructureInfo standardStructureInfo)
        {
            if (standardStructureInfo == null)
            {
                standardStructureInfo = StandardStructureInfo.GetStandardStructureInfo(EntityManager, EntityType.GetModel());
            }

            var result = new List<StandardDetailWithPlacement>();
            var processed = new HashSet<StandardToirObjectWrapper>();
            // Index of structure links by parent, built from the shared info and not from a new
            // query. Links with no parent or no child entity are skipped.
            var backLinks = standardStructureInfo.AllStructureLinksWrapped
                .Where(link => link.Parent != null && link.Child.Entity != null)
                .GetBacklinks(link => link.Parent);
            
            var queue = new Queue<Tuple<StandardToirObjectWrapper, StructureLinkWrapper>>();
            // The queue pairs each object with the link that will serve as its children's
            // placement when the object is fake; the root has none.
            queue.Enqueue(new Tuple<StandardToirObjectWrapper, StructureLinkWrapper>(new StandardToirObjectWrapper(this), null));
            result.Add(new StandardDetailWithPlacement(this, null));

            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var detail = current.Item1;

                // The processed set stops objects reached through several parents, or through a
                // cycle, from being expanded twice.
                if (!processed.Contains(detail))
                {
                    processed.Add(detail);
                    // IsSystem is checked first, so a system is never passed to IsFake, which
                    // could throw on an unset Fake value.
                    if (detail.Entity.IsSystem())
                    {
                        foreach (var child in backLinks.MultiGet(detail))
                        {
                            if (child.Child != null)
                            {
                                result.Add(new StandardDetailWithPlacement(child.Child.Entity, child.Entity));
                            }

                            queue.Enqueue(new Tuple<StandardToirObjectWrapper, StructureLinkWrapper>(child.Child, child));
                        }
                    }
                    else if (detail.Entity.IsFake() && !detail.Entity.IsSystem())
                    {
                        // A fake object's children are placed by the link that led to the fake
                        // object, not by their own link. The root counts as reached with no link,
                        // so its placement is null.
                        var children = backLinks.MultiGet(detail);
                        var structureLinkToParent = (current.Item2 != null ? current.Item2.Entity : null);

                        foreach (var child in children)
                        {
                            if (child.Child != null)
                                result.Add(new StandardDetailWithPlacement(child.Child.Entity, structureLinkToParent));

                            // The inherited link is passed down again, so a chain of fake objects
                            // keeps handing the same placement on to the first non-fake
                            // descendant.
                            queue.Enqueue(new Tuple<StandardToirObjectWrapper, StructureLinkWrapper>(child.Child, current.Item2));
                        }
                    }
                    else if (!detail.Entity.IsSystem())
                    {
                        // Ordinary objects behave like systems: each child is placed by its own
                        // link.
                        foreach (var child in backLinks.MultiGet(detail))
                        {
                            if (child.Child != null)
                            {
                                result.Add(new StandardDetailWithPlacement(child.Child.Entity, child.Entity));
                            }

                            queue.Enqueue(new Tuple<StandardToirObjectWrapper, StructureLinkWrapper>(child.Child, child));
                        }
                    }
                }
            }


            return result;
        }

        #endregion

        #region IEquatable Members

        /// <summary>
        /// Two details are equal when their Uid values are equal; any instance that is not null is
        /// cast to IUniqueIdentifiable for the comparison.
        /// </summary>
        public bool Equals(IStandardDetail other)
        {
            return other != null && Object.Equals(Uid, ((IUniqueIdentifiable)other).Uid);
        }

        #endregion

        #region IStandardDetailWithMethods Members

        public IUniqueIdentifier Uid => UID;

        /// <summary>
        /// Returns own counters and resources. The objects passed in add their resources, and, when
        /// includeParentCounters is true, their counters whose class is not already present. With
        /// no objects passed, only this object's own entries come back.
        /// </summary>
        public Tuple<IEnumerable<ICounter>, IEnumerable<IResource>> GetCountersAndResouces(
            IEnumerable<BaseStandardToirObject> includeResourcesOfDetails = null,
            bool includeParentCounters = true)
        {
            return InternalGetCountersAndResouces(includeResourcesOfDetails, includeParentCounters, true, true);
        }

        /// <summary>
        /// Loads the structure info once and reuses it for every real instance, returning the
        /// instances whose completeness report lists missing details. The callback gets zero before
        /// the first check and then the running count after each one.
        /// </summary>
        public IEnumerable<BaseRealToirObject> CheckInstancesCompletness(ISpecificator specificator,
            IExpressionParsing expressionParsing, ProgressCallback progressCallback = null)
        {
            var result = new List<BaseRealToirObject>();
            var structureInfo = StandardStructureInfo.GetStandardStructureInfo(EntityManager, EntityType.GetModel());
            var instances = GetRealToirObjects().ToArray();

            var instance = 0;
            if (progressCallback != null)
                progressCallback(instance, instances.Length);
            foreach (var objectInstance in instances)
            {
                instance++;
                var report = objectInstance.CheckCompletness(specificator, expressionParsing, structureInfo);
                if (report.MissingDetails.Any())
                    result.Add(objectInstance);
                if (progressCallback != null)
                    progressCallback(instance, instances.Length);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Shared worker for counters and resources. Each part is loaded only when its flag is set
        /// and comes back as an empty sequence otherwise.
        /// </summary>
        private Tuple<IEnumerable<ICounter>, IEnumerable<IResource>> InternalGetCountersAndResouces(
            IEnumerable<BaseStandardToirObject> includeResourcesOfDetails = null,
            bool includeParentCounters = true, bool includeCounters = false, bool includeResources = false)
        {
            // Materialised once, because both the counter loop and the resource loop enumerate it.
            var resourcesOfDetails = (includeResourcesOfDetails ?? Enumerable.Empty<BaseStandardToirObject>()).ToArray();

            List<ICounter> counters = null;
            if (includeCounters)
            {
                // Own counters come first, so they take precedence over any counter class an
                // ancestor also defines.
                counters = GetChildEntities<Schetchik>("Tipovoj_AiKI", false).ToList<ICounter>();
                if (includeParentCounters)
                {
                    // Each detail gives only its own counters through GetCounters(false); the
                    // earliest detail in the list wins a duplicated counter class.
                    foreach (var parentCounter in resourcesOfDetails.SelectMany(
                        parent => parent.GetCounters(false)))
                    {
                        if (counters.All(counter => counter.CounterClass != parentCounter.CounterClass))
                        {
                            counters.Add(parentCounter);
                        }
                    }
                }
            }

            List<IResource> resources = null;
            if (includeResources)
            {
                resources = GetChildEntities<Resurs>("Tipovoj_AiKI", false).ToList<IResource>();
                // Resources are appended with no duplicate check, so a resource reached twice
                // through the detail list is returned twice.
                resources.AddRange(resourcesOfDetails.SelectMany(parent => parent.GetResourcesForDetail()));
            }

            return
                new Tuple<IEnumerable<ICounter>, IEnumerable<IResource>>((counters as IEnumerable<ICounter>) ?? Enumerable.Empty<ICounter>(),
                                                                         (resources as IEnumerable<IResource>) ?? Enumerable.Empty<IResource>());
        }
    }
}
