using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Common.Attributes
{
	/// <summary>
	/// Атрибут, добавляющий возможность локализации названий классов и свойств.
	/// </summary>
	/// <remarks>
	/// Если нужно локализовать, скажем, только веб, то не надо использовать этот атрибут на моделях.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		/// <summary>
		/// Префикс названия в ресурсах.
		/// </summary>
		private const string RESOURCE_PREFIX = "ModelName_";

		/// <summary>
		/// Название.
		/// </summary>
		private readonly string _displayName;

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя локализованную строку из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="resourceName">Ключ, используемый для получения локализованного описания</param>
		public LocalizedDisplayNameAttribute(string resourceName)
		{
			// Resolved once at construction with the "ModelName_" prefix. For example, "Client" is
			// looked up as "ModelName_Client", and the key itself is used when the entry is
			// missing.
			_displayName = Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(RESOURCE_PREFIX + resourceName) ?? resourceName;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя локализованную строку из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="resourceName">Ключ, используемый для получения локализованного описания</param>
		/// <param name="useDefaultResourceAssembly">Если true, то используется сборка ресурсов из Resources</param>
		public LocalizedDisplayNameAttribute(string resourceName, bool useDefaultResourceAssembly)
		{
			// This overload uses the key without a prefix. The lookup uses the UI culture that is
			// current at construction.
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			_displayName = Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(resourceName, culture) ?? resourceName;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя ресурс, доступный из указанной сборки.
		/// </summary>
		/// <param name="resourceType">Класс, тип которого используется для определения сборки ресурсов.</param>
		/// <param name="resourceName">Ключ, используемый для получения локализованного описания</param>
		/// <remarks>Часто вместо класса передается его тип</remarks>
		public LocalizedDisplayNameAttribute(Type resourceType, string resourceName)
		{
			// The name must be a public static property of resourceType. A null value falls back
			// to the name itself.
			var property = resourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public);
			_displayName = (string)property.GetValue(property.DeclaringType, null) ?? resourceName;
		}

		/// <summary>
		/// Returns the text fixed at construction. A later change of culture does not affect it.
		/// </summary>
		public override string DisplayName { [DebuggerStepThrough] get { return _displayName; } }
	}
}
