/*
 * Wraps an imported entity so it can be matched with another by identity: first by a shared UID,
 * then by the values of the properties flagged as keys in the ImportPropertyInfo list.
 * ComparableEntity gives Equals and GetHashCode over these rules and reads values through each
 * key's FinalPropertyInfo. ImportOptions carries the settings of one import run: the target
 * repository, the source table, the property-to-column map, a filter condition, the chosen row
 * indices, and how duplicates and fuzzy arrays are handled.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Dalritor.Core.DataStruct.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalritor.Wpf.Controls.ImportExport.Import
{
    internal class ComparableEntity
    {
        /// <summary>
        /// Shared list of import properties. Only entries with IsKey take part in comparison and
        /// hashing.
        /// </summary>
        private readonly IEnumerable<ImportPropertyInfo> _propertyInfos;

        public ComparableEntity(IEntity entity, IEnumerable<ImportPropertyInfo> propertyInfos)
        {
            Entity = entity;
            _propertyInfos = propertyInfos;
        }

        public IEntity Entity { get; private set; }

        /// <summary>
        /// Two entities match if they share a UID, otherwise only if every key property matches.
        /// With no key properties only a shared UID or the same entity matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            var comparableEntity = obj as ComparableEntity;
            if (comparableEntity == null)
                return false;

            // The UID test runs before the key test, so a UID match wins even when key values
            // differ. It checks only whether this entity carries the other's UID or predefined UID
            // string.
            if (Entity.HasThisUid(EntityHelper.GetUIDOrPredefinedUIDString(comparableEntity.Entity)))
            {
                return true;
            }

            if (!_propertyInfos.Any(propertyInfo => propertyInfo.IsKey))
                return ReferenceEquals(Entity, comparableEntity.Entity);

            // Counts the keys whose values match and requires that count to equal the number of
            // keys, so every key must match. Two nulls match; otherwise Equals is tried in both
            // directions.
            return
                _propertyInfos.Where(propertyInfo => propertyInfo.IsKey)
                              .Count(
                                  propertyInfo =>
                                  {
                                      object thisPropertyValue =
                                          propertyInfo.FinalPropertyInfo.GetValue(Entity);
                                      object comparablePropertyValue =
                                          propertyInfo.FinalPropertyInfo.GetValue(comparableEntity.Entity);

                                      if (thisPropertyValue == null)
                                      {
                                          if (comparablePropertyValue == null)
                                              return true;
                                      }
                                      else
                                      {
                                          if (thisPropertyValue.Equals(comparablePropertyValue))
                                              return true;
                                          if (comparablePropertyValue != null &&
                                              comparablePropertyValue.Equals(thisPropertyValue))
                                              return true;
                                      }

                                      return false;
                                  }) == _propertyInfos.Count(propertyInfo => propertyInfo.IsKey);
        }

        /// <summary>
        /// Keys are visited in list order. An Id key with a non-null value returns that value's
        /// hash at once. If the value is null, the predefined UID's hash is returned when there is
        /// one. Other keys fold in with multiply-by-397 and XOR, and null values add nothing. For
        /// example, key hashes 1 then 2 give (0*397)^1 = 1, then (1*397)^2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            foreach (var property in _propertyInfos)
            {
                if (property.IsKey)
                {
                    var value = property.FinalPropertyInfo.GetValue(Entity);
                    if (property.FinalPropertyInfo.IsIdProperty())
                    {
                        if (value != null)
                        {
                            return value.GetHashCode();
                        }
                        if (Entity.PredefinedUID != null)
                        {
                            return Entity.PredefinedUID.GetHashCode();
                        }
                    }
                    if (value != null)
                        hash = (hash * 397) ^ value.GetHashCode();
                }
            }
            // Without key properties Equals matches only by UID, so the UID (or the predefined
            // one) is hashed.
            return _propertyInfos.Any(property => property.IsKey)
                       ? hash
                       : EntityHelper.GetUIDOrPredefinedUIDString(Entity).GetHashCode();
        }
    }

    /// <summary>
    /// Holds one import's settings. Only DuplicateActionType and FuzzyArrayImportActionType can be
    /// changed after construction.
    /// </summary>
    internal class ImportOptions
    {
        public ImportOptions(IEntitiesRepository<IEntity> entitiesRepository, DataTable dataTable, Dictionary<ImportPropertyInfo, DataColumn> propertiesMap, Dalritor.Core.DataStruct.EntityFilter.Expression condtion, List<int> rowIndices, DuplicateActionType duplicateActionType, FuzzyArrayImportActionType fuzzyArrayImportActionType)
        {
            EntitiesRepository = entitiesRepository;
            DataTable = dataTable;
            PropertiesMap = propertiesMap;
            Condition = condtion;
            RowIndices = rowIndices;
            DuplicateActionType = duplicateActionType;
            FuzzyArrayImportActionType = fuzzyArrayImportActionType;
        }

        public IEntitiesRepository<IEntity> EntitiesRepository { get; private set; }
        public DataTable DataTable { get; private set; }
        public Dictionary<ImportPropertyInfo, DataColumn> PropertiesMap { get; private set; }
        /// <summary>
        /// True when some Id property is mapped to a non-null column, that is, when the source rows
        /// supply a UID to match on.
        /// </summary>
        public bool HasUniquenessByUID => PropertiesMap.Any(pair => pair.Key.FinalPropertyInfo.IsIdProperty() && pair.Value != null);
        public Dalritor.Core.DataStruct.EntityFilter.Expression Condition { get; private set; }
        public List<int> RowIndices { get; private set; }
        public DuplicateActionType DuplicateActionType { get; set; }
        public FuzzyArrayImportActionType FuzzyArrayImportActionType { get; set; }
    }
}
