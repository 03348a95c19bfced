namespace Dalritor.Core.DataStruct.Meta
{
	/// <summary>
	/// MetaProperty for use with expression editor
	/// </summary>
	public class ExpressionEditorMetaProperty : MetaProperty
	{
		/// <summary>
		/// Sets metaproperty to use with expression editor.
		/// </summary>
		/// <param name="obj">Entity to be set.</param>
		/// <param name="value">Value that need to be set.</param>
		public static void SetContainerType(IObjectMetaPropertyProvider obj, string value)
		{
			// Container type is stored as a plain string, not validated here.
			SetValue(obj, EntityPropertyInfo.ContainerTypeMetaProperty, value);
		}


		/// <summary>
		/// Gets metaproperty to use with expression editor.
		/// </summary>
		/// <param name="obj">Entity to be set.</param>
		public static string GetContainerType(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.ContainerTypeMetaProperty);
		}


		/// <summary>
		/// Sets metaproperty to use with expression editor.
		/// </summary>
		/// <param name="obj">Entity to be set.</param>
		/// <param name="value">Value that need to be set.</param>
		public static void SetResultType(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityPropertyInfo.ResultTypeMetaProperty, value);
		}


		/// <summary>
		/// Gets metaproperty to use with expression editor.
		/// </summary>
		/// <param name="obj">Entity to be set.</param>
		public static string GetResultType(IObjectMetaPropertyProvider obj)
		{
			// Returns null, or the property default, when no result type was stored.
			return GetValue<string>(obj, EntityPropertyInfo.ResultTypeMetaProperty);
		}
	}
}
