/*
 * Serves as the base for binary operations over two operands, Value1 and Value2. The result type
 * comes from the first operand that has one, else the any type. GetShouldCheckTypes finds a common
 * type for both operand types and reports whether a type check is still needed. Text forms put
 * nested operations in parentheses and read OperationCode or DisplayOperationCode by reflection.
 * Type and property collection visit both operands, skipping nulls, and Optimize optimizes both
 * and rebuilds through Copy.
 */
using System.Linq;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions
{
    public abstract class OperationExpression : Expression
    {
        #region Constructors
        internal OperationExpression()
        {
        }

        protected OperationExpression(Expression value1, Expression value2)
        {
            Value1 = value1;
            Value2 = value2;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Левый операнд
        /// </summary>
        public Expression Value1 { get; }

        /// <summary>
        /// Правый операнд
        /// </summary>
        public Expression Value2 { get; }
        #endregion

        #region Methods
        /// <summary>
        /// For example, when Value1 is null the type of Value2 is used; with both null, or neither
        /// giving a type, the any type is returned.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) =>
            (Value1?.GetExpressionType(typeContext, entityManager) ??
            Value2?.GetExpressionType(typeContext, entityManager)) ?? ExpressionType.AnyType();

        /// <summary>
        /// Cases are tried in order: a non-empty intersection is returned with no check; operands
        /// that both overlap the number type return the number type with no check; two data types
        /// with an empty intersection need a check; entity types are then judged by their
        /// hierarchy. The last two cases return the empty intersection.
        /// </summary>
        public ExpressionType GetShouldCheckTypes(
            EntityTypeContext typeContext,
            ExpressionType value1Type,
            ExpressionType value2Type,
            out bool checkTypes)
        {
            var intersection = value1Type & value2Type;

            var entityType1 = value1Type.GetEntityType();
            var entityType2 = value2Type.GetEntityType();

            if (!ExpressionType.IsEmpty(intersection))
            {
                checkTypes = false;
                return intersection;
            }

            var number = ExpressionType.GetNumberType(typeContext.Model);
            if (!ExpressionType.IsEmpty(number & value1Type) && !ExpressionType.IsEmpty(number & value2Type))
            {
                // типы int и float несовместимы для некоторых operation, но вместе с тем range(int, float) не пустой.
                checkTypes = false;
                return number;
            }

            if (value1Type.IsDataType && value2Type.IsDataType)
            {
                checkTypes = true;
                return intersection;
            }

            // Without full semantic checks, two entity types are accepted when the one with the
            // larger Rank, taken by GetParentOrSelfWithRank at the smaller Rank, equals the other;
            // for example, type1 at Rank 1 and type2 at Rank 3 compare type2's result at Rank 1
            // with type1, and checkTypes is true only when they differ.
            if (!typeContext.FullSematicChecks)
            {
                bool acceptEqual =
                    entityType1.Rank <= entityType2.Rank
                        ? entityType2.GetParentOrSelfWithRank(entityType1.Rank) == entityType1
                        : entityType1.GetParentOrSelfWithRank(entityType2.Rank) == entityType2;

                checkTypes = !acceptEqual;
            }
            else
            {
                // With full semantic checks, entity types always need a type check.
                checkTypes = true;
            }

            return intersection;
        }

        /// <summary>
        /// Keeps only the operands for which IsEmpty() is false.
        /// </summary>
        public override IEnumerable<Expression> GetSubExpressions() =>
            new List<Expression> { Value1, Value2 }.Where(expr => !expr.IsEmpty());

        /// <summary>
        /// Сериализует выражение в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A nested operation is bracketed, so an operand rendering "b op c" yields "a op ( b
            // op c )"; here only OperationExpression operands are bracketed, while the display
            // string also brackets MultyExpression.
            var val1 = Value1.ToString();
            if (Value1 is OperationExpression)
                val1 = "( " + val1 + " )";

            var val2 = Value2.ToString();
            if (Value2 is OperationExpression)
                val2 = "( " + val2 + " )";

            // Each concrete subclass must declare a public OperationCode property returning a
            // string, since the value is cast to string.
            string operationCode = (string)GetType().GetProperty("OperationCode").GetValue(this, null);
            return val1 + " " + operationCode + " " + val2;
        }

        public override string GetDisplayString(
            EntityTypeContext entityTypes,
            IEntityManager entityManager,
            IExpressionConverter expressionConverter,
            IEntityIconTable entityIconTable)
        {
            var val1 = Value1.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable);
            if (Value1 is OperationExpression || Value1 is MultyExpression)
                val1 = $"( {val1} )";

            var val2 = Value2.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable);
            if (Value2 is OperationExpression || Value2 is MultyExpression)
                val2 = $"( {val2} )";

            return $"{val1} {GetDisplayOperationCode()} {val2}";
        }

        /// <summary>
        /// Virtual, so a subclass can supply its display code without the reflected
        /// DisplayOperationCode property.
        /// </summary>
        protected virtual string GetDisplayOperationCode() =>
            (string)GetType().GetProperty("DisplayOperationCode").GetValue(this, null);

        /// <summary>
        /// Сравнивает текущий экземпляр с другим объектом любого типа.
        /// </summary>
        /// <param name="obj">Другой объект.</param>
        /// <returns>True, если тип и значение свойств текущего экземпляра совпадает с таковыми для другого объекта.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // The runtime types must match exactly, so two different operators over the same
            // operands are unequal.
            if (GetType() != obj.GetType()) return false;
            if (!(obj is OperationExpression op)) return false;

            return Value1.Equals(op.Value1) && Value2.Equals(op.Value2);
        }

        /// <summary>
        /// XOR makes the hash independent of operand order, while Equals still compares operands
        /// position by position.
        /// </summary>
        public override int GetHashCode() => Value1.GetHashCode() ^ Value2.GetHashCode();

        protected internal override void CollectUsedTypes(
            EntityTypeContext entityTypes,
            HashSet<EntityType> result,
            IEntityManager entityManager)
        {
            Value1?.CollectUsedTypes(entityTypes, result, entityManager);
            Value2?.CollectUsedTypes(entityTypes, result, entityManager);
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(
            EntityTypeContext entityTypes,
            IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();

            if (Value1 != null)
            {
                result.AddTargetSiteRangeDistinct(Value1.CollectUsedProperties(entityTypes, entityManager));
            }

            if (Value2 != null)
            {
                result.AddTargetSiteRangeDistinct(Value2.CollectUsedProperties(entityTypes, entityManager));
            }

            return result;
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(
            List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();

            if (Value1 != null)
            {
                result.AddRangeDistinct(Value1.GetCombinedEntityPropertyInfos(entityTypes, model));
            }

            if (Value2 != null)
            {
                result.AddRangeDistinct(Value2.GetCombinedEntityPropertyInfos(entityTypes, model));
            }

            return result;
        }

        /// <summary>
        /// Both operands are optimized, then Copy creates a new instance of the same concrete
        /// operation over them.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context) =>
            Copy(Value1.Optimize(context), Value2.Optimize(context));

        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        #endregion

        /// <summary>
        /// Используется для сравнения количесвенной информации об объектах
        /// </summary>
        /// <param name="compareResult">Результат сравнения двух объектов(0 - если равно)</param>
        /// <returns>Является ли выражение истиной для этого результата сравнения</returns>
        public delegate bool CompareDelegate(int compareResult);
    }
}
