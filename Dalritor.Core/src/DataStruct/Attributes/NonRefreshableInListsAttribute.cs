using System;
using System.Linq;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct.Attributes
{
    /// <summary>
    /// Атрибут, указывающий, что объекты этого типа не нуждаются в обновлении своих данных в списках
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class NonRefreshableInListsAttribute : Attribute
    {
        /// <summary>
        /// Не надо ли обновлять данные в списках для указанного типа объекта
        /// </summary>
        public static bool IsNonRefreshableInLists<T>() where T : ModelEntity
        {
            // Only the exact type is checked; the attribute is declared with Inherited = false, so
            // subclasses of a marked type are not treated as marked.
            return IsNonRefreshableInLists(typeof(T));
        }

        /// <summary>
        /// Не надо ли обновлять данные в списках для указанного типа объекта
        /// </summary>
        public static bool IsNonRefreshableInLists(EntityType entityType, IModelEntityFactory modelEntityFactory)
        {
            // The entity type is resolved to its .NET type through the factory before the
            // attribute is looked up.
            return IsNonRefreshableInLists(modelEntityFactory.GetCorrespondingNetType(entityType));
        }

        /// <summary>
        /// Не надо ли обновлять данные в списках для указанного типа объекта
        /// </summary>
        private static bool IsNonRefreshableInLists(Type type)
        {
            // AllowMultiple is false, so at most one attribute is found; the result is true if it
            // is present.
            return Attribute.GetCustomAttributes(type, typeof(NonRefreshableInListsAttribute)).Cast<NonRefreshableInListsAttribute>().ToList().FirstOrDefault() != null;
        }
    }
}
