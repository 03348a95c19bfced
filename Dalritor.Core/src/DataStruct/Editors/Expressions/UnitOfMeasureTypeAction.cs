/*
 * Relation between units of measure: none, equality, multiplication or division.
 */
namespace Dalritor.Core.DataStruct.Editors.Expressions
{
    public enum UnitOfMeasureTypeAction
    {
        None,
        Equality,
        Multiplication,
        Division
    }
}
