/*
 * Binds a class, struct or enum to the type of its identifier and finds that type by reflection,
 * passing the lookup through Memoize with a static dictionary shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Common.Attributes
{
	/// <summary>
	/// Атрибут, используемый для привязки типа идентификатора.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
	public sealed class IdentificationAttribute : Attribute
	{
		private readonly Type _idType;

		public IdentificationAttribute(Type idType)
		{
			_idType = idType;
		}

		public Type IdType { get { return _idType; } }

		/// <summary>
		/// Keyed by the queried type; it holds the found identifier type.
		/// </summary>
		private static readonly IDictionary<Type, Type> _cache = new Dictionary<Type, Type>();

		public static Type GetIdType(Type type)
		{
			return ((Func<Type, Type>)GetIdTypeFromAttribute).Memoize(_cache)(type);
		}

		private static Type GetIdTypeFromAttribute(ICustomAttributeProvider type)
		{
			// Inherited attributes count too; a type without the attribute yields null.
			return
				type
					.GetCustomAttributes(typeof(IdentificationAttribute), true)
					.Cast<IdentificationAttribute>()
					.Select(attribute => attribute.IdType)
					.SingleOrDefault();
		}
	}
}
