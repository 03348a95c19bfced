using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.StandardEntities;


namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
    /// <summary> 
    ///   Класс, управляющий параметрами окна редактирования данных массива 
    /// </summary>
    public class CurrentDataObject
    {
        #region Поля и свойства
        /// <summary>
        /// Объект, отображаемый на форме
        /// </summary>
        public IEntity Entity { get; }

        /// <summary>
        /// Источник данных для объекта, связанный с формой
        /// </summary>
        public IEntitiesRepository<IEntity> EntityRepository { get; }
        
        /// <summary>
        /// Тип объекта, для которого создана форма
        /// </summary>
        public EntityType EntityType { get; }

        /// <summary>
        /// Контекст выбранных объектов для формы
        /// </summary>
        public DocumentDataContext DocumentContext { get; }

        /// <summary>
        /// Контекст выбранных объектов для формы
        /// </summary>
        public BaseEntityListDataContext EntityListContext { get; }

        /// <summary>
        /// Информация о форме, в которую нужно вывести выбранные объекты
        /// </summary>
        public FormDataContext FormContext { get; }
        #endregion
        
        /// <summary>
        /// Данные для вывода оболочки объектов
        /// </summary>       
        /// <param name="entity"> Объект, отображаемый на форме </param>
        public CurrentDataObject(IEntity entity)
        {
           
            this.Entity = entity;
            // The display text is built once at construction, so later changes to the entity do
            // not show up in ToString.
            this._toString = entity.GetPresentationString();
        }

        /// <summary>
        ///  Данные для вывода источника объектов
        /// </summary>
        /// <param name="entities"> Источник данных для объекта, связанный с формой </param>
        public CurrentDataObject(IEntitiesRepository<IEntity> entities)
        {
            this.EntityRepository = entities;
            this._toString = "Список " + this.EntityRepository.Settings.CollectionItemEntityType.GetCaption();
        }

        /// <summary>
        ///  Данные для вывода типа объекта
        /// </summary>
        /// <param name="entityType"> Тип объекта, для которого создана форма </param>
        public CurrentDataObject(EntityType entityType)
        {
           
            this.EntityType = entityType;
            this._toString = entityType.GetCaption();
        }

        /// <summary>
        ///  Данные для вывода вложенных документов
        /// </summary>
        /// <param name="documentDataContext">контекст выбранных объектов для формы вложенных документов</param>
        public CurrentDataObject(DocumentDataContext documentDataContext)
        {
            this.DocumentContext = documentDataContext;
            // The owner's name is added only when exactly one owner exists; otherwise the text
            // ends in a trailing space.
            this._toString = $"Список вложенных документов {(this.DocumentContext.Entities != null && this.DocumentContext.Entities.Count() == 1 ? this.DocumentContext.Entities.First().ToString() : "")}";
        }
       
        /// <summary>
        ///  Данные для вывода содержимого списка объектов
        /// </summary>
        /// <param name="entityListDataContext"> источник данных для объекта, связанный с формой </param>
        public CurrentDataObject(BaseEntityListDataContext entityListDataContext)
        {
            this.EntityListContext = entityListDataContext;
            // Source and Settings must not be null, or the constructor throws.
            this._toString = "Список " + this.EntityListContext.Source.Settings.CollectionItemEntityType.GetCaption();
        }

        /// <summary>
        ///  Данные для вывода формы
        /// </summary>
        /// <param name="formDataContext"> информация о форме, в которую нужно вывести выбранные объекты </param>
        public CurrentDataObject(FormDataContext formDataContext)
        {
            this.FormContext = formDataContext;
            // A null FormEntity formats as an empty string, giving just "Форма для ".
            this._toString = $"Форма для {FormContext.FormEntity}";
        }        

        /// <summary>
        /// Возвращает объект, для которого необходимо выполнить то или иное действие
        /// </summary>
        public IEnumerable<IEntity> GetEntities()
        {
            if (this.Entity != null)
            {
                return new[] { this.Entity };
            }

            if (this.EntityRepository != null)
            {
                // Only GetEntities and GetEntity read the repository; the "loaded" variants skip
                // it and return null for a repository-only object.
                return this.EntityRepository.GetEntities();
            }

            if (this.DocumentContext != null)
            {
                return this.DocumentContext.SelectedDocuments;
            }

            if (this.EntityListContext != null)
            {
                return this.EntityListContext.Selected;
            }

            if (this.FormContext != null)
            {
                // A form without a grid yields its own entity; a form with a grid yields the grid
                // selection instead, which may be null.
                return this.FormContext.GridInfo == null ? new[] { this.FormContext.FormEntity } : this.FormContext.GridInfo.Selected;
            }

            // The result is null rather than empty when only EntityType is set, so callers must
            // check for null.
            return null;
        }

        /// <summary>
        /// Возвращает расширенный объект, для которого необходимо выполнить то или иное действие
        /// </summary>
        public IEnumerable<IEntity> GetLoadedEntities()
        {
            if (this.Entity != null)
            {
                return new[] { this.Entity };
            }           

            if (this.DocumentContext != null)
            {
                return this.DocumentContext.SelectedDocuments;
            }

            if (this.EntityListContext != null)
            {
                return this.EntityListContext.Selected;
            }

            if (this.FormContext != null)
            {
                return this.FormContext.GridInfo == null ? new[] { this.FormContext.FormEntity } : this.FormContext.GridInfo.Selected;
            }

            return null;
        }

        /// <summary>
        /// Возвращает один объект, для которого необходимо выполнить то или иное действие
        /// </summary>
        public IEntity GetEntity()
        {
            if (this.Entity != null)
            {
                return this.Entity;
            }

            if (this.EntityRepository != null)
            {
                return this.EntityRepository.GetEntities().FirstOrDefault();
            }

            if (this.DocumentContext != null)
            {
                // Like GetLoadedEntity, this returns null when SelectedDocuments is null.
                return this.DocumentContext.SelectedDocuments?.FirstOrDefault();
            }

            if (this.EntityListContext != null)
            {
                return this.EntityListContext.Selected?.FirstOrDefault();
            }

            if (this.FormContext != null)
            {
                if (this.FormContext.GridInfo == null)
                {
                    return this.FormContext.FormEntity;
                }

                return this.FormContext.GridInfo.Selected?.FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Возвращает расширенный объект, для которого необходимо выполнить то или иное действие
        /// </summary>
        public IEntity GetLoadedEntity()
        {
            if (this.Entity != null)
            {
                return this.Entity;
            }            

            if (this.DocumentContext != null)
            {
                return this.DocumentContext.SelectedDocuments?.FirstOrDefault();
            }

            if (this.EntityListContext != null)
            {
                return this.EntityListContext.Selected?.FirstOrDefault();
            }

            if (this.FormContext != null)
            {
                if (this.FormContext.GridInfo == null)
                {
                    return this.FormContext.FormEntity;
                }

                return this.FormContext.GridInfo.Selected?.FirstOrDefault();
            }



            return null;
        }


        /// <summary>
        /// Возвращает один объект, для которого необходимо выполнить то или иное действие
        /// </summary>
        public IEntity GetOnlyOneLoadedEntity()
        {
            if (this.Entity != null)
            {
                return this.Entity;
            }

            if (this.DocumentContext != null)
            {
                // Exactly one selected item is required; none, several or a null selection all
                // give null. For example, two selected rows give null rather than the first row.
                if (this.DocumentContext.SelectedDocuments == null || this.DocumentContext.SelectedDocuments.Count() != 1)
                {
                    return null;
                }
                return this.DocumentContext.SelectedDocuments.Single();
            }

            if (this.EntityListContext != null)
            { 
                if (this.EntityListContext.Selected == null || this.EntityListContext.Selected.Count() != 1)
                {
                    return null;
                }

                return this.EntityListContext.Selected.Single();
            }

            if (this.FormContext != null)
            {
                if (this.FormContext.GridInfo == null)
                {
                    // A form without a grid returns its entity even when that entity is null.
                    return this.FormContext.FormEntity;
                }

                var gridEntities = this.FormContext.GridInfo.Selected;
                return gridEntities == null || gridEntities.Count() != 1 ? null : gridEntities.Single();
            }

            return null;
        }

        /// <summary>
        /// Возвращает репозиторий, для которого необходимо выполнить то или иное действие
        /// </summary>
        public IEntitiesRepository<IEntity> GetEntitiesRepository()
        {
            if (this.EntityRepository != null)
            {
                return this.EntityRepository;
            }

            if (this.EntityListContext != null)
            {
                return this.EntityListContext.Source;
            }

            // A DocumentContext or a single Entity has no repository, so the result is null.
            return this.FormContext?.GridInfo?.Source;
        }

        /// <summary>
        /// Возвращает объект или коллекцию объектов, выбранных в меню
        /// </summary>
        public DocumentDataContext GetDocumentContext()
        {
            if (this.DocumentContext != null)
            {
                return this.DocumentContext;
            }

            // The checks below are not else-branches; a later source overwrites entities taken
            // from an earlier one.
            IEntity[] entities = null;
            if (this.Entity != null)
            { 
                entities = new[]{ this.Entity };
            }

            if (this.EntityListContext != null)
            {
                entities = this.EntityListContext.Selected?.ToArray();
                // Only a null selection falls back to the container; an empty array continues and
                // yields an empty document context.
                if (entities == null)
                {
                    var documentDataContext = EmptyListContextToDocumentContext(this.EntityListContext);
                    if (documentDataContext != null)
                    {
                        return documentDataContext;
                    }
                }                
            }

            if (this.FormContext != null)
            {
                if (this.FormContext.GridInfo != null)
                {
                    entities = this.FormContext.GridInfo.Selected?.ToArray(); ;
                    if (entities == null)
                    {
                        var documentDataContext = EmptyListContextToDocumentContext(this.FormContext.GridInfo);
                        if (documentDataContext != null)
                        {
                            return documentDataContext;
                        }
                    }
                }
                else
                {
                    entities = new[] { this.FormContext.FormEntity };
                }
            }

            // A single non-document entity cancels the whole result. For example, a selection of
            // one document and one plain entity gives null.
            if (entities == null || entities.Any(e => !(e is DocumentEntity)))
            {
                return null;
            }

            var selectedDocuments = entities.Cast<DocumentEntity>().ToArray();
            // Owners are gathered from RelObject, with nulls dropped and duplicates removed, so
            // three documents of one owner give one entity.
            return new DocumentDataContext(selectedDocuments.Select(d=>d.RelObject).Where(d=>d!=null).Distinct(), selectedDocuments);
        }

        private static DocumentDataContext EmptyListContextToDocumentContext(BaseEntityListDataContext listContext)
        {
            // The container is used only when the list holds a document type, and then the
            // selection is empty.
            return DocumentEntity.IsDocumentType(listContext.Source.Settings.CollectionItemEntityType) && listContext.Source.Settings.Container != null ? 
                new DocumentDataContext(new [] { listContext.Source.Settings.Container}, Enumerable.Empty<DocumentEntity>()) : 
                null;
        }

        /// <summary>
        /// Возвращает флаг, определяющий, доступны ли изменения в текущем окне
        /// </summary>
        public bool IsReadOnly
        {
            get
            {

                if (this.EntityListContext != null)
                {
                    return this.EntityListContext.IsReadOnly;
                }

                // Only list and grid-backed form contexts can be read-only; every other source
                // reports editable.
                return this.FormContext?.GridInfo != null && this.FormContext.GridInfo.IsReadOnly;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this._toString;
        }

        private string _toString = "";
    }
}
