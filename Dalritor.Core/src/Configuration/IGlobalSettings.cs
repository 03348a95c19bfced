/*
 * Shared application settings. They combine named properties with a generic store read and written
 * by name with a caller-chosen T. They also offer save, reload and per-user clearing, plus a
 * History object refreshed through RefreshHistory.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.UI;

namespace Dalritor.Core.Configuration
{
    public interface IGlobalSettings
    {
        Common.History.History History { get; }

        string SupportEMail { get; set; }

        string LastModelView { get; set; }

        string SphinxConnectionString { get; set; }

        /// <summary>
        /// Read-only, unlike the other connection string here.
        /// </summary>
        string SignalRConnectionString { get; }

        string FormDesignerSettings { get; set; }

        string GridSettings { get; set; }

        bool ShowExpressionHelp { get; set; }

        string LastUserProfile { get; set; }

        void RefreshHistory();

        /// <summary>
        /// currentUserSid defaults to null, so Save can be called without naming a user.
        /// </summary>
        void Save(IUniqueIdentifier currentUserSid = null);

        /// <summary>
        /// Defaults to InteractionLevel.Full; pass No or Limited to restrict interaction during the
        /// reload.
        /// </summary>
        void Reload(InteractionLevel interactionLevel = InteractionLevel.Full);

        T GetValue<T>(string name, T defaultValue);

        void SetValue<T>(string name, T value);

        void ClearValuesForUser(IUniqueIdentifier sid);
    }
}
