/*
 * Stores 16×16 entity icons in a database table and serves them from an in-memory array.
 * GetAllIcons loads the whole table once under a lock and turns each row into an EntityIcon with a
 * hash of its bytes. Create, modify and remove each write through a short-lived context and then
 * clear the array, so the next read reloads it. Lookups by id or name, and the duplicate check on
 * create, all scan that cached array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using EntityFramework.Extensions;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Icons
{
    /// <summary>
    /// Таблица иконок
    /// </summary>
    public class EntityIconTable : IEntityIconTable
    {
        /// <summary>
        /// Supplies the user name written to the creation and modification fields.
        /// </summary>
        private readonly ISecurityService _securityService;
        /// <summary>
        /// Each operation creates its own context and disposes it before returning.
        /// </summary>
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        /// <summary>
        /// Hashes icon bytes both when rows are loaded and when a new icon is checked for
        /// duplicates.
        /// </summary>
        private readonly IHashProvider _hashProvider;

        /// <summary>
        /// Кэш иконок
        /// </summary>
        private IEntityIcon[] _cache;

        /// <summary>
        /// Объект-заглушка для синхронизации доступа к кэшу
        /// </summary>
        private readonly object _cacheLock = new object();

        public EntityIconTable(ISecurityService securityService, IDbContextFactory<DboContext> dbContextFactory, IHashProvider hashProvider)
        {
            _securityService = securityService;
            _dbContextFactory = dbContextFactory;
            _hashProvider = hashProvider;
        }

        public IEntityIcon GetIconById(int? id)
        {
            // A null id matches no icon, so null is returned; an id that is not in the cache also
            // gives null.
            return GetAllIcons().FirstOrDefault(d => d.Id == id);
        }

        public IEntityIcon GetIconByName(string name)
        {
            // The name must match exactly; if several icons share a name, the first in the cache
            // wins.
            return GetAllIcons().FirstOrDefault(d => d.Name == name);
        }

        /// <summary>
        /// Возвращает экземпляр <see cref="EntityIcon"/>, созданный по записи <see cref="EntityIconData"/>
        /// </summary>
        private EntityIcon EntityIconFromData(EntityIconData data)
        {
            byte[] hash = _hashProvider.ComputeHash(data.Icon16);
            return new EntityIcon(data.Id, data.Name, data.Icon16, hash, data.CreatedBy, data.CreatedAt, data.ModifiedBy, data.ModifiedAt);
        }

        public IEntityIcon CreateIcon(string name, byte[] rawData)
        {
            // проверим, что это допустимый формат иконки
            try
            {
                // Image.FromStream throws ArgumentException for data it cannot read as an image.
                // The catch below turns that into the same IconTableException as a wrong format or
                // size.
                Image image = Image.FromStream(new MemoryStream(rawData));
                if (!(image.RawFormat.Guid.Equals(ImageFormat.Png.Guid) ||
                      image.RawFormat.Guid.Equals(ImageFormat.Jpeg.Guid) ||
                      image.RawFormat.Guid.Equals(ImageFormat.Gif.Guid)) || image.Width != 16 || image.Height != 16)
                {
                    throw new IconTableException("Поддерживаются только изображения в форматах PNG, GIF и JPG разрешением 16x16");
                }
            }
            catch (ArgumentException)
            {
                throw new IconTableException("Поддерживаются только изображения в форматах PNG, GIF и JPG разрешением 16x16");
            }

            // проверим, что иконки с таким значением еще нет
            byte[] newHash = _hashProvider.ComputeHash(rawData);
            // If the bytes are identical to an existing icon, that icon is returned unchanged and
            // the given name is not applied.
            IEntityIcon icon =
                GetAllIcons().FirstOrDefault(d => d.Hash.SequenceEqual(newHash));
            if (icon != null)
            {
                return icon;
            }

            using (DboContext dboContext = _dbContextFactory.Create())
            {
                string username = _securityService.GetCurrentUserName();
                DateTime now = DateTime.Now;
                var data = new EntityIconData
                {
                    Name = name,
                    Icon16 = rawData,
                    CreatedBy = username,
                    CreatedAt = now,
                    ModifiedBy = username,
                    ModifiedAt = now
                };
                dboContext.EntityIconData.Add(data);
                try
                {
                    dboContext.SaveChanges();
                }
                catch (System.Data.DataException e)
                {
                    throw new IconTableException("Не удалось вставить запись в таблицу dbo.Icon", e);
                }

                // The cache is cleared only after a successful save; if SaveChanges throws, the
                // old array stays in place.
                InvalidateCache();

                // Reloads the cache and finds the new row by the Id that the saved entity holds.
                return GetIconById(data.Id);
            }
        }

        public IEntityIcon ModifyIcon(IEntityIcon icon, string name, byte[] rawData)
        {
            // проверим, что это допустимый формат иконки
            Image image = Image.FromStream(new MemoryStream(rawData));
            // Only PNG passes here, whereas creation also allows GIF and JPEG; the size must still
            // be 16×16.
            if (!Equals(image.RawFormat, ImageFormat.Png) ||
                image.Width != 16 || image.Height != 16)
            {
                throw new IconTableException("Поддерживаются только изображения в формате PNG разрешением 16x16");
            }

            using (DboContext dboContext = _dbContextFactory.Create())
            {
                string username = _securityService.GetCurrentUserName();
                DateTime now = DateTime.Now;
                // SingleOrDefault throws if more than one row has this id.
                EntityIconData data = dboContext.EntityIconData.SingleOrDefault(d => d.Id == icon.Id);
                if (data == null)
                {
                    throw new IconTableException("Не удалось обновить запись в таблице dbo.Icon: запись не найдена");
                }
                data.Name = name;
                data.Icon16 = rawData;
                data.ModifiedBy = username;
                data.ModifiedAt = now;
                try
                {
                    dboContext.SaveChanges();
                }
                catch (System.Data.DataException e)
                {
                    throw new IconTableException("Не удалось обновить запись в таблице dbo.Icon", e);
                }

                InvalidateCache();
                // Returns the icon rebuilt from the stored row, with the new name and a hash of
                // the new bytes.
                return GetIconById(icon.Id);
            }
        }

        public IEnumerable<IEntityIcon> GetAllIcons()
        {
            lock (_cacheLock)
            {
                if (_cache == null)
                {
                    using (DboContext dboContext = _dbContextFactory.Create())
                    {
                        // EntityIconFromData is a method group, so the in-memory Select is bound:
                        // every row is read from the table and then converted.
                        _cache = dboContext
                            .EntityIconData
                            .Select(EntityIconFromData)
                            .Cast<IEntityIcon>()
                            .ToArray();
                    }
                }

                // Callers get the cached array itself. Clearing the cache replaces the field and
                // leaves arrays already handed out untouched.
                return _cache;
            }
        }

        public void RemoveIconById(int id)
        {
            using (DboContext dboContext = _dbContextFactory.Create())
            {
                // A missing id deletes nothing and raises no error here.
                dboContext.EntityIconData.Where(d => d.Id == id).Delete();
                try
                {
                    dboContext.SaveChanges();
                }
                catch (System.Data.DataException e)
                {
                    throw new IconTableException("Не удалось удалить запись в таблице dbo.Icon", e);
                }
            }

            InvalidateCache();
        }

        /// <summary>
        /// Сбрасывает кэш иконок
        /// </summary>
        private void InvalidateCache()
        {
            // Taking the same lock keeps the reset from landing in the middle of a load.
            lock (_cacheLock)
            {
                _cache = null;
            }
        }
    }
}
