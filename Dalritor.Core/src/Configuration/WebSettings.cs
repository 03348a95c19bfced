/*
 * Settings for the web application, read from the application configuration file: the connection
 * string from the dalritorDbConnection entry and the other values from appSettings. Most setters,
 * Save and Reload do nothing, so values change only by editing the configuration, and
 * UseModelLocalCache rejects writes. Directory settings are mapped to physical paths under ASP.NET
 * hosting.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.Hosting;
using Dalritor.Core.Common;
using Dalritor.Core.Services;
using Dalritor.Core.Extensions;


namespace Dalritor.Core.Configuration
{
    /// <summary>
    /// Класс настроек, используемых Web-приложением.
    /// </summary>
    public class WebSettings : ISettings
    {
        /// <summary>
        /// Возвращает строку подключения к текущей базе данных.
        /// </summary>
        public string ConnectionString => ConfigurationManager.ConnectionStrings["dalritorDbConnection"].Return(c => c.ConnectionString, null);

        public Environment.SpecialFolder SpecialFolder
        {
            get
            {
                // Uses the machine-wide common application data folder rather than a per-user one.
                return Environment.SpecialFolder.CommonApplicationData;
            }
        }

        public string LastConnectionStringDecrypted
        {
            // Always the configured connection string; assignments are ignored.
            get { return ConnectionString; }
            set { }
        }

        public IEnumerable<string> ConnectionStrings
        {
            // A one-item list holding the configured string, built anew on every read.
            get { return new List<string>() {ConnectionString}; }
        }

        public string LogsDirectory
        {
            get
            {
                // A missing key gives null; outside ASP.NET hosting the application base directory
                // is returned whatever the key holds; under hosting the value is mapped as a
                // virtual path, e.g. "~/Logs" to the site's physical Logs folder.
                var value = ConfigurationManager.AppSettings["LogsDirectory"];
                if (value == null)
                    return null;
                else if (!HostingEnvironment.IsHosted)
                    return AppDomain.CurrentDomain.BaseDirectory;
                else
                    return HostingEnvironment.MapPath(value);
            }
            set
            {
            }
        }

        public string UploadDirectory
        {
            get
            {
                // Same resolution as LogsDirectory, using the UploadDirectory key.
                var value = ConfigurationManager.AppSettings["UploadDirectory"];
                if (value == null)
                    return null;
                else if (!HostingEnvironment.IsHosted)
                    return AppDomain.CurrentDomain.BaseDirectory;
                else
                    return HostingEnvironment.MapPath(value);
            }
            set
            {
            }
        }

        public string NewVersionDirectory
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public string UICulture
        {
            get
            {
                return ConfigurationManager.AppSettings["UICulture"];
            }
            set
            {
            }
        }

        public string LastUserName
        {
            get { return ConfigurationManager.AppSettings["UserName"]; }
            set { }
        }

        public string ImportConnectionString
        {
            get { return ConfigurationManager.AppSettings["ImportConnectionString"]; }
            set { }
        }

        public string WorkPlanSyncConnectionString
        {
            get { return ConfigurationManager.AppSettings["WorkPlanSyncConnectionString"]; }
            set { }
        }

        public bool UseModelLocalCache
        {
            get
            {
                return false;
            }
            set
            {
                // The cache stays off here; any assignment throws NotSupportedException.
                throw new NotSupportedException();
            }
        }

		public bool AutomaticSelectionObjectInList
        {
            get
            {
                string propValue = ConfigurationManager.AppSettings["AutomaticSelectionObjectInList"];
                // A missing key means false; otherwise the text goes through Convert.ToBoolean, so
                // "true" or "False" are accepted in any letter case.
                return propValue != null && Convert.ToBoolean(propValue);
            }
            set
            {
            }
        }
		
        public string InfragisticsControlsStyle
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public string DevexpressControlsStyle
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public void Save()
        {
        }

        public void Reload()
        {
        }
    }
}
