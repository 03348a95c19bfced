
namespace Dalritor.Core.DataStruct.Meta
{
	public class SystemInfoMetaProperty : MetaProperty
	{
		#region Accessors

		/// <summary>
		/// Instance member, unlike the static accessors of this class.
		/// </summary>
		public bool IsUsedInCode(EntityMemberInfo entityMember)
		{
			return entityMember.IsUsedInCode;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets a value for "IsAbstract" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static bool GetIsAbstract(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, ReferenceModelEntityType.IsAbstractTypeMetaProperty);
		}

		/// <summary>
		/// Sets a value for "IsAbstract" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetIsAbstract(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, ReferenceModelEntityType.IsAbstractTypeMetaProperty, value);
		}

		/// <summary>
		/// Same value as GetIsAbstract.
		/// </summary>
		public static bool GetIsAbstractBool(IObjectMetaPropertyProvider obj)
		{
			return GetIsAbstract(obj);
		}

		public static bool GetIsTableType(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, ReferenceModelEntityType.IsTableTypeMetaProperty);
		}

		public static void SetIsTableType(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, ReferenceModelEntityType.IsTableTypeMetaProperty, value);
		}

		/// <summary>
		/// Same value as GetIsTableType.
		/// </summary>
		public static bool GetIsTableTypeBool(IObjectMetaPropertyProvider obj)
		{
			return GetIsTableType(obj);
		}

		/// <summary>
		/// Gets a value for "ClusteredIndex" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetClusteredIndex(IObjectMetaPropertyProvider obj)
		{
			// Index definition is kept as an unparsed string.
			return GetValue<string>(obj, ReferenceModelEntityType.ClusteredIndexMetaProperty);
		}

		/// <summary>
		/// Sets a value for "ClusteredIndex" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="categoryOrder">Value to set</param>
		public static void SetClusteredIndex(
			IObjectMetaPropertyProvider obj,
			string categoryOrder)
		{
			// The parameter name aside, this stores the clustered index definition.
			SetValue(
				obj,
				ReferenceModelEntityType.ClusteredIndexMetaProperty,
				categoryOrder);
		}

		/// <summary>
		/// Gets a value for "ClusteredIndexUnique" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static bool GetClusteredIndexUnique(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, ReferenceModelEntityType.ClusteredIndexUniqueMetaProperty);
		}

		/// <summary>
		/// Sets a value for "ClusteredIndexUnique" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetClusteredIndexUnique(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, ReferenceModelEntityType.ClusteredIndexUniqueMetaProperty, value);
		}

		#endregion
	}
}
