using System;
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.Configuration
{
    /// <summary>
    /// Translates the English messages of a failed database connection, shown in the login and
    /// configuration forms, into Russian. A message it does not know is returned as it is.
    /// </summary>
    public static class ConfigurationTranslateHelper
    {
        private static readonly KeyValuePair<string, string>[] Translations =
        {
            new KeyValuePair<string, string>("Login failed for user", "Ошибка входа пользователя."),
            new KeyValuePair<string, string>("Cannot open database", "Не удаётся открыть базу данных."),
            new KeyValuePair<string, string>("A network-related or instance-specific error", "Сервер не найден или недоступен."),
            new KeyValuePair<string, string>("Keyword not supported", "Строка подключения содержит неизвестный параметр."),
            new KeyValuePair<string, string>("Format of the initialization string does not conform to specification", "Строка подключения имеет неверный формат."),
        };

        public static string TranslateMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
                return message;

            foreach (var translation in Translations)
            {
                if (message.StartsWith(translation.Key, StringComparison.OrdinalIgnoreCase))
                    return translation.Value;
            }

            return message;
        }
    }
}
