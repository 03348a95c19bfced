using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{    
    /// <summary>
    /// Узел, тип узла
    /// </summary>
    public interface IDetailBase: IUniqueIdentifiable
    {
        /// <summary>
        /// Display name.
        /// </summary>
        string Name { get; }
    }
}
