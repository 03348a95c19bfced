using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Resource
{
    /// <summary>
    /// компратор для Ресурсов, используемый в слиянии однотипных ресурсов
    /// </summary>
    /// <typeparam name="TResource"></typeparam>
    public class ResourceCounterClassComparer<TResource> : IEqualityComparer<TResource> where TResource : IResource
    {
        /// <summary>
        /// проверяет ресурсы на совпадение типа и класса наработки
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(TResource x, TResource y)
        {
            // Only resources of the same kind can merge; a null counter class matches only another
            // null, so the Uid comparison below runs only when x has a class.
            if (x.ResourceKind != y.ResourceKind)
                return false;
            if (x.CounterClass == null)
                return y.CounterClass == null;
            return y.CounterClass != null && x.CounterClass.Uid.Equals(y.CounterClass.Uid);
        }

        /// <summary>
        /// расчитывает хеш уникальный для каждой пары типа и класса наработки
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(TResource obj)
        {
            // Null counter class hashes as 0, consistent with Equals treating two nulls as equal;
            // multiplying by 397 keeps kind and class from cancelling each other out.
            return (obj.CounterClass != null ? obj.CounterClass.Uid.GetHashCode() : 0) * 397 ^ obj.ResourceKind.GetHashCode();
        }
    }
}
