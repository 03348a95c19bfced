using System;
using System.Diagnostics;
using System.Linq;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Common.Attributes
{
	/// <summary>
	/// Атрибут для получения списка локализуемых описаний.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class LocalizedDescriptionListAttribute : Attribute
	{
		#region Private fields

		/// <summary>
		/// Префикс, которым предваряется название ресурса.
		/// </summary>
		private const string RESOURCE_PREFIX = "ModelName_";

		/// <summary>
		/// Marks whether _descriptions has been filled. The getter fills it on first read.
		/// </summary>
		private bool IsLocalized { get; set; }

		/// <summary>
		/// Названия ресурсов.
		/// </summary>
		private readonly string[] _resourceNames;

		/// <summary>
		/// Локализованные описания.
		/// </summary>
		private string[] _descriptions;

		#endregion

		#region Construction

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя одну локализованную строку из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="item1">Ключ, используемый для получения локализованного описания</param>
		public LocalizedDescriptionListAttribute(string item1)
			: this(
				new[] { item1 }
			)
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя две локализованные строки из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="item1">Ключ, используемый для получения первого локализованного описания</param>
		/// <param name="item2">Ключ, используемый для получения второго локализованного описания</param>
		public LocalizedDescriptionListAttribute(string item1, string item2)
			: this(
				new[] { item1, item2 }
			)
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя три локализованных строки из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="item1">Ключ, используемый для получения первого локализованного описания</param>
		/// <param name="item2">Ключ, используемый для получения второго локализованного описания</param>
		/// <param name="item3">Ключ, используемый для получения третьего локализованного описания</param>
		public LocalizedDescriptionListAttribute(string item1, string item2, string item3)
			: this(
				new[] { item1, item2, item3 }
			)
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя четыре локализованных строки из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="item1">Ключ, используемый для получения первого локализованного описания</param>
		/// <param name="item2">Ключ, используемый для получения второго локализованного описания</param>
		/// <param name="item3">Ключ, используемый для получения третьего локализованного описания</param>
		/// <param name="item4">Ключ, используемый для получения четвёртого локализованного описания</param>
		public LocalizedDescriptionListAttribute(string item1, string item2, string item3, string item4)
			: this(
				new[] { item1, item2, item3, item4 }
			)
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса, используя пять локализованных строк из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="item1">Ключ, используемый для получения первого локализованного описания</param>
		/// <param name="item2">Ключ, используемый для получения второго локализованного описания</param>
		/// <param name="item3">Ключ, используемый для получения третьего локализованного описания</param>
		/// <param name="item4">Ключ, используемый для получения четвёртого локализованного описания</param>
		/// <param name="item5">Ключ, используемый для получения пятого локализованного описания</param>
		public LocalizedDescriptionListAttribute(string item1, string item2, string item3, string item4, string item5)
			: this(
				new[] { item1, item2, item3, item4, item5 }
			)
		{
		}

		/// <summary>
		/// Закрытый конструктор
		/// </summary>
		/// <param name="resourceNames">Ключи, используемые для получения локализованных описаний</param>
		private LocalizedDescriptionListAttribute(params string[] resourceNames)
		{
			// The public constructors pass 1 to 5 keys. This one is private, so an attribute usage
			// cannot give more than 5.
			IsLocalized = false;
			// The keys are copied into a separate array.
			_resourceNames = resourceNames.ToArray();
		}

		#endregion

		#region Private methods

		private static string GetStringFromResource(string key)
		{
			return Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(RESOURCE_PREFIX + key) ?? key;
		}

		#endregion

		/// <summary>
		/// Содержит строки, для которых ведётся получение описаний из ресурсов.
		/// </summary>
		public string[] DescriptionList
		{
			[DebuggerStepThrough]
			get
			{
				// Descriptions are resolved on the first read, in the culture of that reader, and
				// then cached. Every later read returns the same array instance.
				if (!IsLocalized)
				{
					// For keys "Name" and "Code", this looks up "ModelName_Name" and
					// "ModelName_Code". Each missing entry keeps its key as the description.
					_descriptions = _resourceNames.Select(GetStringFromResource).ToArray();
					IsLocalized = true;
				}
				return _descriptions;
			}
		}
	}
}
