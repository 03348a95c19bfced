using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    using System.Collections;

    /// <summary>
    ///     Представляет конечную последовательность элементов.
    /// </summary>
    /// <typeparam name="T">
    ///     Тип элементов в последовательности.
    /// </typeparam>
    public class Slice<T> : IEnumerable<T>
    {
        #region Instance Fields

        /// <summary>
        ///     Массив, содержащий элементы срезаемого списка.
        /// </summary>
        private readonly IList<T> _source;

        /// <summary>
        ///     Индекс первого элемента последовательности.
        /// </summary>
        private readonly int _start;

        /// <summary>
        ///     Индекс последнего элемента последовательности.
        /// </summary>
        private readonly int _end;

        #endregion

        /// <summary>
        ///     Инициализирует новый экземпляр, представляющий все элементы указанного списка.
        /// </summary>
        /// <param name="source">
        ///     Срезаемый список.
        /// </param>
        public Slice(IList<T> source)
        {
            // An empty source gives _end = -1, so the slice enumerates nothing.
            _source = source;
            _start = 0;
            _end = source.Count - 1;
        }

        /// <summary>
        ///     Инициализирует новый экземпляр, представляющий элементы указанного списка.
        /// </summary>
        /// <param name="source">
        ///     Срезаемый список.
        /// </param>
        /// <param name="start">
        ///     Номер первого элемента последовательности.
        /// </param>
        /// <param name="end">
        ///     Номер последнего элемента последовательности.
        /// </param>
        public Slice(IList<T> source, int start, int end)
        {
            _source = source;
            _start = start;
            _end = end;
        }

        /// <summary>
        ///     Разделяет последовательность на две по указанному номеру элемента.
        /// </summary>
        /// <param name="index">
        ///     Номер элемента, с которого начнется правая последовательность.
        /// </param>
        /// <param name="left">
        ///     Левая последовательность.
        /// </param>
        /// <param name="right">
        ///     Правая последовательность.
        /// </param>
        public void Split(int index, out Slice<T> left, out Slice<T> right)
        {
            if (index >= _source.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Индекс должен быть в границах массива-источника");
            }

            // Both bounds are inclusive. For _start 0, _end 4 and index 2, left covers 0..1 and
            // right covers 2..4. When index equals _start, left ends before it starts and is
            // empty.
            left = new Slice<T>(_source, _start, index - 1);
            right = new Slice<T>(_source, index, _end);
        }

        /// <summary>
        ///     Разделяет последовательность на две: левая содержит элементы до первого,
        ///     не удовлетворяющего условию, правая - остальные.
        /// </summary>
        /// <param name="filter">
        ///     Условие, по которому будет производится вычисление левой последовательности.
        /// </param>
        /// <param name="left">
        ///     Левая последовательность.
        /// </param>
        /// <param name="right">
        ///     Правая последовательность.
        /// </param>
        public void SplitWhile(Func<T, bool> filter, out Slice<T> left, out Slice<T> right)
        {
            // The scan starts at _start and moves forward. Left keeps the leading run of items
            // that pass the filter.
            for (var i = _start; i <= _end; i++)
            {
                if (!filter(_source[i]))
                {
                    // When the first item already fails, i equals _start and left is empty (end =
                    // start - 1).
                    left = new Slice<T>(_source, _start, i - 1);
                    right = new Slice<T>(_source, i, _end);
                    return;
                }
            }

            // No item failed, so every remaining item goes to left.
            left = new Slice<T>(_source, _start, _end);
            // Right starts one past the last item and ends before it starts, so it is empty. For a
            // slice ending at 4, right is 5..4.
            right = new Slice<T>(_source, _end + 1, _end);
        }

        /// <summary>
        ///     Возвращает энумератор по элементам в последовательности.
        /// </summary>
        /// <returns>
        ///     Энумератор.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            // _end is inclusive, hence <=. A slice whose _end is below _start yields nothing.
            for (var i = _start; i <= _end; i++)
            {
                yield return _source[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        ///     Создает новый пустую последовательность.
        /// </summary>
        /// <returns>
        ///     Пустая последовательность.
        /// </returns>
        public static Slice<T> Empty()
        {
            // This is a new array on each call, so empty slices share no source.
            return new Slice<T>(new T[]{}); // new T[] {} и new T[0] идентичны. 
        }
    }
}
