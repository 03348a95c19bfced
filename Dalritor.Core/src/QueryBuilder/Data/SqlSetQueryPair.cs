/*
 * A single assignment: Left is the target object and Right is the value expression. ToString joins
 * them as "Left = Right" using each side's own ToString.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlSetQueryPair
    {
        public SqlSetQueryPair()
        {
        }

        public SqlSetQueryPair(SqlAliasableObject left, SqlStatement right) : this()
        {
            Left = left;
            Right = right;
        }

        public SqlAliasableObject Left { get; set; }
        public SqlStatement Right { get; set; }

        public override string ToString()
        {
            // String concatenation treats a null side as empty text, so a pair with no Right
            // prints as "x = ".
            return Left + " = " + Right;
        }
    }
}
