/*
 * Rounds halves away from zero before converting: 2.5 gives 3, -2.5 gives -3.
 */
using System;

namespace Dalritor.Toir.Algorithms.Value
{
    public static class RoundHelper
    {
        public static int DecimalToInt32(decimal value)
        {
            return decimal.ToInt32(decimal.Round(value, MidpointRounding.AwayFromZero));
        }
    }
}
