/*
 * Holds an IValue together with a To date, with no logic of its own.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Financials
{
    public class CounterValueItem
    {
        public DateTime To { get; set; }

        public IValue Value { get; set; }
    }
}
