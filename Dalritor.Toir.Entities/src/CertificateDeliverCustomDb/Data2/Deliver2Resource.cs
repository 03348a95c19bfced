using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Ресурс детали</summary>
    internal class Deliver2Resource : IResource
    {
        /// <summary>Идентификатор ресурса</summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>Счетчик-класс</summary>
        public ICounterClass CounterClass { get; set; }

        /// <summary>Стандартная деталь, для которой записан этот ресурс</summary>
        public IStandardDetail StandardDetail { get; set; }

        /// <summary>Деталь, для которой задан этот ресурс</summary>
        public IDetail Detail { get; set; }

        /// <summary>Вид ресурса</summary>
        public ResourceKind ResourceKind { get; set; }

        /// <summary>Значение ресурса</summary>
        public IValue Value { get; set; }

        /// <summary>Значение ресурса для календарного</summary>
        public DateTime DateFrom { get; set; }

        /// <summary>Действия</summary>
        public ResourceAction Action { get; set; }

        /// <summary>Идентификатор объекта документации, который создал этот ресурс</summary>
        public IUniqueIdentifier DocumentId { get { throw new InvalidOperationException(); } }

        /// <summary>Значение ресурса</summary>
        public DateTime? DateTo { get; set; }

    }
}
