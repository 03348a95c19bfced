/*
 * Defines two exceptions for entity-manager operations: one carries the retrieve options whose
 * async collection loading failed, the other the property tied to a canceled delete.
 */
using System;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class EntityManagerAsyncCollectionLoadingException : Exception
	{
		/// <summary>
		/// The base constructor gets no message; the overridden Message property returns the stored
		/// text instead.
		/// </summary>
		public EntityManagerAsyncCollectionLoadingException(string message, BaseRetrieveOptions retrieveOptions)
		{
			Message = message;
			RetrieveOptions = retrieveOptions;
		}

		public override string Message { get; }

		public BaseRetrieveOptions RetrieveOptions { get; }
	}

	[Serializable]
	public class CancelDeleteEntityException : Exception
	{
		public CancelDeleteEntityException(string message, IRuntimePropertyInfo propertyInfo)
			: base(message)
		{
			PropertyInfo = propertyInfo;
		}

		public IRuntimePropertyInfo PropertyInfo { get; private set; }
	}
}
