using System;
using System.Windows.Media;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Вспомогательный класс для загрузки изображений из ресурсов сборки.
    /// </summary>
    public static class ImageResourceHelper
    {
        /// <summary>
        /// Загрузка изображения из ресурсов.
        /// </summary>
        /// <param name="resourcePath">Адрес ресурса</param>
        /// <param name="assemblyName">Имя сборки ресурсов.</param>
        /// <returns>Строку с URI ресурса</returns>
        public static string GetUriString(string resourcePath, string assemblyName = "Dalritor.Common.Resource")
        {
            // Builds a WPF pack URI into the named assembly. resourcePath is appended as-is after
            // "component/".
            return $"pack://application:,,,/{assemblyName};component/{resourcePath}";
        }

        /// <summary>
        /// Загрузка изображения из ресурсов.
        /// </summary>
        /// <param name="resourcePath">Адрес ресурса</param>
        /// <param name="assemblyName">Имя сборки ресурсов из которой требуется выполнить загрузку изображения</param>
        /// <returns>Содержимое ресурса</returns>
        public static Uri GetUri(string resourcePath, string assemblyName = "Dalritor.Common.Resource")
        {
            // The URI is built as absolute, so a malformed path makes the constructor throw
            // UriFormatException.
            return new Uri(GetUriString(resourcePath, assemblyName), UriKind.Absolute);
        }

        /// <summary>
        /// Загрузка изображения из ресурсов.
        /// </summary>
        /// <param name="resourcePath">Адрес ресурса</param>
        /// <param name="assemblyName">Имя сборки ресурсов из которой требуется выполнить загрузку изображения.</param>
        /// <returns>Содержимое ресурса</returns>
        public static ImageSource GetImage(string resourcePath, string assemblyName = "Dalritor.Common.Resource")
        {
            var result = new ImageSourceConverter().ConvertFromString(GetUriString(resourcePath, assemblyName)) as ImageSource;

            // A frozen image is read-only and can be used from threads other than the one that
            // created it. Sources that cannot be frozen are returned unfrozen.
            if (result?.CanFreeze == true)
            {
                result.Freeze();
            }

            return result;
        }
    }
}
