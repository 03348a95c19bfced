using System;
using System.Collections;
using System.Globalization;

namespace Dalritor.Core.Common.Comparers
{
    /// <summary>
    /// Сравнивает значения с учетом культуры: строки - по правилам культуры, прочие сравнимые
    /// значения - их собственным сравнением, несравнимые (например, сущности) - по строковому
    /// представлению.
    /// </summary>
    public class Comparer : IComparer
    {
        private readonly CompareInfo _compareInfo;
        private readonly System.Collections.Comparer _comparer;

        public Comparer(CultureInfo culture)
        {
            _compareInfo = culture.CompareInfo;
            _comparer = new System.Collections.Comparer(culture);
        }

        public int Compare(object x, object y)
        {
            if (x == null || y == null || (x is IComparable && x.GetType() == y.GetType()))
                return _comparer.Compare(x, y);

            return _compareInfo.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture));
        }
    }
}
