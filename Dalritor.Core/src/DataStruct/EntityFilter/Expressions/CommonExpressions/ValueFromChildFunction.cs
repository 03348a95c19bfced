/*
 * Implements a function with three arguments: a value expression, a constant giving a child entity
 * type (as an EntityType or its name), and a property expression read in that type's context. The
 * result type is the property's type in the child type's context, or the any type when the child
 * type cannot be resolved. GetProperty and GetPropertyType resolve the property on the child type,
 * where a NullFunction property stands for the child type itself. ToString lists the arguments in
 * reverse order, while the constructor and display string use value, type, property.
 */
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions
{
    [LocalizedDisplayName("ExpressionName_ValueFromChild")]
    [LocalizedDescription("ExpressionDescription_ValueFromChild", useResourcePrefix: true)]
    [LocalizedDescriptionList("ExpressionArg_ValueFromChild_1", "ExpressionArg_ValueFromChild_2", "ExpressionArg_ValueFromChild_3")]
    public class ValueFromChildFunction : FunctionExpression
    {
        public ValueFromChildFunction(Expression expression, Expression type, Expression property)
            : base(new[] {expression, type, property})
        {
        }

        public ValueFromChildFunction(params Expression[] arguments)
            : base(arguments)
        {
        }

        /// <summary>
        /// For example, if Type resolves to an entity type, Property is typed in a new context
        /// built on it; a Type whose expression type has no entity type gives the any type.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            var type = Type.GetExpressionType(typeContext, entityManager).GetEntityType();
            if (type == null)
                return ExpressionType.AnyType();

            return Property.GetExpressionType(new EntityTypeContext(type), entityManager);
        }

        public static string OperationCode => "ValueFromChild";

        public static string DisplayOperationCode => Resources.Expressions_ValueFromChild;

        public Expression Value => Arguments[0];

        /// <summary>
        /// The second argument must be a ConstantExpression, since the cast throws otherwise.
        /// </summary>
        public ConstantExpression Type => (ConstantExpression)Arguments[1];

        public Expression Property => Arguments[2];

        public override object Clone() => new ValueFromChildFunction(CloneArguments());

        protected override int ArgumentsCount => 3;

        /// <summary>
        /// Prints Property, Type, Value, the reverse of argument order; arguments (v, t, p) print
        /// as "ValueFromChild(p, t, v)".
        /// </summary>
        public override string ToString() =>
            $"{GetType().GetProperty("OperationCode").GetValue(this, null)}({Property}, {Type}, {Value})";

        /// <summary>
        /// The property is displayed in the child type's context, taken directly when Type.Value is
        /// an EntityType, else looked up in the model by the value's string form.
        /// </summary>
        public override string GetDisplayString(
            EntityTypeContext entityTypes,
            IEntityManager entityManager,
            IExpressionConverter expressionConverter,
            IEntityIconTable entityIconTable) => string.Format("{0}({1}, {2}, {3})",
                GetType().GetProperty("DisplayOperationCode").GetValue(this, null),
                Value.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable),
                Type.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable),
                Property.GetDisplayString(
                    new EntityTypeContext(Type.Value is EntityType type ? type : entityTypes.Model.GetEntityType(Type.Value.ToString())), 
                    entityManager, expressionConverter, entityIconTable));

        /// <summary>
        /// Adds the current This type and, when Type holds an EntityType, that child type; the
        /// arguments themselves are not traversed.
        /// </summary>
        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes,
            HashSet<EntityType> result, IEntityManager entityManager)
        {
            result.Add(entityTypes.This);
            if (Type?.Value is EntityType type)
                result.Add(type);
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(
            EntityTypeContext entityTypes,
            IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            if (Value != null)
            {
                // The dictionary returned by Value replaces the empty one and is then added to
                // directly.
                result = Value.CollectUsedProperties(entityTypes, entityManager);
            }

            if (Type?.Value is EntityType type && Property is EntityPropertyExpression expr)
            {
                // Added only when the field is known and not already in the result.
                var property = type.GetProperty(expr.FieldName);
                if (property != null && !result.ContainsKey(property))
                    result.Add(property, TypeReferenceSite.Reference);
            }

            return result;
        }

        /// <summary>
        /// Returns a result only for a single entity type and a Value that is a plain property
        /// expression, recording that field on the type; otherwise the list is empty.
        /// </summary>
        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(
            List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            if (entityTypes.Count == 1)
            {
                if (Value is EntityPropertyExpression expr)
                {
                    result.Add(new CombinedEntityPropertyInfo(entityTypes[0], expr.FieldName));
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves the property only when Type holds an EntityType and Property is a property
        /// expression; a NullFunction property or any other case gives null.
        /// </summary>
        public IRuntimePropertyInfo GetProperty()
        {
            if (Type?.Value is EntityType type)
            {
                if (Property is NullFunction)
                    return null;

                if (Property is EntityPropertyExpression expr)
                {
                    return type.GetProperty(expr.FieldName);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike GetProperty, a NullFunction property yields the child type itself; a property
        /// expression yields that property's type, or null when the field is not found.
        /// </summary>
        public EntityType GetPropertyType()
        {
            if (Type?.Value is EntityType type)
            {
                if (Property is NullFunction)
                    return type;

                if (Property is EntityPropertyExpression expr)
                {
                    return type.GetProperty(expr.FieldName)?.PropertyType;
                }
            }

            return null;
        }

        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        public override Expression Copy(params Expression[] args) => new ValueFromChildFunction(args);
    }
}
