using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
    /// <summary> 
    ///  Источник данных, привязанный к массиву 
    /// </summary>
    public class ArrayDataContext: BaseEntityListDataContext
    {
        /// <summary>
        ///  Инициализация объекта <see cref="Dalritor.Wpf.Controls.DataStruct.Interfaces.ArrayDataContext"/>.
        /// </summary>
        /// <param name="source"> Объект, содержащий данные из массива </param>
        /// <param name="selected"> Выбранный объект, или массив выбранных объектов </param>
        /// <param name="array"> Массив объектов </param>
        public ArrayDataContext(IEntitiesRepository<IEntity> source, IEnumerable<IEntity> selected, IArrayType<IEntity> array)
        {
            // Nothing is copied or checked here; the context keeps references to whatever was
            // passed in.
            Source = source;
            Selected = selected;
            // Array is the only thing this context adds to the list context; selection and
            // read-only state work in the same way.
            Array = array;
        }

        /// <summary>
        /// Объект, содержащий данные из массива
        /// </summary>
        public override IEntitiesRepository<IEntity> Source { get;  }

        /// <summary>
        ///  Выбранный объект, или массив выбранных объектов 
        /// </summary>
        public override IEnumerable<IEntity> Selected { get; }
      
        /// <summary>
        /// Массив объектов
        /// </summary>
        public IArrayType<IEntity> Array { get; }

        /// <summary>
        /// Флаг, показывающий, может ли текущее окно быть изменено
        /// </summary>
        public override bool IsReadOnly { get; set; }
    }    
    
    /// <summary> 
    /// Источник данных, привязанный к определенной форме 
    /// </summary>
    public abstract class BaseEntityListDataContext
    {
        /// <summary>
        /// Объект, содержащий данные из массива
        /// </summary>
        public abstract IEntitiesRepository<IEntity> Source { get; }

        /// <summary>
        ///  Выбранный объект, или массив выбранных объектов 
        /// </summary>
        public abstract IEnumerable<IEntity> Selected { get; }

        /// <summary>
        /// Флаг, показывающий, может ли текущее окно быть изменено
        /// </summary>
        public abstract bool IsReadOnly { get; set; }
    }
    
    /// <summary> 
    ///  Источник данных вложенных документов, привязанный к определенной форме 
    /// </summary>
    public class DocumentDataContext
    {        
        /// <summary>
        ///  Инициализация объекта <see cref="Dalritor.Wpf.Controls.DataStruct.Interfaces.DocumentDataContext"/>.
        /// </summary>
        /// <param name="entities"> Объект, содержащий данные из массива </param>
        /// <param name="selectedDocuments"> Выбранный документ, или массив выбранных документов </param>
        public DocumentDataContext(IEnumerable<IEntity> entities, IEnumerable<DocumentEntity> selectedDocuments)
        {
            // Entities holds the owners of the documents and SelectedDocuments the documents
            // themselves; either one may be empty.
            Entities = entities;
            SelectedDocuments = selectedDocuments;
        }

        /// <summary>
        ///  Объект, содержащий данные из массива
        /// </summary>       
        public IEnumerable<IEntity> Entities { get; }
        
        /// <summary>
        /// Выбранный документ, или массив выбранных документов
        /// </summary>        
        public IEnumerable<DocumentEntity> SelectedDocuments { get; }
    }
    
    /// <summary> 
    ///   Источник данных, привязанный к определенной форме, в которой выбираются данные 
    /// </summary>
    public class EntityListDataContext: BaseEntityListDataContext
    { 
        /// <summary>
        ///  Инициализация объекта <see cref="Dalritor.Wpf.Controls.DataStruct.Interfaces.EntityListDataContext"/>.
        /// </summary>
        /// <param name="source"> Объект, содержащий данные из массива </param>
        /// <param name="selected"> Выбранный объект, или массив выбранных объектов </param>
        public EntityListDataContext(IEntitiesRepository<IEntity> source, IEnumerable<IEntity> selected)
        {
            // No null checks are made, yet CurrentDataObject reads Source.Settings, so Source must
            // not be null when it is wrapped there.
            Source = source;
            Selected = selected;
        }

        /// <summary>
        ///  Объект, содержащий данные из массива 
        /// </summary>
        public override IEntitiesRepository<IEntity> Source { get;}

        /// <summary>
        ///  Выбранный объект, или массив выбранных объектов 
        /// </summary>
        public override IEnumerable<IEntity> Selected { get; }

        /// <summary>
        /// Флаг, показывающий, может ли текущее окно быть изменено
        /// </summary>
        public override bool IsReadOnly { get; set; }
    }
    
    /// <summary> 
    /// Для указания типа формы при открытии, нужно чтобы закрывать окно, когда нет соответствующих данных
    /// </summary>
    public class FormDataContext
    {
        /// <summary>
        /// Инициализация объекта <see cref="Dalritor.Wpf.Controls.DataStruct.Interfaces.FormDataContext"/>.
        /// </summary>
        /// <param name="formEntity"> Объект</param>
        /// <param name="formType"> Тип открываемой формы </param>
        /// <param name="gridInfo"> Источник данных для открываемой формы (если есть) </param>
        public FormDataContext(IEntity formEntity, FormDataType formType, BaseEntityListDataContext gridInfo)
        {
            // A null gridInfo means a standalone form; CurrentDataObject then falls back to
            // FormEntity alone.
            FormEntity = formEntity;
            FormType = formType;
            GridInfo = gridInfo;
        }

        /// <summary>
        /// Объект
        /// </summary>       
        public IEntity FormEntity { get; }       
        

        /// <summary>
        ///  Тип открываемой формы 
        /// </summary>
        public FormDataType FormType { get; }     
        
        /// <summary>
        /// Источник данных для открываемой формы (если есть)
        /// </summary>
        public BaseEntityListDataContext GridInfo { get; }
        
        /// <summary>
        ///  Открывается ли текущая форма в режиме редактирования
        /// </summary>
        public bool IsInEdit { get; set; } = true;

        /// <summary>
        /// Является ли открываемая форма модальной (при открытии выполняется метод <see cref="System.Windows.Window.ShowDialog"/>)
        /// </summary>
        public bool IsModal { get; set; }
    }   
}
