using System;
using System.Collections.Generic;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Кэширует вычисленное значение
    /// </summary>
    /// <typeparam name="TValue">Тип возвращаемого значения</typeparam>
    public class CachedFunc<TValue>
    {
        private Func<TValue> _initializer;
        private TValue _cachedValue;
        private bool _initialized;
        
        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="initializer">Функция инициализация</param>
        public CachedFunc(Func<TValue> initializer)
        {
            if (initializer == null)
            {
                throw new ArgumentNullException("initializer");
            }

            _initializer = initializer;
        }

        /// <summary>
        /// Выполняет логику и возвращень значения
        /// </summary>
        /// <returns>Возвращает расчитанное значени</returns>
        public TValue Calculate()
        {
            // A flag is used, not a null check, so null or default results are also cached.
            if (_initialized)
            {
                return _cachedValue;
            }
            
            var value = _initializer();
            _cachedValue = value;
            _initialized = true;

            // Dropping the initializer lets anything it captured be collected after the first
            // call.
            _initializer = null;
            
            return value;
        }
    }

    /// <summary>
    /// Кэширует вычисленное значение с параметров
    /// </summary>
    /// <typeparam name="TArg">Тип аргументов</typeparam>
    /// <typeparam name="TValue">Тип результата</typeparam>
    public class CachedFunc<TArg, TValue>
    {
        private readonly Func<TArg, TValue> _initializer;
        private readonly Dictionary<TArg, TValue> _cache = new Dictionary<TArg, TValue>();

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="initializer">Функция инициализация</param>
        public CachedFunc(Func<TArg, TValue> initializer)
        {
            if (initializer == null)
            {
                throw new ArgumentNullException("initializer");
            }

            _initializer = initializer;
        }

        /// <summary>
        /// Расчитывает значение по переданному аргумету
        /// </summary>
        /// <param name="arg">Аргумент вычисления</param>
        /// <returns>Расчитанное значение</returns>
        public TValue Calculate(TArg arg)
        {
            TValue result;
            if (_cache.TryGetValue(arg, out result))
            {
                return result;
            }

            var value = _initializer(arg);

            // The initializer may already have stored this key by calling Calculate again; the
            // value stored first is then kept and returned.
            if (!_cache.ContainsKey(arg))
            {
                _cache.Add(arg, value);
                return value;
            }

            return _cache[arg];
        }
    }
}
