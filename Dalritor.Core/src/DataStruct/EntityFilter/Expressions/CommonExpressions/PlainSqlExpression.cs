/*
 * Holds a raw SQL string as a constant expression value. The array constructor takes the value of
 * its first argument, which must be a ConstantExpression, and Clone casts the stored value to
 * string when rebuilding the expression.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions
{
    [NoInformation]
    // ReSharper disable once ClassNeverInstantiated.Global
    public class PlainSqlExpression : ConstantExpression
    {
        public PlainSqlExpression(string sqlExpression)
            : base(sqlExpression)
        {
        }

        public PlainSqlExpression(params Expression[] args) : 
            base((args[0] as ConstantExpression).Value)
        {
        }

        public override object Clone() => new PlainSqlExpression((string)Value);
        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        public override Expression Copy(params Expression[] args) => new PlainSqlExpression(args);
    }
}
