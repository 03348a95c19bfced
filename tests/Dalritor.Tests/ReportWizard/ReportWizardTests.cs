/*
 * Each test gets a fresh instance, since xUnit creates one per test, built over an in-memory model
 * where Flight has a Name and an Aircraft reference and Aircraft has a Name. The real expression
 * parser, validator, evaluator and report creator are wired around a mocked data-structure
 * service. The wizard form factory is mocked only to hand out data tab view models. One test
 * selects fields in the editor, checks the resulting data source tree, and then checks the columns
 * of the empty data set the creator builds from it. The other checks the message returned when no
 * field is selected.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Logging;
using Dalritor.ExpressReport;
using Dalritor.ExpressReport.Gui.Administration;
using Dalritor.ExpressReport.Gui.Administration.ReportWizard;
using Moq;
using Xunit;

namespace Dalritor.Tests.ReportWizard
{
    /// <summary>
    /// The report wizard's data source editor (with the data page it is built on) over a model of
    /// flights and aircraft: the chosen type and fields, a reference followed to the fields of the
    /// entity it points to, become the data source that Dalritor.ExpressReport builds the report's data set from.
    /// </summary>
    public class ReportWizardTests
    {
        /// <summary>
        /// The same creator goes to the report and to every data tab the factory makes, and the
        /// first test calls it directly to build the data set.
        /// </summary>
        private readonly ExpressReportCreator _creator;
        private readonly Dalritor.ExpressReport.ExpressReport _report;
        private readonly ReportDataSourceEditViewModel _editor;

        public ReportWizardTests()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            model.AddEntityType(new ValueEntityType(model, typeof(bool).Name, typeof(bool)));
            var aircraft = new ReferenceModelEntityType("Aircraft");
            model.AddEntityType(aircraft);
            // Every property takes its member id from the model through
            // GetMaxMemberIdAndIncrement.
            aircraft.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            var flight = new ReferenceModelEntityType("Flight");
            model.AddEntityType(flight);
            flight.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            // This property is typed by the Aircraft reference type, not by a value type, and that
            // is what gives the editor a reference to follow into Aircraft's fields.
            flight.AddProperty("Aircraft", aircraft, model.GetMaxMemberIdAndIncrement());

            // The LINQ-to-mocks form sets GetModel up to return this model.
            var dataStructService = Mock.Of<IDataStructService>(service => service.GetModel() == model);
            var parsing = new ExpressionParsing(new TypedLogger<ExpressionParsing>(), new DalritorLexerFactory(), new DalritorExpressionParser());
            var validator = new ExpressionValidator(null, null, dataStructService);
            var evaluator = new ExpressionEvaluator(dataStructService, null, null, parsing, null, validator, null);
            _creator = new ExpressReportCreator(null, null, dataStructService, parsing, evaluator, null, null, new TypedLogger<ExpressReportCreator>(), validator, null);
            _report = new Dalritor.ExpressReport.ExpressReport(null, evaluator, parsing, _creator, null, null);

            var factory = new Mock<IReportWizardFormFactory>();
            // Returns is given a lambda, so each call builds a new tab view model instead of
            // sharing one instance.
            factory.Setup(f => f.CreateReportDataTabViewModel()).Returns(() =>
                new ReportDataTabViewModel(factory.Object, parsing, null, null, _creator, dataStructService, null, null, null, null, null, null, validator));
            // A new data source, as the wizard's Add opens it; the user picks the flights.
            _editor = new ReportDataSourceEditViewModel(new ReportDataSourceViewModel(new ExpressReportDataSource(_report)), new HashSet<string>(), true,
                factory.Object, null, dataStructService) { Type = flight };
        }

        [Fact]
        public void TheChosenTypeAndFieldsBecomeTheDataSourceThatTheDataSetIsBuiltFrom()
        {
            // CommonPropertiesMap is keyed by the property name as it was added to the type.
            _editor.TypeData.CommonPropertiesMap["Name"].IsSelected = true;
            // Choosing the reference takes the aircraft's name along.
            _editor.TypeData.CommonPropertiesMap["Aircraft"].IsSelected = true;

            // Validate returns null for an acceptable source and a message otherwise, as the
            // second test shows.
            Assert.Null(_editor.Validate());
            var dataSource = _editor.GetDataSourceViewModel().DataSource;
            // Both the data source's name and its type name come out as the chosen type's name.
            Assert.Equal(("Flight", "Flight"), (dataSource.Name, dataSource.TypeName));
            Assert.Equal(new[] { "Flight" }, dataSource.TypeData.ChildTypes.Select(childType => childType.TypeName));
            var properties = dataSource.TypeData.Properties.Cast<ExpressReportCommonProperty>().ToList();
            // The properties come back with Aircraft first, so index 0 is the reference, and its
            // nested TypeData carries the aircraft's Name.
            Assert.Equal(new[] { "Aircraft", "Name" }, properties.Select(property => property.Key));
            Assert.Equal("Name", Assert.Single(properties[0].TypeData.Properties).Key);

            // CreateEmptyDataSet reads the report's data sources, so the source must be added
            // first.
            _report.DataSources.Add(dataSource);
            var table = _creator.CreateEmptyDataSet(_report).Tables["Flight"];
            // The followed reference is flattened into one column per field, named by the
            // reference and the field joined by an underscore.
            Assert.Contains("Aircraft_Name", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
        }

        [Fact]
        public void ADataSourceWithoutFieldsIsRejected()
        {
            // The constructor only set the type, so no field is selected yet.
            Assert.Equal(Dalritor.ExpressReport.Gui.Administration.Properties.Resources.DataSourceEditorForm_NoPropertiesSelected, _editor.Validate());
        }
    }
}
