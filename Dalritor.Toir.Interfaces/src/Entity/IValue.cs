using System;

namespace Dalritor.Toir.Interfaces.Entity
{
    
    /// <summary>
    /// Величина
    /// </summary>
    public interface IValue: IEquatable<IValue>, IComparable<IValue>
    {
        /// <summary>
        /// Тип величины
        /// </summary>
        IValueType ValueType { get; }

        #region methods
        /// <summary>
        /// Arithmetic returns new values; null-tolerant forms are in ValueHelper.
        /// </summary>
        IValue Add(IValue other);

        IValue Subtract(IValue other);

        IValue Multiply(decimal multiplier);

        bool IsZero();
        #endregion

        /// <summary>
        /// Взависимости от вида строкового представления зависит клиент и реализация данного интерфейса
        /// 
        /// Могут быть как "9:35:40", так и «9.58»
        /// А в GAP уже будет String «9:58» – кладётся в машину всегда без секунд, сотых и тысячных
        /// </summary>
        string StringPresentation { get; }

        /// <summary>
        /// Create the new instance of value with the inversed sign of a numeric part.
        /// </summary>        
        IValue Negate();
    }

}
