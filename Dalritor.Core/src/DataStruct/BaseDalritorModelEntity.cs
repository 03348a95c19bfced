/*
 * Abstract base for model entities that links a .NET entity class to its model EntityType through
 * a static string field named by TYPE_FIELD_NAME, read by reflection; ToString returns the
 * entity's presentation string.
 */
using System;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct
{
    [SecurityObjectProvider(typeof(EntitySecurityObjectProvider))]
    public abstract class BaseDalritorModelEntity : ModelEntity
    {
        public const string TYPE_FIELD_NAME = "Type";
        public const string PROPERTY_NAME_CLASS_NAME = "PropertyName";
        public const string PROPERTY_INFO_SUFFIX = "PropertyInfo";

        protected BaseDalritorModelEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        public override string ToString()
        {
            return this.GetPresentationString();
        }

        public static EntityType GetEntityType(Type type, IModel model)
        {
            // A null type gives null without touching the model.
            if (type == null)
                return null;

            // GetValue is called with a null instance, so the class must declare TYPE_FIELD_NAME
            // as a public static field holding the model's name for its entity type.
            return model.GetEntityType((string) type.GetField(TYPE_FIELD_NAME).GetValue(null));
        }

        public static EntityType GetEntityType<T>(IModel model) where T : BaseDalritorModelEntity
        {
            return GetEntityType(typeof(T), model);
        }
    }
}
