using System;
using EntityPropertyInfo = Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo;
using Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct
{
	/// <summary>
	/// Базовая сущность для получения свойства DisplayName в связанных объектах
	/// </summary>
	public class RootAdditional : EmbeddedModelEntity
	{
		public RootAdditional(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{

		}

		/// <summary>
		/// Метаинформация о типе сущности.
		/// </summary>
		public new const string Type = "RootAdditional";
		
		/// <summary>
		/// Получить свойство DisplayName родительской сущности.
		/// </summary>		
		/// <returns>параметр DisplayName.</returns>
		public static CustomModel.IModelPropertyInfo DisplayNamePropertyInfo { get; internal set; }
		/// <summary>
		/// Both accessors use the static DisplayNamePropertyInfo, which every instance shares and
		/// only this assembly can set.
		/// </summary>
		public string DisplayName
		{
			// The stored value must be a string or null, or this cast throws.
			get { return (string) this[DisplayNamePropertyInfo]; }
			set { this[DisplayNamePropertyInfo] = value; }
		}

		public new class PropertyName
		{
			public const string DisplayName = "DisplayName";
		}
	}
}
