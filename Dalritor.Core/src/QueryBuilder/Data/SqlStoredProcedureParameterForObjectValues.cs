/*
 * A stored-procedure parameter that carries an arbitrary object value and an optional type name.
 * The two constructors differ only in whether TypeName is set; otherwise it stays null.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlStoredProcedureParameterForObjectValues : SqlStoredProcedureParameter
    {
        public object ValueObject { get; set; }
        public string TypeName { get; set; }


        public SqlStoredProcedureParameterForObjectValues(string name, object valueObject)
        {
            Name = name;
            ValueObject = valueObject;
        }

        public SqlStoredProcedureParameterForObjectValues(string name, object valueObject, string typeName)
        {
            Name = name;
            ValueObject = valueObject;
            TypeName = typeName;
        }
    }
}
