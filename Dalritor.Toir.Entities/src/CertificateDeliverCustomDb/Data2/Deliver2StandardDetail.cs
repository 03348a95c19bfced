/*
 * Holds a standard detail with an identifier and a name, and decides equality between standard
 * details by Uid only.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Стандартная деталь</summary>    
    internal class Deliver2StandardDetail : IStandardDetail
    {
        /// <summary>Идентификатор объекта</summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>
        /// A null argument gives false; otherwise this instance's Uid must be non-null, since it is
        /// dereferenced directly.
        /// </summary>
        public bool Equals(IStandardDetail other)
        {
            if (other == null) return false;
            return Uid.Equals(other.Uid);
        }

        /// <summary>Наименование детали</summary>
        public string Name { get; set; }
    }
}
