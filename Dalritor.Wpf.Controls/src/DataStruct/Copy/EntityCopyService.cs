using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.DataStruct.Copy
{
    /// <summary>
    /// Pastes what the clipboard holds: records become new records of the same type in the list they
    /// are pasted into, documents and files become new documents of the selected record.
    /// </summary>
    public class EntityCopyService : IEntityCopyService
    {
        private readonly IEntityManager _entityManager;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly ISecurityService _securityService;
        private readonly IFileTable _fileTable;

        public EntityCopyService(IEntityManager entityManager, IUIEntityManager uiEntityManager, ISecurityService securityService, IFileTable fileTable)
        {
            _entityManager = entityManager;
            _uiEntityManager = uiEntityManager;
            _securityService = securityService;
            _fileTable = fileTable;
        }

        /// <summary>
        /// A record may go into a list whose items are of its type or of a base type of it; when the
        /// list names its possible child types, the type must be one of them.
        /// </summary>
        public bool PasteIsAllowed(EntityType entityType, IEntitiesRepository<IEntity> destRepository)
        {
            if (entityType == null || destRepository == null)
                return false;

            var settings = destRepository.Settings;
            if (!entityType.GetBaseTypesAndSelf().Contains(settings.CollectionItemEntityType))
                return false;

            return settings.PossibleChildTypes == null || !settings.PossibleChildTypes.Any() || settings.PossibleChildTypes.Contains(entityType);
        }

        /// <summary>
        /// Each document gets a new document of the target record with the same name and a copy of
        /// its file; documents without a file are skipped.
        /// </summary>
        public bool CopyDocuments(IEnumerable<DocumentEntity> documents, IEntity destEntity)
        {
            if (destEntity == null)
                return false;

            var copied = false;
            foreach (var document in documents.Where(document => document.Content != null))
            {
                var content = document.Content.LoadAsync().GetAwaiter().GetResult();
                DocumentEntity.AddDocument(destEntity, document.Name, document.Content.Extension, content, _entityManager, _securityService, _fileTable);
                copied = true;
            }
            return copied;
        }

        public bool CopyEntities(IEnumerable<IEntity> entities, IEntitiesRepository<IEntity> destRepository)
        {
            var copies = entities.Select(entity => CreateCopy(entity, destRepository)).ToList();
            if (copies.Count == 0)
                return false;

            var saved = _uiEntityManager.SaveEntities(copies);
            return saved != null && saved.Any();
        }

        public bool CopyEntity(IEntity entity, IEntitiesRepository<IEntity> destRepository)
        {
            return _uiEntityManager.SaveEntity(CreateCopy(entity, destRepository)) != null;
        }

        /// <summary>
        /// Each file becomes a new document of the target record, named after the file.
        /// </summary>
        public bool CopyFiles(IEnumerable<string> files, IEntity destEntity)
        {
            if (destEntity == null)
                return false;

            var copied = false;
            foreach (var file in files.Where(File.Exists))
            {
                var extension = Path.GetExtension(file)?.Replace(".", "");
                DocumentEntity.AddDocument(destEntity, Path.GetFileNameWithoutExtension(file), extension, File.ReadAllBytes(file), _entityManager, _securityService, _fileTable);
                copied = true;
            }
            return copied;
        }

        /// <summary>
        /// A new unsaved record of the same type with the stored values of the source record: the
        /// identifier, system, calculated and array properties are not copied. The values that the
        /// target list's filter requires (e.g. its owner) are then set from that filter.
        /// </summary>
        private IEntity CreateCopy(IEntity entity, IEntitiesRepository<IEntity> destRepository)
        {
            entity.LoadIfNotFullLoaded();
            var copy = _entityManager.CreateEntity(entity.EntityType);
            foreach (IRuntimePropertyInfo property in entity.EntityType.GetProperties(true)
                .Where(property => !property.IsUID() && !property.IsSystem() && !property.IsCalculatedProperty() && !property.IsArrayTypeProperty()))
            {
                copy[property.Name] = entity[property.Name];
            }

            var filter = destRepository.Settings.Filter;
            if (filter != null && filter != Expression.Empty)
            {
                filter.ApplyTo(copy);
            }
            return copy;
        }
    }
}
