using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.ExpressReport;
using DevExpress.XtraReports.UI;
using Moq;
using Xunit;

namespace Dalritor.Tests.ExpressReport
{
    /// <summary>
    /// ReportGenerator with ExpressReportCreator: the report definition and the rows of its data set
    /// (what the entity manager reads) come from the test, and the report manager's part is a test
    /// double that gives the definition and takes the generated report, an XtraReports stand-in.
    /// </summary>
    public class ReportGeneratorTests
    {
        private static readonly Guid TemplateUid = new Guid("6b1d4a8e-2f7c-4c55-9a0e-3f5d2b9c1e01");

        private readonly Mock<IReportManager> _reportManager = new Mock<IReportManager>();
        private readonly ExpressReportCreator _creator;
        private readonly Dalritor.ExpressReport.ExpressReport _template;

        public ReportGeneratorTests()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            model.AddEntityType(new ValueEntityType(model, typeof(bool).Name, typeof(bool)));
            var aircraft = new ReferenceModelEntityType("Aircraft");
            model.AddEntityType(aircraft);
            aircraft.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());

            var dataStructService = new Mock<IDataStructService>();
            dataStructService.Setup(service => service.GetModel()).Returns(model);
            var parsing = new ExpressionParsing(new TypedLogger<ExpressionParsing>(), new DalritorLexerFactory(), new DalritorExpressionParser());
            var validator = new ExpressionValidator(null, null, dataStructService.Object);
            var evaluator = new ExpressionEvaluator(dataStructService.Object, null, null, parsing, null, validator, null);

            // The data set's rows: two aircraft.
            var entityManager = new Mock<IEntityManager>();
            entityManager.Setup(manager => manager.FillEntitiesDataSet(It.IsAny<DataSet>(), It.IsAny<RetrieveOptions>()))
                .Callback<DataSet, RetrieveOptions>((dataSet, options) =>
                {
                    var table = dataSet.Tables[options.RootTableDisplayName];
                    table.Rows.Add(1L, "RA-89001");
                    table.Rows.Add(2L, "RA-89002");
                })
                .Returns(new List<BaseRetrieveOptions>());
            _creator = new ExpressReportCreator(null, entityManager.Object, dataStructService.Object, parsing, evaluator, null, null,
                new TypedLogger<ExpressReportCreator>(), validator, null);

            // The definition: a parameter, a data source of aircraft with their names, and a layout
            // (bound to the report's data when it was designed) that prints the parameter once and
            // then each aircraft's name.
            _template = new Dalritor.ExpressReport.ExpressReport(entityManager.Object, evaluator, parsing, _creator, null, null) { UID = TemplateUid, Name = "Aircraft of the operator" };
            _template.Parameters.Add(new ExpressReportParameter { Key = "cOperator", Name = "Operator" });
            _template.RefreshParametersEntityType();
            _template.DataSources.Add(new ExpressReportDataSource(_template)
            {
                Name = "Aircraft",
                TypeName = "Aircraft",
                TypeData = { Properties = { new ExpressReportCommonProperty { Key = "Name", DataSourceEntityTypes = new EntityTypeContext(aircraft) } } }
            });
            var header = new ReportHeaderBand();
            header.Controls.Add(Label("Parameters.parameter_Operator"));
            var detail = new DetailBand();
            detail.Controls.Add(Label("Aircraft.Name"));
            var layout = new XtraReport { DataSource = new DataSet() };
            layout.Bands.Add(header);
            layout.Bands.Add(detail);
            using (var stream = new MemoryStream())
            {
                layout.SaveLayoutToXml(stream);
                stream.Position = 0;
                _template.ReportLayout = new StreamReader(stream).ReadToEnd();
            }

            _reportManager.Setup(manager => manager.GetExpressReport(It.Is<IUniqueIdentifier>(uid => uid.AsGuid() == TemplateUid))).Returns(_template);
            _reportManager.Setup(manager => manager.GetReportFileName(_template)).Returns("Fleet/Aurora");
        }

        private static XRLabel Label(string dataMember)
        {
            var label = new XRLabel();
            label.DataBindings.Add(new XRBinding("Text", null, dataMember));
            return label;
        }

        [Fact]
        public void GeneratesTheReportOverTheDataSetWithTheParameterValueAndSavesIt()
        {
            var fileUid = Guid.NewGuid();
            XtraReport generated = null;
            _reportManager.Setup(manager => manager.SaveGeneratedReport(TemplateUid, It.IsAny<XtraReport>(), "Fleet/Aurora", "tester"))
                .Callback<Guid, XtraReport, string, string>((template, report, name, user) => generated = report)
                .Returns(fileUid);

            var result = new ReportGenerator(_reportManager.Object, _creator).Generate(new UniqueIdentifierGuid(TemplateUid), "tester", null,
                template => new Dictionary<ExpressReportParameter, object> { { template.Parameters.Single(), "Aurora" } });

            Assert.Equal(fileUid, result);
            var parameter = Assert.IsType<ExtendedParameter>(Assert.Single(generated.Parameters));
            Assert.Equal(("cOperator", "parameter_Operator", typeof(string), (object)"Aurora"), (parameter.Key, parameter.Name, parameter.Type, parameter.Value));
            Assert.Equal("FleetAurora", generated.PrintingSystem.ExportOptions.PrintPreview.DefaultFileName);
            Assert.Equal("Aircraft", generated.DataMember);
            using (var stream = new MemoryStream())
            {
                generated.CreateDocument();
                generated.PrintingSystem.SaveDocument(stream);
                stream.Position = 0;
                Assert.Equal(new[] { "Aurora", "RA-89001", "RA-89002" }, XDocument.Load(stream).Root.Elements("Line").Select(line => line.Value));
            }
        }

        [Fact]
        public void WithoutParameterValuesNothingIsGeneratedOrSaved()
        {
            var result = new ReportGenerator(_reportManager.Object, _creator).Generate(new UniqueIdentifierGuid(TemplateUid), "tester", null, template => null);

            Assert.Null(result);
            _reportManager.Verify(manager => manager.SaveGeneratedReport(It.IsAny<Guid>(), It.IsAny<XtraReport>(), It.IsAny<string>(), It.IsAny<string>()), Times.Never());
        }
    }
}
