/*
 * Runs the planning algorithms over one engine of a standard type that is installed in an
 * aircraft, with a single decimal counter class. Each test builds its own resource context from
 * empty dictionaries. It fills that context per detail or per standard detail and reads the
 * resource back by date. The due-date test steps a cloned usage record forward a day at a time
 * until it meets the resource in force. The other tests cover the history of assigned-resource
 * changes, the formula calculator, negative calendar durations, refusal of a reading in the wrong
 * value type, and registration of nested processes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.DataStruct.Durations;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Algorithms.Resource;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Interfaces.Entity;
using Moq;
using Xunit;

namespace Dalritor.Tests.ToirAlgorithms
{
    public class PlanningAlgorithmsTests
    {
        /// <summary>
        /// The only counter class the tests use. Its value type is decimal, so the last-but-one
        /// test shows that an Int32Value reading for it is refused.
        /// </summary>
        private readonly TestCounterClass _hours = new TestCounterClass("Налёт, ч", DecimalValue.ValueType);
        private readonly TestStandardDetail _engineType = new TestStandardDetail("ТВ3-117");
        /// <summary>
        /// These are set in the constructor because the engine refers to the aircraft as its
        /// parent, and a field initializer cannot read another instance field.
        /// </summary>
        private readonly TestDetail _aircraft;
        private readonly TestDetail _engine;

        public PlanningAlgorithmsTests()
        {
            // The aircraft is passed a null parent, so it is the top of the structure and the
            // engine's lookups stop there.
            _aircraft = new TestDetail("RA-22001", new TestStandardDetail("Ми-8"), null);
            _engine = new TestDetail("Двигатель 1", _engineType, _aircraft);
        }

        /// <summary>
        /// Every dictionary starts empty, so a lookup finds only what the test itself adds, either
        /// per detail or per standard detail.
        /// </summary>
        private static ResourceManagerContext NewResourceContext()
        {
            return new ResourceManagerContext
            {
                ResourceAssigned = new Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>>(),
                ResourceBetweenRepair = new Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>>(),
                StandardResourceAssigned = new Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>>(),
                StandardResourceBetweenRepair = new Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>>(),
            };
        }

        /// <summary>
        /// This is one Apply record that gives only a start date of 1 January 2020. It is therefore
        /// the value in force on every later date, unless further records are added to the history.
        /// </summary>
        private Dictionary<ICounterClass, List<ResourceItem>> HoursFrom2020(decimal value)
        {
            return new Dictionary<ICounterClass, List<ResourceItem>>
            {
                [_hours] = new List<ResourceItem> { new ResourceItem { From = new DateTime(2020, 1, 1), Value = new DecimalValue(value), Action = ResourceAction.Apply } }
            };
        }

        /// <summary>
        /// TotalSne and TotalPpr are the starting totals that the Assigned and BetweenRepair
        /// discharges are measured from. The increment starts at zero.
        /// </summary>
        private CounterClassDischargeInfo UsageOn1January2024()
        {
            return new CounterClassDischargeInfo
            {
                DateTime = new DateTime(2024, 1, 1),
                CounterClass = _hours,
                Detail = _engine,
                IncrementSne = DecimalValue.ValueType.Zero,
                TotalSne = new DecimalValue(90),
                TotalPpr = new DecimalValue(30),
            };
        }

        [Fact]
        public void NextWorkFallsDueOnTheDayTheUsageReachesTheResourceOfItsKind()
        {
            var resources = NewResourceContext();
            // The life limit is set for the engine's type, the repair interval for the aircraft it
            // is installed in: the lookups fall back from the engine to its type and to its parent.
            resources.StandardResourceAssigned[_engineType] = HoursFrom2020(100);
            resources.ResourceBetweenRepair[_aircraft] = HoursFrom2020(35);
            var usage = UsageOn1January2024();

            // Four flight hours a day, from a copy of the usage, until the total of the kind
            // reaches the resource in force on that day.
            DateTime DueDate(ResourceKind kind)
            {
                // Each call walks its own clone, so both kinds start from 1 January 2024, and the
                // shared usage keeps its total, as checked at the end.
                var walk = (CounterClassDischargeInfo)usage.Clone();
                // The resource is looked up again with the walk's current date on every pass. The
                // loop stops on the first day the discharge is no longer below it (CompareTo not
                // negative). The end date from the lookup is ignored.
                while (walk.GetDischarge(kind).CompareTo(kind == ResourceKind.Assigned
                           ? resources.GetAssignedResource(walk.DateTime, _hours, _engine, out _)
                           : resources.GetBetweenRepairsResource(walk.DateTime, _hours, _engine, out _)) < 0)
                {
                    // The date moves forward together with each 4-hour step, so the returned date
                    // is the day of the step that first reached the resource.
                    walk.AddDischarge(new DecimalValue(4), walk.DateTime.AddDays(1));
                }
                return walk.DateTime;
            }

            // Life: 90 h since commissioning + 3 days × 4 h = 102 h ≥ 100 h.
            Assert.Equal(new DateTime(2024, 1, 4), DueDate(ResourceKind.Assigned));
            // Repair: 30 h since the last repair + 2 days × 4 h = 38 h ≥ 35 h, so the repair comes first.
            Assert.Equal(new DateTime(2024, 1, 3), DueDate(ResourceKind.BetweenRepair));
            // The walks changed only their clones, so the original total is still 90.
            Assert.Equal(new DecimalValue(90), usage.TotalSne);
        }

        [Fact]
        public void AssignedResourceFollowsItsHistoryOfProlongationsAndWriteOff()
        {
            var resources = NewResourceContext();
            resources.ResourceAssigned[_engine] = HoursFrom2020(100);
            // This prolongation raises the resource to 120 from 1 June 2023.
            resources.AddProdlenie(_engine, _hours, ResourceKind.Assigned, new DateTime(2023, 6, 1), new DecimalValue(120));
            // Closing the prolongations on 1 January 2024 brings the original 100 back from that
            // day.
            resources.CloseAllProlongation(ResourceKind.Assigned, _engine, new DateTime(2024, 1, 1));
            // From 1 January 2025 the assigned resource is zero.
            resources.SetZeroAssignedResource(_engine, new DateTime(2025, 1, 1));

            // Each value holds until the next record of the history begins or its own end.
            Assert.Equal(new DecimalValue(100), resources.GetAssignedResource(new DateTime(2023, 1, 1), _hours, _engine, out var endDate));
            // The end date reported is the start of the next record in the history, here the
            // prolongation.
            Assert.Equal(new DateTime(2023, 6, 1), endDate);
            Assert.Equal(new DecimalValue(120), resources.GetAssignedResource(new DateTime(2023, 7, 1), _hours, _engine, out endDate));
            Assert.Equal(new DateTime(2024, 1, 1), endDate);
            Assert.Equal(new DecimalValue(100), resources.GetAssignedResource(new DateTime(2024, 2, 1), _hours, _engine, out endDate));
            Assert.Equal(new DateTime(2025, 1, 1), endDate);
            // After the write-off date the lookup returns zero rather than the last non-zero
            // value.
            Assert.True(resources.GetAssignedResource(new DateTime(2025, 2, 1), _hours, _engine, out endDate).IsZero());
        }

        [Fact]
        public void FormulaComputesTheCostOfAnHourCorrection()
        {
            // The write-off rule of the financials: the cost left over the hours left, times the
            // correction of hours (900 over 90 h is 10 per hour; 5 h cost 50).
            var inputs = new Dictionary<string, Tuple<Type, object>>
            {
                ["Ostatok_stoimosti"] = Tuple.Create(typeof(decimal), (object)900m),
                ["Ostatok_resursa"] = Tuple.Create(typeof(decimal), (object)90m),
                ["Korrektirovka_narabotki"] = Tuple.Create(typeof(decimal), (object)5m),
            };

            // Each bracketed name is bound to the dictionary entry of the same name and decimal
            // type. The division and the multiplication are evaluated left to right, so the result
            // is (900 / 90) × 5 and not 900 / (90 × 5).
            var cost = FomulaCalculator.CalculateFormula(inputs, "[Ostatok_stoimosti] / [Ostatok_resursa] * [Korrektirovka_narabotki]");

            Assert.Equal(50m, cost);
        }

        [Fact]
        public void ACalendarResourceCutBackByAPeriodShrinks()
        {
            // A life of 1 year, corrected by minus 2 months, leaves 10 months.
            var life = new YearsDurationValue(new YearsDuration(1, 0, 0));
            // The trailing true makes the duration negative. Adding it therefore shortens the
            // year, and subtracting it lengthens the year to 1 year 2 months.
            var cut = new YearsDurationValue(new YearsDuration(0, 2, 0, true));

            Assert.Equal(new YearsDurationValue(new YearsDuration(0, 10, 0)), life.Add(cut));
            Assert.Equal(new YearsDurationValue(new YearsDuration(1, 2, 0)), life.Subtract(cut));
        }

        [Fact]
        public void UsageInAnotherUnitThanTheCounterIsRejected()
        {
            var usage = UsageOn1January2024();

            // The counter class expects DecimalValue, so an Int32Value increment throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => usage.AddDischarge(new Int32Value(4), new DateTime(2024, 1, 2)));
        }

        [Fact]
        public void AWorkBuiltFromAProcessWithANestedOneRegistersTheNestedProcessToo()
        {
            // For any arguments the strategy returns a new process data on each call, so the outer
            // process and the nested process each get their own result.
            var rule = new Mock<IPlanningStrategy>();
            rule.Setup(r => r.CreateProcess(It.IsAny<IDetail>(), It.IsAny<IValue>(), It.IsAny<IProcessData>(), It.IsAny<ICounterClass>(), It.IsAny<DateTime>(),
                    It.IsAny<IPlanningObject>(), It.IsAny<DischargeInfo>(), It.IsAny<IResourceManagerContext>(), It.IsAny<IPlanDischargeContext>(), It.IsAny<NLog.ILogger>()))
                .Returns(() => Mock.Of<IProcessData>());
            // Builds process data for a detail, starting on 1 March 2024, that uses the mocked
            // strategy and the test counter class.
            IProcessData Process(IDetail detail) => Mock.Of<IProcessData>(p => p.ToiRObject == detail && p.EffectiveStartDate == new DateTime(2024, 3, 1) && p.Strategy == rule.Object && p.CounterClass == _hours);
            var discharge = new Mock<IPlanDischargeContext>();
            var registered = new List<ISingleProcessInformation>();
            // Only calls whose second argument is true are recorded. They are kept in call order,
            // which the final assertion depends on.
            discharge.Setup(d => d.AddPlanProcessInformation(It.IsAny<ISingleProcessInformation>(), true)).Callback<ISingleProcessInformation, bool>((i, _) => registered.Add(i));
            // The aircraft's process is the outer one, and the engine's process is nested in it.
            var information = new PlanProcessInformation(Process(_aircraft), new List<IProcessData> { Process(_engine) });

            information.CreateNewProcesses(null, discharge.Object, Mock.Of<IResourceManagerContext>(), null);

            // The outer process must be registered before the nested one. The null-conditional
            // access turns a null entry into a null detail instead of throwing, so the mismatch is
            // reported by the assertion.
            Assert.Equal(new IDetail[] { _aircraft, _engine }, registered.Select(i => i?.Detail));
        }
    }
}
