/*
 * Local client settings: the special folder used, the last decrypted connection string, log and
 * upload directories, UI culture and last user name. They also cover two control styles, extra
 * connection strings and an automatic list-selection flag, with Save and Reload.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Configuration
{
    public interface ISettings
    {
        Environment.SpecialFolder SpecialFolder { get; }

        string LastConnectionStringDecrypted { get; set; }

        /// <summary>
        /// Read-only, unlike the other members here.
        /// </summary>
        IEnumerable<string> ConnectionStrings { get; }

        string LogsDirectory { get; set; }

        string UploadDirectory { get; set; }

        string UICulture { get; set; }

        string LastUserName { get; set; }

        string InfragisticsControlsStyle { get; set; }

        string DevexpressControlsStyle { get; set; }

        string ImportConnectionString { get; set; }

        string WorkPlanSyncConnectionString { get; set; }

        bool AutomaticSelectionObjectInList { get; set; }

        void Save();

        void Reload();
    }
}
