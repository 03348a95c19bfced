/*
 * Represents a logical OR of two operands in entity filter expressions; its result and every
 * operand are typed as boolean. Optimize folds the node only when both operands are constants and
 * otherwise defers to the base optimizer; unlike the AND node, it has no NullFunction shortcut.
 * Clone rebuilds the node from cloned operands, and Copy rebuilds it from an argument array that
 * the caller supplies, so generic tree rewriting can swap operands without knowing the node type.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions
{
    using Dalritor.Core.Common.Attributes;
    using Dalritor.Common.Resource.Properties;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
    using Dalritor.Core.DataStruct.Editors.Expressions;
    using Dalritor.Core.Expressions;

    /// <summary>
    /// 逻辑或表达式
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MultyOr")]
    [LocalizedDescription("ExpressionDescription_MultyOr", true)]
    public class OrOpExpression : OperationExpression
    {
        internal OrOpExpression() { }

        /// <summary>
        /// 逻辑或表达式
        /// </summary>
        /// <param name="value1">左参数</param>
        /// <param name="value2">右参数</param>
        public OrOpExpression(Expression value1, Expression value2)
            : base(value1, value2)
        {
        }

        /// <summary>
        /// Reads only values[0] and values[1]: fewer than two elements throws
        /// IndexOutOfRangeException, and extra elements are discarded.
        /// </summary>
        private OrOpExpression(params Expression[] values)
            : base(values[0], values[1])
        {
        }

        /// <summary>
        /// 获取表达式符合某个领域对象实体类型的表达式类型
        /// </summary>
        /// <param name="typeContext">实体类型环境。不应改变类型环境为成功获取该属性类型时提供的值。</param>
        /// <param name="entityManager">领域对象管理器。如果为空，则在使用其的计算功能时会出错。</param>
        /// <returns>计算结果转换为数据库数据后的属性的数据类型</returns>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        /// <summary>
        /// 获取指定索引参数在指定类型环境下的类型
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // The parameter index i is not consulted, so every operand position reports the
            // boolean type.
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        /// <summary>运算符</summary>
        public static string OperationCode
        {
            get { return "or"; }
        }

        /// <summary>显示运算符</summary>
        public static string DisplayOperationCode
        {
            get { return Resources.Expressions_Or; }
        }

        /// <summary>克隆自己</summary>
        public override object Clone()
        {
            return new OrOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
        }

        /// <summary>获取显示运算符</summary>
        protected override string GetDisplayOperationCode()
        {
            return DisplayOperationCode;
        }

        /// <summary>优化</summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            // Folding needs both sides to be constant; a single constant true operand does not
            // short-circuit here and falls through to the base optimizer.
            var v1 = Value1 as ConstantExpression;
            if (v1 != null && (Value2 is ConstantExpression))
            {
                // The casts assume boolean constants and throw for any other type; for example,
                // false or true yields a constant true.
                var value1 = (bool)v1.Value;
                var value2 = (bool)((ConstantExpression)Value2).Value;
                return new ConstantExpression(value1 || value2);
            }

            return base.Optimize(context);
        }

        /// <summary>Accepts the specified visitor.</summary>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// 返回自己的拷贝。
        /// </summary>
        /// <param name="args">拷贝后的类型参数。</param>
        /// <returns>拷贝的实例。</returns>
        public override Expression Copy(params Expression[] args)
        {
            // args[0] becomes the left operand and args[1] the right, through the private array
            // constructor.
            return new OrOpExpression(args);
        }
    }
}
