using System;

// ReSharper disable once CheckNamespace

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Класс вспомогательных методов при взаимодействии с базой данных.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// Получение идентификатора записи базы данных.
        /// </summary>
        /// <param name="source">Поле из базы данных.</param>
        /// <returns>Идентификатор записи.</returns>
        public static Guid? GetGuidFromSql(object source)
        {
            // Every getter maps DBNull to null. Anything else is unboxed by a direct cast, so the
            // boxed type must match exactly: a boxed short passed to GetInt32FromSql throws
            // InvalidCastException.
            if (source == DBNull.Value)
            {
                return null;
            }

            // A plain null (not DBNull) throws NullReferenceException here, because unboxing null
            // to a value type fails.
            return (Guid) source;
        }

        /// <summary>
        /// Получение целочисленного значения из базы данных.
        /// </summary>
        /// <param name="source">Значение поля из базы данных.</param>
        /// <returns>Целочисленное значение.</returns>
        public static int? GetInt32FromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            // Nothing is widened or converted: a boxed long or decimal throws here.
            return (int) source;
        }

        /// <summary>
        /// Получение длинного целочисленного значения из базы данных.
        /// </summary>
        /// <param name="source">Значение поля из базы данных.</param>
        /// <returns>Длинное целочисленное значение.</returns>
        public static long? GetInt64FromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            return (long) source;
        }

        /// <summary>
        /// Получение бинарного значения из базы данных.
        /// </summary>
        /// <param name="source">Значение поля из базы данных.</param>
        /// <returns>Значение файла.</returns>
        public static byte[] GetBytesFromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            // This is a reference cast, so a plain null passes through as null and the same array
            // instance is returned.
            return (byte[]) source;
        }

        /// <summary>
        /// Получение дробного числового значения из базы данных.
        /// </summary>
        /// <param name="source">Значение поля из базы данных.</param>
        /// <returns>Десятичное число.</returns>
        public static decimal? GetDecimalFromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            return (decimal) source;
        }

        /// <summary>
        /// Получение значения даты и времени из базы данных.
        /// </summary>
        /// <param name="source">Значение поля из базы данных.</param>
        /// <returns>Дата и время.</returns>
        public static DateTime? GetDateFromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            // The Kind is whatever the value carried. No conversion to local time or UTC happens
            // here.
            return (DateTime) source;
        }

        /// <summary>
        /// Получение строкового значения из базы данных.
        /// </summary>
        /// <param name="source">Значение поля из базы данных.</param>
        /// <returns>Строка.</returns>
        public static string GetStringFromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            return (string) source;
        }

        /// <summary>
        /// Получение логического значения из базы данных.
        /// </summary>
        /// <param name="source">Поле из базы данных.</param>
        /// <returns>Соответствующее значение типа Boolean.</returns>
        public static bool? GetBooleanFromSql(object source)
        {
            if (source == DBNull.Value)
            {
                return null;
            }

            return (bool) source;
        }
    }
}
