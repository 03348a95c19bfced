/*
 * Builds the list of UI languages the user can pick from and maps a culture's native display name
 * back to a culture. A fixed list of two candidate cultures is filtered by whether a resource
 * satellite assembly sits in a culture subfolder of the application folder.
 */
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Common
{
	public class CultureInfoHelper
	{
		private const string SATTELITE_DETECT_FILE_NAME = "Dalritor.Common.Resource.resources.dll";

		/// <summary>
		/// Fixed candidate list; GetCultureInfos keeps this order in its result.
		/// </summary>
		private static readonly List<CultureInfo> _culturesNames = new List<CultureInfo>
		{
			new CultureInfo("ru-RU"),
			new CultureInfo("en-US")
		};

		public static IEnumerable<CultureInfo> GetCultureInfos()
		{
			var enabledLocales = new List<CultureInfo>();
			foreach (var loop in _culturesNames)
			{
				if (LocaleHasSatelliteDll(loop))
				{
					enabledLocales.Add(loop);
				}
			}

			return enabledLocales;
		}

		public static CultureInfo GetCultureInfoByNativeName(string cultureNativeName)
		{
			// The name match ignores case because both sides are upper-cased, and it searches
			// every candidate, even one without a satellite assembly; a null name throws.
			var foundCulture = _culturesNames.FirstOrDefault(info => info.NativeName.ToUpper() == cultureNativeName.ToUpper());
		    // An unknown name yields InvariantCulture, never null.
		    return foundCulture ?? CultureInfo.InvariantCulture;
		}

		public static bool LocaleHasSatelliteDll(CultureInfo localeToCheck)
		{
			// Всегда считаем, что на английском разговаривать можно.
			if (localeToCheck.Name == "en-US")
			{
				return true;
			}

			// Both the specific and the neutral folder are probed, e.g. for ru-RU both
			// <app>\ru-RU\ and <app>\ru\ are checked for the detect file.
			var fullCultureName = localeToCheck.Name;
			var shortCultureName = localeToCheck.TwoLetterISOLanguageName;
			var exeFolderPath = FileHelper.GetApplicationFolderPath();
			var fullCulturePath = Path.Combine(exeFolderPath, fullCultureName, SATTELITE_DETECT_FILE_NAME);
			var shortCulturePath = Path.Combine(exeFolderPath, shortCultureName, SATTELITE_DETECT_FILE_NAME);

			var fullCultureExists = File.Exists(fullCulturePath);
			var shortCultureExists = File.Exists(shortCulturePath);

			// The non-short-circuit OR means both File.Exists calls always run; either file is
			// enough.
			return (fullCultureExists | shortCultureExists);
		}
	}
}
