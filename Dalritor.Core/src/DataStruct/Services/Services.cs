/*
 * Defines four service contracts: loading and saving the model, copying entities and files, and
 * creating entities through creators that an IModelEntityFactory registers and looks up by
 * EntityType. For a given EntityType, a creator answers whether it accepts that type (a bool),
 * with what rank (an int), and which CLR Type corresponds to it. The factory exposes the same
 * mapping in both directions, between EntityType and Type.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.Services
{
    public interface IDataStructService
    {
        CustomModel.IModel GetModel();
        bool IsModelActual(CustomModel.IModel model);
        /// <summary>
        /// model defaults to null, so callers may omit it; like the other optional parameters here,
        /// its default is compiled into each call site.
        /// </summary>
        bool CheckIfModelActualAndTryToSafeRefresh(CustomModel.IModel model = null);
        /// <summary>
        /// Returns success as a bool and passes text back through the out parameter message; the
        /// caller supplies the user name, the tags and the current time.
        /// </summary>
        bool SaveModel(CustomModel.IModel model, string userName, IEnumerable<string> tags, DateTime now, out string message);
        void Start();
        void ReloadModel();
        CustomModel.IModel InitializeModel(IModelStorage modelStorage, bool useLocalCache = true);
        bool CheckNeedPSInDB();
    }

    public interface IEntityCopyService
    {
        bool PasteIsAllowed(EntityType entityType, EntityCollections.IEntitiesRepository<IEntity> destRepository);


        /// <summary>
        /// All copy methods return bool; documents and files go to a destination entity, while
        /// entities go to a destination repository.
        /// </summary>
        bool CopyDocuments(IEnumerable<StandardEntities.DocumentEntity> documents, IEntity destEntity);
        bool CopyEntities(IEnumerable<IEntity> entities, EntityCollections.IEntitiesRepository<IEntity> destRepository);
        bool CopyEntity(IEntity entity, EntityCollections.IEntitiesRepository<IEntity> destRepository);
        bool CopyFiles(IEnumerable<string> files, IEntity destEntity);
    }

    public interface IModelEntityCreator {
        IEntity CreateEntity(EntityType entityType, IEntityManager entityManager);
        Arrays.IArrayType<IEntity> CreateArray(CustomModel.IRuntimePropertyInfo ownerProperty, IEntity owner);
        bool IsAcceptable(EntityType entityType);
        int AcceptableRank(EntityType entityType);
        Type GetCorrespondingNetType();
        string EntityTypeName { get; }
    }

    public interface IModelEntityFactory {
        /// <summary>
        /// propertyName is a params array, so the method may be called with no names, one name or
        /// several.
        /// </summary>
        void RegisterCreator(IModelEntityCreator creator, params string[] propertyName);
        /// <summary>
        /// The generic variants take the entity class as T; here T must be a class implementing
        /// IEntity, and for the embedded variant it must implement IEmbeddedEntity.
        /// </summary>
        void RegisterNewCreator<T>(params string[] propertyName)where T:class,IEntity;
        IModelEntityCreator GetCreator(EntityType entityType);
        bool TypeIsRegistered(EntityType entityType);
        IEnumerable<Type> GetAllEntitiesNetTypes();
        string GetCorrespondingEntityTypeName(Type netTypeOfEntity);
        Type GetCorrespondingNetType(EntityType entityType);
        bool IsUsedInCode(EntityMemberInfo entityMember);
        void UnregisterCreators();
        void RegisterNewEmbeddedCreator<T>(params string[] propertyName)
            where T : class, IEmbeddedEntity;
    }
}
