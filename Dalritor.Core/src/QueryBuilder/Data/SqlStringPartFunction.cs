/*
 * Abstract function base that adds a Length operand to SqlSystemFunction's single SqlObject
 * argument.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public abstract class SqlStringPartFunction : SqlSystemFunction
    {
        public SqlStatement Length { get; set; }
    }
}
