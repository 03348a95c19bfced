/*
 * Models the data structure's entity types as trees and works out how each type maps to a C#
 * class. CreateModelTrees finds existing classes by reflecting over every loaded assembly, reading
 * the public static type-name field of each DbRecord-derived class, and then builds one tree per
 * root type. Each node's constructor builds its children recursively, so the whole tree exists as
 * soon as the roots are made. The other methods derive names, namespaces, folders, base classes
 * and hiding flags from the matched class, or else from the nearest ancestor that has one or from
 * fixed root cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.CodeGeneration
{
    class EntityTypeModel
    {
        /// <summary>
        /// These flags feed the group label. The first two are inherited from the parent, so every
        /// descendant of the additional or dictionary root also carries them.
        /// </summary>
        readonly bool _isAdditional;
        readonly bool _isDictionary;
        readonly bool _isSystemOnly;

        EntityTypeModel(EntityType entityType, EntityTypeModel parentEntityType, EntityType[] allEntityTypes, Dictionary<string, Type> allEntityClasses)
        {
            EntityType = entityType;
            HasRegisteredWrapperInCode = GetHasRegisteredWrapperInCode(entityType, allEntityClasses);
            Class = GetClass(entityType, allEntityClasses);
            ParentEntityType = parentEntityType;
            PresentationString = entityType.DisplayName;
            _isAdditional = entityType.Name == nameof(RootAdditional);
            _isDictionary = entityType.Name == DataStructConstants.ROOT_DICTIONARY_TYPE_NAME;

            // Parent flags are merged before ChildEntityTypes is built further down, because the
            // children read them from this instance.
            if (parentEntityType != null)
            {
                _isAdditional |= parentEntityType._isAdditional;
                _isDictionary |= parentEntityType._isDictionary;
            }
            IsSimple = entityType is ValueEntityType;
            _isSystemOnly = SystemOnlyMetaProperty.GetIsSystemOnly(entityType);

            // Fragments are added in a fixed order; the first keeps its capital and the rest are
            // lowercased. A simple type under the additional root gives "Простой дополнительный
            // тип", and with no fragment the label is "Бизнес-тип".
            var typeNameFragmentsInReverseOrder = new List<string>();
            if (IsSimple) { typeNameFragmentsInReverseOrder.Add("Простой"); }
            if (_isAdditional) { typeNameFragmentsInReverseOrder.Add("Дополнительный"); }
            if (_isDictionary) { typeNameFragmentsInReverseOrder.Add("Справочный"); }
            if (_isSystemOnly) { typeNameFragmentsInReverseOrder.Add("Системный"); }
            EntityTypeGroup = typeNameFragmentsInReverseOrder.Count == 0
                ? "Бизнес-тип"
                : string.Join(" ", typeNameFragmentsInReverseOrder.Skip(1).Select(g => g.ToLower()).Prepend(typeNameFragmentsInReverseOrder[0])) + " тип";

            // Children are the types whose BaseEntityType is this one. Each child receives this
            // instance as its parent, and the recursion continues to the leaves, scanning all
            // types at every node.
            ChildEntityTypes = allEntityTypes.Where(t => t.BaseEntityType == entityType)
                .Select(t => new EntityTypeModel(t, this, allEntityTypes, allEntityClasses))
                .ToArray();
            CanBeGenerated = !IsSimple && entityType.Name != DataStructConstants.ROOT_TYPE_NAME;
        }

        public static EntityTypeModel[] CreateModelTrees(IDataStructService dataStructService)
        {
            EntityType[] allEntityTypes = dataStructService.GetModel().GetEntityTypes().ToArray();

            Type dbRecordType = typeof(DbRecord);
            // Keeps every type in every loaded assembly that is assignable to DbRecord, DbRecord
            // itself included.
            IEnumerable<Type> entityTypes =
                AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .Where(dbRecordType.IsAssignableFrom);

            var allEntityClasses = new Dictionary<string, Type>();
            foreach (Type type in entityTypes)
            {
                FieldInfo field = GetTypeField(type);
                if (field != null)
                {
                    var fieldValue = (string)field.GetValue(null);
                    if (fieldValue != null)
                    {
                        // Only classes whose type-name field holds a non-null value are
                        // registered; Add throws if two classes carry the same value.
                        allEntityClasses.Add(fieldValue, type);
                    }
                }
            }

            // The returned array holds only the roots, which are types without BaseEntityType;
            // descendants are reached through ChildEntityTypes.
            EntityTypeModel[] roots = allEntityTypes.Where(et => et.BaseEntityType == null)
                .Select(r => new EntityTypeModel(r, null, allEntityTypes, allEntityClasses))
                .ToArray();
            return roots;
        }

        /// <summary>
        /// A registered class wins. Otherwise value types map to a CLR type for their values, and
        /// value-type system types are wrapped in Nullable, so an int-backed type maps to int?.
        /// Non-value types other than the root have no class and return null.
        /// </summary>
        Type GetClass(EntityType entityType, Dictionary<string, Type> allEntityClasses)
        {
            Type type;
            if (allEntityClasses.TryGetValue(entityType.Name, out type))
            {
                return type;
            }
            if (entityType is ValueEntityType)
            {
                if (entityType.Name == "Text" && entityType.SystemType == typeof(char[]))
                {
                    return typeof(string);  // HACK - The actual values of this property type are strings
                }
                if (entityType.SystemType.IsValueType)
                {
                    return typeof(Nullable<>).MakeGenericType(entityType.SystemType);
                }
                if (entityType is DataTypeEntityType)
                {
                    return typeof(EntityType);  // HACK - The actual values of the "DataType" property type are values of type "System.Type" that can be represented by the "EnityType" type.
                }
                if (entityType is IconTypeEntityType)
                {
                    return typeof(IEntityIcon);
                }

                return entityType.SystemType;
            }
            if (entityType.Name == DataStructConstants.ROOT_TYPE_NAME)
            {
                return typeof(BaseEntity);
            }
            return null;
        }

        /// <summary>
        /// Three-way result: true when a class is registered or the type is RootAdditional, null
        /// when the question does not apply (value types and the root), and false for entity types
        /// that still lack a class.
        /// </summary>
        bool? GetHasRegisteredWrapperInCode(EntityType entityType, Dictionary<string, Type> allEntityClasses)
        {
            if (allEntityClasses.ContainsKey(entityType.Name) || entityType.Name == nameof(RootAdditional))
            {
                return true;
            }
            if (entityType is ValueEntityType || entityType.Name == DataStructConstants.ROOT_TYPE_NAME)
            {
                return null;    //Not applicable
            }
            return false;
        }

        static FieldInfo GetTypeField(Type type)
        {
            // Without FlattenHierarchy, this finds the field only on a type that declares it
            // itself, not one it inherits.
            return type.GetField(BaseDalritorModelEntity.TYPE_FIELD_NAME, BindingFlags.Static | BindingFlags.Public);
        }

        public string GetClassName()
        {
            if (Class != null)
            {
                // For a Nullable class the name is the underlying type plus "?", for example
                // Int32?. Without a class, the entity type name is passed through ToCamelCase.
                if (Class.IsGenericType && Class.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    return Class.GetGenericArguments()[0].Name + "?";
                }
                return Class.Name;
            }
            return EntityType.Name.ToCamelCase();
        }

        public string GetFullClassNameForRefferences()
        {
            // Without its own class, a reference uses the inherited base class. The base entity
            // classes are swapped for IEntity, and Nullable gives the underlying full name plus
            // "?", such as System.Int32?.
            Type type = Class ?? GetBaseClass();
            if (type.In(typeof(DbRecord), typeof(BaseEntity), typeof(BaseDalritorModelEntity)))
            {
                //For references to class fileds, interface type is preferable to base class type
                type = typeof(IEntity);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // ReSharper disable once PossibleNullReferenceException
                return type.GetGenericArguments()[0].FullName + "?";
            }
            return type.FullName;
        }

        /// <summary>
        /// Resolves the class a generated wrapper derives from: document types take
        /// DocumentEntity's base, and roots use fixed types. Any other type walks up the parent
        /// chain to the first ancestor that has a class, so a grandchild of a class-backed type,
        /// with no class in between, derives from that class.
        /// </summary>
        public Type GetBaseClass()
        {
            if (EntityType.Name == DocumentEntity.Type)
            {
                return typeof(DocumentEntity).BaseType;
            }

            if (ParentEntityType == null)
            {
                //HACK. Hardcoded special cases: 'draft' model is not logically consistent and not updatable
                if (EntityType.Name == DataStructConstants.ROOT_TYPE_NAME)
                {
                    return typeof(BaseEntity).BaseType;
                }
                if (EntityType.Name == nameof(RootAdditional))
                {
                    return typeof(RootAdditional).BaseType;
                }

                // For the remaining roots, simple types have no base class, system-only types
                // derive from DbRecord, and the rest derive from BaseEntity.
                return IsSimple ? null : _isSystemOnly ? typeof(DbRecord) : typeof(BaseEntity);
            }

            return ParentEntityType.Class ?? ParentEntityType.GetBaseClass();
        }

        public string GetBaseClassFullName()
        {
            Type baseClass = GetBaseClass();
            return baseClass?.FullName ?? "";
        }

        public string GetNamespace()
        {
            if (Class != null)
            {
                if (Class.IsGenericType && Class.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    return Class.GetGenericArguments()[0].Namespace;
                }
                return Class.Namespace;
            }
            Type baseClass = GetBaseClass();
            // Falls back first to the base class's namespace and then to the namespace of
            // BaseDalritorModelEntity.
            return baseClass?.Namespace ?? CodeGenerationLogic.DefaultNamespace;
        }

        public string[] GetPath()
        {
            string namespaceName = GetNamespace();
            // Removes the project prefix before splitting, so the project name stays one folder; a
            // namespace that does not start with the project name is split at every dot.
            string project = Class != null ? Class.Assembly.GetName().Name : CodeGenerationLogic.DefaultProject;

            //HACK - Knowledge about namespace-project structure.
            return namespaceName.StartsWith(project)
                ? new[] {project}.Concat(namespaceName.Replace(project + ".", "").Split(".", StringSplitOptions.RemoveEmptyEntries)).ToArray()
                : namespaceName.Split(".", StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetPropertyName(IRuntimePropertyInfo property)
        {
            if (Class != null)
            {
                // Finds the existing class's nested property-name class by assembly-qualified
                // name, where + joins outer and nested type. It then returns the identifier of the
                // public static field whose value equals the metadata property name.
                Type propertyNameClass = Type.GetType($"{Class.FullName}+{BaseDalritorModelEntity.PROPERTY_NAME_CLASS_NAME}, {Class.Assembly.FullName}");
                if (propertyNameClass != null)
                {
                    FieldInfo propertyNameField = propertyNameClass.GetFields(BindingFlags.Static | BindingFlags.Public)
                        .FirstOrDefault(c => (string)c.GetValue(null) == property.Name);
                    if (propertyNameField != null)
                    {
                        return propertyNameField.Name;
                    }
                }
            }
            // With no class, no nested class or no matching constant, the metadata name becomes
            // the identifier.
            return property.Name;
        }

        public bool DoesTypeFieldHideFieldInParent()
        {
            if (ParentEntityType == null)
            {
                return false;
            }
            
            Type baseClass = GetBaseClass();
            if (baseClass == null)
            {
                return false;
            }

            // True when the base class has a public static type-name field of its own, which the
            // generated const would hide; root types always give false.
            return GetTypeField(baseClass) != null;
        }

        public bool DoesPropertyNameClassHideClassInParent()
        {
            if (ParentEntityType == null)
            {
                return false;
            }

            Type baseClass = GetBaseClass();
            if (baseClass == null)
            {
                return false;
            }

            // Same check for the nested property-name class, which is looked up by its
            // assembly-qualified nested name.
            return Type.GetType($"{baseClass.FullName}+{BaseDalritorModelEntity.PROPERTY_NAME_CLASS_NAME}, {baseClass.Assembly.FullName}") != null;
        }

        public string EntityTypeGroup { get; }
        public EntityType EntityType { get; }

        public EntityTypeModel ParentEntityType { get; }
        public EntityTypeModel[] ChildEntityTypes { get; }

        //Previously existing in the code class, if present
        public Type Class { get; }
        public bool? HasRegisteredWrapperInCode { get; }

        public string PresentationString { get; }
        public bool CanBeGenerated { get; }
        public bool IsSimple { get; }
    }
}
