using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Icons
{
    /// <summary>
    /// Иконка для сущностей
    /// </summary>
    internal class EntityIcon : IEntityIcon, IValueInDbProvider
    {
        /// <summary>
        /// Raw icon bytes; RawData hands out a copy so callers cannot change the bytes the bitmap
        /// and hash were built from.
        /// </summary>
        private readonly byte[] _rawData;

        private readonly Lazy<BitmapSource> _bitmap;

        /// <summary>
        /// Создает экземпляр иконки для сущности
        /// </summary>
        /// <param name="id">Идентификатор иконки</param>
        /// <param name="name">Имя иконки</param>
        /// <param name="rawData">Массив байт с данными иконки</param>
        /// <param name="hash">Хеш массива байт с данными иконки</param>
        /// <param name="createdBy">Имя пользователя, который добавил запись</param>
        /// <param name="createdAt">Время добавления записи</param>
        /// <param name="modifiedBy">Имя пользователя, который изменил запись</param>
        /// <param name="modifiedAt">Время изменения записи</param>
        public EntityIcon(int id, string name, byte[] rawData, byte[] hash, string createdBy, DateTime? createdAt, string modifiedBy, DateTime? modifiedAt)
        {
            Id = id;
            Name = name;
            _rawData = rawData;
            Hash = hash;
            CreatedBy = createdBy;
            // The bitmap is decoded only on first access, so loading many icons from the database
            // does not decode every image.
            _bitmap = new Lazy<BitmapSource>(GetBitmap);
            CreatedAt = createdAt;
            ModifiedBy = modifiedBy;
            ModifiedAt = modifiedAt;
        }

        public int Id { get; }

        public string Name { get; }

        public byte[] RawData => _rawData.ToArray();

        private BitmapSource GetBitmap()
        {
            var image = new BitmapImage();
            image.BeginInit();
            // The stream is kept as the image source and is not disposed here, since BitmapImage
            // may read from it lazily.
            image.StreamSource = new MemoryStream(_rawData);
            image.EndInit();
            // A frozen bitmap can be used from any thread, which matters because icons live in a
            // shared cache.
            if (image.CanFreeze)
            {
                image.Freeze();
            }

            return image;
        }

        public BitmapSource Bitmap => _bitmap.Value;

        /// <summary>
        /// Пользователь, который добавил запись
        /// </summary>
        public string CreatedBy { get; }

        /// <summary>
        /// Время создания записи
        /// </summary>
        public DateTime? CreatedAt { get; }
        /// <summary>
        /// Пользователь, который изменил запись
        /// </summary>
        public string ModifiedBy { get; }

        /// <summary>
        /// Время последнего изменения записи
        /// </summary>
        public DateTime? ModifiedAt { get; }

        /// <summary>
        /// Хеш массива байт с данными иконки
        /// </summary>
        public byte[] Hash { get; }

        /// <summary>
        /// In the database the icon is stored by its Id.
        /// </summary>
        public object GetValueForDb() => Id;

        public override string ToString() => string.Format(Resources.EntityIcon_DisplayString, Name);
    }
}
