/*
 * Wraps a constant array of entity references, given by a list of Ids and an entity type name. It
 * gives its expression type as an array over the named type and its child types, loads the
 * referenced entities through the entity manager, and renders the Ids as a SQL union of constant
 * selects aliased UID. Validate reports an empty list, an unknown type, or any Id with no matching
 * entity. ToString joins the Ids with no separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers
{
    public class ArrayConstWrapper : IConstantExpressionWrapper
    {
        public List<Guid> Ids;

        public string EntityTypeName { get; set; }

        /// <summary>
        /// Covers the named type and all its child types, so entities of subtypes fit the array
        /// type.
        /// </summary>
        public ExpressionType GetEntityType(IModel model)
        {
            var entityType = model.GetEntityType(EntityTypeName);
            var allEntityTypes = entityType.GetChildTypesAndSelf();
            var type = ExpressionType.EntityTypeWithChildTypes(allEntityTypes);

            return ExpressionType.ArrayEntityType(type);
        }

        public Type GetConstantType() => typeof(IArrayType<IEntity>);

        /// <summary>
        /// Loads every entity of the named type or its child types whose UID is in Ids with one
        /// retrieve request.
        /// </summary>
        public object GetValue(IEntityManager manager, IModel model, IEntityIconTable table)
        {
            var entityType = model.GetEntityType(EntityTypeName);
            var arrayOfItems = new ListArrayType(entityType);
            arrayOfItems.AddRange(manager.GetEntities(new RetrieveOptions(entityType)
            {
                UidList = Ids.Select(it => UniqueIdentifierGuid.FromObject(it)),
                LoadAllChildTypes = true
            }));

            return arrayOfItems;
        }

        public SqlStatement GetSqlValue()
        {
            // With no Ids, the statement is a single select of NULL aliased UID, so it still
            // yields one row instead of none.
            if (!Ids.Any())
            {
                var nullQuery = new SqlUnionSimpleQuery
                {
                    Alias = new SqlAliasableObject("UID")
                };

                nullQuery.Queries.Add(new SqlSimpleSelect {Statement = new SqlConstant(null)});

                return nullQuery;
            }
            else
            {
                // With Ids, for example two GUIDs give a bracketed union of two constant selects,
                // each aliased UID.
                var union = new SqlUnionSimpleQuery
                {
                    Alias = new SqlAliasableObject("UID"),
                    SurroundWithBrackets = true
                };

                foreach (var id in Ids)
                {
                    union.Queries.Add(new SqlSimpleSelect { Statement = new SqlConstant(id) });
                }

                return union;
            }
        }

        /// <summary>
        /// An empty list only adds a warning and stops; an unknown type adds one error and stops;
        /// otherwise each Id is looked up separately with Top = 1, and each Id not found adds its
        /// own error.
        /// </summary>
        public void Validate(List<Dalritor.Core.Expressions.ExpressionError> result, IEntityManager entityManager, IModel model, IEntityIconTable entityIconTable,
            Position position)
        {
            if (!Ids.Any())
            {
                result.Add(new Dalritor.Core.Expressions.ExpressionError(
                    Dalritor.Core.Expressions.ExpressionErrorSource.Semantic,
                    "Для ConstantExpression указан пустой массив", position,
                    ValidationResultLevel.Warning));

                return;
            }

            foreach (var id in Ids)
            {
                var type = model.GetEntityType(EntityTypeName);
                if (type == null)
                {
                    result.Add(new Dalritor.Core.Expressions.ExpressionError(
                        Dalritor.Core.Expressions.ExpressionErrorSource.Semantic,
                        "Для ConstantExpression для массива указан несуществующий тип сущностей", position,
                        ValidationResultLevel.Error));

                    return;
                }

                var entity = entityManager.GetEntities(
                        new RetrieveOptions(type)
                        {
                            Filter = Expression.Equal(
                                Expression.EntityProperty("UID"),
                                Expression.Constant(UniqueIdentifierGuid.FromObject(id))),
                            Top = 1,
                            LoadAllChildTypes = true
                        }).
                        FirstOrDefault();

                if (entity == null)
                {
                    result.Add(new Dalritor.Core.Expressions.ExpressionError(
                        Dalritor.Core.Expressions.ExpressionErrorSource.Semantic,
                        $"Для ConstantExpression указана сущность с UID={id}, которая не была найдена в БД", position,
                        ValidationResultLevel.Error));
                }
            }
        }

        /// <summary>
        /// For example, two GUIDs give one string of both values with no separator between them.
        /// </summary>
        public override string ToString() => string
            .Join("", from it in Ids
                select it.ToString());
    }
}
