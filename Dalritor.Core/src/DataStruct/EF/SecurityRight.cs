using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Права доступа субъекта (SID) к объекту безопасности (SOID).
    /// </summary>
    [Table("SecurityRight")]
    public class SecurityRight
    {
        [Key, Column(Order = 0), StringLength(50)]
        public string SID { get; set; }

        [Key, Column(Order = 1), StringLength(100)]
        public string SOID { get; set; }

        /// <summary>Allowed and denied rights (flags of SecurityRightTypes), as SqlSecurityDataManager reads and writes them.</summary>
        public int Allowed { get; set; }

        public int Denied { get; set; }
    }
}
