// Stand-in for DevExpress.Data.Filtering.CriteriaOperator (DevExpress 17.2, not served here):
// the tree of a criteria/formula text such as "Iif([Count] > 0, [Sum] / [Count], 0)".
// Parse reads the text, ToString prints it back in the same language.
namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        /// <summary>
        /// Reads criteria text; each '?' in it takes the next of the given parameters as a value.
        /// An empty or blank text gives null.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(criteria))
                return null;
            return new CriteriaParser(criteria, parameters).ParseAll();
        }

        /// <summary>How tightly the operator binds when printed: a child binding looser than its parent gets parentheses.</summary>
        internal abstract int Precedence { get; }

        internal static string ToChildString(CriteriaOperator child, int parentPrecedence)
        {
            string text = child.ToString();
            return child.Precedence < parentPrecedence ? "(" + text + ")" : text;
        }
    }
}
