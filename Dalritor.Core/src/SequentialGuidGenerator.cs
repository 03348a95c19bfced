/*
 * Builds GUIDs from six bytes of the current millisecond count plus ten cryptographically random
 * bytes, placing the time where the chosen SequentialGuidType's ordering compares first, so later
 * values sort after earlier ones.
 */
using System;
using System.Security.Cryptography;

namespace Dalritor.Core
{
    /// <summary>
    ///  Класс предназначен для формирования идентификаторов типа uniqueindentifier
    ///  которые генерируются в возрастающей последовательности
    /// </summary>
    public static class SequentialGuidGenerator
    {
        private static readonly RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();

        /// <summary>
        ///  Статический метод предназначен для генерации идентификаторов типа uniqueindentifier в возрастающей последовательности
        ///  https://stackoverflow.com/questions/20284702/creating-new-sequential-guids-in-c-sharp
        /// </summary>
        public static Guid NewSequentialGuid(SequentialGuidType guidType)
        {
            var randomBytes = new byte[10];
            _rng.GetBytes(randomBytes);

            // Ticks / 10000 gives milliseconds; reversing on little-endian hosts makes the array
            // big-endian, so bytes 2..7 hold the low 48 bits, most significant first.
            var timestamp = BitConverter.GetBytes(DateTime.Now.Ticks / 10000L);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(timestamp);

            var guidBytes = new byte[16];

            switch (guidType)
            {
                case SequentialGuidType.SequentialAsString:
                case SequentialGuidType.SequentialAsBinary:
                    Buffer.BlockCopy(timestamp, 2, guidBytes, 0, 6);
                    Buffer.BlockCopy(randomBytes, 0, guidBytes, 6, 10);

                    if (guidType == SequentialGuidType.SequentialAsString && BitConverter.IsLittleEndian)
                    {
                        // Guid(byte[]) reads the first four bytes and the next two as
                        // little-endian integers; reversing them makes ToString print the
                        // timestamp in order.
                        Array.Reverse(guidBytes, 0, 4);
                        Array.Reverse(guidBytes, 4, 2);
                    }

                    break;

                case SequentialGuidType.SequentialAtEnd:
                    // Time goes in the last six bytes, the group SQL Server compares first when
                    // ordering uniqueidentifier values.
                    Buffer.BlockCopy(randomBytes, 0, guidBytes, 0, 10);
                    Buffer.BlockCopy(timestamp, 2, guidBytes, 10, 6);
                    break;
            }

            return new Guid(guidBytes);
        }
    }
}
