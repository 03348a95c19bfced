using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Место установки в нормативной структуре
    /// </summary>
    public interface IStandardPlacement: IUniqueIdentifiable, IEquatable<IStandardPlacement>
    {
    }
}
