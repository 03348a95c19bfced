using System;
using System.Collections.Generic; 
using Dalritor.Toir.Interfaces.Algorithm;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// СИ, Тип величины – Моточасы, минута (мин), цикл (ц), посадка (п)
    /// </summary>
    public interface IValueType: IEquatable<IValueType>
    {
        /// <summary>
        /// Тип величины
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Значение 0
        /// </summary>
        IValue Zero { get; }

        /// <summary>
        /// Comparer of values.
        /// </summary>
        IComparer<IValue> Comparer { get; }

        /// <summary>
        /// EqualityComparer of values.
        /// </summary>
        IEqualityComparer<IValue> EqualityComparer { get; }

        /// <summary>
        /// Maps to and from decimal?; ValueHelper maps its range and overflow errors to
        /// IncorrectValue.
        /// </summary>
        IConverter<IValue, decimal?> Converter { get; }

        /// <summary>
        /// Maps to and from values of SystemType.
        /// </summary>
        IConverter<IValue, object> SystemTypeConverter { get; }

        Type SystemType { get; }

        /// <summary>
        /// Возвращается в качестве результата при преобразовании заведомо некорректного значения. Например такого которое сообщает о том, что 
        /// промежуточный результат переполнился, недостигли Decimal.MaxValue.
        /// </summary>
        IValue IncorrectValue { get; }
    }

}
