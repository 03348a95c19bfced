/*
 * Line and character position in text; ToString prints both with Russian labels.
 */
using System;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    public struct Point
    {
        public int Line { get; set; }

        public int Char { get; set; }

        public override string ToString()
        {
            return $"Строка:{Line}; Символ:{Char}";
        }

    }
}
