using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;

using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.Security
{
    /// <summary>
    /// Объект безопасности для документов.
    /// Для получения конкретных прав, необходимо рассматривать иерархию документа, до тех пор, пока не найдется
    /// объект с необходимыми правами или будет найден пустой объект
    /// </summary>
    public class DocumentSecurityObject : EntitySecurityObject
    {
        /// <summary>
        /// The cast always succeeds because the only constructor takes a DocumentEntity.
        /// </summary>
        private DocumentEntity Document => (DocumentEntity)Entity;

        public DocumentSecurityObject(DocumentEntity document) : base(document)
        {
        }

        public override SecurityRightTypes Types
        {
            get { return SecurityRightTypes.ReadWrite; }
        }

        public override string Description
        {
            get { return Document.Name; }
        }

        /// <summary>
        /// Получить иерархию из соответствующих объектов безопасности, к которым применяются права по умолчанию. Обычно это родительские элементы относительно рассматриваемого объекта
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<SecurityObject> GetHierarchy()
        {
            // Order sets precedence: the document itself, then its entity type and base types from
            // most to least derived, then the Documents class object, then the object the document
            // is attached to.
            var securityObjects = new List<SecurityObject> { this };

            // Добавляем объекты для базовой иерархии типа
            for (var elem = Entity.GetEntityType(); elem != null; elem = elem.BaseEntityType)
            {
                var securityObject = GetSecurityObject(elem);
                if (securityObject != null)
                {
                    securityObjects.Add(securityObject);
                }

            }

            // Сам класс документов
            var docClass = CustomSecurityObject.GetSecurityObjectBySoid("Documents");
            if (docClass != null)
            {
                securityObjects.AddRange(docClass.GetHierarchy());
            }

            // объект, к которому прикреплен документ
            var classObject = SecurityObject.GetSecurityObject(Document.RelObject);
            if (classObject != null)
            {
                securityObjects.AddRange(classObject.GetHierarchy());
            }

            return securityObjects;
        }
    }
}
