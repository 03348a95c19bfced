/*
 * Turns one EntityTypeModel into the C# source of a partial wrapper class and returns it as a
 * string. For each runtime property it fills three builders side by side: a static
 * IModelPropertyInfo slot, a constant in the nested property-name class, and a typed accessor that
 * casts the entity indexer. Naming, namespace, base class and hiding decisions all come from
 * EntityTypeModel. Property types are resolved through the dictionary of every model, so that
 * dictionary must hold a model for each property type and array element type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.CodeGeneration;

namespace Dalritor.Wpf.Controls.CodeGeneration
{
    static class CodeGenerationLogic
    {
        /// <summary>
        /// Namespace and assembly name of BaseDalritorModelEntity, used as fallbacks when a model
        /// has neither its own class nor a base class to take them from.
        /// </summary>
        public static readonly string DefaultNamespace = typeof(BaseDalritorModelEntity).Namespace;
        public static readonly string DefaultProject = typeof(BaseDalritorModelEntity).Assembly.GetName().Name;


        public static string GenerateCode(EntityTypeModel entityTypeModel, Dictionary<EntityType, EntityTypeModel> allEntityTypeModels)
        {
            string classNamespace = entityTypeModel.GetNamespace();
            string entityTypeGroup = entityTypeModel.EntityTypeGroup;
            string presentationString = entityTypeModel.PresentationString;
            string className = entityTypeModel.GetClassName();

            StringBuilder codePropList = new StringBuilder();
            StringBuilder codePropNames = new StringBuilder();
            StringBuilder codeProperties = new StringBuilder();
            foreach (IRuntimePropertyInfo prop in entityTypeModel.EntityType.GetProperties())
            {
                // Reuses the identifier from an existing property-name class when one matches, so
                // regenerated code keeps names that other code may already use. propInfo follows
                // it: Amount gives AmountPropertyInfo.
                string propName = entityTypeModel.GetPropertyName(prop);
                string propInfo = propName + "PropertyInfo";
                // Array properties are typed as IArrayType over the element model's reference
                // name, and other properties use their own type's reference name. A type missing
                // from allEntityTypeModels makes the dictionary indexer throw.
                string propType = prop.IsArrayTypeProperty()
                    ? $"Dalritor.Core.DataStruct.Arrays.IArrayType<{allEntityTypeModels[prop.GetArrayElementType()].GetFullClassNameForRefferences()}>"
                    : allEntityTypeModels[prop.PropertyType].GetFullClassNameForRefferences();

                codePropList.Append($@"
        /// <summary>
        /// Свойство ""{prop.Caption}""
        /// </summary>
        public static {nameof(IModelPropertyInfo)} {propInfo} {{ get; internal set; }}
");

                codePropNames.Append($@"
            /// <summary>
            /// {prop.Caption}
            /// </summary>
            public const string {propName} = ""{prop.Name}"";
");
                // Array properties get only a getter, while scalar ones also get a setter that
                // writes through the same indexer.
                if (!prop.IsArrayTypeProperty())
                {
                    codeProperties.Append($@"
        /// <summary>
        /// {prop.Caption}
        /// </summary>
        public {propType} {propName}
        {{
            get {{ return ({propType}) this[{propInfo}]; }}
            set {{ this[{propInfo}] = value; }}
        }}
");
                }
                else
                {
                    codeProperties.Append($@"
        /// <summary>
        /// {prop.Caption}
        /// </summary>
        public {propType} {propName}
        {{
            get {{ return ({propType}) this[{propInfo}]; }}
        }}
");
                }
            }

            bool hideTypeField = entityTypeModel.DoesTypeFieldHideFieldInParent();
            bool hidePropertyNameClass = entityTypeModel.DoesPropertyNameClassHideClassInParent();
            string baseClass = entityTypeModel.GetBaseClassFullName();

            // "new" is emitted when the base class already has a type-name field or a
            // property-name nested class, so the generated members hide them explicitly. In that
            // case the nested class also extends the base's nested class, which keeps the
            // inherited constants reachable.
            string typeModifier = hideTypeField ? "new " : "";
            string typeValue = entityTypeModel.EntityType.Name;
            string propNameModifier = hidePropertyNameClass ? "new " : "";
            string propNameClassExtends = hidePropertyNameClass ? $@"
            : {baseClass}.{BaseDalritorModelEntity.PROPERTY_NAME_CLASS_NAME}" : "";

            return $@"using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace {classNamespace}
{{
    /// <summary>
    /// {entityTypeGroup}: {presentationString}
    /// </summary>
    public partial class {className}
        : {baseClass}
    {{
        public {className}({nameof(EntityType)} entityType, {nameof(IEntityManager)} entityManager) 
            : base(entityType, entityManager)
        {{
        }}
        
        public {typeModifier}const string {BaseDalritorModelEntity.TYPE_FIELD_NAME} = ""{typeValue}"";
{codePropList}        
        public {propNameModifier}class {BaseDalritorModelEntity.PROPERTY_NAME_CLASS_NAME} {propNameClassExtends}
        {{{codePropNames}        }}
{codeProperties}    }}
}}";
        }

    }
}
