using System;
using System.Configuration;

namespace Dalritor.Notifications.Controls
{
    /// <summary>
    /// Параметры токена, которым клиент представляется серверу уведомлений. The values come from
    /// the application's configuration (section applicationSettings, group
    /// Dalritor.Notifications.Controls.DalritorJwtFormatSettings); issuer, audience and key are the
    /// server's, so they have no default.
    /// </summary>
    public sealed class DalritorJwtFormatSettings : ApplicationSettingsBase
    {
        public static DalritorJwtFormatSettings Default { get; } =
            (DalritorJwtFormatSettings)Synchronized(new DalritorJwtFormatSettings());

        /// <summary>
        /// Издатель токена.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string Issuer => (string)this[nameof(Issuer)];

        /// <summary>
        /// Получатель токена.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string Audience => (string)this[nameof(Audience)];

        /// <summary>
        /// Ключ подписи токена (HMAC-SHA256) в Base64.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SecurityKey => (string)this[nameof(SecurityKey)];

        /// <summary>
        /// Срок действия токена.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("01:00:00")]
        public TimeSpan ExpirationTime => (TimeSpan)this[nameof(ExpirationTime)];
    }
}
