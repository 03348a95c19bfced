/*
 * Reads and writes the type's index definitions as a single string on IndexMetaProperty, without
 * parsing it; a null owner gives the default on read and skips the write.
 */
namespace Dalritor.Core.DataStruct.Meta
{
    /// <summary>
    /// Хранит настройки уникальных ограничений для типа
    /// </summary>
    public class UniqueConstraintMetaProperty : MetaProperty
    {
		public static string GetIndexes(IObjectMetaPropertyProvider owner)
		{
			return GetValue<string>(owner, ReferenceModelEntityType.IndexMetaProperty);
		}

		public static void SetIndexes(IObjectMetaPropertyProvider owner, string value)
		{
			SetValue(owner, ReferenceModelEntityType.IndexMetaProperty, value);
		}
	}
}
