/*
 * Declares how a background operation, plain or task-returning, runs with a status-update object
 * it can report through, yielding a Task of its result.
 */
using System;
using System.Threading.Tasks;

namespace Dalritor.Core.LongOperation
{
    public interface ILongOperationExecutor
    {
        Task<TResult> ExecuteTaskAsync<TResult>(Func<ILongOperationStatusUpdate, TResult> backgroundOperation);

        Task<TResult> ExecuteTaskAsync<TResult>(Func<ILongOperationStatusUpdate, Task<TResult>> asyncBackgroundOperation);
    }
}
