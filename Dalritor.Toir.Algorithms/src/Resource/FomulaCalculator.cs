/*
 * Evaluates a formula string with DevExpress's ExpressionEvaluator against a single row built from
 * named, typed input values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering.Helpers;

namespace Dalritor.Toir.Algorithms.Resource
{
    public static class FomulaCalculator
    {
        public static object CalculateFormula(Dictionary<string, Tuple<Type, object>> inputData, string formula)
        {
            var table = new DataTable();
            // Each key becomes a column of its given type, and the row's values come from the same
            // dictionary in the same order, so each value lines up with its column.
            table.Columns.AddRange(inputData.Select(c => new DataColumn(c.Key, c.Value.Item1)).ToArray());
            table.Rows.Add(inputData.Values.Select(v => v.Item2).ToArray());

            var descriptors = ((ITypedList)table.DefaultView).GetItemProperties(null);
            return new ExpressionEvaluator(descriptors, formula).Evaluate(table.DefaultView[0]);
        }
    }
}
