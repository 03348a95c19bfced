using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// словарь в котором ключом является класс наработки
    /// а значением количество единиц наработки на наработку по данному классу наработки
    /// </summary>
    public class DischargeInfo : Dictionary<ICounterClass, CounterClassDischargeInfo>, ICloneable
    {
        public DischargeInfo()
        {
        }

        /// <summary>
        /// Add throws on a duplicate key, but keys come from a dictionary, so none repeat.
        /// </summary>
        public DischargeInfo(Dictionary<ICounterClass, CounterClassDischargeInfo> collection)
        {
            collection.ForEach(pair => Add(pair.Key, pair.Value));
        }

        /// <summary>
        /// Clones each entry so that advancing discharges on the copy does not alter this one; keys
        /// are shared.
        /// </summary>
        public object Clone()
        {
            return new DischargeInfo(
                this.ToDictionary(pair => pair.Key, pair => (CounterClassDischargeInfo) pair.Value.Clone()));
        }
    }
}
