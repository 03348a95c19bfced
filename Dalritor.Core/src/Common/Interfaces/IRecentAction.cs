/*
 * One recorded, replayable user action: identity, type, hash, display data, execution time, pin
 * state and serialized parameters.
 */
using System;
using System.Windows.Media;

namespace Dalritor.Core.Common.Interfaces
{
    public interface IRecentAction
    {
        string Id { get; }

        string ActionTypeId { get; }

        string Hash { get; }

        string DisplayName { get; }

        ImageSource Icon { get; }

        DateTime ExecutedAt { get; }

        void ExecuteAction();

        bool Pinned { get; set; }

        string SerializedParams { get; }
    }
}
