/*
 * Abstract model storage that reports fixed Oracle server name, database name and server address
 * strings; only subclasses can be instantiated.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct
{
    public abstract class OracleModelStorage : ModelStorage
    {
        public override string GetServerName()
        {
            return "oracle";
        }

        public override string GetDbName()
        {
            return "oracledb";
        }

        /// <summary>
        /// Returns the same string as GetDbName.
        /// </summary>
        public override string GetServerAddress()
        {
            return "oracledb";
        }

        public OracleModelStorage(IConfigurationService configurationService, ISqlAdapter sqlAdapter, IDalritorVersionService dalritorVersionService)
        {

        }
    }
}
