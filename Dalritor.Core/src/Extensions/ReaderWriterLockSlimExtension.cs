using System;
using System.Threading;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Extensions
{
    /// <summary>
    /// Locks of a ReaderWriterLockSlim for "using" blocks: the lock is released on Dispose.
    /// </summary>
    public static class ReaderWriterLockSlimExtension
    {
        public static IDisposable GetReaderLock(this ReaderWriterLockSlim readerWriterLock)
        {
            readerWriterLock.EnterReadLock();
            return DisposableHelper.CreateDisposable(readerWriterLock.ExitReadLock);
        }

        public static IDisposable GetWriterLock(this ReaderWriterLockSlim readerWriterLock)
        {
            readerWriterLock.EnterWriteLock();
            return DisposableHelper.CreateDisposable(readerWriterLock.ExitWriteLock);
        }

        /// <summary>
        /// For a thread that holds the upgradeable read lock: takes the write lock until Dispose.
        /// </summary>
        public static IDisposable UpgradeToWriterLock(this ReaderWriterLockSlim readerWriterLock)
        {
            readerWriterLock.EnterWriteLock();
            return DisposableHelper.CreateDisposable(readerWriterLock.ExitWriteLock);
        }
    }
}
