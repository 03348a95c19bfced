// Stand-in for Aspose.Cells.Cells of the paid Aspose.Cells library (not served here):
// the cells of a sheet, held sparsely by zero-based row and column.
using System;
using System.Collections.Generic;

namespace Aspose.Cells
{
    public class Cells
    {
        private readonly Dictionary<Tuple<int, int>, Cell> _cells = new Dictionary<Tuple<int, int>, Cell>();

        public Cell this[int row, int column]
        {
            get
            {
                var key = Tuple.Create(row, column);
                Cell cell;
                if (!_cells.TryGetValue(key, out cell))
                {
                    cell = new Cell();
                    _cells.Add(key, cell);
                }
                return cell;
            }
        }

        /// <summary>Zero-based index of the last row holding a value, -1 when the sheet holds none.</summary>
        public int MaxDataRow
        {
            get
            {
                int max = -1;
                foreach (var pair in _cells)
                {
                    if (pair.Value.Value != null && pair.Key.Item1 > max)
                        max = pair.Key.Item1;
                }
                return max;
            }
        }

        /// <summary>Zero-based index of the last column holding a value, -1 when the sheet holds none.</summary>
        public int MaxDataColumn
        {
            get
            {
                int max = -1;
                foreach (var pair in _cells)
                {
                    if (pair.Value.Value != null && pair.Key.Item2 > max)
                        max = pair.Key.Item2;
                }
                return max;
            }
        }
    }
}
