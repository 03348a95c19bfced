using System;
using System.Collections;
using System.Collections.Generic;
using Dalritor.Core.Extensions;

namespace Dalritor.Toir.Entities
{
    /// <summary>
    /// Кэширует объекты по ключам, для заданного типа:
    /// создаёт и помещает в кэш, при запросе объекта, которого нет в кэше, создавая его с помощью функции-создателя
    /// </summary>
    /// <typeparam name="TKey">Тип ключа</typeparam>
    /// <typeparam name="TValue">Тип значения</typeparam>
    public class ObjectContainer<TKey, TValue> : IEnumerable<TValue> where TValue : class
    {
        /// <summary>
        /// Holds only values for non-null keys; the null-key value lives separately in
        /// _valueForNullKey because a Dictionary cannot take a null key.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _cache = new Dictionary<TKey, TValue>();
        private readonly Func<TKey, TValue> _emptyObjectCreator;
        private readonly bool _createValueForNullKey;
        private readonly TValue _valueForAbsentKey;
        /// <summary>
        /// Not readonly: filled lazily on the first GetOrCreate with a null key, and stays null if
        /// createValueForNullKey is false.
        /// </summary>
        private TValue _valueForNullKey;

        /// <summary>
        /// Конструктор.
        /// Если не создавать объект для пустого ключа(createValueForNullKey == false),
        /// то при запросе объекта по пустому ключу вернётся null.
        /// Для больших объёмов данных лучше всего установить createValueForNullKey == false и
        /// подумать, нужно ли создавать объекты по первому запросу по имеющимся ключам,
        /// т.к. в результате может создадуться огромная коллекция объектов
        /// </summary>
        /// <param name="emptyObjectCreator">Создатель пустого объекта</param>
        /// <param name="createValueForNullKey">Создавать ли объект для пустого ключа</param>
        /// <param name="valueForAbsentKey">Значение для отсутствующего ключа</param>
        public ObjectContainer(Func<TKey, TValue> emptyObjectCreator, bool createValueForNullKey = false, TValue valueForAbsentKey = null)
        {
            if (emptyObjectCreator == null)
                throw new ArgumentNullException("emptyObjectCreator");
            _emptyObjectCreator = emptyObjectCreator;
            _createValueForNullKey = createValueForNullKey;
            _valueForAbsentKey = valueForAbsentKey;
        }

        /// <summary>
        /// Получить или создать объект по ключу
        /// </summary>
        /// <param name="key">Ключ</param>
        /// <returns>Объект</returns>
        public TValue GetOrCreate(TKey key)
        {
            // A null key must never reach the dictionary, since Dictionary throws
            // ArgumentNullException for it.
            if (key == null)
            {
                if (_createValueForNullKey)
                    return _valueForNullKey ?? (_valueForNullKey = _emptyObjectCreator(key));
                return null;
            }
            TValue result;
            if (!_cache.TryGetValue(key, out result))
            {
                // The creator's result is cached even when it is null, so later calls return that
                // null without calling the creator again.
                result = _emptyObjectCreator(key);
                _cache[key] = result;
            }
            return result;
        }

        /// <summary>
        /// Попытка найти объект по ключу. В случае неудачи возвращает значение по умолчанию
        /// </summary>
        /// <param name="key">Ключ</param>
        /// <returns>Искомый объект, или значение по умолчанию, если поиск не дал результатов</returns>
        public TValue MaybeGet(TKey key)
        {
            // Unlike GetOrCreate, this never creates anything; for a null key it returns whatever
            // was created earlier, possibly null.
            return key == null
                ? _valueForNullKey
                : _cache.MaybeGet(key, _valueForAbsentKey);
        }

        /// <summary>
        /// Попытка найти объект по ключу. В случае неудачи выбрасывает исключение
        /// </summary>
        /// <param name="key">Ключ</param>
        /// <returns>Объект</returns>
        public TValue Get(TKey key)
        {
            // For a missing non-null key the dictionary indexer throws KeyNotFoundException; the
            // null key never throws.
            return key == null ? _valueForNullKey : _cache[key];
        }

        /// <summary>
        /// Получение всех объектов
        /// </summary>
        /// <returns>Все объекты</returns>
        public IEnumerable<TValue> GetAll()
        {
            // The null-key value is not included here, nor in enumeration.
            return _cache.Values;
        }

        /// <summary>
        /// Получить енумератор
        /// </summary>
        /// <returns>Енумератор</returns>
        public IEnumerator<TValue> GetEnumerator()
        {
            // Adding through GetOrCreate while this enumeration runs makes the dictionary
            // enumerator throw InvalidOperationException.
            return _cache.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
