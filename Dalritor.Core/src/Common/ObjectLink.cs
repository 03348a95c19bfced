/*
 * Wraps any object as a link and unwraps such links back to the object they point to.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Interfaces.GenericObjectLink;

namespace Dalritor.Core.Common
{
    public class ObjectLink : ObjectLink<object>, IObjectLink
    {
        public ObjectLink(object linkedObject) : base(linkedObject)
        {
            
        }

        /// <summary>
        /// Returns the linked object for an IObjectLink&lt;object&gt;, and returns anything else
        /// unchanged, null included.
        /// </summary>
        public static object GetLinkedObject(object obj)
        {
            if (!(obj is IObjectLink<object>)) return obj;
            return (obj as IObjectLink<object>).LinkedObject;
        }

    }
}
