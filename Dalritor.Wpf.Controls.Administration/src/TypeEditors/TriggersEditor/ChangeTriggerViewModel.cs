using System.ComponentModel;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.DataStruct.EntityTypeTriggers;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Представляет модель вида для изменения значения свойства.
    /// </summary>
    public class ChangeTriggerViewModel : TriggerViewModel
    {
        #region Fields

        /// <summary>
        /// Свойство, к которому идет обращение.
        /// </summary>
        private string _propertyName;

        #endregion

        #region Method

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ChangeTriggerViewModel"/>.
        /// </summary>
        /// <param name="triggersEditorViewModel">Контейнер триггеров модели данных.</param>
        /// <param name="trigger">Триггер, для которого создается представление.</param>
        /// <param name="iconName">Имя иконки, ассоциированной с триггером.</param>
        /// <param name="triggerActionsViewModelFactory">Фабрика моделей действий триггеров.</param>
        public ChangeTriggerViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName, ITriggerActionsViewModelFactory triggerActionsViewModelFactory) : base(triggersEditorViewModel, trigger, iconName, triggerActionsViewModelFactory)
        {
            // The trigger is expected to be an IOnChangeTrigger; any other trigger throws here
            // because the cast yields null.
            PropertyName = (trigger as IOnChangeTrigger).Property?.Name;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Задает свойство, изменение котрого мы отслеживаем.
        /// </summary>
        [Description("Задает свойство, изменение котрого мы отслеживаем.")]
        [DisplayName("Свойство")]
        [PropertyGridEditor(TemplateKey = "EntityPropertyName")]
        public string PropertyName
        {
            get => _propertyName;
            set => SetPropertyValue(ref _propertyName, value, nameof(PropertyName));
        }

        protected override void ApplyChangesWithoutActions(ITrigger trigger)
        {
            base.ApplyChangesWithoutActions(trigger);
            (trigger as IOnChangeTrigger).Property = string.IsNullOrEmpty(PropertyName)
             ? null
             : trigger.EntityType.GetProperty(PropertyName, true);
         }

         public override bool HasChanges
         {
             get => base.HasChanges || PropertyName != (Trigger as IOnChangeTrigger).Property?.Name;
         }
         #endregion
     }
}
