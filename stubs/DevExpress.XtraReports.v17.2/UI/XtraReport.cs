// Stand-in for DevExpress.XtraReports.UI.XtraReport (DevExpress 17.2, not served here).
// The report holds its bands, parameters, calculated fields, formatting rules and data source,
// saves and loads them as layout XML, and builds its document as plain lines of text in its
// printing system: the report header band once, the detail band once for each data row, the
// report footer band once. Nothing is drawn or paginated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : XRControl, ILink
    {
        private const string ParametersPrefix = "Parameters.";

        private bool _stopPageBuilding;

        public XtraReport()
        {
            PrintingSystem = new PrintingSystemBase();
            Bands = new BandCollection();
            Parameters = new ParameterCollection();
            CalculatedFields = new CalculatedFieldCollection();
            FormattingRuleSheet = new FormattingRuleSheet();
            PaperKind = PaperKind.Letter;
        }

        public PrintingSystemBase PrintingSystem { get; }

        public ExportOptions ExportOptions => PrintingSystem.ExportOptions;

        public BandCollection Bands { get; }

        public ParameterCollection Parameters { get; }

        public CalculatedFieldCollection CalculatedFields { get; }

        public FormattingRuleSheet FormattingRuleSheet { get; }

        public string DisplayName { get; set; }

        public object DataSource { get; set; }

        public string DataMember { get; set; }

        public PaperKind PaperKind { get; set; }

        public ReportUnit ReportUnit { get; set; }

        internal override IEnumerable<XRControl> Children => Bands;

        protected virtual void OnDataSourceDemanded(EventArgs e)
        {
        }

        /// <summary>A new report of the same kind, for a copy of this one.</summary>
        protected virtual XtraReport CreateClone()
        {
            return new XtraReport();
        }

        public void SaveLayoutToXml(Stream stream)
        {
            XtraReportLayoutSerializer.Save(this, stream);
        }

        public void LoadLayoutFromXml(Stream stream)
        {
            XtraReportLayoutSerializer.Load(this, stream);
        }

        /// <summary>Stops the document being built: no more data rows are added.</summary>
        public void StopPageBuilding()
        {
            _stopPageBuilding = true;
        }

        public void CreateDocument()
        {
            CreateDocument(false);
        }

        /// <summary>
        /// Builds the document into PrintingSystem. An error while building goes to the printing
        /// system's CreateDocumentException handlers and is thrown unless one of them handles it.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            _stopPageBuilding = false;
            PrintingSystem.ClearDocument();
            PrintingSystem.DocumentName = string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;
            try
            {
                OnDataSourceDemanded(EventArgs.Empty);
                RaiseBeforePrint(new PrintEventArgs());
                List<object> rows = GetRows();
                foreach (ReportHeaderBand band in Bands.OfType<ReportHeaderBand>())
                    PrintBand(band, rows.FirstOrDefault());
                foreach (object row in rows)
                {
                    if (_stopPageBuilding)
                        break;
                    foreach (DetailBand band in Bands.OfType<DetailBand>())
                        PrintBand(band, row);
                }
                foreach (ReportFooterBand band in Bands.OfType<ReportFooterBand>())
                    PrintBand(band, rows.LastOrDefault());
                PrintingSystem.IsDocumentCreated = true;
                RaiseAfterPrint(EventArgs.Empty);
            }
            catch (Exception exception)
            {
                if (!PrintingSystem.RaiseCreateDocumentException(exception))
                    throw;
            }
        }

        public void ExportToHtml(Stream stream, HtmlExportOptions options)
        {
            if (!PrintingSystem.IsDocumentCreated)
                CreateDocument();
            PrintingSystem.ExportToHtml(stream, options);
        }

        PrintingSystemBase ILink.PrintingSystem => PrintingSystem;

        private void PrintBand(Band band, object row)
        {
            var texts = new List<string>();
            foreach (XRControl control in band.AllControls<XRControl>().Where(control => control != band))
            {
                string text = control.GetPrintText(dataMember => GetFieldValue(row, dataMember));
                if (!string.IsNullOrEmpty(text))
                    texts.Add(text);
            }
            if (texts.Count > 0)
                PrintingSystem.Lines.Add(string.Join("  ", texts));
        }

        /// <summary>
        /// The rows the detail band is printed for: the rows of the table named by DataMember (or
        /// of the only table) of a DataSet, the rows of a DataTable or DataView, the items of any
        /// other list; no data source gives one empty row.
        /// </summary>
        private List<object> GetRows()
        {
            object dataSource = DataSource;
            if (dataSource is DataSet dataSet)
            {
                string tableName = string.IsNullOrEmpty(DataMember) ? null : DataMember.Split('.')[0];
                DataTable table = tableName != null && dataSet.Tables.Contains(tableName)
                    ? dataSet.Tables[tableName]
                    : dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
                dataSource = table;
            }
            if (dataSource is DataTable dataTable)
                dataSource = dataTable.DefaultView;
            if (dataSource == null)
                return new List<object> { null };
            if (dataSource is IEnumerable items && !(dataSource is string))
                return items.Cast<object>().ToList();
            return new List<object> { dataSource };
        }

        private object GetFieldValue(object row, string dataMember)
        {
            if (string.IsNullOrEmpty(dataMember))
                return null;
            if (dataMember.StartsWith(ParametersPrefix, StringComparison.Ordinal))
            {
                string parameterName = dataMember.Substring(ParametersPrefix.Length);
                return Parameters.FirstOrDefault(parameter => parameter.Name == parameterName)?.Value;
            }
            // A member may be written with its table in front ("Orders.Number").
            string fieldName = dataMember.Substring(dataMember.LastIndexOf('.') + 1);
            if (row == null)
                return null;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(row);
            CalculatedField calculatedField = CalculatedFields.FirstOrDefault(field => field.Name == fieldName);
            if (calculatedField != null)
                return new ExpressionEvaluator(properties, calculatedField.Expression).Evaluate(row);
            PropertyDescriptor property = properties.Find(fieldName, true);
            if (property == null)
                return null;
            object value = property.GetValue(row);
            return value is DBNull ? null : value;
        }
    }
}
