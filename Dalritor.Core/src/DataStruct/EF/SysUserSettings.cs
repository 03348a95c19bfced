using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Сохраненная настройка. Пустой SID - общая настройка, иначе - настройка пользователя с этим SID.
    /// </summary>
    [Table("SysUserSettings")]
    public class SysUserSettings
    {
        [Key, Column(Order = 0), StringLength(50)]
        public string SID { get; set; }

        [Key, Column(Order = 1), StringLength(100)]
        public string Name { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Общие настройки и настройки пользователя sid.
        /// </summary>
        public static List<SysUserSettings> GetSettings(IUniqueIdentifier sid, IDbConnectionManager dbConnectionManager)
        {
            var userSid = UniqueIdentifierHelper.GetGuid(sid).ToString();
            using (var context = new DboContext(dbConnectionManager))
            {
                return context.SysUserSettings.Where(it => it.SID == string.Empty || it.SID == userSid).ToList();
            }
        }

        /// <summary>
        /// Запрос настроек пользователя sid (без общих настроек).
        /// </summary>
        public static IQueryable<SysUserSettings> GetSettingsQuery(DboContext context, IUniqueIdentifier sid, IDbConnectionManager dbConnectionManager)
        {
            var userSid = UniqueIdentifierHelper.GetGuid(sid).ToString();
            return context.SysUserSettings.Where(it => it.SID == userSid);
        }
    }
}
