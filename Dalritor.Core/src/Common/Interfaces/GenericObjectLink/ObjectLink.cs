/*
 * Wraps one object and makes equality and hashing follow it, so links to equal objects compare
 * equal and hash alike. ToString gives the object's text, or empty for null.
 */
namespace Dalritor.Core.Common.Interfaces.GenericObjectLink
{
    /// <summary>
    /// Ссылка на объект. Две ссылки равны, когда равны объекты, на которые они ссылаются.
    /// </summary>
    public class ObjectLink<T> : IObjectLink<T>
    {
        public ObjectLink(T linkedObject)
        {
            LinkedObject = linkedObject;
        }

        public T LinkedObject { get; }

        public override bool Equals(object obj)
        {
            var link = obj as IObjectLink<object>;
            if (link == null)
            {
                return false;
            }
            // Object.Equals handles nulls, so two null targets are equal.
            return Equals(LinkedObject, link.LinkedObject);
        }

        public override int GetHashCode()
        {
            return LinkedObject == null ? 0 : LinkedObject.GetHashCode();
        }

        public override string ToString()
        {
            return LinkedObject?.ToString() ?? string.Empty;
        }
    }
}
