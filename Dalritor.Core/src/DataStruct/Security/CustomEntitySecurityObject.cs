using Dalritor.Core.Security;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.Security
{
    /// <summary>
    /// Класс для работы со сторонними объектами, связанными с Сущностями ( аудит, выполнение проверки прав от сторонних сервисов)
    /// </summary>
    public class CustomEntitySecurityObject : CustomSecurityObject
    {
        /// <summary>
        /// Construction goes only through AddEntitySecurityObject so every instance is registered
        /// once.
        /// </summary>
        private CustomEntitySecurityObject(string uid, EntityType type, string parentSoid, string description, SecurityRightTypes types, string group = null)
            : base(uid, parentSoid, description, types, group)
        {
            EntityType = type;                        
        }

        public EntityType EntityType { get; private set; }

        public override SecurityObject.SecurityTable Table => SecurityTable.SecurityRightEntities;

        /// <summary>
        /// Добавление объекта безопасности, связанного с Сущностью ( например: Аудит операций)
        /// </summary>
        /// <param name="uid">Идентификатор объекта безопасности</param>
        /// <param name="type">Тип Сущности</param>
        /// <param name="parentSoid">Родительский объект безопасности. Например - от аудита будет зависеть СО контактов</param>
        /// <param name="description">Описание</param>
        /// <param name="types">Типы прав, поддерживаемые данным объектом безопасности</param>
        /// <param name="group">Объект с которым связан объект безопасности</param>
        /// <returns></returns>
        public static CustomSecurityObject AddEntitySecurityObject(string uid, EntityType type, string parentSoid, string description, SecurityRightTypes types, string group = null)
        {
            // SOIDs must be unique among registered security objects; a second registration with
            // the same uid throws.
            var so = SecurityObjects.FirstOrDefault(it => it.SOID == uid);
            if (so != null)
                throw new ArgumentException(string.Format("CustomSecurityObject с идентификатором '{0}' уже зарегистрирован в системе", uid), "uid");
            so = new CustomEntitySecurityObject(uid, type, parentSoid, description, types, group);
            SecurityObjects.Add(so);
            return so;
        }

        /// <summary>
        /// The hierarchy is this object followed by the hierarchy of the entity type's security
        /// object, if that type has one.
        /// </summary>
        public override IEnumerable<SecurityObject> GetHierarchy()
        {
            var securityObjects = new List<SecurityObject> { this };
            var securityObject = GetSecurityObject(EntityType);
            if (securityObject != null)
            {
                securityObjects.AddRange(securityObject.GetHierarchy());
            }
            return securityObjects;
        }
    }
}
