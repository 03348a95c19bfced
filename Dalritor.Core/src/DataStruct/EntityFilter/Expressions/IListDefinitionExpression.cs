/*
 * Expression defining a list, mapping a type or a type context to its list item types.
 */
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions
{
    public interface IListDefinitionExpression
    {
        EntityType GetListItemType(EntityType type);
        EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager);
    }
}
