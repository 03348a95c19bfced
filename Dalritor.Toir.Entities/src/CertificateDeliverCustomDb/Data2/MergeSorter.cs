/*
 * Lazily merges several sequences, each assumed already ordered by the comparer, into one ordered
 * sequence. The merge reads every input's head once, then repeatedly yields the smallest head and
 * advances only that input. It tracks heads and exhaustion in arrays indexed like the inputs. No
 * input is read until the sequence from GetResult is enumerated.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    public class MergeSorter<T>
    {
        private readonly IComparer<T> _comparer;
        private readonly IEnumerator<T>[] _enumerators;
        /// <summary>
        /// Current head of each input; it holds a valid value only while the matching _finished
        /// entry is false.
        /// </summary>
        private readonly T[] _nextValues;
        private readonly bool[] _finished;
        private IEnumerable<T> _result;

        public MergeSorter(IEnumerable<T>[] arrays, IComparer<T> comparer)
        {
            _comparer = comparer;
            _enumerators = new IEnumerator<T>[arrays.Length];
            for (int i = 0; i < arrays.Length; i++)
            {
                _enumerators[i] = arrays[i].GetEnumerator();
            }
            _nextValues = new T[arrays.Length];
            _finished = new bool[arrays.Length];
        }

        private IEnumerable<T> Merge()
        {
            InitNextValues();

            while (true)
            {
                int minIndex = GetMinimumIndex();

                if (minIndex < 0) //все коллекции исчерпаны
                {
                    yield break;
                }

                yield return _nextValues[minIndex]; //выдать от минимума
                // This runs when the consumer requests the next item, and only the input just
                // yielded moves forward.
                UpdateNextValue(minIndex);
            }
        }

        private void InitNextValues()
        {
            for (int i = 0; i < _enumerators.Length; i++)
            {
                UpdateNextValue(i);
            }
        }

        private void UpdateNextValue(int i)
        {
            if (_enumerators[i].MoveNext())
            {
                _finished[i] = false;
                _nextValues[i] = _enumerators[i].Current;
            }
            else
            {
                _finished[i] = true;
            }
        }

        private int GetMinimumIndex()
        {
            int minIndex = -1;
            T minValue = default(T);
            for (int i = 0; i < _enumerators.Length; i++)
            {
                if (!_finished[i])
                {
                    // Strict less-than keeps the lowest index on ties: heads 3, 1, 1 give index 1.
                    // Testing minIndex first means the default minValue is never compared.
                    if ((minIndex < 0) || (_comparer.Compare(_nextValues[i], minValue) < 0))
                    {
                        minIndex = i;
                        minValue = _nextValues[i];
                    }
                }
            }

            return minIndex;
        }

        public IEnumerable<T> GetResult()
        {
            // The iterator is built once, and later calls return the same sequence object.
            if (_result == null)
            {
                _result = Merge();
            }
            return _result;
        }
    }
}
