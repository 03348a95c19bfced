/*
 * Supports entity type indexes. It lists the properties that can be indexed and checks that the
 * summed byte size of an index's properties fits the SQL adapter's maximum index length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Core.DataStruct.Helpers
{
    public static class EntityTypeIndexHelper
    {
        public static IEnumerable<IRuntimePropertyInfo> GetAllowedProperties(this EntityType entityType)
        {
            // Array-typed properties are removed before the non-system filter is applied.
            return
                entityType.GetProperties()
                          .Where(property => !property.PropertyType.IsArrayType())
                          .GetNonSystemProperties();
        }

        /// <summary>
        /// Returns false as soon as a property's size cannot be found; totalIndexedFieldsLength
        /// then holds only the sum up to that point.
        /// </summary>
        public static bool IndexLengthValidate(EntityTypeIndex indexes, out int totalIndexedFieldsLength, ISqlAdapter sqlAdapter)
        {
            totalIndexedFieldsLength = 0;
            if (indexes != null)
            {
                foreach (var property in indexes)
                {
                    var length = property.GetMaxLength();
                    var propertyType = property.PropertyType.SystemType;

                    if (length != 0)
                    {
                        // Особенности СУБД: если это массив байтов - то длина указана в байтах, а если это строка или массив символов - длина указана в кол-ве символов, которые требуют по 2 байт для своего представления
                        if (propertyType == typeof(string) || propertyType == typeof(char[]))
                        {
                            // Example: a string with maximum length 100 adds 200, while a byte
                            // array with the same maximum adds 100.
                            totalIndexedFieldsLength += (length * 2);
                        }
                        else
                        {
                            totalIndexedFieldsLength += (length);
                        }
                    }
                    else
                    {
                        int octetLength;
                        // Without a maximum length, the adapter's octet size for the .NET type is
                        // used; if the adapter has none, the type's identification type is tried
                        // instead.
                        bool octetLengthReceived = sqlAdapter.GetSqlOctetLengthForNetType(propertyType, out octetLength);
                        if (!octetLengthReceived)
                        {
                            Type idType = IdentificationAttribute.GetIdType(propertyType);
                            if (idType != null)
                            {
                                octetLengthReceived = sqlAdapter.GetSqlOctetLengthForNetType(idType, out octetLength);
                            }
                        }
                        if (octetLengthReceived)
                        {
                            totalIndexedFieldsLength += octetLength;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            } 

            // A null index adds nothing, so only the limit check decides. Example: 200 from a
            // string plus 4 octets the adapter reports for another field gives 204, which is valid
            // when MaxIndexLength is at least 204.
            return totalIndexedFieldsLength <= sqlAdapter.MaxIndexLength;
        }
    }
}
