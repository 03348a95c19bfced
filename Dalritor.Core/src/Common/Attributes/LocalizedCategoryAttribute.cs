using System;
using System.ComponentModel;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Common.Attributes
{
	/// <summary>
	/// Атрибут с перегрузкой для получения локализуемого названия категории.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		private const string RESOURCE_PREFIX = "ModelName_";

		private bool IsLocalized { get; set; }

		/// <summary>
		///     Инициализирует новый экземпляр класса <see cref="T:System.ComponentModel.CategoryAttribute" />, используя
		///     локализованную строку из текущих ресурсов, доступных из Resources.
		/// </summary>
		/// <param name="resourceName">Ключ, используемый для получения локализованного названия категории.</param>
		public LocalizedCategoryAttribute(string resourceName)
			: base(resourceName)
		{
			IsLocalized = false;
		}

		private static string GetStringFromResource(string key)
		{
			// Looks up "ModelName_" plus the key in the current UI culture. A missing entry
			// returns the key itself: "Orders" is looked up as "ModelName_Orders" and shown as
			// "Orders" if that entry is absent.
			return Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(RESOURCE_PREFIX + key) ?? key;
		}

		/// <summary>
		///     Возвращает локализованное имя, используемое для записи в <see cref="P:System.ComponentModel.CategoryAttribute.Category" />
		///     , если задается <paramref name="value" />.
		/// </summary>
		/// <param name="value">
		///     Категория для поиска и возврата локализованного названия в текущем
		///     <see cref="T:System.ComponentModel.LocalizableAttribute" />.
		/// </param>
		/// <returns>
		///     Локализованная строка <see cref="P:System.ComponentModel.CategoryAttribute.Category" />, если категория
		///     локализована; если строка не локализуема, функция возвращает значение <see cref="P:System.ComponentModel.CategoryAttribute.Category" />.
		/// </returns>
		protected override string GetLocalizedString(string value)
		{
			// CategoryAttribute passes the key here when Category is first read. That first call
			// resolves it from resources. Later calls go to the base implementation.
			if (!IsLocalized)
			{
				IsLocalized = true;

				return GetStringFromResource(value);
			}
			else
			{
				return base.GetLocalizedString(value);
			}
		}
	}
}
