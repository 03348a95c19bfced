using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Действие оператора, которое приводит к созданию записи или удалению записи о наработке, ресурсе и т.п.
    /// </summary>
    public interface IResource: IUniqueIdentifiable
    {
        /// <summary>
        /// Тип ресурса 
        /// </summary>
        ICounterClass CounterClass { get; }

        /// <summary>
        /// Нормативная часть, как и в Detail
        /// </summary>
        IStandardDetail StandardDetail { get; }

        /// <summary>
        /// Установленный на него узел
        /// </summary>
        IDetail Detail { get; }

        /// <summary>
        /// Категория вида наработки
        /// </summary>
        ResourceKind ResourceKind { get; }

        /// <summary>
        /// Величина, наработка 
        /// </summary>
        IValue Value { get; }

        /// <summary>
        /// Дата создания записи в журнале
        /// </summary>
        DateTime DateFrom { get; }

        /// <summary>
        /// Whether the record assigns, cancels or extends a limit.
        /// </summary>
        ResourceAction Action { get; }

        /// <summary>
        /// Identifier of the document that created the record.
        /// </summary>
        IUniqueIdentifier DocumentId { get; }

        /// <summary>
        /// Если null - действует
        /// </summary>
        DateTime? DateTo { get; }
    }

}
