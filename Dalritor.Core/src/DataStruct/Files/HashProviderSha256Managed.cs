using System.IO;
using System.Security.Cryptography;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Files
{
    /// <summary>
    ///     Класс реализует хеширование файлов данными алгоритма SHA-256
    ///     Используется <see cref="SHA256Managed" />
    /// </summary>
    public class HashProviderSha256Managed : IHashProvider
    {
        /// <summary>
        /// A single hash instance per provider; SHA256Managed instances are not thread-safe, so
        /// concurrent calls need outside serialization.
        /// </summary>
        private readonly SHA256 _sha256 = new SHA256Managed();

        /// <summary>
        /// Имя поставщика: SHA256
        /// </summary>
        public string Name => "SHA256";

        /// <summary>
        /// Длина хеша в битах: 256
        /// </summary>
        public int HashSize => 256;

        /// <summary>
        ///     Вычисляет хеш задвнных данных
        /// </summary>
        /// <param name="data">Данные</param>
        /// <returns>Хеш данных</returns>
        public byte[] ComputeHash(byte[] data)
        {
            return _sha256.ComputeHash(data);
        }

        /// <summary>
        ///     Вычисляет хеш данных, считываемых из входного потока
        /// </summary>
        /// <param name="input">Входной поток данных</param>
        /// <returns>Хеш данных</returns>
        public byte[] ComputeHash(Stream input)
        {
            return _sha256.ComputeHash(input);
        }
    }
}
