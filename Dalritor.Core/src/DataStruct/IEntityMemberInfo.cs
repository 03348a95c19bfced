using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// A named member of an entity type. DeclaringType is where the member is declared, and
    /// ReflectedType is where it was accessed from.
    /// </summary>
    public interface IEntityMemberInfo
    {
        string Name { get; }

        ///  Возвращает `тип` владелец свойства.
        EntityType DeclaringType { get; }

        /// <summary>
        /// Возвращает `тип` с которого осуществлялось обращение к свойству через индекст (entityType['name'])
        /// Этот тип, как правило, расположен выше в иерархии чем `тип`, определенный ReflectedType.
        /// </summary>
        EntityType ReflectedType { get; }

        /// <summary>
        /// Settable flag that tells whether the member is used in code.
        /// </summary>
        bool IsUsedInCode { get; set; }
    }
}
