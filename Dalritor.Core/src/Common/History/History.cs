/*
 * Keeps two lists of saved paths, recent and favorite, and converts them to and from text. AddPath
 * puts a path at the front of the recent list after removing any entry with the same key from
 * GetKey. InitLastPaths and InitFavoritePaths replace a list with parsed text, and the Serialize
 * methods write a list front to back under a size cap. Every public member takes _lock, and the
 * collection getters return array copies. Points written through a caller's converter come back
 * from Deserialize as plain strings, not as the original point objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalritor.Core.Common.History
{
    /// <summary>
    /// История последних путей и избранные пути. Хранится строкой: по строке на путь, в строке
    /// категория и точки пути, разделённые табуляцией и закодированные.
    /// </summary>
    public class History
    {
        /// <summary>
        /// Tab separates the fields of one line and newline separates lines. Every field passes
        /// through Uri.EscapeDataString, which escapes both characters, so no field can split a
        /// line or a record.
        /// </summary>
        private const char FIELD_SEPARATOR = '\t';
        private const char LINE_SEPARATOR = '\n';

        /// <summary>
        /// Newest path at index 0, because AddPath inserts there.
        /// </summary>
        private readonly List<HistoryItem> _lastPaths = new List<HistoryItem>();
        private readonly List<HistoryItem> _favoritePaths = new List<HistoryItem>();
        private readonly object _lock = new object();

        /// <summary>
        /// Последние пути, от нового к старому
        /// </summary>
        public IEnumerable<HistoryItem> LastPaths
        {
            // An array copy, so the caller can enumerate it without holding the lock while other
            // threads change the list.
            get { lock (_lock) { return _lastPaths.ToArray(); } }
        }

        /// <summary>
        /// Избранные пути
        /// </summary>
        public IEnumerable<HistoryItem> FavoritePaths
        {
            get { lock (_lock) { return _favoritePaths.ToArray(); } }
        }

        public int LastPathsCount
        {
            get { lock (_lock) { return _lastPaths.Count; } }
        }

        public int FavoritePathsCount
        {
            get { lock (_lock) { return _favoritePaths.Count; } }
        }

        /// <summary>
        /// Adds the path as the newest one; an earlier path with the same category and the same
        /// point keys is removed first.
        /// </summary>
        public void AddPath(HistoryItem item, Func<object, string> pointKey)
        {
            // A null item is ignored rather than stored.
            if (item == null)
            {
                return;
            }
            lock (_lock)
            {
                // Two items match when their category text and their point keys agree in order.
                // Re-adding a path therefore moves it to the front instead of listing it twice.
                var key = GetKey(item, pointKey);
                _lastPaths.RemoveAll(existing => GetKey(existing, pointKey) == key);
                _lastPaths.Insert(0, item);
            }
        }

        public void InitLastPaths(string serialized)
        {
            lock (_lock)
            {
                // Replaces the list rather than merging into it; null or empty text leaves it
                // empty.
                _lastPaths.Clear();
                _lastPaths.AddRange(Deserialize(serialized));
            }
        }

        public void InitFavoritePaths(string serialized)
        {
            lock (_lock)
            {
                _favoritePaths.Clear();
                _favoritePaths.AddRange(Deserialize(serialized));
            }
        }

        /// <summary>
        /// Serializes the newest paths that fit into maxSize characters; older ones are dropped.
        /// </summary>
        public string SerializeLastPaths(Func<object, object, object, string> pointConverter, int maxSize)
        {
            lock (_lock)
            {
                return Serialize(_lastPaths, pointConverter, maxSize);
            }
        }

        public string SerializeFavoritePaths(Func<object, object, object, string> pointConverter, int maxSize)
        {
            lock (_lock)
            {
                return Serialize(_favoritePaths, pointConverter, maxSize);
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _lastPaths.Clear();
                _favoritePaths.Clear();
            }
        }

        private static string GetKey(HistoryItem item, Func<object, string> pointKey)
        {
            // Null PathPoints count as no points. A null point adds an empty key part, and
            // pointKey is not called for it.
            var points = item.PathPoints ?? new object[0];
            return item.CategoryId + FIELD_SEPARATOR.ToString() + string.Join(FIELD_SEPARATOR.ToString(), points.Select(point => point == null ? string.Empty : pointKey(point)));
        }

        /// <summary>
        /// Each item becomes one line: the escaped category, then each point converted together
        /// with its neighbours. For points p0, p1, p2 the calls are (p0, null, p1), (p1, p0, p2)
        /// and (p2, p1, null).
        /// </summary>
        private static string Serialize(IEnumerable<HistoryItem> items, Func<object, object, object, string> pointConverter, int maxSize)
        {
            var builder = new StringBuilder();
            foreach (var item in items)
            {
                var points = item.PathPoints ?? new object[0];
                var fields = new List<string> { Uri.EscapeDataString(item.CategoryId?.ToString() ?? string.Empty) };
                for (var i = 0; i < points.Length; i++)
                {
                    var prev = i > 0 ? points[i - 1] : null;
                    var next = i < points.Length - 1 ? points[i + 1] : null;
                    fields.Add(Uri.EscapeDataString(pointConverter(points[i], prev, next) ?? string.Empty));
                }

                var line = string.Join(FIELD_SEPARATOR.ToString(), fields);
                // Counts the newline needed before every line except the first. For example, with
                // maxSize 10, 6 characters already written and a 4-character line, 6 + 4 + 1 = 11
                // exceeds 10, so the line is not written.
                var addedLength = line.Length + (builder.Length > 0 ? 1 : 0);
                // A maxSize of zero or less means no limit. The loop stops at the first line that
                // doesn't fit, so every later (older) item is dropped, even a shorter one.
                if (maxSize > 0 && builder.Length + addedLength > maxSize)
                {
                    break;
                }
                if (builder.Length > 0)
                {
                    builder.Append(LINE_SEPARATOR);
                }
                builder.Append(line);
            }
            return builder.ToString();
        }

        private static IEnumerable<HistoryItem> Deserialize(string serialized)
        {
            if (string.IsNullOrEmpty(serialized))
            {
                yield break;
            }
            // Empty lines are skipped, so stray newlines add no items.
            foreach (var line in serialized.Split(new[] { LINE_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each field is unescaped, and the points stay strings after this.
                var fields = line.Split(FIELD_SEPARATOR).Select(Uri.UnescapeDataString).ToArray();
                // The first field is the category; every remaining field becomes a point in order.
                var categoryId = UniqueIdentifierGuid.FromString(fields[0]);
                yield return new HistoryItem(categoryId, fields.Skip(1).Cast<object>().ToArray());
            }
        }
    }
}
