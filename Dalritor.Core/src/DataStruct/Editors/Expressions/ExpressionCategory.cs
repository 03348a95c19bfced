using System;

namespace Dalritor.Core.DataStruct.Editors.Expressions
{
    /// <summary>
    /// Boolean is 0 and so cannot be tested with HasFlag; compare it for equality. The other values
    /// are single bits, for example Compare | Function = 18.
    /// </summary>
    [Flags]
    public enum ExpressionCategory
    {
        Boolean = 0,
        Equality = 1,
        Compare = 2,
        Arithmetic = 4,
        Other = 8,
        Function = 16,
        ArrayFunction = 32,
        MultyArithmetic = 64,
        MultyBoolean = 128,
        MultyList = 256,
        ListFunction = 512,
        Operation = 1024,
        Multy = 2048,
        // Categories the expression editor (Dalritor.Wpf.Controls.ExpressionEditor) tells apart; no kind is registered with them here.
        Tree = 4096,
        Aggregate = 8192,
        Default = 16384,
        DateOnlyFunction = 32768,
        Group = 65536
    }
}
