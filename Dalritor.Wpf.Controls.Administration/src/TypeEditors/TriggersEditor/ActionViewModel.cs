using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Представляет абстрактную модель вида для триггера и списка его действий.
    /// </summary>
    public abstract class ActionViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Действие триггера, обернутое данным типом.
        /// </summary>
        private readonly TriggerAction _action;

        /// <summary>
        /// Наименование действия триггера.
        /// </summary>
        private string _name;

        #endregion

        #region Method
        /// <summary>
        /// Выполняет обновление модели.
        /// </summary>
        public abstract void UpdateModel();
        #endregion

        #region Properties
        /// <summary>
        /// Возвращает модель вида, содержащую данный элемент.
        /// </summary>
        [Browsable(false)]
        public TriggerViewModel TriggerViewModel { get; }
        #endregion

        #region Constructors
        /// <summary>
        ///  Создает новый экземпляр класса <see cref="ActionViewModel"/>.
        /// </summary>
        /// <param name="action">Действие триггера, обернутое данным типом.</param>
        /// <param name="triggerViewModel">Контейнер модели вида.</param>
        protected ActionViewModel(TriggerAction action, TriggerViewModel triggerViewModel)
        {
            // The wrapped action is kept as the baseline; Name starts equal to it, so HasChanges
            // is false until the user edits.
            _action = action;
            Name = _action.Name;
            TriggerViewModel = triggerViewModel;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Определяет, активен ли редактор в данный момент.
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnly => TriggerViewModel.IsReadOnly;

        [Browsable(false)]
        public virtual ImageSource Icon => null;
        /// <summary>
        /// Возвращает или задает наименование действия триггера, отображаемое в дереве действий.
        /// </summary>
        [Description("Задает наименование действия.")]
        [DisplayName("Наименование")]
        [PropertyGridEditor(TemplateKey = "Name")]
        public string Name
        {
            get => _name;
            set => SetPropertyValue(ref _name, value, nameof(Name));
        }
        /// <summary>
        /// Определяет, были ли внесены изменения в действие триггера с момента его создания.
        /// </summary>
        [Browsable(false)]
        public virtual bool HasChanges => _action.Name != Name;

        /// <summary>
        /// Возвращает отображаемое имя типа действия.
        /// </summary>
        [DisplayName("Тип")]
        public string ActionType => TriggerViewModel.EditorViewModel.ActionFactory.GetRegisteredActionTypes().FirstOrDefault(it => it.Type == GetAction().GetTypeName()).DisplayName;

        #endregion
        #region Methods
        /// <summary>
        /// Применяет изменения, внесенные пользователем, к оборачиваемому действию триггера.
        /// </summary>
        public void CommitChanges()
        {
            // Writes the edited values into the original action in place, unlike CreateAction,
            // which builds a new one.
            ApplyChanges(_action);
        }

        /// <summary>
        /// При необходимости в наследнике, применяет изменения, внесенные в данное действие, в представление действия триггера.
        /// </summary>
        /// <param name="action">Применяемое действие.</param>
        protected virtual void ApplyChanges(TriggerAction action)
        {
            action.Name = Name;
        }

        /// <summary>
        /// Возвращает обернутое действие триггера.
        /// </summary>
        public virtual TriggerAction GetAction()
        {
            return _action;
        }
        
        /// <summary>
        /// Создает представление подходящего типа для переданного триггера.
        /// </summary>
        /// <param name="trigger">Триггер, для которого создается действие.</param>
        public TriggerAction CreateAction(ITrigger trigger)
        {
            // Builds a fresh action of the same registered type for another trigger and copies the
            // edited values onto it, leaving the wrapped action untouched.
            var action = (TriggerAction) TriggerViewModel.EditorViewModel.ActionFactory.Create(trigger, _action.GetTypeName());
            ApplyChanges(action);
            return action;
        }
        
        #endregion
    }
}
