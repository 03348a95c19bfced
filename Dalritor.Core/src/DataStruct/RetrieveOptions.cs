/*
 * RetrieveOptions is the root of a tree of retrieval settings for one entity type, and each child
 * RetrieveProperty node stands for one property to load. AddPropertyToLoad walks a property path
 * one segment at a time, reusing a matching node or creating one under the previous node, and
 * returns the leaf. Nodes whose own flags are unset read them from their parent, so the flags kept
 * here act as the defaults for the whole tree. Unless IsCurrentlyProcessing is set, each added
 * leaf (and, for reference types with display names, its presentation property) is passed to
 * AddPropertyToGroupBy. Clone rebuilds the Catalogs and property tree under the new object.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct
{
  public class RetrieveOptions : BaseRetrieveOptions
  {
    public RetrieveOptions(EntityType entityType)
    {
      EntityType = entityType;
      // default values 
      _loadReferencePropertyDisplayNames = false;
      _loadArrayProperties = true;
    }

    /// <summary>
    /// This is set once in the constructor, and top-level nodes resolve their property ids against
    /// it in AddPropertyToLoad.
    /// </summary>
    public override EntityType EntityType { get; }

    public IEnumerable<IUniqueIdentifier> UidList { get; set; }

    public RecursionDefinition Recursion { get; set; }

    public bool RefreshFromDb { get; set; }

    public SqlSelectQuery Query { get; set; }

    public string RootTableDisplayName { get; set; }

    public bool RunAsAdministrator { get; set; }

    #region ==== Load child properties options ====

    /// <summary>
    /// Together with _loadArrayProperties, this backs an override that child RetrieveProperty nodes
    /// fall back to when their own nullable flag is null.
    /// </summary>
    private bool _loadReferencePropertyDisplayNames;
    public override bool LoadReferencePropertyDisplayNames
    {
      get { return _loadReferencePropertyDisplayNames; }

      set { _loadReferencePropertyDisplayNames = value; }
    }


    private bool _loadArrayProperties;
    public override bool LoadArrayProperties
    {
      get { return _loadArrayProperties; }
      set { _loadArrayProperties = value; }
    }

    /// <summary>
    /// When true, AddPropertyToLoad still builds the node tree but skips the group-by registration.
    /// </summary>
    internal bool IsCurrentlyProcessing { get; set; }


    /// <summary>
    /// Clone makes a new RecursionDefinition, but both expressions and the ChildTypes sequence are
    /// shared with the source.
    /// </summary>
    public class RecursionDefinition
    {
      public Expression AnchorCondition { get; set; }
      public Expression RecursionExpression { get; set; }
      public IEnumerable<EntityType> ChildTypes { get; set; }
    }

    #endregion

    


    /// <summary>
    /// Определяет свойство и способ его загрузки
    /// </summary>
    /// <param name="propertyName">Имя свойства, передается в виде строка, для свойств подчиненных объектов имя можно указывать через точку .</param>
    /// <param name="loadDisplayName">
    /// Загрузка выводимых свойств самых нижних объектов
    /// </param>
    /// <param name="overrideIfExistsDisplayName">
    /// Если свойство уже определено и загрузка выводимых свойств явно не включена, она будет отключена.
    /// </param>
    public RetrieveProperty AddPropertyToLoad(string propertyName, bool? loadDisplayName = null, bool overrideIfExistsDisplayName = true)
    {
      // The path is resolved against this options' EntityType, and a dotted name reaches nested
      // properties segment by segment.
      return AddPropertyToLoad(new CombinedEntityPropertyInfo(EntityType, propertyName), loadDisplayName, overrideIfExistsDisplayName);
    }

    public RetrieveProperty AddPropertyToLoad(CombinedEntityPropertyInfo property, bool? loadDisplayName = null, bool overrideIfExistsDisplayName = true)
    {
      RetrieveProperty loadProperty = null;

      var properties = property.GetProperties();
      var loadProperties = PropertiesToLoad;
      BaseRetrieveOptions parent = this;

      foreach (var entityPropertyInfo in properties)
      {
        // Matching is by property Id, so adding "A.B" after "A.C" reuses the A node and adds only
        // B under it.
        loadProperty = loadProperties.FirstOrDefault(prop => prop.Property.Id == entityPropertyInfo.Id);
        if (loadProperty == null)
        {
          // A new node's property is looked up on the parent's EntityType. Embedded properties and
          // arrays of additional entity types get LoadAllProperties = true so they load whole.
          loadProperty = new RetrieveProperty(parent.EntityType.GetProperty(entityPropertyInfo.Id, true), parent)
          {
            LoadAllProperties = MetaPropertyHelper.IsEmbeddedProperty(entityPropertyInfo) ||
                               (MetaPropertyHelper.IsArrayTypeProperty(entityPropertyInfo) && MetaPropertyHelper.GetArrayElementType(entityPropertyInfo).IsAdditionalEntityType())
          };

          // A null argument leaves the node's flag unset, so it keeps inheriting from its parent.
          if (loadDisplayName != null) loadProperty.LoadReferencePropertyDisplayNames = (bool)loadDisplayName;
          loadProperties.Add(loadProperty);
        }
        else
        {
          // For an existing node, true always switches display names on, and false switches them
          // off only when overrideIfExistsDisplayName is set. Example: ("A.B", true) then ("A.B",
          // false, false) leaves both A and B on. The argument applies to every segment on the
          // path, not just the leaf.
          if (loadDisplayName != null && (bool)loadDisplayName) loadProperty.LoadReferencePropertyDisplayNames = true;
          else if (loadDisplayName != null && overrideIfExistsDisplayName) loadProperty.LoadReferencePropertyDisplayNames = false;
        }
        // This descends one level so the next segment is searched among this node's children.
        loadProperties = loadProperty.PropertiesToLoad;
        parent = loadProperty;
      }


      // loadProperty is null only when the path yields no segments, and then nothing is grouped
      // and null is returned.
      if (!IsCurrentlyProcessing && loadProperty != null)
      {
        // group by local property 
        AddPropertyToGroupBy(loadProperty.Property);

        // group by presentation property 
        if (loadProperty.LoadReferencePropertyDisplayNames &&
            loadProperty.EntityType.IsReferenceType)
        {
          AddPropertyToGroupBy(loadProperty.EntityType.GetPresentationProperty());
        }
      }
      return loadProperty;
    }

    public void AddProperties(IEnumerable<IRuntimePropertyInfo> properties, bool? loadDisplayNames = null)
    {
      foreach (var property in properties)
      {
        // This uses the default overrideIfExistsDisplayName = true, so passing false also turns
        // display names off on nodes that already exist.
        AddPropertyToLoad(new CombinedEntityPropertyInfo(property), loadDisplayNames);
      }
    }
    public void AddProperties(EntityType type, IEnumerable<string> properties)
    {
      foreach (var property in properties)
      {
        // Paths are resolved against the given type, not against EntityType.
        AddPropertyToLoad(new CombinedEntityPropertyInfo(type, property));
      }
    }

    public void AddProperties(IEnumerable<CombinedEntityPropertyInfo> properties)
    {
      foreach (var property in properties)
      {
        // With (false, false), new nodes get display names explicitly off while existing nodes
        // keep their current setting.
        AddPropertyToLoad(property, false, false);
      }
    }

    /// <summary>
    /// The clone starts with UidList, Query, RootTableDisplayName and IsCurrentlyProcessing at
    /// their defaults. Filter, OrderBy, PossibleChildTypes and the other reference values are
    /// shared with the source.
    /// </summary>
    public RetrieveOptions Clone()
    {
      var options = new RetrieveOptions(EntityType)
      {
        AlrearyKnownEntitiesCount = this.AlrearyKnownEntitiesCount,
        Filter = Filter,
        LoadAllChildTypes = this.LoadAllChildTypes,
        LoadAllProperties = this.LoadAllProperties,
        LoadReferencePropertyDisplayNames = this.LoadReferencePropertyDisplayNames,
        LoadReferencePropertyEntityTypes = this.LoadReferencePropertyEntityTypes,
        LoadArrayProperties = this.LoadArrayProperties,
        MainTableAlias = this.MainTableAlias,
        OrderBy = this.OrderBy,
        PageIndex = this.PageIndex,
        PageSize = this.PageSize,
        PossibleChildTypes = this.PossibleChildTypes,
        Recursion = this.Recursion == null ? null : new RecursionDefinition { AnchorCondition = this.Recursion.AnchorCondition, RecursionExpression = this.Recursion.RecursionExpression, ChildTypes = this.Recursion.ChildTypes },
        RefreshFromDb = this.RefreshFromDb,
        Top = Top,
        AdditionalCalculatedValuesDefinition = this.AdditionalCalculatedValuesDefinition,
        RunAsAdministrator = RunAsAdministrator,
        ReportParametersData = ReportParametersData
      };

      options.SetParentOptions(ParentOptions);

      // Catalog values are cloned one by one, and the dictionary itself is new.
      options.Catalogs = this.Catalogs.ToDictionary(p => p.Key, p => p.Value.Clone());
      // RetrieveProperty.Clone gives every copied node, at any depth, the new options object as
      // its parent, so unset flags resolve against the clone's root.
      options.PropertiesToLoad = this.PropertiesToLoad.Select(p => p.Clone(options)).ToList();

      return options;
    }

    /// <summary>
    /// Reference and Catalog have the same underlying values as ReferenceProperty and Link, so each
    /// pair compares equal.
    /// </summary>
    public enum LinkType
    {
      ReferenceProperty,
      Link,
      // The names the recursion path editors use: a step along a reference property, and a
      // step back to the entities that refer (a catalog).
      Reference = ReferenceProperty,
      Catalog = Link
    }
  }
}
