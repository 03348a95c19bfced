/*
 * Runs the stored template through the real report generator against a hand-built model and a
 * mocked SQL adapter, and reads back what it saves. The constructor fills the registry first, then
 * builds the container, and only then writes the template, because serialising its parameters and
 * sources needs the container's IReportManager. Each test calls Generate with a callback that
 * supplies the parameter values. A SaveReport callback parses the saved stream as XML and keeps
 * the text of each Line element, and the assertions compare those texts. GenerateWith rewrites the
 * shared template's sources and layout before generating, so each test can try a different data
 * shape.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.SQLServer;
using Dalritor.Core.Security;
using Dalritor.ExpressReport;
using DevExpress.XtraReports.UI;
using Moq;
using StructureMap;
using Xunit;

namespace Dalritor.Tests.ExpressReport
{
    /// <summary>
    /// ReportGenerator as the program's registry resolves it: the stored template, the model and the
    /// database's answer to the select (a DataSet as SqlDataAdapter.Fill makes it) come from the test,
    /// and the generated document is what the report file service is given.
    /// </summary>
    public class ReportGeneratorTests : IDisposable
    {
        /// <summary>
        /// Key for both the mocked context's FindReport and the SaveReport setups; a different uid
        /// in either place would not match.
        /// </summary>
        private static readonly Guid TemplateUid = new Guid("6b1d4a8e-2f7c-4c55-9a0e-3f5d2b9c1e01");

        /// <summary>
        /// Each test sets up SaveReport on this mock to capture the saved stream, and the last test
        /// verifies it was never called.
        /// </summary>
        private readonly Mock<IReportFileService> _files = new Mock<IReportFileService>();
        private readonly Container _container;
        /// <summary>
        /// FindReport returns this same instance, so changes made to it after the container is
        /// built, as in GenerateWith, are what Generate sees.
        /// </summary>
        private readonly Report _stored = new Report { UID = TemplateUid };

        public ReportGeneratorTests()
        {
            // Value types are registered under their CLR type names, so a later
            // GetEntityType(typeof(string).Name) finds the String type.
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            model.AddEntityType(new ValueEntityType(model, typeof(bool).Name, typeof(bool)));
            model.AddEntityType(new ValueEntityType(model, typeof(int).Name, typeof(int)));
            var aircraft = new ReferenceModelEntityType("Aircraft");
            model.AddEntityType(aircraft);
            // GetMaxMemberIdAndIncrement hands each property the next member id, so no two
            // properties share one.
            aircraft.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            aircraft.AddProperty("Seats", model.GetEntityType(typeof(int).Name), model.GetMaxMemberIdAndIncrement());
            // The operator of an aircraft, a company with an array of staff.
            var person = new ReferenceModelEntityType("Person");
            model.AddEntityType(person);
            person.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            var company = new ReferenceModelEntityType("Company");
            model.AddEntityType(company);
            company.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            // The array value type has to be in the model before Staff refers to it;
            // SetArrayElementType then names its element type, Person, by name.
            model.AddEntityType(new ValueEntityType(model, ValueEntityType.ARRAY_TYPE, typeof(IArrayType<>)));
            company.AddProperty("Staff", model.GetEntityType(ValueEntityType.ARRAY_TYPE), model.GetMaxMemberIdAndIncrement()).SetArrayElementType("Person");
            // Operator is added last, once the company type already has its Name and Staff
            // properties.
            aircraft.AddProperty("Operator", company, model.GetMaxMemberIdAndIncrement());

            // The database's answer to the select of the aircraft, and to the select of the staff of
            // their operators (linked to the aircraft by their row numbers).
            var sqlAdapter = new Mock<SqlServerAdapter>(Mock.Of<IDbConnectionManager>()) { CallBase = true };
            // The query text chooses the answer. SQL that mentions PROPERTY_REF_NUM is taken as
            // the staff query and gets two rows with reference numbers 1 and 3. These point at the
            // first and third aircraft rows, whose PROPERTY_THIS_NUM values are 1, 2 and 3. Any
            // other SQL gets the three aircraft rows.
            sqlAdapter.Setup(adapter => adapter.ExecuteQueryToDataSet(It.IsAny<string>(), It.IsAny<IEnumerable<SqlStoredProcedureParameter>>()))
                .Returns((string sql, IEnumerable<SqlStoredProcedureParameter> parameters) =>
                {
                    var answer = new DataSet();
                    // The table is named "Table", the name SqlDataAdapter.Fill gives the first
                    // table it fills.
                    var table = answer.Tables.Add("Table");
                    table.Columns.Add("UID", typeof(Guid));
                    table.Columns.Add("Name", typeof(string));
                    if (sql.Contains(ExtendedDataSet.PROPERTY_REF_NUM))
                    {
                        table.Columns.Add(ExtendedDataSet.PROPERTY_REF_NUM, typeof(long));
                        table.Rows.Add(Guid.NewGuid(), "Orlova", 1L);
                        table.Rows.Add(Guid.NewGuid(), "Sokolov", 3L);
                        return answer;
                    }
                    table.Columns.Add("Seats", typeof(int));
                    table.Columns.Add(ExtendedDataSet.PROPERTY_THIS_NUM, typeof(long));
                    table.Rows.Add(Guid.NewGuid(), "RA-89001", 98, 1L);
                    table.Rows.Add(Guid.NewGuid(), "RA-89002", 98, 2L);
                    table.Rows.Add(Guid.NewGuid(), "RA-96015", 262, 3L);
                    return answer;
                });

            // The private static CreateMainRegistry is invoked through reflection, so the
            // container resolves the application's own services. The For/Use lines that follow
            // override only the pieces the test replaces, since StructureMap takes the last
            // registration as the default.
            var registry = (Registry)typeof(Wpf.Application.Application).GetMethod("CreateMainRegistry", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            registry.For<IDataStructService>().Use(new ModelOnlyDataStructService(model));
            registry.For<ISqlAdapter>().Use(sqlAdapter.Object);
            // The user, an administrator (the security services ask the directory and the database).
            var security = Mock.Of<ISecurityService>(service => service.AuthenticationService.Identity == Mock.Of<ISecurityIdentity>()
                && service.AuthorizationManager.IsAdmin(It.IsAny<ISecurityIdentity>()));
            // The mocked security service gives back a mocked identity and reports any identity as
            // an administrator.
            registry.For<ISecurityService>().Use(security);
            registry.For<IAuthorizationService>().Use(Mock.Of<IAuthorizationService>());
            // Any icon id resolves to a mocked icon.
            registry.For<IEntityIconTable>().Use(Mock.Of<IEntityIconTable>(icons => icons.GetIconById(It.IsAny<int>()) == Mock.Of<IEntityIcon>()));
            registry.For<IReportFileService>().Use(_files.Object);
            var stored = _stored;
            registry.For<IReportsContextFactory>().Use(Mock.Of<IReportsContextFactory>(factory =>
                factory.CreateContext() == Mock.Of<IReportsContext>(context => context.FindReport(TemplateUid) == stored)));
            // The container is built only after every override is registered.
            _container = new Container(registry);

            // The stored template: a parameter, the aircraft with their names and seats, a source of
            // a type the model no longer has, and a layout that prints the parameter once and then
            // each aircraft.
            var manager = _container.GetInstance<IReportManager>();
            // The first test's SaveReport setup matches on this exact name.
            stored.Name = "Aircraft of the operator";
            // The header label binds "Parameters.parameter_Operator", and the first test's first
            // line shows the value given for this parameter printed there.
            stored.Parameters = manager.ConvertDataToXml(new List<ExpressReportParameter> { new ExpressReportParameter { Key = "cOperator", Name = "Operator" } });
            // The second source names a type the model does not have; the first test passes with
            // it present.
            stored.DataSources = manager.ConvertDataToXml(new List<ExpressReportDataSource>
            {
                new ExpressReportDataSource
                {
                    // Name and Seats match the columns of the mocked aircraft answer.
                    Name = "Aircraft", TypeName = "Aircraft",
                    TypeData = { Properties = { new ExpressReportCommonProperty { Key = "Name" }, new ExpressReportCommonProperty { Key = "Seats" } } }
                },
                new ExpressReportDataSource { Name = "Helicopter", TypeName = "Helicopter" }
            });
            var header = new ReportHeaderBand();
            header.Controls.Add(Label("Parameters.parameter_Operator"));
            var detail = new DetailBand();
            detail.Controls.Add(Label("Aircraft.Name"));
            detail.Controls.Add(Label("Aircraft.Seats"));
            // The layout carries an empty DataSet only so that it can be saved; the generator
            // supplies the data.
            var layout = new XtraReport { DataSource = new DataSet() };
            layout.Bands.Add(header);
            layout.Bands.Add(detail);
            stored.ReportLayout = Layout(layout);
        }

        public void Dispose() => _container.Dispose();

        /// <summary>
        /// Serialises a layout to XML text, the form the template's ReportLayout stores.
        /// </summary>
        private static string Layout(XtraReport layout)
        {
            using (var stream = new MemoryStream())
            {
                layout.SaveLayoutToXml(stream);
                // The stream has to be rewound after saving, or ReadToEnd would return an empty
                // string.
                stream.Position = 0;
                return new StreamReader(stream).ReadToEnd();
            }
        }

        /// <summary>
        /// Replaces the template's sources with the one given and its layout with one detail band
        /// of labels bound to the given fields under dataMember. It returns the captured lines, or
        /// null if SaveReport was never called. The constructor's single parameter stays, so the
        /// Single() in the callback still finds it.
        /// </summary>
        private string[] GenerateWith(ExpressReportDataSource source, string dataMember, params string[] fields)
        {
            _stored.DataSources = _container.GetInstance<IReportManager>().ConvertDataToXml(new List<ExpressReportDataSource> { source });
            var detail = new DetailBand();
            foreach (var field in fields)
                detail.Controls.Add(Label(field));
            var layout = new XtraReport { DataSource = new DataSet(), DataMember = dataMember };
            layout.Bands.Add(detail);
            _stored.ReportLayout = Layout(layout);
            string[] lines = null;
            // The name is not constrained here because GenerateWith does not depend on the
            // template's name.
            _files.Setup(files => files.SaveReport(TemplateUid, It.IsAny<string>(), "prnx", "tester", It.IsAny<Stream>()))
                .Callback<Guid, string, string, string, Stream>((template, name, extension, user, stream) =>
                    lines = XDocument.Load(stream).Root.Elements("Line").Select(line => line.Value).ToArray())
                .Returns(new ReportFile { UID = Guid.NewGuid() });

            // The callback gives the template's one parameter the value "Aurora"; Single throws if
            // the template has none or more than one.
            _container.GetInstance<IReportGenerator>().Generate(new UniqueIdentifierGuid(TemplateUid), "tester", null,
                template => new Dictionary<ExpressReportParameter, object> { { template.Parameters.Single(), "Aurora" } });
            return lines;
        }

        /// <summary>
        /// The label binds its Text to a data member path such as "Aircraft.Name", with no data
        /// source of its own, so the report's data is used.
        /// </summary>
        private static XRLabel Label(string dataMember)
        {
            var label = new XRLabel();
            label.DataBindings.Add(new XRBinding("Text", null, dataMember));
            return label;
        }

        [Fact]
        public void GeneratesTheStoredReportWithTheParameterValueAndEveryRowAndSavesIt()
        {
            var file = new ReportFile { UID = Guid.NewGuid() };
            string[] lines = null;
            _files.Setup(files => files.SaveReport(TemplateUid, "Aircraft of the operator", "prnx", "tester", It.IsAny<Stream>()))
                .Callback<Guid, string, string, string, Stream>((template, name, extension, user, stream) =>
                    lines = XDocument.Load(stream).Root.Elements("Line").Select(line => line.Value).ToArray())
                .Returns(file);

            var result = _container.GetInstance<IReportGenerator>().Generate(new UniqueIdentifierGuid(TemplateUid), "tester", null,
                template => new Dictionary<ExpressReportParameter, object> { { template.Parameters.Single(), "Aurora" } });

            // Generate returns the UID of the ReportFile that the file service hands back.
            Assert.Equal(file.UID, result);
            // The header prints once with the parameter value, then one detail line per aircraft
            // row; the assertions expect a row's two labels joined by two spaces.
            Assert.Equal(new[] { "Aurora", "RA-89001  98", "RA-89002  98", "RA-96015  262" }, lines);
        }

        [Fact]
        public void AnArrayBehindAReferenceLoadsIntoItsOwnTable()
        {
            var lines = GenerateWith(
                new ExpressReportDataSource
                {
                    Name = "Fleet", TypeName = "Aircraft",
                    TypeData = { Properties = { new ExpressReportCommonProperty { Key = "Name" }, new ExpressReportCommonProperty
                    {
                        Key = "Operator", TypeData = new ExpressReportTypeData { Properties = { new ExpressReportCommonProperty
                        {
                            // Staff sits behind the Operator reference, and the layout's data
                            // member "__array_Fleet_Operator_Staff" addresses it as a table of its
                            // own.
                            Key = "Staff", RelationName = "__relation_1", TypeData = new ExpressReportTypeData { Properties = { new ExpressReportCommonProperty { Key = "Name" } } }
                        } } }
                    } } }
                },
                "__array_Fleet_Operator_Staff", "__array_Fleet_Operator_Staff.Name", "__array_Fleet_Operator_Staff.__ref_UID_");

            // Two staff rows, each printed with the reference number 1 or 3 bound through the
            // __ref_UID_ field.
            Assert.Equal(new[] { "Orlova  1", "Sokolov  3" }, lines);
        }

        /// <summary>
        /// Two catalogs of the same type hang under Operator with distinct relation names; the
        /// layout binds only Fleet.Name, so the test checks that generation still completes.
        /// </summary>
        [Fact]
        public void AReferenceWithTwoCatalogsGeneratesTheReport()
        {
            var lines = GenerateWith(
                new ExpressReportDataSource
                {
                    Name = "Fleet", TypeName = "Aircraft",
                    TypeData = { Properties = { new ExpressReportCommonProperty { Key = "Name" }, new ExpressReportCommonProperty
                    {
                        Key = "Operator", TypeData = new ExpressReportTypeData
                        {
                            Properties = { new ExpressReportCommonProperty { Key = "Name" } },
                            Catalogs =
                            {
                                new ExpressReportCatalog { Name = "Pilots", TypeName = "Person", RelationName = "__relation_1", TypeData = new ExpressReportTypeData() },
                                new ExpressReportCatalog { Name = "Engineers", TypeName = "Person", RelationName = "__relation_2", TypeData = new ExpressReportTypeData() }
                            }
                        }
                    } } }
                },
                "Fleet", "Fleet.Name");

            Assert.Equal(new[] { "RA-89001", "RA-89002", "RA-96015" }, lines);
        }

        [Fact]
        public void WithoutParameterValuesNothingIsGeneratedOrSaved()
        {
            // The callback returns null in place of parameter values.
            var result = _container.GetInstance<IReportGenerator>().Generate(new UniqueIdentifierGuid(TemplateUid), "tester", null, template => null);

            // With no values, Generate returns null and SaveReport is never called.
            Assert.Null(result);
            _files.Verify(files => files.SaveReport(It.IsAny<Guid>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<Stream>()), Times.Never());
        }
    }
}
