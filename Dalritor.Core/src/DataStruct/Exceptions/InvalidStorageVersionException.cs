using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Версия хранилища (БД) не определена или не подходит приложению.
    /// </summary>
    public class InvalidStorageVersionException : Exception
    {
        public InvalidStorageVersionException(string message)
            : base(message)
        {
        }
    }
}
