/*
 * Represents a reference from a filter expression to an entity property by a text path, and
 * resolves that path against an EntityTypeContext. The path has three forms. "." stands for the
 * container object itself. A name starting with ".." is a dot-separated path read from
 * entityTypes.Container. Any other name is a dot-separated path read from entityTypes.This. Type
 * inference, display text, used-type and used-property collection and property lookup all branch
 * on these three forms, and most of them walk the path segment by segment, ending quietly at the
 * first segment that does not resolve.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions
{
    using Common.Attributes;
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dalritor.Common.Resource.Properties;

    using Dalritor.Core.Common.Interfaces;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.Editors.Expressions;
    using Dalritor.Core.DataStruct.Helpers;
    using Dalritor.Core.DataStruct.Reflection;
    using Dalritor.Core.Expressions;
    using Dalritor.Core.Extensions;

    #endregion

    /// <summary>
    /// Выражение для обращения к свойству сущности.
    /// </summary>
    [NoInformation]
    public class EntityPropertyExpression : Expression, IListDefinitionExpression
    {
        #region Constants

        /// <summary>
        /// Имя контейнера объекта.
        /// </summary>
        public static readonly string ContainerObjectCaption = Resources.Expression_Container;

        #endregion

        #region Fields

        /// <summary>
        /// Имя поля.
        /// </summary>
        private string _fieldName;

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Создает экземпляр класса <see cref="EntityPropertyExpression" />.
        /// </summary>
        /// <param name="fieldName">Имя поля.</param>
        public EntityPropertyExpression(string fieldName)
        {
            // The name is stored as given, with no validation, so a null name is possible;
            // Optimize and GetHashCode check for null explicitly.
            this.FieldName = fieldName;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EntityPropertyExpression"/>.
        /// </summary>
        /// <param name="args">The expression arguments.</param>
        public EntityPropertyExpression(params Expression[] args)
            : this((string)(args[0] as Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression).Value)
        {
        }

        /// <summary>
        /// Gets the expression type.
        /// </summary>
        /// <param name="typeContext">The entity type context.</param>
        /// <param name="entityManager">The entity manager.</param>
        /// <returns>The expression type.</returns>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // For "." the result is the container type itself, widened with the child types
            // recorded at the last context level (Size - 1); a missing child type list is treated
            // as empty.
            if (this.FieldName == ".")
            {
                var type = this.GetPropertyType(typeContext);
                if (type == null)
                {
                    return ExpressionType.Empty();
                }

                return ExpressionType.EntityTypeWithChildTypes(
                    (typeContext.GetChildTypes(typeContext.Size - 1) ?? new EntityType[0]).Append(type));
            }

            // Otherwise the expression takes the type of the last property on the path; a path
            // that does not resolve yields an empty type rather than an error.
            var property = this.GetProperty(typeContext);
            if (property == null)
            {
                return ExpressionType.Empty();
            }

            var resultType = ExpressionType.PropertyTypeWithChildTypes(property);

            // A ".." path is widened with the same property looked up on each child type of the
            // last context level, and a plain path with each child type of the first level; for
            // "..Name" the lookup uses "Name" with the two leading dots stripped.
            var childTypes = this.FieldName.StartsWith("..") ?
                typeContext.GetChildTypes(typeContext.Size - 1) :
                typeContext.GetChildTypes(0);

            if (childTypes != null)
            {
                foreach (var entityType in childTypes)
                {
                    if (this.FieldName.StartsWith(".."))
                    {
                        resultType |= ExpressionType.PropertyTypeWithChildTypes(entityType.GetProperty(this.FieldName.Substring(2)));
                    }
                    else
                    {
                        resultType |= ExpressionType.PropertyTypeWithChildTypes(entityType.GetProperty(this.FieldName));
                    }
                }
            }

            // An array-typed property wraps the combined type, so the expression is typed as an
            // array of those entity types rather than a single value.
            return property.IsArrayTypeProperty() ?
                       ExpressionType.ArrayEntityType(resultType) :
                       resultType;
        }

        /// <summary>
        /// Имя поля.
        /// </summary>
        public string FieldName
        {
            get
            {
                return this._fieldName;
            }

            protected set
            {
                this._fieldName = value;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the sub expressions.
        /// </summary>
        /// <returns>The sub expressions.</returns>
        public override IEnumerable<Expression> GetSubExpressions()
        {
            // A property reference is a leaf with no operands, so tree walks over sub-expressions
            // stop here.
            return Enumerable.Empty<Expression>();
        }

        /// <summary>
        /// Creates a new instance of the current <see cref="Expression"/>.
        /// </summary>
        /// <returns>The new instance.</returns>
        public override object Clone()
        {
            // Only FieldName is carried over, since it is the only state this class holds.
            return new EntityPropertyExpression(this.FieldName);
        }

        /// <summary>
        /// Оптимизирует expression.
        /// </summary>
        /// <param name="context">Контекст типа сущности.</param>
        /// <returns>Оптимизированное выражение.</returns>
        public override Expression Optimize(EntityTypeContext context)
        {
            // A path ending in ".UID" is rewritten to the path of the referenced object, e.g.
            // "Owner.UID" becomes "Owner". Replace removes every ".UID" occurrence, not only the
            // trailing one. The clone is edited, so this instance stays unchanged.
            if (this.FieldName != null && this.FieldName.EndsWith(".UID"))
            {
                var clone = (EntityPropertyExpression)this.Clone();
                clone.FieldName = this.FieldName.Replace(".UID", "");
                return clone;
            }

            // Any other name falls through to the base optimization.
            return base.Optimize(context);
        }

        public override string ToString()
        {
            // Returns the raw system path, including any leading "." or "..", unlike the converted
            // text of GetDisplayString.
            return this.FieldName;
        }

        public override string GetDisplayString(
            EntityTypeContext entityTypes,
            IEntityManager entityManager,
            IExpressionConverter expressionConverter,
            IEntityIconTable entityIconTable)
        {
            // The container is shown by the resource caption. A ".." path is shown as that
            // caption, a dot, then the display names of its segments resolved on the container
            // type, e.g. "..Owner" becomes the caption plus "." plus the display name of Owner.
            if (this.FieldName == ".")
            {
                return ContainerObjectCaption;
            }
            if (this.FieldName.StartsWith(".."))
            {
                return $"{ContainerObjectCaption}.{NamesConversionUtils.ConsecutivePropNamesSystemToDisplay(entityTypes.Container, this.FieldName.Substring(2))}";
            }
            // Plain paths are converted against the current entity type.
            return NamesConversionUtils.ConsecutivePropNamesSystemToDisplay(entityTypes.This, this.FieldName);
        }

        /// <summary>
        /// Walks a dot-separated path from entityType and adds the data type of each segment to
        /// result. A segment that does not resolve ends the walk, but the types of earlier segments
        /// stay added. For "Owner.Department" it adds the type of Owner, then resolves Department
        /// on that type and adds its type.
        /// </summary>
        public static void CollectUsedTypesFromProperty(EntityType entityType, string propertyName, HashSet<EntityType> result)
        {
            if (propertyName.IsNullOrEmpty())
            {
                return;
            }
            var names = propertyName.Split('.');
            if (names.Length == 0)
            {
                return;
            }
            for (var i = 0; i < names.Length; i++)
            {
                var p = entityType.GetProperty(names[i]);
                if (p == null)
                {
                    return;
                }
                // The membership check uses PropertyType while the added value comes from
                // GetExactDataType(); the next segment is resolved on PropertyType.
                if (!result.Contains(p.PropertyType))
                {
                    result.Add(p.GetExactDataType());
                }
                entityType = p.PropertyType;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does the same walk as CollectUsedTypesFromProperty but gathers each resolved property
        /// instead of its type; because result is a set, prefixes shared by several paths are
        /// recorded once.
        /// </summary>
        public static void CollectUsedPropertiesFromProperty(
            EntityType entityType, string propertyName, HashSet<IRuntimePropertyInfo> result)
        {
            if (propertyName.IsNullOrEmpty())
            {
                return;
            }
            var names = propertyName.Split('.');
            if (names.Length == 0)
            {
                return;
            }
            for (var i = 0; i < names.Length; i++)
            {
                var p = entityType.GetProperty(names[i]);

                if (p == null)
                {
                    return;
                }

                if (!result.Contains(p))
                {
                    result.Add(p);
                }

                entityType = p.PropertyType;
            }
        }

        protected internal override void CollectUsedTypes(
            EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            // For ".", the container itself counts as used. A ".." path is walked from the
            // container type, and any other name from the current type.
            if (this.FieldName == "." && !result.Contains(entityTypes.Container))
            {
                result.Add(entityTypes.Container);
            }
            if (this.FieldName.StartsWith(".."))
            {
                CollectUsedTypesFromProperty(entityTypes.Container, this.FieldName.Substring(2), result);
            }
            else
            {
                CollectUsedTypesFromProperty(entityTypes.This, this.FieldName, result);
            }
        }

        /// <summary>
        /// Builds a new map on every call; "." refers to no property and so yields an empty map.
        /// </summary>
        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(
            EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            if (this.FieldName != ".")
            {
                if (this.FieldName.StartsWith(".."))
                {
                    InternalCollectUsedProperties(entityTypes.Container, this.FieldName.Substring(2), result);
                }
                else
                {
                    InternalCollectUsedProperties(entityTypes.This, this.FieldName, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the public collectors, this walk advances through
        /// MetaPropertyHelper.GetPropertyType and tags each property as an expression reference. A
        /// null start type adds nothing, and an unresolved segment leaves the map as collected so
        /// far.
        /// </summary>
        private static void InternalCollectUsedProperties(
            EntityType entityType,
            string propertyName,
            Dictionary<IRuntimePropertyInfo, TypeReferenceSite> result)
        {
            if (entityType != null)
            {
                var names = propertyName.Split('.');
                if (names.Length == 0)
                {
                    return;
                }
                for (var i = 0; i < names.Length; i++)
                {
                    var p = entityType.GetProperty(names[i]);
                    if (p == null)
                    {
                        return;
                    }
                    // The first site recorded for a property is kept, since Add would throw on a
                    // duplicate key.
                    if (!result.ContainsKey(p))
                    {
                        result.Add(p, TypeReferenceSite.Expression);
                    }
                    entityType = MetaPropertyHelper.GetPropertyType(p);
                }
            }
        }

        /// <summary>
        /// Pairs the path with the entity type it is read from: the last list entry for ".." paths,
        /// which needs at least two entries, and the first entry for plain paths. "." and a list
        /// that is empty or too short give an empty result.
        /// </summary>
        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(
            List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            if (this.FieldName != ".")
            {
                if (this.FieldName.StartsWith(".."))
                {
                    if (entityTypes.Count > 1)
                    {
                        result.Add(new CombinedEntityPropertyInfo(entityTypes[entityTypes.Count - 1], this.FieldName.Substring(2)));
                    }
                }
                else
                {
                    if (entityTypes.Count > 0)
                    {
                        result.Add(new CombinedEntityPropertyInfo(entityTypes[0], this.FieldName));
                    }
                }
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Any EntityPropertyExpression, derived types included, equals this one when the field
        /// names match; an object of another type becomes null and compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as EntityPropertyExpression);
        }

        public bool Equals(EntityPropertyExpression obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(obj.FieldName, this.FieldName);
        }

        public override int GetHashCode()
        {
            // A null name hashes to the hash code of the runtime type.
            return this.FieldName?.GetHashCode() ?? GetType().GetHashCode();
        }

        public virtual EntityType GetListItemType(EntityType type)
        {
            // Returns the type unchanged; a plain property reference is its own list item type.
            return type;
        }

        public virtual EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager)
        {
            return types;
        }

        /// <summary>
        /// Resolves the type of the referenced value by path form. For example, "." gives the
        /// container type, "..Owner" the type of Owner on the container, and "Owner" the type of
        /// Owner on the current type.
        /// </summary>
        public virtual EntityType GetPropertyType(EntityTypeContext entityTypes)
        {
            return GetPropertyType(entityTypes, this.FieldName);
        }

        public static EntityType GetPropertyType(EntityTypeContext entityTypes, string propertyName)
        {
            if (propertyName == ".")
            {
                return entityTypes.Container;
            }

            if (propertyName.StartsWith(".."))
            {
                return GetPropertyType(entityTypes.Container, propertyName.Substring(2));
            }

            return GetPropertyType(entityTypes.This, propertyName);
        }

        protected static EntityType GetPropertyType(EntityType entityType, string propertyName)
        {
            // Returns null when the path does not resolve, because of the null-conditional access.
            return ModelHelper.GetProperty(entityType, propertyName)?.PropertyType;
        }


        public virtual IRuntimePropertyInfo GetProperty(EntityTypeContext entityTypes)
        {
            // No property stands behind ".", so null is returned; the other forms return the last
            // property on the resolved path.
            if (this.FieldName == ".")
            {
                return null;
            }
            if (this.FieldName.StartsWith(".."))
            {
                return GetProperty(entityTypes.Container, this.FieldName.Substring(2));
            }
            return GetProperty(entityTypes.This, this.FieldName);
        }

        protected static IRuntimePropertyInfo GetProperty(EntityType entityType, string propertyName)
        {
            // LastOrDefault gives null both for an empty sequence and for a path that failed after
            // its first segment, since GetPropertyPath then ends with a null.
            return GetPropertyPath(entityType, propertyName).LastOrDefault();
        }

        public virtual IRuntimePropertyInfo GetProperty(EntityType entityType)
        {
            return GetProperty(entityType, this.FieldName);
        }

        public virtual IEnumerable<IRuntimePropertyInfo> GetPropertyPath(EntityType entityType)
        {
            return GetPropertyPath(entityType, this.FieldName);
        }

        /// <summary>
        /// Lazily yields the property chain for a dot-separated path, resolving each segment on the
        /// type of the previous property. A missing first segment yields nothing; a later missing
        /// segment yields one null and ends the sequence. For "A.B.C" with no B on the type of A,
        /// the sequence is A, null.
        /// </summary>
        protected static IEnumerable<IRuntimePropertyInfo> GetPropertyPath(EntityType entityType, string propertyName)
        {
            if (entityType == null)
            {
                yield break;
            }

            var parts = propertyName.Split('.');
            if (parts.Length == 0)
            {
                yield break;
            }

            var property = entityType.GetProperty(parts[0]);
            if (property != null)
            {
                yield return property;
            }

            for (var i = 1; i < parts.Length; i++)
            {
                if (property == null)
                {
                    break;
                }

                var propType = MetaPropertyHelper.GetPropertyType(property);
                property = propType.GetProperty(parts[i]);

                yield return property;
            }
        }

        internal void SetFieldName(string newValue)
        {
            // Assigns the backing field directly, which lets code in the assembly bypass the
            // protected setter.
            this._fieldName = newValue;
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <typeparam name="T">The result type of visitor.</typeparam>
        /// <param name="visitor">The visitor.</param>
        /// <returns>The visitor result.</returns>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for EntityPropertyExpression handles this
            // node.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Returns a new instance of the same type as the current expression.
        /// </summary>
        /// <param name="args">The expression arguments.</param>
        /// <returns>The new instance of the expression.</returns>
        public override Expression Copy(params Expression[] args)
        {
            // Builds the copy from args, not from this instance. args[0] must be a
            // ConstantExpression whose Value is the field name string; otherwise the params
            // constructor fails with a null reference or an invalid cast.
            return new EntityPropertyExpression(args);
        }
    }
}
