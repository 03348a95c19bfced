/*
 * Reports application, storage and build-date version data; of these, only ClickOnceVersion can be
 * set.
 */
using System;

namespace Dalritor.Core.DataStruct.Services
{
    public interface IDalritorVersionService
    {
        Version ApplicationVersion { get; }
        DateTime ModulesOldestBuildDate { get; }
        Version ClickOnceVersion { get; set; }
        Version GetStorageVersion();
    }
}
