/*
 * Builds printable reports from saved express report definitions. Each data source's entity type
 * and property selection becomes a set of data tables with relations inside one extended data set.
 * A parallel retrieve-options tree records the filters, sorts, calculated expressions and catalogs
 * to load. CreateReport loads the saved layout into a report object, binds it to that data set,
 * aligns its parameters with the definition and copies their values into any SQL queries. The
 * table-building methods recurse through reference properties, arrays and catalogs, sharing name
 * dictionaries and a relations list that the caller turns into data-set relations once per data
 * source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using DevExpress.DataAccess.Sql;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using NLog;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Core.Sql;
using Dalritor.DataStruct.Durations;
using DevExpress.DataAccess.ConnectionParameters;

namespace Dalritor.ExpressReport
{
    public class ExpressReportCreator : IExpressReportCreator
    {
        /// <summary>
        /// Key under which each generated column keeps its system type as it was before being
        /// mapped to a storable column type.
        /// </summary>
        private const string COLUMN_PROPERTY_SYSTEM_TYPE = "SystemType";
        /// <summary>
        /// nameof yields the literal "EntityType"; each column's entity type, or null, is stored
        /// under this key.
        /// </summary>
        private const string COLUMN_PROPERTY_ENTITY_TYPE = nameof(EntityType);
        /// <summary>
        /// Extended-property flag set to true on relations built from the report's own relation
        /// list, as opposed to those derived from arrays and catalogs.
        /// </summary>
        private const string IS_CUSTOM_RELATION = "IsCustom";
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IEntityIconTable _entityIconTable;
        private readonly ISecurityService _securityService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly ILogger _logger;
        /// <summary>
        /// The default icon is looked up by this id first, then by DEFAULT_ICON_NAME, and only then
        /// created.
        /// </summary>
        private const int DEFAULT_ICON_ID = 387;

        private const string DEFAULT_ICON_NAME = "ShowReport_16";

        public ExpressReportCreator(ISecurityService securityService,
                                    IEntityManager entityManager,
                                    IDataStructService dataStructService,
                                    IExpressionParsing expressionParsing,
                                    IExpressionEvaluator expressionEvaluator,
                                    IEntityIconTable entityIconTable,
                                    IExpressionConverter expressionConverter,
                                    ITypedLogger<ExpressReportCreator> logger,
                                    IExpressionValidator expressionValidator,
                                    IDbConnectionManager dbConnectionManager)
        {
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _expressionEvaluator = expressionEvaluator;
            _entityIconTable = entityIconTable;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
            _dbConnectionManager = dbConnectionManager;
            // Only the underlying logger is kept, not the typed wrapper.
            _logger = logger.Instance;
        }

        /// <summary>
        /// Convenience overload that discards the data set built for the report.
        /// </summary>
        public ExtendedReport CreateReport(ExpressReport report, Dictionary<ExpressReportParameter, object> parameters, bool deferredDataLoad = false)
        {
            return CreateReport(report, parameters, deferredDataLoad, out var _);
        }

        /// <summary>
        /// Builds the data set first, then the report around it, and returns that data set through
        /// the out parameter. With deferredDataLoad true, no data is loaded here, and the flag is
        /// passed on to ExtendedReport.
        /// </summary>
        public ExtendedReport CreateReport(ExpressReport report, Dictionary<ExpressReportParameter, object> parameters, bool deferredDataLoad, out ExtendedDataSet dataSet)
        {
            var parametersType = report.ParametersReportEntityType;
            dataSet = CreateDataSet(report.DataSources, report.DataRelations, parameters, deferredDataLoad, parametersType);
            var xtraReport = new ExtendedReport(dataSet, deferredDataLoad);

            // A saved layout replaces the defaults. Otherwise a fresh report gets A4 paper,
            // tenths-of-millimetre units, XLSX as the default export and send format, and table
            // layout for DOCX.
            if (!string.IsNullOrEmpty(report.ReportLayout))
            {
                using (var layoutStream = new MemoryStream(Encoding.UTF8.GetBytes(report.ReportLayout)))
                {
                    xtraReport.LoadLayoutFromXml(layoutStream);
                }
            }
            else
            {
                xtraReport.PaperKind = PaperKind.A4;
                xtraReport.ReportUnit = ReportUnit.TenthsOfAMillimeter;
                xtraReport.ExportOptions.PrintPreview.DefaultExportFormat = DevExpress.XtraPrinting.PrintingSystemCommand.ExportXlsx;
                xtraReport.ExportOptions.PrintPreview.DefaultSendFormat = DevExpress.XtraPrinting.PrintingSystemCommand.SendXlsx;
                xtraReport.ExportOptions.Docx.TableLayout = true;
            }

            // These export settings apply in both branches, so they override whatever the saved
            // layout held.
            xtraReport.ExportOptions.PrintPreview.DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            xtraReport.ExportOptions.PrintPreview.SaveMode = DevExpress.XtraPrinting.SaveMode.UsingDefaultPath;
            xtraReport.DisplayName = report.Name;
            // Handlers are attached only to controls that exist now, after the layout has been
            // loaded; controls added later do not get the boolean text conversion.
            var controls = ((XRControl)xtraReport).AllControls<XRControl>();
            foreach (XRControl item in controls)
            {
                item.EvaluateBinding += XtraReportOnEvaluateBinding;
            }

            // Replaces a bound bool with the localized true or false text so it prints as a word.
            // Check boxes are excluded because they need the raw bool to show their state.
            void XtraReportOnEvaluateBinding(object sender, BindingEventArgs args)
            {
                if (args.Value is bool && !(sender is XRCheckBox))
                {
                    args.Value = (bool)args.Value ? Resources.BooleanConverter_TrueValue : Resources.BooleanConverter_FalseValue;
                }
            }

            // A layout that already carries its own data source, such as a SQL source, keeps it;
            // only otherwise is the built data set bound here.
            if (xtraReport.DataSource == null)
            {
                xtraReport.DataSource = dataSet;

                // With exactly one data source and no member chosen in the layout, the report
                // binds to the first table. That table is the source's root table, because
                // CreateDataTable adds the root to the list before any child tables.
                if (report.DataSources.Count == 1 && dataSet.Tables.Count > 0 && (string.IsNullOrEmpty(xtraReport.DataMember)))
                {
                    xtraReport.DataMember = dataSet.Tables.Cast<DataTable>().First().TableName;
                }

                // When the layout's root tag names no DataSource, the report-level source is
                // cleared again. The next two calls still hand the data set to calculated fields
                // and formatting rules whose saved XML names a data source.
                if (MustResetDataSource(report.ReportLayout))
                {
                    xtraReport.DataSource = null;
                }

                SetCalculatedFieldsDataSourceIfNeeded(xtraReport, report.ReportLayout, dataSet);
                SetFormattingRuleSheetDataSourceIfNeeded(xtraReport, report.ReportLayout, dataSet);
            }

            // Parameters on both sides are matched by Key, not by Name. ToDictionary throws if
            // either side holds two parameters with the same key.
            var expressParams = report.Parameters.ToDictionary(param => param.Key, param => param);
            var xtraParameters = xtraReport.Parameters.OfType<ExtendedParameter>().ToDictionary(param => param.Key, param => param);

            // Layout parameters whose key is absent from the definition are removed, and
            // definition parameters missing from the layout are added below as hidden parameters.
            var addParametersKeys = expressParams.Keys.Where(key => !xtraParameters.ContainsKey(key)).ToArray();
            foreach (var key in xtraParameters.Keys.Where(key => !expressParams.ContainsKey(key)).ToArray())
            {
                xtraReport.Parameters.Remove(xtraParameters[key]);
            }

            foreach (var key in addParametersKeys)
            {
                // The name is "parameter_" plus the definition name passed through
                // CorrectSystemName. This is the same form GetQuery uses when mapping parameter
                // keys, so generated query names line up with these report parameters.
                xtraReport.Parameters.Add(new ExtendedParameter
                {
                    Key = expressParams[key].Key,
                    Name = NameGeneratorUtility.CorrectSystemName("parameter_" + expressParams[key].Name),
                    Description = expressParams[key].Name,
                    Visible = false
                });
            }

            // Only parameters present both in the report and in the supplied values are set; the
            // join pairs them by the same Key.
            if (parameters.IsSet())
            {
                xtraReport.Parameters.OfType<ExtendedParameter>()
                    .Join(parameters, e => e.Key, p => p.Key.Key,
                        (parameter, pair) => new
                        {
                            xtraParameter = parameter,
                            expressParamAndValue = pair
                        })
                    .ForEach(obj =>
                    {
                        // The parameter's model type decides the report parameter type. An entity
                        // value is turned into its ToString text and the parameter is typed as
                        // string; a null value stays null.
                        var type = _dataStructService.GetModel().GetEntityType(obj.expressParamAndValue.Key.TypeName).SystemType;
                        object val = parameters[obj.expressParamAndValue.Key];
                        if (typeof(IEntity).IsAssignableFrom(type))
                        {
                            type = typeof(string);
                            val = val?.ToString();
                        }
                        obj.xtraParameter.Type = type;
                        obj.xtraParameter.Value = val;
                    });
            }

            // For a layout-defined SQL source, connection settings come from the current
            // application connection string rather than from the layout. Windows authentication is
            // used when integrated security is set, otherwise SQL Server login.
            if (xtraReport.DataSource is SqlDataSource sqlDataSource)
            {
                var connection = _dbConnectionManager.GetConnectionInfo(_dbConnectionManager.GetConnectionStringBuilder(_dbConnectionManager.GetConnectionString()));
                var sqlParameters = new MsSqlConnectionParameters(connection.DataSourceName, connection.DatabaseName, connection.Login, connection.Password,
                    connection.IntegratedSecurity ? MsSqlAuthorizationType.Windows : MsSqlAuthorizationType.SqlServer);

                // A missing connection name is filled in. An existing name is kept, while its
                // connection parameters are still replaced.
                if (sqlDataSource.ConnectionName.IsNullOrEmpty())
                {
                    sqlDataSource.ConnectionName = "dalritorDbConnection";
                }
                sqlDataSource.ConnectionParameters = sqlParameters;

                // Every report parameter value, keyed by parameter name, is copied into each query
                // parameter of the same name; query parameters without a match keep their value.
                // Report parameters sharing a name resolve to the last one listed.
                var dataPorametersDictionary = new Dictionary<string, object>();
                foreach (var parameter in xtraReport.Parameters)
                {
                    dataPorametersDictionary[parameter.Name] = parameter.Value;
                }
                foreach (var query in sqlDataSource.Queries)
                {
                    foreach (var parameter in query.Parameters)
                    {
                        if (dataPorametersDictionary.TryGetValue(parameter.Name, out var value))
                        {
                            parameter.Value = value;
                        }
                    }
                }
            }

            return xtraReport;
        }

        /// <summary>
        /// Builds table structure only: there are no definition relations and no parameter values,
        /// and loading is deferred, so no data is fetched.
        /// </summary>
        public ExtendedDataSet CreateEmptyDataSet(ExpressReport report)
        {
            var parametersType = report.ParametersReportEntityType;
            return CreateDataSet(report.DataSources, new List<ExpressReportDataRelation>(), new Dictionary<ExpressReportParameter, object>(), true, parametersType);
        }

        /// <summary>
        /// tableNames and uniqueTableNames live across all data sources, so table names stay unique
        /// in the whole data set. tables and relations are per-source buffers, cleared on each
        /// pass.
        /// </summary>
        private ExtendedDataSet CreateDataSet(List<ExpressReportDataSource> dataSources, List<ExpressReportDataRelation> dataRelations, 
            Dictionary<ExpressReportParameter, object> parameters, bool deferredDataLoad, FakeReportEntityType parametersType)
        {
            var tableNames = new Dictionary<DataTable, string>();
            var parametersValues = parameters.ToDictionary(pair => pair.Key.Key, pair => pair.Value);
            var relations = new List<Tuple<DataColumn, DataColumn, string>>();
            var uniqueTableNames = new Dictionary<string, int>();
            var tables = new List<DataTable>();
            var dataSet = new ExtendedDataSet(_entityManager);
            foreach (var dataSource in dataSources)
            {
                tables.Clear();
                relations.Clear();
                // A source whose type the model does not know is skipped without adding any table.
                var rootEntityType = _dataStructService.GetModel().GetEntityType(dataSource.TypeName);
                if (rootEntityType == null)
                {
                    continue;
                }
                var rootRetrieveOptions = new RetrieveOptions(rootEntityType);
                var table = CreateDataTable(dataSet, dataSource.Name, rootEntityType, null, dataSource.TypeData, rootRetrieveOptions, tableNames, uniqueTableNames, tables,
                    relations, parametersType, parametersValues, false);
                // The root table's final, possibly suffixed name is recorded in the retrieve
                // options. One options tree per source is added to dataSet.Data.
                rootRetrieveOptions.RootTableDisplayName = table.TableName;
                dataSet.Tables.AddRange(tables.ToArray());
                dataSet.Data.Add(rootRetrieveOptions);
                // Array and catalog relations are added without constraints (last argument false).
                // Their display name is read from tableNames for the child table, which is set for
                // every array and catalog table the builders create.
                foreach (var relation in relations)
                {
                    var mainRelationName = relation.Item3;
                    dataSet.Relations.Add(mainRelationName, new[] { relation.Item1 }, new[] { relation.Item2 }, false).RelationName = mainRelationName;
                    dataSet.RelationNameData.Add(mainRelationName, new KeyValuePair<string, string>(tableNames[relation.Item2.Table], relation.Item2.Table.TableName));
                }
            }
            // Data is loaded before the user-defined relations are added, so those relations are
            // created over already filled tables, again without constraints.
            if (!deferredDataLoad)
            {
                dataSet.LoadData();
            }

            // A user relation is skipped when either table or either column no longer exists, so
            // stale definitions do not stop the build.
            foreach (ExpressReportDataRelation relation in dataRelations)
            {
                if (!dataSet.Tables.Contains(relation.ParentTableName) || !dataSet.Tables.Contains(relation.ChildTableName)
                                                                       || !dataSet.Tables[relation.ParentTableName].Columns.Contains(relation.ParentColumnName)
                                                                       || !dataSet.Tables[relation.ChildTableName].Columns.Contains(relation.ChildColumnName))
                {
                    continue;
                }

                DataColumn parentColumn = dataSet.Tables[relation.ParentTableName].Columns[relation.ParentColumnName];
                DataColumn childColumn = dataSet.Tables[relation.ChildTableName].Columns[relation.ChildColumnName];
                string relationName = relation.RelationName;
                DataRelation dataRelation = dataSet.Relations.Add(relationName, new[] { parentColumn }, new[] { childColumn }, false);
                dataRelation.RelationName = relationName;
                dataRelation.ExtendedProperties.Add(IS_CUSTOM_RELATION, true);

                // Captions come from the display paths recorded in ColumnsData, falling back to
                // the raw column name when empty.
                string parentColumnCaption = dataSet.TableNameData[parentColumn.Table.TableName].ColumnsData[parentColumn.ColumnName];
                if (string.IsNullOrEmpty(parentColumnCaption))
                {
                    parentColumnCaption = parentColumn.ColumnName;
                }
                string childColumnCaption = dataSet.TableNameData[childColumn.Table.TableName].ColumnsData[childColumn.ColumnName];
                if (string.IsNullOrEmpty(childColumnCaption))
                {
                    childColumnCaption = childColumn.ColumnName;
                }

                // The display text uses the RelationCustom format with child table, child caption,
                // parent table and parent caption, in that order; the child table name is stored
                // alongside it.
                dataSet.RelationNameData.Add(relationName,
                    new KeyValuePair<string, string>(
                        string.Format(Properties.Resources.RelationCustom, childColumn.Table.TableName, childColumnCaption,
                            parentColumn.Table.TableName, parentColumnCaption), childColumn.Table.TableName));
            }

            return dataSet;
        }

        /// <summary>
        /// Produces the select query for one data source without building a report. The table tree
        /// is built only to fill the retrieve options, with isParametersPreview true and no
        /// parameter values. An unknown type yields an empty string.
        /// </summary>
        public string GetQuery(ExpressReportDataSource dataSource, Dictionary<ExpressReportParameter, object> parameters)
        {
            var tables = new List<DataTable>();
            var tableNames = new Dictionary<DataTable, string>();
            var relations = new List<Tuple<DataColumn, DataColumn, string>>();
            var uniqueTableNames = new Dictionary<string, int>();
            var rootEntityType = _dataStructService.GetModel().GetEntityType(dataSource.TypeName);
            if (rootEntityType == null)
            {
                return string.Empty;
            }

            // A fresh parameter entity type is built from the supplied keys so filters and
            // expressions that refer to parameters can be parsed.
            var parametersType = CreateFakeEntityType(parameters.Keys);
            var rootRetrieveOptions = new RetrieveOptions(rootEntityType);
            var dataSet = new ExtendedDataSet(_entityManager);
            var table = CreateDataTable(dataSet, dataSource.Name, rootEntityType, null, dataSource.TypeData, rootRetrieveOptions, tableNames, uniqueTableNames, tables,
                relations, parametersType, null, true);
            rootRetrieveOptions.RootTableDisplayName = table.TableName;
            // Maps each parameter key to the same generated name CreateReport gives to the report
            // parameters it adds.
            rootRetrieveOptions.ReportParametersData = parameters.ToDictionary(pair => pair.Key.Key, pair => NameGeneratorUtility.CorrectSystemName("parameter_" + pair.Key.Name));
            return _entityManager.GetEntitiesDataTableSelectQuery(rootRetrieveOptions);
        }

        /// <summary>
        /// Creates one table for an entity type, registers it, fills its retrieve options and then
        /// its columns and catalog child tables. Arrays and catalogs come back here for each child
        /// table they need.
        /// </summary>
        private DataTable CreateDataTable(ExtendedDataSet dataSet, string tableName, EntityType entityType, EntityTypeContext ownerTypes, ExpressReportTypeData data,
            BaseRetrieveOptions retrieveOptions, Dictionary<DataTable, string> tableNames, Dictionary<string, int> uniqueTableNames,
            List<DataTable> tables, List<Tuple<DataColumn, DataColumn, string>> relations, FakeReportEntityType parametersType, Dictionary<string, object> parameters, bool isParametersPreview)
        {
            // The property list is copied so the synthetic row-number property never enters the
            // saved definition. Inserted first, it becomes the "_RowNum" column that array
            // relations look up on the parent table.
            var properties = new List<ExpressReportProperty>(data.Properties);
            properties.Insert(0, new ExpressReportUIDProperty
            {
                Key = "_RowNum"
            });
            // Dots are replaced before the uniqueness check. For example, "Sales.Orders" becomes
            // "Sales_Orders", and a second table of that name becomes "Sales_Orders (1)".
            tableName = tableName.Replace(".", "_");
            tableName = GetUniqueName(tableName, uniqueTableNames);
            var table = new DataTable(tableName);
            tables.Add(table);
            // The name-data entry must exist before CreateDataColumns runs, because that method
            // adds each column's display path to it.
            dataSet.TableNameData.Add(tableName, new ExtendedDataSet.TableNameDataClass {DisplayName = tableName});
            FillRetrieveOptions(retrieveOptions, entityType, ownerTypes, data, parametersType, parameters, isParametersPreview);

            // Child types unknown to the model are dropped before being passed on as the possible
            // subtypes for expressions.
            CreateDataColumns(dataSet, table, entityType, ownerTypes, properties, retrieveOptions, string.Empty, string.Empty, tableNames, uniqueTableNames, tables, relations,
                parametersType, parameters, isParametersPreview, data.ChildTypes.Select(it => _dataStructService.GetModel().GetEntityType(it.TypeName)).Where(it => it != null)
                    .ToArray());

            foreach (var catalog in data.Catalogs)
            {
                CreateCatalogTable(dataSet, table, catalog, null, retrieveOptions, tableNames, uniqueTableNames, tables, relations, parametersType, parameters,
                    isParametersPreview);
            }

            return table;
        }

        /// <summary>
        /// Adds a column per property to the table. Reference properties are flattened into the
        /// same table with prefixed names, while arrays and catalogs go to child tables; path and
        /// displayPath carry the prefixes through the recursion.
        /// </summary>
        private void CreateDataColumns(ExtendedDataSet dataSet, DataTable table, EntityType entityType, EntityTypeContext ownerType, List<ExpressReportProperty> properties,
            BaseRetrieveOptions retrieveOptions, string path, string displayPath, Dictionary<DataTable, string> tableNames, Dictionary<string, int> uniqueTableNames,
            List<DataTable> tables, List<Tuple<DataColumn, DataColumn, string>> relations, FakeReportEntityType parametersType, Dictionary<string, object> parameters, bool isParametersPreview, EntityType[] childTypes)
        {
            foreach (ExpressReportProperty property in properties)
            {
                var commonProperty = property as ExpressReportCommonProperty;
                var expressionProperty = property as ExpressReportExpressionProperty;
                var uidProperty = property as ExpressReportUIDProperty;

                // Nested paths join with underscores: property Name under path Owner gives column
                // Owner_Name, and displayPath does the same with captions.
                string columnPath = string.IsNullOrEmpty(path) ? property.Key : path + "_" + property.Key;
                string columnDisplayPath = string.IsNullOrEmpty(displayPath) ? property.Name : displayPath + "_" + property.Name;
                // The display path is registered before any skip below, so ColumnsData also lists
                // properties that end up with no column.
                dataSet.TableNameData[table.TableName].ColumnsData.Add(columnPath, columnDisplayPath);
                Type systemType = null;
                EntityType columnEntityType = null;
                if (commonProperty != null)
                {
                    CombinedEntityPropertyInfo propertyInfo;
                    RetrieveProperty retrieveProperty;
                    try
                    {
                        // A property unknown in the entity type throws ArgumentNullException here.
                        // It is logged with the property, the type, the report caption and the
                        // table, and then skipped.
                        propertyInfo = new CombinedEntityPropertyInfo(entityType, property.Key);
                    }
                    catch (ArgumentNullException ex)
                    {
                        _logger.Error($"Свойство {property.Key} не определено в типе {entityType} в отчете {parametersType.GetCaption()} (таблица {table})\r\n" + ex);
                        continue;
                    }
                    // The returned retrieve node becomes the options parent for this property's
                    // nested columns, array table and catalogs.
                    retrieveProperty = retrieveOptions.AddCommonProperty(new CombinedEntityPropertyInfo(entityType, property.Key));
                    systemType = propertyInfo.GetFinalPropertyInfo().PropertyType.SystemType;
                    columnEntityType = propertyInfo.PropertyType;
                    if (commonProperty.TypeData != null)
                    {
                        // An array property with chosen sub-properties becomes its own table,
                        // linked from this table's _RowNum to a new long column __ref_UID_ on the
                        // child. The relation's display name comes from the RelationArray format,
                        // with dots made underscores.
                        if (propertyInfo.GetFinalPropertyInfo().IsArrayTypeProperty())
                        {
                            DataTable arrayTable = CreateDataTable(dataSet, $"__array_{@table.TableName}_{columnPath}", propertyInfo.PropertyType, null,
                                commonProperty.TypeData, retrieveProperty, tableNames, uniqueTableNames, tables, relations, parametersType, parameters, isParametersPreview);
                            tableNames[arrayTable] = string.Format(Properties.Resources.RelationArray, commonProperty.Name).Replace(".", "_");
                            DataColumn childArrayIdColumn = arrayTable.Columns.Add("__ref_UID_", typeof(long));
                            relations.Add(new Tuple<DataColumn, DataColumn, string>(@table.Columns["_RowNum"], childArrayIdColumn, commonProperty.RelationName));
                        }
                        else if (propertyInfo.PropertyType.IsReferenceType)
                        {
                            // A reference property is flattened: its selected sub-properties go
                            // into this same table, prefixed by columnPath, with that property's
                            // child types passed on.
                            CreateDataColumns(dataSet, table, propertyInfo.PropertyType, ownerType, commonProperty.TypeData.Properties, retrieveProperty, columnPath,
                                columnDisplayPath, tableNames, uniqueTableNames, tables, relations, parametersType, parameters, isParametersPreview, propertyInfo.GetFinalPropertyInfo().GetChildTypes());
                        }
                        foreach (var catalog in commonProperty.TypeData.Catalogs)
                        {
                            CreateCatalogTable(dataSet, @table, catalog, commonProperty, retrieveProperty, tableNames, uniqueTableNames, tables, relations, parametersType, parameters,
                                isParametersPreview);
                        }
                    }
                }
                else if (expressionProperty != null)
                {
                    // Expression columns are parsed against the current entity type, in the
                    // owner-types context when one exists and otherwise in the report-parameters
                    // context. A parse exception or failed validation drops the column without
                    // logging.
                    columnEntityType = _dataStructService.GetModel().GetEntityType(expressionProperty.TypeName);
                    var expressionContext = ownerType != null
                        ? new EntityTypeContext(entityType, ownerType, childTypes)
                        : EntityTypeContext.CreateWithParameters(entityType, parametersType, childTypes);
                    Expression exp;
                    try
                    {
                        var exprType = ExpressionType.EntityType(columnEntityType);
                        bool validateOk;
                        exp = _expressionParsing.Parse(expressionProperty.Expression, expressionContext, exprType, _expressionValidator, out validateOk);
                        if (!validateOk)
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    systemType = columnEntityType?.SystemType;
                    // Parameter values are applied before the expression is stored.
                    // Reference-typed results are wrapped in ToStringFunction so the column holds
                    // text.
                    exp = exp.ApplyExtendedData(null, null, parameters, isParametersPreview, 0);
                    if (columnEntityType != null && columnEntityType.IsReferenceType)
                    {
                        exp = new ToStringFunction(exp);
                    }
                    // Stored under the property key, so a later expression with the same key
                    // replaces this one.
                    retrieveOptions.AdditionalCalculatedValuesDefinition[property.Key] = exp;
                }
                else if (uidProperty != null)
                {
                    // Type.GetType returns null for a name it cannot resolve, which makes the
                    // check below skip the column.
                    systemType = Type.GetType(uidProperty.TypeName);
                }
                if (systemType == null)
                {
                    continue;
                }
                // The original type is kept for the column's extended properties. The column type
                // is then mapped to something storable: icons become int, and entities, char
                // arrays, colours and HoursDuration become string.
                var reportSystemType = systemType;
                if (systemType == typeof(System.Drawing.Icon))
                {
                    systemType = typeof(int);
                }
                if (typeof(IEntity).IsAssignableFrom(systemType))
                {
                    systemType = typeof(string);
                }
                if (systemType == typeof(char[]))
                {
                    systemType = typeof(string);
                }
                if (columnEntityType != null && columnEntityType.IsColorType())
                {
                    systemType = typeof(string);
                }
                if (systemType == typeof(HoursDuration))
                {
                    systemType = typeof(string);
                }
                // A reference column is left out when its text would duplicate a selected
                // sub-property. For an additional entity type that happens when "X.DisplayName" is
                // listed beside "X"; otherwise it happens when the sub-selection includes Name.
                if (commonProperty != null && columnEntityType != null && columnEntityType.IsReferenceType)
                {
                    if (columnEntityType.IsAdditionalEntityType() && properties.Any(prop => prop.Key == property.Key + ".DisplayName"))
                    {
                        continue;
                    }
                    if (!columnEntityType.IsAdditionalEntityType() && commonProperty.TypeData != null)
                    {
                        if (commonProperty.TypeData.Properties.Any(prop => prop.Key == "Name"))
                        {
                            continue;
                        }
                    }
                }

                // DataTable.Columns.Add throws DuplicateNameException when a column named
                // columnPath already exists in the table.
                DataColumn column = table.Columns.Add(columnPath, systemType);
                column.ExtendedProperties[COLUMN_PROPERTY_SYSTEM_TYPE] = reportSystemType;
                column.ExtendedProperties[COLUMN_PROPERTY_ENTITY_TYPE] = columnEntityType;
            }
        }

        /// <summary>
        /// Creates a catalog's child table and the relation to it. The named property on the
        /// catalog type is used when it exists; otherwise the catalog is loaded by filter over the
        /// catalog type. An unknown catalog type adds nothing.
        /// </summary>
        private void CreateCatalogTable(ExtendedDataSet dataSet, DataTable table, ExpressReportCatalog catalog, ExpressReportCommonProperty commonProperty,
            BaseRetrieveOptions retrieveOptions, Dictionary<DataTable, string> tableNames, Dictionary<string, int> uniqueTableNames, List<DataTable> tables,
            List<Tuple<DataColumn, DataColumn, string>> relations, FakeReportEntityType parametersType, Dictionary<string, object> parameters, bool isParametersPreview)
        {
            EntityType catalogEntityType = _dataStructService.GetModel().GetEntityType(catalog.TypeName);
            if (catalogEntityType == null)
            {
                return;
            }
            IRuntimePropertyInfo catalogProperty = catalogEntityType.GetProperty(catalog.PropertyName);
            DataTable catalogTable;
            if (catalogProperty != null)
            {
                RetrieveOptions subOptions = retrieveOptions.AddCatalogToLoad(new RetrieveProperty(catalogProperty, retrieveOptions), _securityService);
                // The table name is built from the parent table and the key of the catalog just
                // added, which is the last entry of retrieveOptions.Catalogs.
                catalogTable = CreateDataTable(dataSet, $"__catalog_{@table.TableName}_{retrieveOptions.Catalogs.Last().Key}", 
                    catalogProperty.ReflectedType,
                    catalog.DataSourceEntityTypes, catalog.TypeData, subOptions, tableNames, uniqueTableNames, tables, relations, parametersType, parameters, isParametersPreview);
                // The display name uses the RelationCatalog format with the owning type's caption
                // and the property caption. The filter variant below passes the literal "ByFilter"
                // instead.
                tableNames[catalogTable] = string.Format(Properties.Resources.RelationCatalog, catalogProperty.ReflectedType.GetCaption(), catalogProperty.GetCaption()).Replace(".", "_");
            }
            else
            {
                RetrieveOptions subOptions = retrieveOptions.AddCatalogToLoad(catalogEntityType);
                catalogTable = CreateDataTable(dataSet, $"__catalog_{@table.TableName}_{retrieveOptions.Catalogs.Last().Key}", 
                    catalogEntityType,
                    catalog.DataSourceEntityTypes, catalog.TypeData, subOptions, tableNames, uniqueTableNames, tables, relations, parametersType, parameters, isParametersPreview);
                tableNames[catalogTable] = string.Format(Properties.Resources.RelationCatalog, catalogEntityType.GetCaption(), "ByFilter").Replace(".", "_");
            }

            // The child links back through a new long column __ref_UID_. For a catalog under
            // property Owner, the parent side is Owner_RowNum; without a property it is the
            // table's own _RowNum. Either column is reused when present or added as long.
            DataColumn childArrayIdColumn = catalogTable.Columns.Add("__ref_UID_", typeof(long));

            DataColumn parentIdColumn;
            if (commonProperty != null)
            {
                parentIdColumn = table.Columns.Contains(commonProperty.Key + "_RowNum") ? table.Columns[commonProperty.Key + "_RowNum"] : table.Columns.Add(commonProperty.Key + "_RowNum", typeof(long));
            }
            else
            {
                if (!table.Columns.Contains("_RowNum"))
                {
                    parentIdColumn = table.Columns.Add("_RowNum", typeof(long));
                }
                else
                {
                    parentIdColumn = table.Columns["_RowNum"];
                }
            }
            relations.Add(new Tuple<DataColumn, DataColumn, string>(parentIdColumn, childArrayIdColumn, catalog.RelationName));
        }

        /// <summary>
        /// Appends a counter until the name is free. With "A" already taken, "A" becomes "A (1)",
        /// and the next "A" becomes "A (2)" because the stored count for "A" rises each time. Every
        /// returned name is itself recorded with count 0.
        /// </summary>
        private static string GetUniqueName(string name, Dictionary<string, int> uniqueData)
        {
            while (uniqueData.ContainsKey(name))
            {
                uniqueData[name]++;
                name = $"{name} ({uniqueData[name]})";
            }
            uniqueData[name] = 0;
            return name;
        }

        /// <summary>
        /// Copies a type selection's filter, row limit, sort and recursion into the retrieve
        /// options. The filter context uses the owner types when given, and otherwise the
        /// parameters type.
        /// </summary>
        private void FillRetrieveOptions(BaseRetrieveOptions retrieveOptions, EntityType entityType, EntityTypeContext ownerTypes, ExpressReportTypeData data,
            FakeReportEntityType parametersType, Dictionary<string, object> parameters, bool isParametersPreview)
        {
            EntityTypeContext filterContext = ownerTypes == null
                    ? EntityTypeContext.CreateWithParameters(entityType, parametersType,
                        data.ChildTypes.Select(it => _dataStructService.GetModel().GetEntityType(it.TypeName)).Where(it => it != null).ToArray())
                    : new EntityTypeContext(entityType, ownerTypes, data.ChildTypes.Select(it => _dataStructService.GetModel().GetEntityType(it.TypeName)).Where(it => it != null)
                        .ToArray());
            Expression filterExpression;
            bool validateOk;
            // A filter that fails validation, or that throws NullReferenceException or
            // InvalidOperationException while parameters are applied, becomes Expression.Empty.
            // The data is then loaded without this filter instead of the build failing.
            filterExpression = _expressionParsing.ParseFilter(data.Filter, filterContext, _expressionValidator, out validateOk);
            if (!validateOk)
            {
                filterExpression = Expression.Empty;
            }
            try
            {
                filterExpression = filterExpression.ApplyExtendedData(null, null, parameters, isParametersPreview, 0);
            }
            catch (NullReferenceException)
            {
                filterExpression = Expression.Empty;
            }
            catch (InvalidOperationException)
            {
                filterExpression = Expression.Empty;
            }
            // The parsed filter is combined by And with any filter already on the options, so
            // earlier conditions are kept.
            retrieveOptions.Filter = filterExpression.And(retrieveOptions.Filter);
            // A Count of zero or less leaves Top null, so no row limit is requested.
            retrieveOptions.Top = data.Count > 0 ? data.Count : (int?)null;
            retrieveOptions.LoadReferencePropertyDisplayNames = true;
            retrieveOptions.LoadReferencePropertyEntityTypes = false;
            retrieveOptions.LoadAllProperties = false;
            retrieveOptions.PossibleChildTypes = data.ChildTypes.Select(it => _dataStructService.GetModel().GetEntityType(it.TypeName)).Where(it => it != null);
            var sorts = new List<Tuple<CombinedEntityPropertyInfo, bool>>();
            // Each sort entry resolves its property path on the entity type; the bool is true only
            // when Order equals 1.
            foreach (ExpressReportSortProperty property in data.Sort)
            {
                sorts.Add(new Tuple<CombinedEntityPropertyInfo, bool>(new CombinedEntityPropertyInfo(entityType, property.PropertyName), property.Order == 1));
            }
            retrieveOptions.OrderProperties = sorts;
            // Recursion is set only when it is enabled and at least one recursion path exists. The
            // anchor condition falls back to Expression.Empty when it fails validation.
            if (data.Recursion && data.RecursionPaths != null && data.RecursionPaths.Count > 0)
            {
                var recursionDefinition = new RetrieveOptions.RecursionDefinition();
                var condition = _expressionParsing.ParseFilter(data.RecursionCondition, filterContext, _expressionValidator, out validateOk);
                if (!validateOk)
                {
                    condition = Expression.Empty;
                }
                condition = condition.ApplyExtendedData(null, null, parameters, isParametersPreview, 0);
                recursionDefinition.AnchorCondition = condition;
                retrieveOptions.SetRecursion(recursionDefinition);
            }
        }

        /// <summary>
        /// Looks only at the opening XtraReportsLayoutSerializer tag, up to its first '&gt;': a tag
        /// containing DataSource="..." gives false, and one without it gives true. An empty layout
        /// or a missing tag also gives false.
        /// </summary>
        private bool MustResetDataSource(string reportLayout)
        {
            if (string.IsNullOrEmpty(reportLayout))
            {
                return false;
            }
            var xmlLayoutStartIndex = reportLayout.IndexOf("<XtraReportsLayoutSerializer", StringComparison.Ordinal);
            if (xmlLayoutStartIndex < 0)
            {
                return false;
            }
            // IndexOf returns -1 when no '>' follows, which makes the end index the start minus
            // one; the next check treats that as no tag.
            var xmlLayoutEndIndex = reportLayout.Substring(xmlLayoutStartIndex).IndexOf('>') + xmlLayoutStartIndex;
            if (xmlLayoutEndIndex < xmlLayoutStartIndex)
            {
                return false;
            }
            return !reportLayout.Substring(xmlLayoutStartIndex, xmlLayoutEndIndex - xmlLayoutStartIndex).Contains("DataSource=");
        }

        /// <summary>
        /// Calculated fields whose saved XML carries a non-empty DataSource attribute get the built
        /// data set, matched by Name. Without a layout, or without a CalculatedFields element,
        /// nothing changes.
        /// </summary>
        private void SetCalculatedFieldsDataSourceIfNeeded(XtraReport xtraReport, string reportLayout, ExtendedDataSet dataSet)
        {
            if (string.IsNullOrEmpty(reportLayout))
            {
                return;
            }
            var root = XmlHelper.ParseFromString(reportLayout).Root;
            var calcFieldsXml = root?.Descendants("CalculatedFields").FirstOrDefault();
            if (calcFieldsXml == null)
            {
                return;
            }

            // Descendants visits every nested element, so only those with both a DataSource and a
            // Name take part. The first report field with that name receives the data set.
            foreach (var calcFieldXml in calcFieldsXml.Descendants())
            {
                if (string.IsNullOrEmpty(calcFieldXml.Attribute("DataSource")?.Value))
                {
                    continue;
                }
                var calcFieldName = calcFieldXml.Attribute("Name")?.Value;
                if (calcFieldName == null)
                {
                    continue;
                }
                foreach (CalculatedField calculatedField in xtraReport.CalculatedFields)
                {
                    if (calculatedField.Name != calcFieldName)
                    {
                        continue;
                    }
                    calculatedField.DataSource = dataSet;
                    break;
                }
            }
        }

        /// <summary>
        /// Same matching as for calculated fields, applied to the rules under the
        /// FormattingRuleSheet element.
        /// </summary>
        private void SetFormattingRuleSheetDataSourceIfNeeded(XtraReport xtraReport, string reportLayout, ExtendedDataSet dataSet)
        {
            if (string.IsNullOrEmpty(reportLayout))
            {
                return;
            }
            var root = XmlHelper.ParseFromString(reportLayout).Root;
            var formRulesXml = root?.Descendants("FormattingRuleSheet").FirstOrDefault();
            if (formRulesXml == null)
            {
                return;
            }

            foreach (var formRuleXml in formRulesXml.Descendants())
            {
                if (string.IsNullOrEmpty(formRuleXml.Attribute("DataSource")?.Value))
                {
                    continue;
                }
                var formRuleName = formRuleXml.Attribute("Name")?.Value;
                if (formRuleName == null)
                {
                    continue;
                }
                foreach (FormattingRule formattingRule in xtraReport.FormattingRuleSheet)
                {
                    if (formattingRule.Name != formRuleName)
                    {
                        continue;
                    }
                    formattingRule.DataSource = dataSet;
                    break;
                }
            }
        }

        /// <summary>
        /// A key is GUID text with hyphens turned into underscores, behind a leading "c". A key
        /// therefore always starts with a letter: a GUID beginning "0f" becomes "c0f...".
        /// </summary>
        public string GetNewKey()
        {
            return FixKey(Guid.NewGuid().ToString().Replace('-', '_'));
        }

        public string FixKey(string key)
        {
            return "c" + key;
        }

        /// <summary>
        /// The model and this creator are handed to the parameter type; reportId may be null.
        /// </summary>
        public FakeReportEntityType CreateFakeEntityType(IEnumerable<ExpressReportParameter> parameters, IUniqueIdentifier reportId = null)
        {
            return new FakeReportEntityType(parameters, _dataStructService.GetModel(), this, reportId);
        }

        public FakeReportEntity CreateFakeEntity(FakeReportEntityType parametersReportEntityType, string name, string group)
        {
            return new FakeReportEntity(parametersReportEntityType, _entityManager, _expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator,
                name, group);
        }

        /// <summary>
        /// A new report gets the default icon, and it gets a group only when one is given.
        /// </summary>
        public ExpressReport CreateExpressReport(string group = null)
        {
            var report = new ExpressReport(_entityManager, _expressionEvaluator, _expressionParsing, this, _expressionConverter, GetDefaultIcon(), null);
            if (group != null)
            {
                report.Group = group;
            }
            return report;
        }

        /// <summary>
        /// Resolution order is by id, then by name, then creation from the embedded PNG of the same
        /// name in the common resource assembly.
        /// </summary>
        public IEntityIcon GetDefaultIcon()
        {
            IEntityIcon icon = _entityIconTable.GetIconById(DEFAULT_ICON_ID);
            if (icon != null)
            {
                return icon;
            }
            icon = _entityIconTable.GetIconByName(DEFAULT_ICON_NAME);
            if (icon != null)
            {
                return icon;
            }
            return _entityIconTable.CreateIcon(DEFAULT_ICON_NAME, ImageHelper.ImageSourceToByteArray(ImageResourceHelper.GetImage($"Image/new_dalritor/{DEFAULT_ICON_NAME}.png",
                "Dalritor.Common.Resource")));
        }
    }
}
