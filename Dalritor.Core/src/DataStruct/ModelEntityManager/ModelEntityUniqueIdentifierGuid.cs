/*
 * Parses entity identifiers from strings. Each parser first tries the base
 * UniqueIdentifierGuid.FromString. If that fails, it strips braces from both ends, splits on '/',
 * and expects exactly a GUID followed by an entity type name. FromStringUsingModel resolves the
 * name through the model and returns null for unknown types, while FromStringWithType keeps only
 * the name.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using System;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class ModelEntityUniqueIdentifierGuid : UniqueIdentifierGuid
	{
		public ModelEntityUniqueIdentifierGuid(Guid guid)
			: base(guid)
		{
		}

		public EntityType EntityType { get; private set; }

		public string EntityTypeName { get; private set; }

		public static UniqueIdentifierGuid FromStringUsingModel(string value, IModel model)
		{
			UniqueIdentifierGuid identifierGuid = UniqueIdentifierGuid.FromString(value);
			if (identifierGuid != null)
				return identifierGuid;
			// A form like {guid/TypeName} yields two parts; any other number of slashes makes the
			// method return null.
			string[] parts = value.Trim('{', '}').Split('/');
			if (parts.Length != 2)
				return null;
			Guid result;
			if (!Guid.TryParse(parts[0], out result))
				return null;
			EntityType entityType = model.GetEntityType(parts[1]);
			if (entityType == null)
				return null;
			return new ModelEntityUniqueIdentifierGuid(result)
			{
				EntityType = entityType
			};
		}

		public static UniqueIdentifierGuid FromStringWithType(string value)
		{
			UniqueIdentifierGuid identifierGuid = UniqueIdentifierGuid.FromString(value);
			if (identifierGuid != null)
				return identifierGuid;
			string[] parts = value.Trim('{', '}').Split('/');
			if (parts.Length != 2)
				return null;
			Guid result;
			if (!Guid.TryParse(parts[0], out result))
				return null;
			return new ModelEntityUniqueIdentifierGuid(result)
			{
				EntityTypeName = parts[1]
			};
		}
	}
}
