/*
 * Models an equality test between two operand expressions as a node of an entity filter tree, and
 * its result type is always the model's boolean entity type. Optimize simplifies it in a fixed
 * order: two constants fold into a boolean constant, a left operand naming an array-typed property
 * of the context entity is rewritten into an ArrayContains test, and anything else goes to the
 * base optimizer. Clone and Copy rebuild the node from cloned or supplied operands, and Accept
 * passes the node to the visitor's overload for this type.
 */
using System;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
    [LocalizedDisplayName("ExpressionName_Equal")]
    [LocalizedDescription("ExpressionDescription_Equal", true)]
    public class EqualOpExpression : OperationExpression
    {
        internal EqualOpExpression()
        { }

        public EqualOpExpression(Expression value1, Expression value2) : base(value1, value2)
        {
        }

        /// <summary>
        /// Used by Copy. It reads only the first two entries, so an array shorter than two throws
        /// IndexOutOfRangeException and any extra entries are ignored.
        /// </summary>
        private EqualOpExpression(params Expression[] values)
            : base(values[0], values[1])
        { }


        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.BOOLEAN_TYPE));
        }

        public static string OperationCode
        {
            get { return "="; }
        }

        public static string DisplayOperationCode
        {
            // Reuses the operator symbol itself instead of a localized resource string.
            get { return EqualOpExpression.OperationCode; }
        }

        public override object Clone()
        {
            return new EqualOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
        }

        public override Expression Optimize(EntityTypeContext context)
        {
            var constantExpression1 = Value1 as ConstantExpression;
            var constantExpression2 = Value2 as ConstantExpression;
            if(constantExpression1!=null  && constantExpression2!=null)
            {
                // When the helper returns null, the node folds to the result of calling Equals on
                // the two constant expression objects. Otherwise it folds to the helper's boolean
                // value.
                var case5 = EntityHelper.EqualsIfEntities(constantExpression1.Value, constantExpression2.Value);
                if (case5 == null) return new ConstantExpression(constantExpression1.Equals(constantExpression2));
                else return new ConstantExpression(case5.Value);
            }

            { // Если выражение слева является сылкой на свойство сущности, то проверяем это свойство на массив
                var prop1 = Value1 as EntityPropertyExpression;
                if (prop1 != null)
                {
                    var prop = context.This.GetProperty(prop1.FieldName);
                    if (prop != null && prop.IsArrayTypeProperty())
                    {
                        // The rewritten node is optimized again so its own rules apply. Only the
                        // left operand is checked, so an array property on the right falls through
                        // to the base behaviour.
                        return Expression.ArrayContains(prop1, Value2).Optimize(context);
                    }
                } // if
            }

            return base.Optimize(context); // В остальных случаях, полагаемся на неверное но базовое поведение
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        { 
            return new EqualOpExpression(args);
        }
    }
}
