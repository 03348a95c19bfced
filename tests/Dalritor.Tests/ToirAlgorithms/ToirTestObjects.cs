/*
 * Provides minimal implementations of the standard detail, detail and counter class interfaces.
 * Each holds only a name and the links a test passes in, and returns fixed defaults for every
 * other member. Uid is null on all three, and equality is reference identity, so tests must tell
 * these objects apart by instance, not by identifier.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Tests.ToirAlgorithms
{
    // Test data: the smallest objects of the maintenance interfaces that the algorithms read.

    internal class TestStandardDetail : IStandardDetail
    {
        public TestStandardDetail(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IUniqueIdentifier Uid => null;

        /// <summary>
        /// Two standard details with the same name are still unequal.
        /// </summary>
        public bool Equals(IStandardDetail other) => ReferenceEquals(this, other);
    }

    internal class TestDetail : IDetail
    {
        public TestDetail(string name, IStandardDetail standardDetail, IDetail parent)
        {
            Name = name;
            StandardDetail = standardDetail;
            Parent = parent;
        }

        public string Name { get; }

        public IUniqueIdentifier Uid => null;

        public IStandardDetail StandardDetail { get; }

        public int RepairNumber => 0;

        public DateTime? ServiceStartDate => null;

        public DateTime? ProductionDate => null;

        public DateTime? GuaranteeStartDate => null;

        public DateTime? LastRepairDate => null;

        /// <summary>
        /// A detail with no parent counts as the aircraft, the root of its structure.
        /// </summary>
        public bool IsAircraft => Parent == null;

        public IDetail Parent { get; }
    }

    internal class TestCounterClass : ICounterClass
    {
        public TestCounterClass(string name, IValueType valueType)
        {
            Name = name;
            ValueType = valueType;
        }

        public IValueType ValueType { get; }

        public string Name { get; }

        public bool IsCalendar => false;

        public CalendarCounterType CalendarCounterType => CalendarCounterType.FromServiceStartDate;

        public int Priority => 0;

        /// <summary>
        /// Every test counter class is an incrementing, non-calendar counter with priority 0.
        /// </summary>
        public CounterType CounterType => CounterType.Increment;

        public IUniqueIdentifier Uid => null;

        public bool Equals(ICounterClass other) => ReferenceEquals(this, other);
    }
}
