/*
 * Key for cached entity lists, made of an entity type, the filter's text and a child-types code.
 * Equality compares the entity type by reference, the filter strings by value and the codes
 * exactly. The hash XORs their hash codes, so equal keys hash alike.
 */
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class EntityManagerCacheContext
	{
		public readonly int PossibleChildTypesCode;
		public readonly string Filter;

		public EntityManagerCacheContext(EntityType entityType,
			Expression filter,
			int possibleChildTypesCode)
		{
			this.EntityType = entityType;
			// A null filter becomes an empty string, so two contexts without a filter compare
			// equal.
			this.Filter = filter != null ? filter.ToString() : string.Empty;
			this.PossibleChildTypesCode = possibleChildTypesCode;
		}

		public EntityType EntityType { get; private set; }

		public override bool Equals(object obj)
		{
			EntityManagerCacheContext entityManagerCacheContext = obj as EntityManagerCacheContext;
			if (entityManagerCacheContext == null)
				return false;
			return (object) this.EntityType == (object) entityManagerCacheContext.EntityType && this.Filter == entityManagerCacheContext.Filter && this.PossibleChildTypesCode == entityManagerCacheContext.PossibleChildTypesCode;
		}

		public override int GetHashCode()
		{
			int hashCode = this.EntityType.GetHashCode();
			if (this.Filter != null)
				hashCode ^= this.Filter.GetHashCode();
			return hashCode ^ this.PossibleChildTypesCode;
		}
	}
}
