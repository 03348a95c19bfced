using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Место базирования, подразделение
    /// </summary>
    public interface IStation: IUniqueIdentifiable
    {
    }
}
