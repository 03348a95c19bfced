using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Common
{
    public static class ByteExtension
    {
        /// <summary>
        /// Two lowercase hex digits per byte: { 0x0A, 0xFF } gives "0aff".
        /// </summary>
        public static string BytesToHex(this IEnumerable<byte> bytes)
        {
            return string.Concat(bytes.Select(value => value.ToString("x2")));
        }
    }
}
