using System;
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Exceptions;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Хелпер для массивов
    /// </summary>
    public static class ArrayHelper
    {
        /// <summary>
        /// Возвращает массив уникальных идентификаторов из указанной строки
        /// </summary>
        /// <param name="arrayContent">Строка с содержимым массива уникальных идентификаторов</param>
        /// <returns>Массив уникальных идентификаторов</returns>
        public static IEnumerable<IUniqueIdentifier> GetArrayElements(this string arrayContent)
        {
            var guidStrings = new List<IUniqueIdentifier>();

            int pos = 0;
            // Every identifier takes up the length of a formatted Guid string (36 characters),
            // with no separators between them.
            int length = Guid.Empty.ToString().Length;

            // A leftover tail shorter than one identifier is ignored, and a null string throws.
            while (pos + length <= arrayContent.Length)
            {
                IUniqueIdentifier guid = UniqueIdentifierGuid.FromString(arrayContent.Substring(pos, length).ToLower());
                // Pieces that cannot be parsed are skipped, so the result can be shorter than the
                // string length divided by 36.
                if (guid != null)
                {
                    guidStrings.Add(guid);
                }

                pos += length;
            }

            return guidStrings;
        }

        /// <summary>
        /// Обновляет данные массива
        /// </summary>
        /// <typeparam name="T">Тип элемента массива</typeparam>
        /// <param name="arrayEntity">Данные массива</param>
        /// <param name="entity">Сущность</param>
        /// <param name="propertyName">Имя свойства</param>
        public static void RefreshArrayEntity<T>(IArrayType<T> arrayEntity, IEntity entity, string propertyName) where T : class, IEntity
        {
            if (string.IsNullOrEmpty(arrayEntity.EntityType.Name))
            {
                throw new ModelException(Resources.ModelEntity_NeedArrayEntityType);
            }

            // With an owner property, only that property is reloaded; otherwise the whole entity
            // is reloaded.
            if (arrayEntity.OwnerProperty != null)
            {
                entity.EntityManager.GetEntity(entity.UID, entity.EntityType, false, true, new List<string> { propertyName }, null, false, false);
            }
            else
            {
                entity.EntityManager.GetEntity(entity.UID, entity.EntityType, true, false, null, null, false, false);
            }
        }

        /// <summary>
        /// Является ли тип типом массива
        /// </summary>
        /// <param name="type">Тип сущности</param>
        public static bool IsArrayType(this EntityType type)
        {
            // This is true only when SystemType is exactly the open generic IArrayType<>.
            return type != null && type.SystemType == typeof(IArrayType<>);
        }
    }
}
