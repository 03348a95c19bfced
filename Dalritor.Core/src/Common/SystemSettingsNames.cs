namespace Dalritor.Core.Common
{
    /// <summary>
    /// The names of system settings.
    /// </summary>
    public static class SystemSettingsNames
    {
        /// <summary>
        /// The file storage location.
        /// </summary>
        public const string FILE_STORAGE_LOCATION = "FileStorageLocation";

        /// <summary>
        /// The URL adress of DALRITOR web root.
        /// </summary>
        public const string DALRITOR_WEB_HOST_URL = "DalritorWebHostUrl";

        /// <summary>
        /// The host_tags.
        /// </summary>
        public const string DB_TAGS = "Tags";

        /// <summary>
        /// AllowErrorModelSaving
        /// </summary>
        public const string ALLOW_ERROR_MODEL_SAVING = "AllowErrorModelSaving";
    }
}
