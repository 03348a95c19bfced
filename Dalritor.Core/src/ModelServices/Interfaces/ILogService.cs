/*
 * Declares recording of log actions with a description, optionally tagged by user id and name or
 * by entity id. The Async-named overload returns void, so there is nothing to await.
 */
using Dalritor.Core.Common;
using Dalritor.ModelServices;

namespace Dalritor.Core.ModelServices.Interfaces
{
    public interface ILogService
    {
        void AddLogAction(LogAction action, string description, IUniqueIdentifier userId, string userName);


        void AddLogAction(LogAction action, string description);


        void AddLogAction(LogAction action, IUniqueIdentifier entityId, string description);


        void AddLogActionAsync(LogAction action, string description);
    }
}
