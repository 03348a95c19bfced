namespace Dalritor.Core.DataStruct.EntityFilter.Expressions
{
    /// <summary>
    /// Выражение, которое не переводится в условие запроса к БД: фильтр с ним проверяется в памяти.
    /// </summary>
    public interface INonFilterExpression
    {
    }
}
