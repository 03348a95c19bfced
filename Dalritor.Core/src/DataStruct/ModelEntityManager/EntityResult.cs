/*
 * Pairs one loaded entity with extra values computed by name and with nested result lists, each
 * keyed by the retrieve options that produced them.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
    public class EntityResult
    {
        public IEntity Entity { get; set; }
        public Dictionary<string, object> AdditionalCalculatedValues { get; internal set; }
        public Dictionary<BaseRetrieveOptions, IEnumerable<EntityResult>> Catalogs { get; set; }

        /// <summary>
        /// Both dictionaries start empty, so callers can add to them without null checks.
        /// </summary>
        public EntityResult(IEntity entity)
        {
            Entity = entity;
            AdditionalCalculatedValues = new Dictionary<string, object>();
            Catalogs = new Dictionary<BaseRetrieveOptions, IEnumerable<EntityResult>>();
        }

        /// <summary>
        /// A missing name and a stored DBNull both come back as null, so callers can't tell an
        /// absent value from a database null.
        /// </summary>
        public object GetAdditionalValue(string valueName)
        {
            object value;
            if (AdditionalCalculatedValues.TryGetValue(valueName, out value))
            {
                if (value == DBNull.Value)
                    value = null;

                return value;
            }

            return null;
        }
    }
}
