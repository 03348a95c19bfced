/*
 * Condition node with no members of its own; everything comes from SqlConditionBase.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlConditionEmpty : SqlConditionBase
    {

    }
}
