namespace Dalritor.Core.DataStruct
{
	/// <summary>
	/// Изменения в типе, примененные для мета-свойства
	/// </summary>
	public class TypeMetaPropertyChanges : MetaPropertyChanges
	{
		/// <summary>
		/// Идентификатор типа
		/// </summary>
		public int TypeId { get; set; }
	}
}
