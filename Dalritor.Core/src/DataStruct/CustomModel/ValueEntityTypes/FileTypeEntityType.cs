/*
 * Value type for file properties. Stored file ids are turned into file objects by the file table
 * passed to the constructor, and CanHaveRawValues is declared true.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class FileTypeEntityType : ValueEntityType
    {
        /// <summary>
        /// Supplied at construction and used only to look files up by id.
        /// </summary>
        readonly IFileTable _fileTable;
        #region Constructors

        public FileTypeEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions, IFileTable fileTable)
            : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions)
        {
            _fileTable = fileTable;
        }

        #endregion Constructors

        /// <summary>
        /// The raw result must be a boxed int or null; another type throws on the cast.
        /// </summary>
        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            // A null id means no file and gives null without touching the file table.
            if (result == null)
                return null;
            return _fileTable.GetFileById((int)result);

        }


        public override bool CanHaveRawValues
        {
            get
            {
                return true;
            }
        }
    }
}
