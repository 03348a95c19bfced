/*
 * Wraps an arbitrary object, set once in the constructor, and hands equality and hashing over to
 * that wrapped object.
 */
namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Обертка для объекта для корректной работы в DataGridView
    /// </summary>
    public class ObjectWrapper
    {
        #region constructors
        public ObjectWrapper(object value)
        {
            Value = value;
        }
        #endregion constructors

        #region properties
        public object Value { get; private set; }
        #endregion properties

        #region methods
        public override bool Equals(object obj)
        {
            // Compares Value with obj itself, so a wrapper equals the object it wraps; with a null
            // Value it equals only itself or null.
            return ReferenceEquals(this, obj) || (Value == null ? obj == null : Value.Equals(obj));
        }
        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }
        #endregion methods
    }
}
