/*
 * Reads, by reflection, the nested type named PropertyName inside an entity class and pairs each
 * of its string-valued fields with that field's name, giving model-to-code property name
 * correspondences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalritor.Core.DataStruct.Helpers
{
    public static class ModelEntityHelper
    {
        /// <summary>
        /// Возвращает разультат работы с моделью для выгрузки.
        /// </summary>
        /// <param name = "entityClassType">Тип сущности, которая рассчитывается</param>
        /// <param name="includeUnvalidatableProperties">Включать в результат название связей, которые невозможно провалидировать</param>
        /// <returns>Массив атрибутов конфигурации, которые использовались при расчетах сущности</returns>
        public static IEnumerable<PropertyCorrespondance> GetRegisteredPropertyNames(this Type entityClassType, bool includeUnvalidatableProperties = true)
        {
            var result = new List<PropertyCorrespondance>();
            
            // Without a nested PropertyName type there is nothing to read, so an empty sequence is
            // returned rather than an empty list.
            Type propertyNameType = entityClassType.GetNestedType("PropertyName");
            if (propertyNameType == null)
                return Enumerable.Empty<PropertyCorrespondance>();
            foreach (var member in propertyNameType.GetFields())
            {
                object val = member.GetValue(null);
                // Fields whose value is not a string, or is null, are skipped; e.g. a constant
                // Title = "Caption" yields the pair ("Caption", "Title").
                string csPropertyInModel = val as string;
                if (csPropertyInModel != null)
                    result.Add(new PropertyCorrespondance(csPropertyInModel, member.Name));
            }

            return result;

        }
    }

    /// <summary>
    /// Immutable pair: the field's value is the name in the model, the field's own name is the name
    /// in code.
    /// </summary>
    public class PropertyCorrespondance
    {
        public PropertyCorrespondance(string propertyNameInModel, string propertyNameInCode)
        {
            this.PropertyNameInCode = propertyNameInCode;
            this.PropertyNameInModel = propertyNameInModel;
        }

        public string PropertyNameInModel { get; private set; }
        public string PropertyNameInCode { get; private set; }
    }
}
