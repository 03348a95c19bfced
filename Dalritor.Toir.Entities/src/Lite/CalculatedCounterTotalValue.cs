/*
 * Holds one calculated counter state for a detail at a point in time: totals and remainders for
 * the SNE, PPR and guarantee measures, the flight, the resources in force and the increment. It is
 * a plain property bag with no lookups or checks, and every member except Uid is stored and
 * returned as given.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    public class CalculatedCounterTotalValue : ICalculatedCounterTotalValue
    {
        /// <summary>
        /// Uid has no backing value here, so reading it throws NotSupportedException. Code that
        /// keys or compares these objects by Uid cannot use this type.
        /// </summary>
        public IUniqueIdentifier Uid => throw new NotSupportedException();
        public ICounter           Counter                { get; set; }
        public IDetail            Detail                 { get; set; }
        public DateTime           DateTime               { get; set; }
        public IValue             TotalSne               { get; set; }
        public IValue             TotalPpr               { get; set; }
        public IValue             TotalGuarantee         { get; set; }
        public IValue             RemainderSne           { get; set; }
        public IValue             RemainderPpr           { get; set; }
        public IValue             RemainderGuarantee     { get; set; }
        public IFlight            Flight                 { get; set; }
        public IResource          ResourceAssigned       { get; set; }
        public IResource          ResourceBeforeFirstRepair { get; set; }
        public IResource          ResourceBetweenRepair  { get; set; }
        public IResource          ResourceGuarantee      { get; set; }
        public IValue             Increment              { get; set; }
    }
}
