/*
 * RetrieveProperty is one node in the retrieve-options tree: it wraps a single property, holds its
 * own PropertiesToLoad children and keeps nullable flags where null means "use ParentOptions'
 * value". EntityType is derived from the property. For a reference or array property, the child
 * types are merged with those found by resolving the dotted path from the nearest array-property
 * or root ancestor on each of that ancestor's PossibleChildTypes. ConvertToRetrievOptions turns a
 * node into standalone RetrieveOptions with a derived table alias. Clone copies a subtree under a
 * new root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct
{
  public class RetrieveProperty : BaseRetrieveOptions
  {
    #region ==== Load child properties options ====

    /// <summary>
    /// The nullable flags chain upward: a node with a null flag asks ParentOptions, which may ask
    /// its own parent, until a set value or the root RetrieveOptions answers.
    /// </summary>
    private bool? _loadReferencePropertyDisplayNames;
    public override bool LoadReferencePropertyDisplayNames
    {
      get { return _loadReferencePropertyDisplayNames ?? ParentOptions.LoadReferencePropertyDisplayNames; }

      set { _loadReferencePropertyDisplayNames = value; }
    }

    private bool? _loadReferencePropertyEntityTypes;
    public override bool LoadReferencePropertyEntityTypes
    {
      get { return _loadReferencePropertyEntityTypes ?? ParentOptions.LoadReferencePropertyEntityTypes; }

      set { _loadReferencePropertyEntityTypes = value; }
    }

    /// <summary>
    /// This starts as false rather than null, so a node loads only its listed properties unless
    /// LoadAllProperties is set true, instead of taking the parent's value.
    /// </summary>
    private bool? _loadAllProperties = false;
    public override bool LoadAllProperties
    {
      get { return _loadAllProperties ?? ParentOptions.LoadAllProperties; }
      set { _loadAllProperties = value; }
    }

    public bool LoadAllPropertiesSet => _loadAllProperties != null;

    private bool? _loadArrayProperties;
    public override bool LoadArrayProperties
    {
      get { return _loadArrayProperties ?? ParentOptions.LoadArrayProperties; }
      set { _loadArrayProperties = value; }
    }

    private bool? _loadAllChildTypes;
    public override bool LoadAllChildTypes
    {
      get { return _loadAllChildTypes ?? ParentOptions.LoadAllChildTypes; }
      set { _loadAllChildTypes = value; }
    }

    private bool? _loadLargeObjectProperties;

    /// <summary>
    /// The private fields are copied raw so unset flags stay unset and resolve against
    /// parentOptions. Nested nodes are also re-parented directly to parentOptions. Catalog values
    /// are cloned, while Filter and OrderBy are shared.
    /// </summary>
    public RetrieveProperty Clone(RetrieveOptions parentOptions)
    {
      return new RetrieveProperty(parentOptions)
      {
        Property = this.Property,
        AlrearyKnownEntitiesCount = this.AlrearyKnownEntitiesCount,
        Filter = this.Filter,
        _loadAllChildTypes = this._loadAllChildTypes,
        _loadAllProperties = this._loadAllProperties,
        _loadArrayProperties = this._loadArrayProperties,
        _loadLargeObjectProperties = this._loadLargeObjectProperties,
        _loadReferencePropertyDisplayNames = this._loadReferencePropertyDisplayNames,
        _loadReferencePropertyEntityTypes = this._loadReferencePropertyEntityTypes,
        MainTableAlias = this.MainTableAlias,
        OrderBy = this.OrderBy,
        PageIndex = this.PageIndex,
        PageSize = this.PageSize,
        PossibleChildTypes = this.PossibleChildTypes,
        PropertiesToLoad = this.PropertiesToLoad.Select(p => p.Clone(parentOptions)).ToList(),
        Catalogs = this.Catalogs.ToDictionary(p => p.Key, p => p.Value.Clone()),
        Top = this.Top,
        AdditionalCalculatedValuesDefinition = this.AdditionalCalculatedValuesDefinition,
      };
    }


    /// <summary>
    /// Every public constructor runs through here so the flag getters always have a parent to fall
    /// back to.
    /// </summary>
    private RetrieveProperty(BaseRetrieveOptions parent)
    {
      _loadAllProperties = false;
      SetParentOptions(parent);
    }


    public RetrieveProperty(IRuntimePropertyInfo property, BaseRetrieveOptions parent) : this(parent)
    {
      Property = property;
    }

    public RetrieveProperty(string propertyName, EntityType type, BaseRetrieveOptions parent) : this(parent)
    {

      // Unlike AddPropertyToLoad, the lookup is by name on the given type rather than on the
      // parent's EntityType.
      Property = type.GetProperty(propertyName);
    }

    /// <summary>
    /// Duplicates are detected by property Name, so a second property with the same name is
    /// silently skipped.
    /// </summary>
    internal void AddInnerProperty(IRuntimePropertyInfo innerProperty)
    {
      if (PropertiesToLoad.All(ip => ip.Property.Name != innerProperty.Name))
      {
        PropertiesToLoad.Add(new RetrieveProperty(innerProperty, this));
      }
    }

    /// <summary>
    /// Property is assigned only in the constructors and Clone.
    /// </summary>
    public IRuntimePropertyInfo Property { get; private set; }

    /// <summary>
    /// Nodes are matched with Equals on the property objects, and the property is stored as given.
    /// loadAllProperties is applied only to nodes created on this call, which can be every missing
    /// segment of the path. This overload does no display-name or group-by handling.
    /// </summary>
    public RetrieveProperty AddPropertyToLoad(CombinedEntityPropertyInfo property, bool? loadAllProperties = null)
    {
      var properties = property.GetProperties();
      var loadProperties = this.PropertiesToLoad;
      BaseRetrieveOptions parent = this;
      RetrieveProperty loadProperty = null;
      foreach (var entityPropertyInfo in properties)
      {
        loadProperty = loadProperties.FirstOrDefault(prop => Equals(prop.Property, entityPropertyInfo));
        if (loadProperty == null)
        {
          loadProperty = new RetrieveProperty(entityPropertyInfo, parent);
          if (loadAllProperties != null)
          {
            loadProperty.LoadAllProperties = loadAllProperties.Value;
          }
          loadProperties.Add(loadProperty);
        }

        loadProperties = loadProperty.PropertiesToLoad;
        parent = loadProperty;
      }
      return loadProperty;
    }

    public void AddProperties(IEnumerable<IRuntimePropertyInfo> properties)
    {
      foreach (var property in properties)
      {
        // New nodes always get an explicit value: true for embedded properties and arrays of
        // additional entity types, false otherwise.
        AddPropertyToLoad(new CombinedEntityPropertyInfo(property), 
          property.IsEmbeddedProperty() || (property.IsArrayTypeProperty() && property.GetArrayElementType().IsAdditionalEntityType()));
      }
    }

    /// <summary>
    /// The inherited flags are read through their getters, so the result holds resolved, fixed
    /// values.
    /// </summary>
    public RetrieveOptions ConvertToRetrievOptions(string aliasPrefix, BaseRetrieveOptions parentOptions, ISecurityService securityService)
    {
      var retrieveOptions = new RetrieveOptions(Property.ReflectedType);
      // Example: parent alias "t0", prefix "arr" and property "Sub-Items" give "t0_arr_Sub_Items".
      retrieveOptions.MainTableAlias = parentOptions.MainTableAlias + "_" + aliasPrefix + "_" + Property.Name.Replace("-", "_");
      retrieveOptions.LoadAllProperties = this.LoadAllProperties;
      retrieveOptions.LoadArrayProperties = this.LoadArrayProperties;
      retrieveOptions.LoadAllChildTypes = this.LoadAllChildTypes;
      retrieveOptions.LoadReferencePropertyDisplayNames = this.LoadReferencePropertyDisplayNames;
      retrieveOptions.LoadReferencePropertyEntityTypes = this.LoadReferencePropertyEntityTypes;
      retrieveOptions.PossibleChildTypes = this.PossibleChildTypes;
      retrieveOptions.AdditionalCalculatedValuesDefinition = this.AdditionalCalculatedValuesDefinition;
      retrieveOptions.Filter = this.Filter;
      retrieveOptions.Catalogs = this.Catalogs;
      retrieveOptions.PageIndex = this.PageIndex;
      retrieveOptions.PageSize = this.PageSize;
      retrieveOptions.Top = this.Top;
      // Catalogs and PropertiesToLoad are assigned without the Clone calls used in Clone.
      retrieveOptions.PropertiesToLoad = this.PropertiesToLoad;
      retrieveOptions.OrderBy = this.OrderBy;
      return retrieveOptions;
    }

    #endregion


    /// <summary>
    /// Тип свойства указывающий на сущность
    /// </summary>
    public override EntityType EntityType
    {
      get
      {
        // Scalar and other non-reference, non-array properties simply return their own
        // PropertyType.
        if (!Property.PropertyType.IsReferenceType && !Property.IsArrayTypeProperty())
        {
          return Property.PropertyType;
        }

        var list = new List<EntityType>();
        list.AddRange(DataMetaProperty.GetChildTypes(Property));
        var parent = ParentRetrievOptions;
        var parentPropertyNames = new List<string> { Property.Name };
        // This climbs through non-array property nodes, prepending their names. Example: root, A,
        // B, this C gives "A.B.C" with parent at the root. An array-property ancestor stops the
        // climb.
        while (parent is RetrieveProperty && !(parent as RetrieveProperty).Property.IsArrayTypeProperty())
        {
          parentPropertyNames.Insert(0, (parent as RetrieveProperty).Property.Name);
          parent = parent.ParentRetrievOptions;
        }

        // The same dotted path is resolved on each possible child type of that ancestor, and its
        // child types are added without duplicates.
        if (parent != null && parent.PossibleChildTypes != null)
          foreach (var option in parent.PossibleChildTypes)
          {
            var prop = option.GetProperty(String.Join(".", parentPropertyNames));
            list.AddRangeDistinct(DataMetaProperty.GetChildTypes(prop));
          }

        // All collected candidate types are reduced with GetCommonType.
        return list.GetCommonType();
      }
    }
    
 }


}
