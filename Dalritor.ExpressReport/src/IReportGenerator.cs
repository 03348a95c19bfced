/*
 * Builds a report from a stored template and saves the result, returning an identifier or null.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport
{
    public interface IReportGenerator
    {
        Guid? Generate(IUniqueIdentifier reportTemplateUid, string userName, IEntity entity = null, Func<ExpressReport, Dictionary<ExpressReportParameter, object>> reportParametersGetter = null);
    }
}
