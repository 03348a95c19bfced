/*
 * A serializable snapshot of a recent action. The constructor copies the action's ids, hash,
 * display name, time, serialized parameters and Pinned flag, and adds the user login. The
 * execution callback is not copied.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.Services.RecentActions
{
    [Serializable]
    public class RecentActionInfo 
    {
        public RecentActionInfo()
        {
        }


        public RecentActionInfo(IRecentAction recentAction, string userLogin)
        {
            RecentActionId = recentAction.Id;
            RecentActionTypeId = recentAction.ActionTypeId;
            Hash = recentAction.Hash;
            DisplayName = recentAction.DisplayName;
            ExecutedAt = recentAction.ExecutedAt;
            UserLogin = userLogin;
            SerializedParams = recentAction.SerializedParams;
            // The icon is kept only as Base64 text and only when it is a BitmapSource; any other
            // ImageSource, or none, gives an empty string.
            ImageBase64 = recentAction.Icon is System.Windows.Media.Imaging.BitmapSource bmp ? ImageHelper.ImageSourceToBase64(bmp) : string.Empty;
            Pinned = recentAction.Pinned;
        }


        public string RecentActionId { get; set; }

        public string RecentActionTypeId { get; set; }

        public string Hash { get; set; }

        public string DisplayName { get; set; }

        public DateTime ExecutedAt { get; set; }

        public string UserLogin { get; set; }

        public string SerializedParams { get; set; }

        public string ImageBase64 { get; set; }

        public bool Pinned { get; set; }
    }
}
