using System;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Нормативный (типовой) узел
    /// </summary>
    public interface IStandardDetail: IDetailBase, IEquatable<IStandardDetail>
    {
    }
}
