/*
 * A resource value valid from a date to an optional end date, with an action. Clone is shallow:
 * the copy refers to the same Value object.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    public class ResourceItem : ICloneable
    {
        public DateTime From { get; set; }
        public DateTime? To { get; set; }
        public IValue Value { get; set; }

        public object Clone()
        {
            return new ResourceItem
            {
                Value = Value,
                From = From,
                To = To,
                Action = Action
            };
        }

        public ResourceAction Action { get; set; }
    }
}
