/*
 * Three import activity markers; ImportStart is value 0.
 */
namespace Dalritor.Core.DataStruct.Service
{
    public enum ImportActivity
    {
        ImportStart, ExcelImport, TxtImport
    }
}
