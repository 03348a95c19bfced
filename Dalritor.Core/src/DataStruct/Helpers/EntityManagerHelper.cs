/*
 * Extension helpers around IEntityManager: batch saving with a flag chosen by batch size, a scoped
 * switch of the manager context's EmbeddedEntitiesMode, and sequential Guid creation.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.DataStruct.Helpers
{
    public static class EntityManagerHelper
    {
        public static void SafeSaveEntities(this IEntityManager manager, IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshEntities = null)
        {
            // The third SaveEntities flag is true only when entities.OnlyOne() holds; larger or
            // empty sequences pass false.
            if (entities.OnlyOne())
                manager.SaveEntities(entities, true, true, refreshEntities);
            else
                manager.SaveEntities(entities, true, false, refreshEntities);
        }

        /// <summary>
        ///  Задать режим, в котором разрешается редактирование сущности.
        /// </summary>
        public static IDisposable SetEmbeddedEntitiesMode(this IEntityManager entityManager, bool embeddedEntitiesAllowed = true)
        {
            // The previous mode is captured here and restored when the returned object is
            // disposed, so nested using blocks unwind in reverse order.
            bool oldModeValue = entityManager.Context.EmbeddedEntitiesMode;
            entityManager.Context.EmbeddedEntitiesMode = embeddedEntitiesAllowed;
            return DisposableHelper.CreateDisposable(() => { entityManager.Context.EmbeddedEntitiesMode = oldModeValue; });
        }

        /// <summary>
        /// Сгенерировать новый инкрементальный Guid (совместимый с SQL Server Newsequentialid) 
        /// </summary>
        public static System.Guid NewSequentialGuid()
        {
            return SequentialGuidGenerator.NewSequentialGuid(SequentialGuidType.SequentialAtEnd);
        }
    }
}
