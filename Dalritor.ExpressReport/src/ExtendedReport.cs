/*
 * A report over an ExtendedDataSet whose data is filled only when the report asks for its data
 * source. In designer mode, exceptions raised while building the document are caught. Those raised
 * between BeforePrint and AfterPrint go to PreviewFailed and stop page building; all are marked
 * handled.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using System;

namespace Dalritor.ExpressReport
{
	public class ExtendedReport : XtraReport
	{
		private readonly ExtendedDataSet _dataSet;
		private readonly bool _isDesigner;
		private bool _isGenerating;

		public ExtendedReport(ExtendedDataSet dataSet, bool isDesigner)
		{
			_dataSet = dataSet;
			_isDesigner = isDesigner;

			if (isDesigner)
				PrintingSystem.CreateDocumentException += PrintingSystemOnCreateDocumentException;
		}

		/// <summary>
		/// Filling happens before the base handler so the data is present when the data source is
		/// read; repeated calls are no-ops in LoadData.
		/// </summary>
		protected override void OnDataSourceDemanded(EventArgs e)
		{
			_dataSet.LoadData();
			base.OnDataSourceDemanded(e);
		}

        public event Action<Exception> PreviewFailed;
        
        /// <summary>
        /// Clones share the same data set and get the current PreviewFailed subscribers.
        /// </summary>
        protected override XtraReport CreateClone()
        {
            var report = new ExtendedReport(_dataSet, _isDesigner);
            report.PreviewFailed += PreviewFailed;
            return report;
        }

        protected override void OnBeforePrint(PrintEventArgs e)
        {
            _isGenerating = true;
            base.OnBeforePrint(e);
        }

        protected override void OnAfterPrint(EventArgs e)
        {
            base.OnAfterPrint(e);
            _isGenerating = false;
        }

        private void PrintingSystemOnCreateDocumentException(object sender, ExceptionEventArgs e)
        {
            // Only the first exception of a run is reported, because the flag is cleared here.
            if (_isGenerating)
            {
                PreviewFailed?.Invoke(e.Exception);
                StopPageBuilding();
                _isGenerating = false;
            }
            e.Handled = true;
        }

	}
}
