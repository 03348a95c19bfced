/*
 * Sorts visible indexes with all non-negative values ascending and any negative value after them,
 * e.g. 2, 0, -1 becomes 0, 2, -1.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    class ColumnVisibleIndexComparer : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            if (x < 0 && y >= 0) return 1;
            if (x >= 0 && y < 0) return -1;
            return x.CompareTo(y);
        }
    }
}
