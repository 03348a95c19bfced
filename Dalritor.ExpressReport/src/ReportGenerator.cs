using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport
{
    public class ReportGenerator : IReportGenerator
    {
        private readonly IReportManager _reportManager;
        private readonly IExpressReportCreator _expressReportCreator;

        public ReportGenerator(IReportManager reportManager, IExpressReportCreator expressReportCreator)
        {
            _reportManager = reportManager;
            _expressReportCreator = expressReportCreator;
        }
        
        /// <summary>
        /// Generates a report from a stored template and saves it through the report manager. With
        /// no getter, parameter values come from the template's fake report entity; a supplied
        /// getter gets the template and returns the values instead. reportTemplateUid must convert
        /// to a Guid: the cast in the return line throws InvalidOperationException when AsGuid
        /// gives null.
        /// </summary>
        public Guid? Generate(IUniqueIdentifier reportTemplateUid, string userName, IEntity entity = null, Func<ExpressReport, Dictionary<ExpressReportParameter, object>> reportParametersGetter = null)
        {
            var templ = _reportManager.GetExpressReport(reportTemplateUid);
            // Runs before the file name and the parameter values are taken from the template, so
            // both are read after the defaults are filled from the entity.
            if (entity != null)
                _reportManager.FillParametersDefaultValues(entity, templ);

            string fileName = _reportManager.GetReportFileName(templ);
            var parameters = reportParametersGetter == null ? templ.FakeReportEntity.GetParametersValues() : reportParametersGetter.Invoke(templ);
            // A null parameter set ends generation: null is returned and no report is built or
            // saved.
            if (parameters == null)
                return null;


            // This set holds the characters that are not allowed in file names; they are
            // stripped. For example "A/B:1" becomes "AB1". The unstripped name is still
            // what gets saved.
            var invalidChars = new HashSet<char>(System.IO.Path.GetInvalidFileNameChars());
            //для файла
            var validFileName = new string(fileName.Where(c => !invalidChars.Contains(c)).ToArray());

            // deferredDataLoad is false, so the non-deferred build path is used.
            var extendedReport = _expressReportCreator.CreateReport(templ, parameters, false);
            extendedReport.PrintingSystem.ExportOptions.PrintPreview.DefaultFileName = validFileName;

            return _reportManager.SaveGeneratedReport((Guid)reportTemplateUid.AsGuid(), extendedReport, fileName, userName);
        }
    }
}
