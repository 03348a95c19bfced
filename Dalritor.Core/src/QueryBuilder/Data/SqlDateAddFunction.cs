/*
 * Date-add system function with a Duration expression and a SqlDateParts unit, rendered by the
 * writer.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlDateAddFunction : SqlSystemFunction
    {

        #region Properties

        private SqlStatement _duration;

        public SqlStatement Duration
        {
            get => _duration;
            set
            {
                _duration = value;
            }
        }
        public SqlDateParts DatePart { get; set; }

        #endregion

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        /// <summary>
        /// Duration is optimized before the base optimization and must be set; a null Duration
        /// throws NullReferenceException here.
        /// </summary>
        public override SqlStatement Optimize()
        {
            Duration = Duration.Optimize();
            return base.Optimize();
        }

        #endregion

    }
}
