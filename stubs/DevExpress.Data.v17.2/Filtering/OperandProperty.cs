// Stand-in for DevExpress.Data.Filtering.OperandProperty (DevExpress 17.2, not served here):
// a property (column) named in criteria text as [Name].
namespace DevExpress.Data.Filtering
{
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }

        internal override int Precedence => CriteriaPrecedence.Primary;

        public override string ToString()
        {
            return "[" + PropertyName + "]";
        }
    }
}
