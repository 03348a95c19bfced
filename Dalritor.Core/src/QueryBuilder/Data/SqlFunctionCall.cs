using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// A call to a user function, optionally qualified by Scheme.
    /// </summary>
    public class SqlFunctionCall : SqlStatement
    {
        public string Name { get; set; }

        public string Scheme { get; set; }

        /// <summary>
        /// Parameters is not initialised here and may be null.
        /// </summary>
        public ExtendableList<SqlStatement> Parameters { get; set; }

        /// <summary>
        /// Appends the parameters, creating the list when it is not set, and returns this call.
        /// </summary>
        public SqlFunctionCall AddParameters(params SqlStatement[] parameters)
        {
            if (Parameters == null)
                Parameters = new ExtendableList<SqlStatement>();
            Parameters.AddRange(parameters);
            return this;
        }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);
    }
}
