/*
 * Argument checks built on Trace.Assert: each helper tests one condition on a parameter (not null,
 * not a null or empty string, a sequence with at least one element) and, when it is false, passes
 * a formatted message naming that parameter to the trace listeners.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Dalritor.Core.Common
{
    public static class AssertHelper
    {
        /// <summary>
        /// Declared as an extension on object, so it can be called as value.AssertNotNull("name").
        /// </summary>
        public static void AssertNotNull (this object param, string paramName)
        {
            Trace.Assert (param != null,
                           string.Format ("Ошибка! Параметр {0} имеет значение NULL.", paramName));
        }

        public static void AssertNotEmptyString (string param, string paramName)
        {
            Trace.Assert (!string.IsNullOrEmpty (param),
                           string.Format ("Ошибка! Параметр {0} имеет значение пустой строки.", paramName));
        }

        public static void AssertNotEmptyCollection<T> (IEnumerable<T> param, string paramName)
        {
            Trace.Assert (param.Any (),
                           string.Format ("Ошибка! Перечислитель {0} поддерживает коллекцию с пустым количеством элементов.", paramName));
        }
    }
}
