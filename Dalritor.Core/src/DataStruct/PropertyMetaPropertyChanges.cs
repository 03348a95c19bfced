namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Изменения в свойствах мета свойства объекта
    /// </summary>
    public class PropertyMetaPropertyChanges : MetaPropertyChanges
    {
        /// <summary>
        /// Не используется на клиенте
        /// </summary>
        public int PropertyId { get; set; }

        /// <summary>
        /// Не используется на клиенте
        /// </summary>
        public int TypeId { get; set; }
    }
}
