using System.Collections.Generic;

namespace Dalritor.Core.Configuration
{
    /// <summary>
    /// Устаревший класс, необходимый для корректного отображения настроек в базе
    /// <remarks>
    /// Возможно, класс будет просто удален, в таком случае можно заменить его на 
    /// обычный словарь.
    /// </remarks>
    /// </summary>
    public class GlobalSettingsContainer : Dictionary<string, string>
    {
    }
}
