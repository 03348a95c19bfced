/*
 * Reports a missing profile through the base not-found exception, under the object name "Profile"
 * shared by both constructors.
 */
using Dalritor.Core.Common.Exceptions;

namespace Dalritor.Core.DataTree.TreeLoaders
{
    /// <summary>
    /// Исключение, возникающее, когда запрашиваемый профиль не найден.
    /// </summary>
    public class ProfileNotFoundException : NotFoundException
    {
        private static string _objectName = "Profile";

        public ProfileNotFoundException() : base(_objectName, "Профиль не найден") { }

        /// <summary>
        /// A caller's message replaces the default text, while the object name stays the same.
        /// </summary>
        public ProfileNotFoundException(string message) : base(_objectName, message) { }
    }
}
