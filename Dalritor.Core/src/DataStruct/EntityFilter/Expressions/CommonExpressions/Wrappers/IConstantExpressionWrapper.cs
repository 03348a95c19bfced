/*
 * Wraps a constant inside an expression: gives its expression type within a model and its CLR
 * type, yields its runtime value with an entity manager, model and icon table, renders it as a
 * SqlStatement, and validates it at a source position, with errors gathered in the passed list.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers
{
    public interface IConstantExpressionWrapper
    {
        ExpressionType GetEntityType(IModel model);

        Type GetConstantType();

        object GetValue(IEntityManager manager, IModel model, IEntityIconTable table);

        SqlStatement GetSqlValue();

        void Validate(List<ExpressionError> result, IEntityManager entityManager, IModel typeContextModel, IEntityIconTable entityIconTable, Position position);
    }
}
