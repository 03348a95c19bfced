/*
 * Builds model EntityType instances from type definitions. The subclass is chosen by the kind of
 * the parent type, or, for root types, by the definition's IsSimple flag and its name. Every
 * constructor receives only the meta properties whose EntityTypeId equals the definition's Id.
 * Value types go to a second dispatch on the underlying system type, which picks a specialised
 * subclass. The icon and file subclasses are given the icon table and file table that were
 * supplied to the factory.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.DataStruct.Durations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
    public class EntityTypeFactory : IEntityTypeFactory
    {
        private readonly IEntityIconTable _entityIconTable;
        private readonly IFileTable _fileTable;
        public EntityTypeFactory(IEntityIconTable entityIconTable, IFileTable fileTable)
        {
            _entityIconTable = entityIconTable;
            _fileTable = fileTable;
        }

        public void CreateValueType(String name, Type systemType, IModel model)
        {
            // The new instance is neither stored nor returned by this method.
            new ValueEntityType(model, name, systemType, true);
        }

        public void CreateValueType(Type systemType, IModel model)
        {
            // The system type's own name becomes the model type name. For example, typeof(Decimal)
            // gives "Decimal".
            CreateValueType(systemType.Name, systemType, model);
        }


        public EntityType CreateEntityType(EntityTypeDefinition entityTypeDefinition, IModel result,
                                           List<TypeMetaPropertyDefinition> typeMetaProperties,
                                           EntityType parentType = null)
        {
            EntityType type;

            // A derived type takes the family of its parent: a value parent gives a value type, an
            // embedded parent gives an embedded type, and a business parent gives a reference
            // type. Any other parent throws ArgumentException.
            if (parentType != null)
            {//наследники корневых типов
                if (parentType.IsValueEntityType())
                {//ValueType
                    type = CreateValueType(result, parentType, entityTypeDefinition,
                                           typeMetaProperties.Where(it => it.EntityTypeId == entityTypeDefinition.Id));
                }
                else if (parentType.IsAdditionalEntityType())
                {//EmbeddedEntityTypes
                    type = new EmbeddedEntityType(result, parentType, entityTypeDefinition,
                                                  typeMetaProperties.Where(it => it.EntityTypeId == entityTypeDefinition.Id));
                }
                else if (parentType.IsBusinessEntityType())
                {//обычные ReferenceTypes
                    type = new ReferenceModelEntityType(result, parentType, entityTypeDefinition,
                                                        typeMetaProperties.Where(it => it.EntityTypeId == entityTypeDefinition.Id));
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            else
            {//корневые типы
                // Only two non-simple root names are accepted: "RootAdditional" becomes the
                // embedded root and "Object" becomes the reference root. Any other name throws
                // ArgumentException.
                if (entityTypeDefinition.IsSimple)
                {
                    type = CreateValueType(result, null, entityTypeDefinition,
                                           typeMetaProperties.Where(it => it.EntityTypeId == entityTypeDefinition.Id));
                }
                else
                {
                    if (entityTypeDefinition.Name == "RootAdditional")
                    {
                        type = new EmbeddedEntityType(result, null, entityTypeDefinition,
                                                      typeMetaProperties.Where(
                                                          it => it.EntityTypeId == entityTypeDefinition.Id));
                    }
                    else if (entityTypeDefinition.Name == "Object")
                    {
                        type = new ReferenceModelEntityType(result, null, entityTypeDefinition,
                                                            typeMetaProperties.Where(
                                                                it => it.EntityTypeId == entityTypeDefinition.Id));
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }
            }

            return type;
        }

        private EntityType CreateValueType(IModel model, EntityType baseEntitType,
                                           EntityTypeDefinition entityTypeDefinition,
                                           IEnumerable<TypeMetaPropertyDefinition> metaProperties)
        {
            // A root value type looks up its system type by definition name in
            // ValueEntityType.ValueTypes. A derived value type reuses its parent's SystemType, so
            // every descendant of a root keeps the same specialised subclass.
            var systemType = baseEntitType == null ? ValueEntityType.ValueTypes[entityTypeDefinition.Name] : baseEntitType.SystemType;

            // The checks run in order and the first match wins. "DataType" is matched by name,
            // before any check on its system type. Anything unmatched becomes a plain
            // ValueEntityType.
            if (systemType == typeof(System.Drawing.Icon))
                return new IconTypeEntityType(model, baseEntitType, entityTypeDefinition, metaProperties,
                                                   _entityIconTable);

            if (systemType == typeof(IAttachedFile))
                return new FileTypeEntityType(model, baseEntitType, entityTypeDefinition, metaProperties,
                                                   _fileTable);

            if (entityTypeDefinition.Name.Equals("DataType"))
                return new DataTypeEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            // This matches only when the system type is the open generic IArrayType<> definition
            // itself, not a closed IArrayType<T>.
            if (systemType == typeof(Arrays.IArrayType<>))
                return new ArrayEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType == typeof(DateTime))
                return new DateTimeEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType == typeof(Boolean))
                return new BooleanEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType.IsEnum)
                return new EnumEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType == typeof(String))
                return new StringEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType == typeof(Decimal))
                return new DecimalEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType == typeof(YearsDuration))
                return new YearsDurationEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            if (systemType == typeof(HoursDuration))
                return new HoursDurationEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);

            return new ValueEntityType(model, baseEntitType, entityTypeDefinition, metaProperties);
        }
    }
}
