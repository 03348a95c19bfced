using Dalritor.Core.Common.Interfaces.GenericObjectLink;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Ссылка на произвольный объект
    /// </summary>
    public interface IObjectLink : IObjectLink<object>
    {
    }
}
