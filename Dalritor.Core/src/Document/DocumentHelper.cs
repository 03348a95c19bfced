/*
 * Opens each document that has content through the file helper and writes a print entry to the
 * model log for it. A Win32 failure on one file is logged and that document is skipped, so the
 * rest are still processed.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.ModelServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Document
{
    public static class DocumentHelper
    {
        private static readonly NLog.ILogger _logger =
            NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Печать выбранных документов.
        /// </summary>
        public static async Task PrintDocuments(this IEnumerable<DocumentEntity> documents, IModelLogService modelLogService)
        {
            try
            {
                // This filter silently skips documents whose Content is null.
                foreach (var processingDoc in documents.Where(doc => doc.Content != null))
                {

                    if (processingDoc.Content == null)
                    {
                        throw new EntityPropertyValueException(String.Format("Содержимое документа {0} отсутствует", processingDoc.Name));
                    }

                    try
                    {
                        await FileHelper.OpenOrExecuteFile(processingDoc.Content);
                    }
                    catch (System.ComponentModel.Win32Exception winEx)
                    {
                        _logger.Error("{0}:{1}", Resources.Document_PrintFileExceptionText, winEx.Message);
                        continue;
                    }

                    string message = LogMessage.GetMessage(processingDoc.Name, DocumentManagerActivityType.Print);

                    // The entry is filed under the EditDocuments action, with a message built for
                    // the Print activity type.
                    modelLogService.AddLogAction(LogAction.EditDocuments, processingDoc, message);
                }
            }
            catch (System.ComponentModel.Win32Exception winEx)
            {
                // A Win32Exception that reaches this handler stops processing of all remaining
                // documents. Other exception types propagate to the caller.
                _logger.Error("{0}:{1}", Resources.Document_PrintFileExceptionText, winEx.Message);
            }
        }
    }
}
