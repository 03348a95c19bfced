using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Common.Attributes
{
	/// <summary>
	/// Атрибут с перегрузкой для получения локализуемого описания.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		#region Private fields

		/// <summary>
		/// Префикс описания в ресурсах.
		/// </summary>
		private const string RESOURCE_PREFIX = "ModelName_";

		#endregion

		#region Construction

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя локализованную строку из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="resourceName">Ключ, используемый для получения локализованного описания.</param>
		public LocalizedDescriptionAttribute(string resourceName, bool useResourcePrefix = true)
		{
			// The text is resolved once, in the constructor, using the UI culture that is current
			// at that moment. A later change of culture does not change it.
			Description = GetStringFromResource(resourceName, useResourcePrefix);
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя ресурс, доступный из указанной сборки.
		/// </summary>
		/// <param name="resourceType">Класс, тип которого используется для определения сборки ресурсов.</param>
		/// <param name="resourceName">Ключ, используемый для получения локализованного описания.</param>
		/// <remarks>Часто вместо класса передается его тип.</remarks>
		public LocalizedDescriptionAttribute(Type resourceType, string resourceName)
		{
			var property = resourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public);
			// The name must be a public static property of resourceType. A null value falls back
			// to the name itself.
			Description = (string)property.GetValue(property.DeclaringType, null) ?? resourceName;
		}

		#endregion

		#region Private methods

		private string GetStringFromResource(string key, bool useResourcePrefix)
		{
			// Both branches read the current UI culture. With the prefix, "Note" is looked up as
			// "ModelName_Note". Without it, the key is used exactly as given.
			var value = useResourcePrefix ? Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(RESOURCE_PREFIX + key) : Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(key, Thread.CurrentThread.CurrentUICulture);

			if (value == null)
			{
				value = key;
			}
			return value;
		}

		#endregion

		/// <summary>
		/// Возвращает строку, стилизуемую под описание.
		/// </summary>
		public override string Description { get; }
	}
}
