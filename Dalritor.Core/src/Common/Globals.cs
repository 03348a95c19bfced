using System;
using System.Linq.Expressions;

namespace Dalritor.Core.Common
{
    public static class Globals
    {
        /// <summary>
        /// Имя члена, к которому обращается выражение: NameOf&lt;T&gt;(x =&gt; x.Property) даёт "Property".
        /// </summary>
        public static string NameOf<T>(Expression<Func<T, object>> expression)
        {
            var body = expression.Body;
            // Value-type members arrive wrapped in a conversion to object.
            var unary = body as UnaryExpression;
            if (unary != null && unary.NodeType == ExpressionType.Convert)
            {
                body = unary.Operand;
            }

            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("Выражение должно обращаться к члену класса.", nameof(expression));
            }
            return member.Member.Name;
        }
    }
}
