/*
 * A document entity that links a file to another entity. It stores the related entity, that
 * entity's type name, a name, a description and the attached content. Most properties read and
 * write through static model property descriptors. EntityCreator<T> fills such descriptors by
 * matching each PropertyName constant to a static property named after the constant plus
 * "PropertyInfo". Name is the exception and goes straight through the record's column indexer.
 * Static helpers create a linked document and query the documents of an entity. The
 * ICustomTypeDescriptor members expose the class's reflected properties wrapped in proxy
 * descriptors.
 */
namespace Dalritor.Core.DataStruct.StandardEntities
{
    using Dalritor.Core.Common.Attributes;
    using Dalritor.Core.Common.Interfaces;
    using Dalritor.Core.Common.Reflection;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Dalritor.Core.DataStruct.Files;
    using Dalritor.Core.DataStruct.Helpers;
    using Dalritor.Core.DataStruct.Security;
    using Dalritor.Core.Extensions;
    using Dalritor.Core.Security;
    using Dalritor.Common.Resource.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Документ.
    /// </summary>
    [TypeConverter]
    [SecurityObjectProvider( typeof( DocumentSecurityObjectProvider ) )]
    public class DocumentEntity : BaseDalritorModelEntity, ICustomTypeDescriptor
    {
        #region Constructors

        /// <summary>
        /// Fails early when the model type lacks any of the four properties this class reads;
        /// RelObject_ID and ReportTemplate are not checked here.
        /// </summary>
        internal DocumentEntity( EntityType entityType, IEntityManager entityManager )
            : base( entityType, entityManager )
        {
            EntityTypeHelper.AssertPropertyExists( entityType, "Name" );
            EntityTypeHelper.AssertPropertyExists( entityType, PropertyName.RelTypeName );
            EntityTypeHelper.AssertPropertyExists( entityType, PropertyName.Description );
            EntityTypeHelper.AssertPropertyExists( entityType, PropertyName.Content );
        }

        #endregion Constructors

        protected override void AfterSetPropertValue( IRuntimePropertyInfo propInfo, object value )
        {
            // Setting the related object to a non-null entity also records its type name, so the
            // two stay consistent. Setting null keeps the old type name.
            if( propInfo.Name == PropertyName.RelObject && value != null )
                RelTypeName = ( (IEntity)value ).EntityType.Name;
            base.AfterSetPropertValue( propInfo, value );
        }

        public override IEnumerable<string> GetPropertiesUpdatedWith( string propInfoName )
        {
            var result = base.GetPropertiesUpdatedWith( propInfoName ).ToList();
            // A change to Content_1 is reported as also updating Name, so callers that refresh
            // dependent properties refresh the name too.
            if( propInfoName.In( PropertyName.Content ) )
                result.Add( "Name" );
            return result;
        }

        #region Properties

        #region Metadata

        /// <summary>
        /// Shared by every instance and null until set through the internal setter. The instance
        /// properties below index the record through these.
        /// </summary>
        public static IModelPropertyInfo RelObjectPropertyInfo { get; internal set; }

        public static IModelPropertyInfo RelTypeNamePropertyInfo { get; internal set; }

        public static IModelPropertyInfo ReportTemplatePropertyInfo { get; internal set; }

        public static IModelPropertyInfo DescriptionPropertyInfo { get; internal set; }

        public static IModelPropertyInfo ContentPropertyInfo { get; internal set; }

        #endregion

        /// <summary>
        /// Localized display texts, read once from resources when the type is initialized.
        /// </summary>
        public static readonly string PaperDisplayDocType = Resources.DocumentEdit_PaperDocTypeText;

        public static readonly string DelayedDisplayDocType = Resources.DocumentEdit_DelayedDocTypeText;

        public class DocTypes
        {
            public const string PAPER = "Paper";

            public const string DELAYED = "Delayed";

            public const string REPORT = "SysReport";

            public const string MODEL_REPORT = "ModelReport";

            public const string EXPRESS_REPORT = "ExpressReport";
        }

        /// <summary>
        /// Имена свойств сущности.
        /// </summary>
        public class PropertyName
        {
            /// <summary>
            /// The constant's name matters as well as its value. RelObject is bound to
            /// RelObjectPropertyInfo by reflection, so a constant without a matching static
            /// property makes the creator's SetValue call fail. The value is the model's property
            /// name, such as Content_1 for Content.
            /// </summary>
            public const string RelObject = "RelObject_ID";

            public const string RelTypeName = "RelTypeName";

            public const string ReportTemplate = "ReportTemplate";

            public const string Description = "Description";

            public const string Content = "Content_1";
        }

        [Browsable( false )]
        public IEntity RelObject
        {
            // The "as" cast gives null for a stored value that is not an entity.
            get => this[RelObjectPropertyInfo] as IEntity;
            set => this[RelObjectPropertyInfo] = value;
        }

        [Browsable( false )]
        public string RelTypeName
        {
            get => (string)this[RelTypeNamePropertyInfo];
            set => this[RelTypeNamePropertyInfo] = value;
        }

        [Browsable( true )]
        [LocalizedDisplayName( "DocumentName" )]
        public string Name
        {
            // No static descriptor exists for Name, so it is read and written by column name
            // through the DbRecord indexer.
            get => (string)( (DbRecord)this )["Name"];
            set => ( (DbRecord)this )["Name"] = value;
        }

        [Browsable( true )]
        [LocalizedDisplayName( "DocumentDescription" )]
        public string DocDescription
        {
            get => (string)this[DescriptionPropertyInfo];
            set => this[DescriptionPropertyInfo] = value;
        }

        /// <summary>
        /// Файл прикрепленный к документу.
        /// </summary>
        [Browsable( false )]
        public IAttachedFile Content
        {
            get => (IAttachedFile)this[ContentPropertyInfo];
            set => this[ContentPropertyInfo] = value;
        }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            // Returns Name as stored, which may be null.
            return Name;
        }

        public const string PRNX_FILE_EXTENSION = ".prnx";

        /// <summary>
        /// Creates the document through the manager and wraps the bytes in an unsaved attached
        /// file. It then names the document, links it to entity and saves it. entity must not be
        /// null, because its EntityType is read.
        /// </summary>
        public static DocumentEntity AddDocument( IEntity entity,
            string docName,
            string ext,
            byte[] content,
            IEntityManager entityManager,
            ISecurityService securityService,
            IFileTable fileTable )
        {
            var doc = entityManager.CreateEntity<DocumentEntity>();
            doc.Content = new UnsavedAttachedFile( docName, ext, null, content, fileTable );
            doc.Name = docName;
            doc.RelObject = entity;
            doc.RelTypeName = entity.EntityType.Name;
            doc.Save( true );
            return doc;
        }

        public static IEnumerable<DocumentEntity> GetLastVersionDocuments( IEntity relEntity, IEntityManager entityManager )
        {
            // Matches documents whose RelObject_ID equals relEntity and uses relEntity's model, so
            // relEntity must not be null.
            return GetLastVersionDocuments( EntityFilter.Expression.Equal( EntityFilter.Expression.EntityProperty( PropertyName.RelObject ), relEntity ), entityManager, relEntity.EntityType.Model );
        }

        /// <summary>
        /// The creators read this constant by reflection to find the model entity type for this
        /// class.
        /// </summary>
        public const string Type = "Document";

        public static bool IsDocumentType( EntityType type )
        {
            EntityType documentEntityType = type.Model.GetEntityType( Type );
            // True for the Document type itself and for any type derived from it.
            return type.SelfOrInheritsFrom( documentEntityType );
        }

        public static IEnumerable<DocumentEntity> GetLastVersionDocuments( EntityFilter.Expression filter, IEntityManager entityManager, IModel model )
        {
            // Returns null rather than an empty sequence when the model has no Document type, so
            // callers must check. Otherwise the filter's matches are materialized into a list.
            if( model.GetEntityType( DocumentEntity.Type ) == null )
                return null;
            return entityManager.GetEntities<DocumentEntity>( filter ).ToList();
        }

        #region ICustomTypeDescriptor Members

        public virtual AttributeCollection GetAttributes()
        {
            // An empty attribute collection: no attributes are reported for the instance.
            return new AttributeCollection( null );
        }

        public virtual string GetClassName()
        {
            return GetType().Name;
        }

        public virtual string GetComponentName()
        {
            return string.Empty;
        }

        public virtual TypeConverter GetConverter()
        {
            // These members query TypeDescriptor by the runtime type rather than by this instance,
            // so they do not call back into this descriptor.
            return TypeDescriptor.GetConverter( GetType() );
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent( GetType() );
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty( GetType() );
        }

        public virtual object GetEditor( System.Type editorBaseType )
        {
            return TypeDescriptor.GetEditor( GetType(), editorBaseType );
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents( GetType() );
        }

        public virtual EventDescriptorCollection GetEvents( Attribute[] attributes )
        {
            return TypeDescriptor.GetEvents( GetType(), attributes );
        }

        public virtual PropertyDescriptorCollection GetProperties()
        {
            var propertyCollection = new PropertyDescriptorCollection( null );
            // Builds a new collection by wrapping each property that TypeDescriptor reports for
            // the runtime type, keeping the property's own type.
            foreach( PropertyDescriptor propDesc in TypeDescriptor.GetProperties( GetType() ) ) {
                // Create a new list for the attributes.
                var newAttributes = new List<Attribute>( ( propDesc.Attributes.Count + 1 ) );

                System.Type propertyType = propDesc.PropertyType;

                var newProperty = new ProxyPropertyDescriptor( propDesc, propertyType, newAttributes.ToArray(), null );

                propertyCollection.Add( newProperty );
            }

            return propertyCollection;
        }

        public virtual PropertyDescriptorCollection GetProperties( Attribute[] attributes )
        {
            // The attribute filter is ignored; the result is the same set as the unfiltered
            // overload.
            return GetProperties();
        }

        public virtual object GetPropertyOwner( PropertyDescriptor pd )
        {
            // This entity owns every property, so editors read and write values on it directly.
            return this;
        }

        #endregion ICustomTypeDescriptor Members

        #endregion Methods
    }
}
