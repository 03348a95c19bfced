using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.Documents;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Основание для изменения ресурса. Абстрактный класс.
    /// </summary>
    public class BaseResourceChangingDocument : ProchiyDocument
    {
        #region PropertyInfo

        /// <summary>
        /// Тип документа-основания для изменения ресурса
        /// </summary>
        public static IModelPropertyInfo Tip_osnovaniyaPropertyInfo { get; internal set; }

        /// <summary>
        /// Документ
        /// </summary>
        public static IModelPropertyInfo BaseDocumentPropertyInfo { get; internal set; }

        #endregion PropertyInfo

        #region PropertyValue

        /// <summary>
        /// Тип документа-основания для изменения ресурса
        /// </summary>
        public string Tip_osnovaniya
        {
            // A free string in the model, so its values are not checked here.
            get { return (string)this[Tip_osnovaniyaPropertyInfo]; }
            set { this[Tip_osnovaniyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Документ
        /// </summary>
        public BaseDocument BaseDocument
        {
            // Links to the document that serves as the ground for the change. It may be any
            // BaseDocument subtype, and the cast throws if a stored value is of another type.
            get { return (BaseDocument)this[BaseDocumentPropertyInfo]; }
            set { this[BaseDocumentPropertyInfo] = value; }
        }

        #endregion PropertyValue

        #region ElementNames

        /// <summary>
        /// Содержит имена свойств по умолчанию.
        /// </summary>
        public new class PropertyName : ProchiyDocument.PropertyName
        {
            public const string Tip_osnovaniya = "Tip_osnovaniya";
            /// <summary>
            /// The C# name differs from the model name: BaseDocument is stored as "Dokument".
            /// </summary>
            public const string BaseDocument = "Dokument";
        }

        #endregion ElementNames

        #region Type Const
        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Dokument___Osnovanie_dlya_izmeneniya_resursa";
        #endregion

        #region CTOR
        public BaseResourceChangingDocument(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        #endregion CTOR
    }
}
