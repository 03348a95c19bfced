/*
 * Not-found error for stored files, tagged with the object name File. It shares its simple name
 * with System.IO.FileNotFoundException, which FileStorage therefore names fully.
 */
using Dalritor.Core.Common.Exceptions;

namespace Dalritor.Core.DataStruct.Files
{
    public class FileNotFoundException : NotFoundException
    {
        private static string _objectName = "File";

        public FileNotFoundException()
            : base(_objectName, "Файл не найден")
        {
        }

        public FileNotFoundException(string message)
            : base(_objectName, message)
        {
        }
    }
}
