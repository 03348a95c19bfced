/*
 * Creates instances of embedded entity class T and arrays of it, using activators compiled from
 * constructors found by reflection. The constructor reads T's static Type field to get the model
 * type name. It builds an entity activator unless T is abstract, and always builds an
 * EmbeddedArrayType<T> activator. If the model defines the type, it binds T's static descriptor
 * properties to model properties. Acceptance and rank are judged against that model type.
 */
namespace Dalritor.Core.DataStruct.StandardEntities
{
    using Dalritor.Core.DataStruct.Arrays;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.Helpers;
    using Dalritor.Core.Extensions;
    using System;
    using System.Linq;
    using System.Reflection;

    public class EmbeddedEntityCreator<T> : DalritorModelEntityCreator where T : class, IEmbeddedEntity
    {
        private readonly ObjectActivator<T> _activator;
        private readonly ObjectActivator<IArrayType<T>> _arrayActivator;
        private readonly EntityType _entityType;

        public EmbeddedEntityCreator( IModel model )
        {
            var type = typeof( T );
            // T must declare a public static field named Type; a const field qualifies.
            EntityTypeName = (string)type.GetField( "Type" ).GetValue( null );
            var ctorInfo = type.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof( EntityType ), typeof( IEntityManager ) }, null );
            // Abstract types get no activator, so CreateEntity must not be called for them. Unlike
            // EntityCreator, IsAcceptable does not exclude them.
            if( !type.IsAbstract )
                _activator = ObjectActivatorInstance.GetActivator<T>( ctorInfo );
            _entityType = model.GetEntityType( EntityTypeName );

            var arrCtorInfo = typeof( EmbeddedArrayType<T> ).GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof( IRuntimePropertyInfo ), typeof( IEntity ) }, null );
            _arrayActivator = ObjectActivatorInstance.GetActivator<IArrayType<T>>( arrCtorInfo );
            // When the model lacks the type, T's static descriptors stay unset, but the array
            // activator is already built.
            if( _entityType == null )
                return;

            var propertyNameType = type.GetNestedType( "PropertyName" );
            // Walks the const string fields of T's nested PropertyName class. For example,
            // DocumentEntity's Content = "Content_1" sets ContentPropertyInfo to the model's
            // Content_1 property. A field whose model property is missing is skipped. These
            // statics are shared across T, so the last creator built for T decides their values.
            foreach( var fileName in propertyNameType.GetFields().Where( f => f.FieldType == typeof( string ) && ( f.Attributes & FieldAttributes.Literal ) != 0 ) ) {
                var name = fileName.Name;
                var propName = (string)fileName.GetValue( null );
                var classProp = _entityType.GetProperty( propName, true );
                if( classProp != null ) {
                    var modelProp = classProp.GetModelProperty();
                    type.GetProperty( name + "PropertyInfo" ).SetValue( null, modelProp );
                }
            }
        }

        public override IEntity CreateEntity( EntityType entityType, IEntityManager entityManager )
        {
            return _activator( entityType, entityManager );
        }

        public override IArrayType<IEntity> CreateArray( IRuntimePropertyInfo ownerProperty, IEntity owner )
        {
            return _arrayActivator( ownerProperty, owner );
        }

        public override bool IsAcceptable( EntityType entityType )
        {
            // Accepts the model type and any type derived from it.
            return entityType.SelfOrInheritsFrom( _entityType );
        }

        public override int AcceptableRank( EntityType entityType )
        {
            return entityType.InheritanceRank( _entityType );
        }

        public override Type GetCorrespondingNetType()
        {
            return typeof( T );
        }
    }
}
