/*
 * A sequence of statements rendered in order by concatenating each one's writer output, either one
 * per line or back to back, with the whole result optionally in parentheses. Optimize rebuilds the
 * list from each statement's optimized replacement, keeping their order and count.
 */
using System.Text;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlStatements : SqlStatement
    {
        /// <summary>
        /// Writes each inner statement on its own line
        /// </summary>
        public bool WriteEachStatementOnNewLine { get; set; }

        public ExtendableList<SqlStatement> InnerStatements { get; set; }

        public SqlStatements()
        {
            InnerStatements = new ExtendableList<SqlStatement>();
        }

        public override SqlStatement Optimize()
        {
            // A new list is filled instead of editing during the foreach, since Optimize may
            // return a different object for each item.
            var newInner = new ExtendableList<SqlStatement>();

            foreach (var i in InnerStatements)
            {
                newInner.Add(i.Optimize());
            }

            InnerStatements = newInner;

            return base.Optimize();
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            var sb = new StringBuilder();
            foreach (var stm in InnerStatements)
            {
                // AppendLine also ends the last statement with a newline, so with brackets the
                // closing ")" lands on its own line.
                if (WriteEachStatementOnNewLine) sb.AppendLine(sqlWriter.Write(stm));
                else sb.Append(sqlWriter.Write(stm));
            }

            return SurroundWithBrackets ? "(" + sb + ")" : sb.ToString();
        }
    }
}
