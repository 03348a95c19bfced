using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.DataStruct.Commands
{
    /// <summary>
    /// Settings for the add form; a new instance starts with saving, reverting, logging to recent
    /// actions, the F11 menu and the expression warning all turned on.
    /// </summary>
    public class EntityAddCommandContext : IEntityCommandContext
    {
        #region Параметры окна ввода данных
        /// <summary>
        /// Тип объекта, который нужно создать
        /// </summary>
        public EntityType EntityType { get; set; }
        
        /// <summary>
        /// Выражение для определения типа объекта, который нужно создать
        /// </summary>
        public Expression Expression { get; set; }
       
        /// <summary>
        /// показывать ли окно при добавлении объекта
        /// </summary>
        public bool ShowDialog
        {
            get
            {
                // A value set explicitly always wins over the guess from the active window.
                if (this._showDialog.HasValue)
                {
                    return this._showDialog.Value;
                }

                // With nothing set, the dialog is shown unless the active window is the main
                // window; if no window is active, null differs from the main window, so the dialog
                // is shown.
                return !Equals(
                    Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive),
                    Application.Current.MainWindow);
            }
            set
            {
                this._showDialog = value;
            }
        }
       
        /// <summary>
        /// Метод, выполняемый перед сохранением объекта, добавленного в форме
        /// </summary>
        public Func<bool> OnBeforeSave
        {
            get;
            set;
        }

        /// <summary>
        /// Нужно ли обновлять данные в гриде родительской формы
        /// </summary>
        public bool NeedRefresh { get; set; }

        /// <summary>
        /// Необходима ли валидация заполнения свойств объекта
        /// </summary>
        public bool NeedValidate { get; set; }
        
        /// <summary>
        /// Родительская форма, в которой добавляется объект
        /// </summary>
        public IRefreshableControl ParentRefreshableControl { get; set; }

        /// <summary>
        /// Имя пользовательской формы ввода данных
        /// </summary>
        public string CustomEditorForm { get; set; }

        /// <summary>
        /// Поставщик команд формы
        /// </summary>
        public ICommandProvider CommandProvider { get; set; }

        /// <summary>
        /// Нужно ли отображать сообщение в случае, если выражение включения объекта в коллекцию выполняется неправильно
        /// </summary>
        public bool WarningOnExpressionFailed { get; set; } = true;
        

        /// <summary>
        /// Необходимо ли сохранять объект, после того как он добавлен в форме
        /// </summary>
        public bool NeedSave { get; set; } = true;

        /// <summary>
        /// Возможен ли вызов такого же окна по F11, если в форме выводятся вложенные объекты
        /// </summary>
        public bool IsEntityMenuVisible { get; set; } = true;
       
        /// <summary>
        /// Заголовок формы 
        /// </summary>
        public string CustomTitle { get; set; }
        
        /// <summary>
        /// иконка формы 
        /// </summary>
        public ImageSource CustomIcon { get; set; }
        
        /// <summary>
        /// Использовать ли добавление объекта в форме
        /// </summary>
        public FormDataType FormDataType { get; set; }

        /// <summary>
        /// Вносить ли информацию о запуске формы на панель недавно использованных действий
        /// </summary>
        public bool LogRecentAction { get; set; } = true;

        /// <summary>
        ///  Нужно ли отменять все сделанные изменения в функциях Cancel 
        /// </summary>
        public bool NeedRevert { get; set; } = true;
        #endregion
       
        /// <summary>
        /// показывать ли окно при добавлении объекта
        /// </summary>
        private bool? _showDialog;

        /// <summary>
        /// коллекция типов, по которым можно добавить новый элемент в массив 
        /// </summary>
        public IEnumerable<EntityType> PossibleTypes { get; set; }
        
        /// <summary>
        /// Объект, который был успешно добавлен в предыдущей форме
        /// </summary>
        public IEntity AddedEntity { get; set; }
    }
    
    /// <summary>
    /// Settings for the edit form; unlike the add context, WarningOnExpressionFailed defaults to
    /// false here.
    /// </summary>
    public class EntityEditCommandContext : IEntityCommandContext
    {
        #region Параметры окна ввода данных
        
        /// <summary>
        /// Объект, для которого нужно вызвать форму редактирования
        /// </summary>
        public IEntity Entity { get; set; }
        
        /// <summary>
        /// Тип объекта, для которого нужно вызвать форму редактирования
        /// </summary>
        public EntityType EntityType { get; set; }
        
        /// <summary>
        /// Выражение, по которому можно провести фильтрацию объекта, для которого будет выведена форма редактирования
        /// </summary>
        public Expression Expression { get; set; }

        /// <summary>
        /// показывать ли окно при добавлении объекта
        /// </summary>
        public bool ShowDialog
        {
            get
            {
                if (this._showDialog.HasValue)
                {
                    return this._showDialog.Value;
                }

                // Same rule as in the add context: an explicit value wins, otherwise the dialog is
                // shown whenever the main window is not the active one.
                return !Equals(
                    Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive),
                    Application.Current.MainWindow);
            }
            set
            {
                this._showDialog = value;
            }
        }
       
        /// <summary>
        /// Метод, выполняемый перед сохранением объекта, отредактированного в форме
        /// </summary>
        public Func<bool> OnBeforeSave
        {
            get;
            set;
        }

        /// <summary>
        /// Нужно ли обновлять данные в гриде родительской формы
        /// </summary>
        public bool NeedRefresh { get; set; }
        
        /// <summary>
        /// Необходима ли валидация заполнения свойств объекта
        /// </summary>
        public bool NeedValidate { get; set; }

        /// <summary>
        /// Родительская форма, из которой было запущено окно редактирования объекта
        /// </summary>
        public IRefreshableControl ParentRefreshableControl { get; set; }
        #endregion

        /// <summary>
        /// Имя пользовательской формы редактирования
        /// </summary>
        public string CustomEditorForm { get; set; }

        /// <summary>
        /// Поставщик команд формы
        /// </summary>
        public ICommandProvider CommandProvider { get; set; }

        /// <summary>
        /// Необходимо ли сохранять объект, после того как он отредактирован в форме
        /// </summary>
        public bool NeedSave { get; set; } = true;

        /// <summary>
        /// Возможен ли вызов такого же окна по F11, если в форме выводятся вложенные объекты
        /// </summary>
        public bool IsEntityMenuVisible { get; set; } = true;
        
        /// <summary>
        /// Нужно ли отображать сообщение в случае, если выражение включения объекта в коллекцию выполняется неправильно
        /// </summary>
        public bool WarningOnExpressionFailed { get; set; }

        /// <summary>
        /// Заголовок формы 
        /// </summary>
        public string CustomTitle { get; set; }
       
        /// <summary>
        /// Иконка формы 
        /// </summary>
        public ImageSource CustomIcon { get; set; }
       
        /// <summary>
        /// Вносить ли информацию о запуске формы на панель недавно использованных действий
        /// </summary>
        public bool LogRecentAction { get; set; } = true;
       
        /// <summary>
        ///  Нужно ли отменять все сделанные изменения в функциях Cancel 
        /// </summary>
        public bool NeedRevert { get; set; } = true;
       
        /// <summary>
        ///  Использовать ли добавление объекта в форме
        /// </summary>
        public FormDataType FormDataType { get; set; }

        /// <summary>
        /// показывать ли окно при добавлении объекта
        /// </summary>
        private bool? _showDialog;
    }
}
