/*
 * Each test builds its subject from Moq mocks, in-memory models, or the test objects of the
 * algorithms tests, and calls one entry point. The entry points are module initialization, a
 * command's CanExecute, certificate delivery, interval merging, the fake flag check, next-period
 * generation, and plan interpolation. Results are read back through return values, out parameters,
 * or values captured from mocked repositories. The security tests look objects up by SOID through
 * a static lookup, so they depend on the module's Initialize having registered them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Tests.ToirAlgorithms;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.Financials;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.Financials;
using Dalritor.Toir.Entities.Lite;
using Dalritor.Toir.Entities.Models;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;
using Moq;
using Xunit;

namespace Dalritor.Tests.ToirEntities
{
    /// <summary>
    /// Rules of the maintenance entities part that run without a database: the module's command rights, a
    /// command's availability, the delivery of a flight certificate to the counters, the inheritance of
    /// resources along the standard structure, the structure error on an undefined "fake" flag, the end
    /// date of a generated accounting period and the usage projected from the plan points.
    /// </summary>
    public class ToirEntitiesTests
    {
        [Fact]
        public void InitializingTheModuleRegistersTheRightsOfItsCommandsAndOfTheStructureEditor()
        {
            // Initialize registers the module's security objects, and Parent below reads them back
            // by SOID.
            new ToirEntitiesModule(Mock.Of<ISecurityService>(), Mock.Of<IDataStructService>()).Initialize();

            // A command without a parent goes under the module's commands, one with a parent under it.
            Assert.Equal("ToirEntitiesModule.Commands", Parent("aiki_delete"));
            // The accounting period command sits under the financials object, which in turn sits
            // under the module's commands.
            Assert.Equal("financials", Parent("close_accounting_period2"));
            Assert.Equal("ToirEntitiesModule.Commands", Parent("financials"));
            // The structure editor's rights hang under its command; the import command moves to the modules.
            Assert.Equal("aircraft_detail_edit_structure", Parent("Toir.EditDetailStructure.DeleteAikis"));
            // This command's parent is the shared modules security object, not this module's
            // commands.
            Assert.Equal(SecurityObject.ModulesSO.SOID, Parent("import_data_from_alfa_salary"));
        }

        [Fact]
        public void DeliveringAFlightCertificateAddsTheFlightHoursToTheCounterOfTheAircraft()
        {
            // GetOrCreate hands back the cached entry for a uid, creating it on first use, and
            // NewUid makes each uid distinct.
            var data = new DeliverCertificateData();
            var hours = data.CounterClasses.GetOrCreate(NewUid());
            hours.ValueType = DecimalValue.ValueType;
            // A decimal, incrementing counter class, so a delivered amount is added to the running
            // total.
            hours.CounterType = CounterType.Increment;
            var aircraftType = data.StandardDetails.GetOrCreate(NewUid());
            var counter = data.Counters.GetOrCreate(NewUid());
            // The counter is bound to its class by uid, counts since new, and has Individual
            // inheritance.
            counter.CounterClassCache.Argument = hours.Uid;
            counter.CountSne = true;
            counter.Inheritance = CounterInheritance.Individual;
            // The aircraft's standard detail maps to a list holding this one counter.
            data.CountersForStandardDetail = new Dictionary<IStandardDetail, ReadOnlyCollection<Counter>> { [aircraftType] = new[] { counter }.ToList().AsReadOnly() };
            var aircraft = Mock.Of<IDetail>(d => d.Uid == NewUid() && d.StandardDetail == aircraftType);
            // The starting total is 100 on Jan 1, before the flight on Jan 5 and the certificate
            // on Jan 10.
            var total = data.CounterTotalValues.GetOrCreate(NewUid());
            total.CounterUid = counter.Uid;
            total.DateTime = new DateTime(2024, 1, 1);
            total.TotalSne = new DecimalValue(100);
            data.TotalValueListForDetail[aircraft.Uid] = new List<ICounterTotalValue> { total };
            // Both load calls below return this same structure whatever dates they are given.
            var structure = Tuple.Create<IDeliverCertificateData, IDetailPlacement>(data, new DetailPlacement { Detail = aircraft });

            var standardCertificate = Mock.Of<IStandardWorkCertificate>();
            var certificate = Mock.Of<IWorkCertificate>(c => c.Target == aircraft && c.StandardCertificate == standardCertificate && c.DateTime == new DateTime(2024, 1, 10));
            var flight = Mock.Of<IFlight>(f => f.Target == aircraft && f.Certificate == certificate && f.StartDate == new DateTime(2024, 1, 5));
            // This field is an increment field bound to the hours counter class and used in
            // delivery, which is what ties the flight's value to the counter.
            var hoursField = Mock.Of<IStandardWorkCertificateField>(f => f.Uid == NewUid() && f.Name == "Налёт" && f.CounterClass == hours
                && f.FieldType == WorkCertificateFieldType.Increment && f.UsedInCertificateDelivery);
            var flights = new Mock<IFlightCertificateRepository>();
            flights.Setup(r => r.GetFlightsForCertificate(certificate)).Returns(new[] { flight });
            flights.Setup(r => r.GetStandardFields(standardCertificate)).Returns(new[] { hoursField });
            // The flight carries the value 5 in that field.
            flights.Setup(r => r.GetFieldsOfFlightCertificateWithStandardFields(flight))
                .Returns(new[] { Mock.Of<IWorkCertificateField>(f => f.StandardField == hoursField && f.Flight == flight && f.Value == new DecimalValue(5)) });
            var load = Mock.Of<IDeliverCertificateLoadRepository>(r =>
                r.GetStructureAtDateWithActualResources(aircraft, It.IsAny<DateTime>(), It.IsAny<DateTime>()) == structure &&
                r.GetStructureAtDate(aircraft, It.IsAny<DateTime>()) == structure);
            var save = new Mock<IDeliverCertificateSaveRepository>();
            IEnumerable<ICalculatedCounterTotalValue> saved = null;
            // The callback keeps the values handed to SaveActualDischarges so the test can inspect
            // them.
            save.Setup(r => r.SaveActualDischarges(It.IsAny<IEnumerable<ICalculatedCounterTotalValue>>())).Callback<IEnumerable<ICalculatedCounterTotalValue>>(v => saved = v);

            new DeliverCertificatesAlgorithm(load, save.Object, flights.Object, Mock.Of<IModelLogService>()).DeliverCertificate(certificate);

            var value = Assert.Single(saved);
            // The new total is 100 + 5 = 105, and the increment is the flight's 5.
            Assert.Equal(105m, ((DecimalValue)value.TotalSne).Value);
            Assert.Equal(5m, ((DecimalValue)value.Increment).Value);
            // Verify with no Times argument passes if the call was made at least once.
            flights.Verify(r => r.SetCertificateDelivered(certificate, true));
            flights.Verify(r => r.Commit());
        }

        [Fact]
        public void ACommandIsAvailableOnlyWithTheExecutionRightOnItsSoid()
        {
            var securityService = new Mock<ISecurityService>();
            // The setup matches these exact arguments: the command's SOID, the Execute right, and
            // false.
            securityService.Setup(s => s.IsSecurityAllowed("aiki_delete", SecurityRightTypes.Execute, false)).Returns(true);
            var command = new DeleteAikisCommand(securityService.Object, Mock.Of<IGuiAircraftCommands>());

            Assert.True(command.CanExecute());

            // Re-setting the mock changes the result of the same command object, so CanExecute
            // must ask the security service on each call.
            securityService.Setup(s => s.IsSecurityAllowed("aiki_delete", SecurityRightTypes.Execute, false)).Returns(false);
            Assert.False(command.CanExecute());
        }

        [Fact]
        public void ResourcesOfANearerObjectWinAndTheParentsResourceOnlyFillsTheGaps()
        {
            var own = Mock.Of<IResourceWithMethods>();
            var parent = Mock.Of<IResourceWithMethods>();
            var ownIntervals = new[]
            {
                new ResourceWithDateInterval(own, new DateTime(2020, 3, 1), new DateTime(2020, 6, 1)),
                new ResourceWithDateInterval(own, new DateTime(2020, 9, 1), null)
            };
            var parentIntervals = new[] { new ResourceWithDateInterval(parent, new DateTime(2020, 1, 1), new DateTime(2020, 12, 1)) };

            // The parent runs Jan 1 to Dec 1, and the own resource covers Mar 1 to Jun 1 and Sep 1
            // onward with no end. The parent fills only the two gaps, Jan 1 to Mar 1 and Jun 1 to
            // Sep 1. Its Sep 1 to Dec 1 part disappears under the open own interval, and
            // neighbouring intervals meet at shared dates.
            var merged = BaseStandardToirObject.InsertIntervals(ownIntervals, parentIntervals)
                .Select(i => Tuple.Create(i.Resource, i.StartDate, i.FinishDate));

            Assert.Equal(new[]
            {
                Tuple.Create(parent, new DateTime(2020, 1, 1), (DateTime?)new DateTime(2020, 3, 1)),
                Tuple.Create(own, new DateTime(2020, 3, 1), (DateTime?)new DateTime(2020, 6, 1)),
                Tuple.Create(parent, new DateTime(2020, 6, 1), (DateTime?)new DateTime(2020, 9, 1)),
                Tuple.Create(own, new DateTime(2020, 9, 1), (DateTime?)null)
            }, merged);
        }

        [Fact]
        public void AStandardObjectWithAnUndefinedFakeFlagIsAStructureError()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, "Boolean", typeof(bool)));
            // The model holds only the Fake property, typed Boolean, which is enough to create the
            // entity through EntityCreator.
            var entityType = new ReferenceModelEntityType(BaseStandardToirObject.Type);
            model.AddEntityType(entityType);
            entityType.AddProperty(BaseStandardToirObject.PropertyName.Fake, model.GetEntityType("Boolean"), model.GetMaxMemberIdAndIncrement());
            var standardObject = (BaseStandardToirObject)new EntityCreator<BaseStandardToirObject>(model).CreateEntity(entityType, null);

            // A freshly created entity has Fake unset, and IsFake treats that as a structure
            // error.
            Assert.Throws<AircraftSpecificationException>(() => standardObject.IsFake());

            // Once the flag is set, IsFake reads it instead of throwing.
            standardObject.Fake = true;
            Assert.True(standardObject.IsFake());
        }

        [Fact]
        public void TheNextAccountingPeriodIsStoredWithItsEndDate()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, "DateTime", typeof(DateTime)));
            model.AddEntityType(new ValueEntityType(model, "String", typeof(string)));
            var periodType = new ReferenceModelEntityType(OtchetnijPeriod.Type);
            model.AddEntityType(periodType);
            // Names starting with Data get DateTime, and the others get String.
            foreach (var name in new[] { "Data_nachala", "Data_okonchaniya", "Tip", "Stadiya" })
                periodType.AddProperty(name, model.GetEntityType(name.StartsWith("Data") ? "DateTime" : "String"), model.GetMaxMemberIdAndIncrement());
            var creator = new EntityCreator<OtchetnijPeriod>(model);
            var period = (OtchetnijPeriod)creator.CreateEntity(periodType, null);
            period.Data_nachala = new DateTime(2024, 1, 1);
            period.Tip = TimePeriodTypes.GetPeriodDescription(TimePeriodTypeEnum.Month);
            var entityManager = new Mock<IEntityManager>();
            // GetEntities returns no stored periods, and each CreateEntity call yields a new
            // period entity from the same model.
            entityManager.Setup(m => m.GetEntities(It.IsAny<RetrieveOptions<OtchetnijPeriod>>())).Returns(new List<OtchetnijPeriod>());
            entityManager.Setup(m => m.CreateEntity(It.IsAny<Action<OtchetnijPeriod>>())).Returns(() => (OtchetnijPeriod)creator.CreateEntity(periodType, null));

            new FinancialsController2(Mock.Of<ISecurityService>(), entityManager.Object, new ModelOnlyDataStructService(model), Mock.Of<ITypedLogger<FinancialsController2>>())
                .GenerateNextPeriod(period, out var next);

            // A month period starting Jan 1 gives Feb 1 as the next start. Its end is the month's
            // last day, Feb 29, because 2024 is a leap year.
            Assert.Equal(new DateTime(2024, 2, 1), next.Data_nachala);
            Assert.Equal(new DateTime(2024, 2, 29), next.Data_okonchaniya);
        }

        [Fact]
        public void APlanPointAddedBeforeAllOthersStartsTheInterpolationFromItself()
        {
            // The hours counter class is a test object, compared by reference only.
            var hours = new TestCounterClass("Налёт, ч", DecimalValue.ValueType);
            var rule = Mock.Of<IPlanningStrategy>();
            var context = new ToiRPlanDischargeContext(Mock.Of<IPlanningObject>(), new List<ISingleProcessInformation>(), null, null, new DateTime(2024, 1, 1));
            // Point builds a plan point for day N of January 2024 with the given since-new delta
            // and a rule shared by all points.
            PlanProcessInformation Point(int day, decimal delta) => new PlanProcessInformation
            {
                CounterClass = hours, Date = new DateTime(2024, 1, day), PlanDischargeSneDelta = new DecimalValue(delta),
                MainInformation = new PlanProcessInnerInformation { Rule = rule }
            };
            // The points are added out of date order, and the day-11 point is added last although
            // it comes before the day-21 one.
            context.AddPlanProcessInformation(Point(21, 40), true);
            context.AddPlanProcessInformation(Point(11, 10), true);
            // The usage starts at a total of 0 on Jan 1, the context's start date.
            var usage = new CounterClassDischargeInfo
                { CounterClass = hours, DateTime = new DateTime(2024, 1, 1), IncrementSne = DecimalValue.ValueType.Zero, TotalSne = new DecimalValue(0) };

            // 10 h over the first 10 days, then 30 h over the 10 days up to the later point.
            context.ModifyPlanDischargeOnDateUntilCondition(usage, (info, date) => date < new DateTime(2024, 1, 21));

            // Reaching 40, the day-21 point's delta, shows that the day-11 point took part, with
            // 10 by day 11 and 30 more by day 21.
            Assert.Equal(40m, ((DecimalValue)usage.TotalSne).Value);
        }

        private static string Parent(string soid)
        {
            // Parent is null for a root object, so the null-conditional returns null instead of
            // throwing.
            return CustomSecurityObject.GetSecurityObjectBySoid(soid).Parent?.SOID;
        }

        private static IUniqueIdentifier NewUid()
        {
            // Each call makes a new random Guid, so every object built with it has a distinct uid.
            return new UniqueIdentifierGuid(Guid.NewGuid());
        }
    }
}
