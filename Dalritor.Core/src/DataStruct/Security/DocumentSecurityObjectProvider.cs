/*
 * Turns an arbitrary object into a DocumentSecurityObject when it is a DocumentEntity, and returns
 * null for any other object, so callers can tell that this provider does not handle it.
 */
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;


namespace Dalritor.Core.DataStruct.Security

{
    /// <summary>
    /// Провайдер объектов безопастности для документов
    /// </summary>
    public class DocumentSecurityObjectProvider : SecurityObjectProvider
    {
        /// <summary>
        /// <see cref="DocumentSecurityObject"/>
        /// </summary>
        public override SecurityObject GetSecurityObject(object obj)
        {
            var document = obj as DocumentEntity;
            if (document == null)
                return null;
            return new DocumentSecurityObject(document);
        }
    }
}
