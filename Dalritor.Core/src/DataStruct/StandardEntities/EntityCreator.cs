/*
 * Creates instances of entity class T and of ArrayType<T> arrays through activators compiled from
 * their constructors. It also binds T's static descriptor properties to the model's properties.
 * The model type is found by the name in T's static Type field. Acceptance requires both
 * inheritance from that type and a built activator, so an abstract T is never offered for
 * creation.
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

    /// <summary>
    /// Класс, создающий экземпляры сущностей типа T.
    /// </summary>
    /// <typeparam name="T">Класс сущности.</typeparam>
    public class EntityCreator<T> : DalritorModelEntityCreator where T : class, IEntity
    {
        private readonly ObjectActivator<T> _activator;
        private readonly ObjectActivator<IArrayType<T>> _arrayActivator;
        private readonly EntityType _entityType;

        public EntityCreator( IModel model )
        {
            var type = typeof( T );
            // GetField finds a public static Type field, const included; T without one fails here.
            EntityTypeName = (string)type.GetField( "Type" ).GetValue( null );
            var ctorInfo = type.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof( EntityType ), typeof( IEntityManager ) }, null );
            // The constructor with parameters (EntityType, IEntityManager) may be non-public, as
            // DocumentEntity's internal one is.
            if( !type.IsAbstract )
                _activator = ObjectActivatorInstance.GetActivator<T>( ctorInfo );
            _entityType = model.GetEntityType( EntityTypeName );

            var arrCtorInfo = typeof( ArrayType<T> ).GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof( IRuntimePropertyInfo ), typeof( IEntity ) }, null );
            _arrayActivator = ObjectActivatorInstance.GetActivator<IArrayType<T>>( arrCtorInfo );

            // Without the model type there is nothing to bind, so T's static descriptors keep
            // their previous values.
            if( _entityType == null )
                return;

            var propertyNameType = type.GetNestedType( "PropertyName" );
            // Each const string in T.PropertyName names a model property. Its value, such as
            // "RelTypeName", is looked up in the model, and the descriptor found is stored in the
            // static property named after the field plus "PropertyInfo". A missing model property
            // skips the field, while a missing static property throws.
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
            // The activator check keeps abstract classes from being chosen, since CreateEntity
            // would have no activator to call.
            return entityType.SelfOrInheritsFrom( _entityType ) && _activator != null;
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
