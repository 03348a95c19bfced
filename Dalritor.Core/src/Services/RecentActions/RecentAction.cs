/*
 * Represents one executed action in a recent-actions list. It holds fixed identity, display data,
 * serialized parameters and a hash, plus a settable Pinned flag. ExecuteAction invokes the stored
 * callback with this instance as its argument, so the callback can read SerializedParams and the
 * other values back.
 */
using System;
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.Services.RecentActions
{
    public class RecentAction : IRecentAction
    {
        private readonly Action<IRecentAction> _action;

                
        public RecentAction(string id, string displayName, ImageSource imageSource, DateTime executedAt, Action<IRecentAction> action, string serializedParams, string actionTypeId, string hash)
        {
            Id = id;
            DisplayName = displayName;
            ExecutedAt = executedAt;
            Icon = imageSource;
            _action = action;
            ActionTypeId = actionTypeId;
            SerializedParams = serializedParams;
            Hash = hash;
        }

        public string Id { get; }

        public string ActionTypeId { get; }

        public string Hash { get; }

        public string DisplayName { get; }

        public ImageSource Icon { get; }

        public DateTime ExecutedAt { get; }

        public void ExecuteAction()
        {
            _action.Invoke(this);
        }

        /// <summary>
        /// Pinned is the only settable member, and RecentActionInfo copies its value when an action
        /// is stored.
        /// </summary>
        public bool Pinned { get; set; }
        
        public string SerializedParams { get; }

    }
}
