using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Planning;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Склад
    /// </summary>
    public interface IWarehouse: IUniqueIdentifiable
    {        
        /// <summary>
        /// Место стоянки
        /// </summary>
        IStation Station { get; }
    }

}
