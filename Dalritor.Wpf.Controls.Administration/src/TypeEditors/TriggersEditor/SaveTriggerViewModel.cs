using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using System.ComponentModel;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Edits a trigger that fires when an entity is saved, either as a new entity or as a change to
    /// an existing one.
    /// </summary>
    public class SaveTriggerViewModel : TriggerViewModel
    {
        private bool _insert;
        private bool _update;

        public SaveTriggerViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName,
            ITriggerActionsViewModelFactory triggerActionsViewModelFactory)
            : base(triggersEditorViewModel, trigger, iconName, triggerActionsViewModelFactory)
        {
            // Trigger is expected to implement IOnSaveTrigger; otherwise these lines throw
            // NullReferenceException.
            Insert = (Trigger as IOnSaveTrigger).Insert;
            Update = (Trigger as IOnSaveTrigger).Update;
            
        }

        /// <summary>
        /// Вызывать ли триггер при сохранении новой сущности
        /// для заданных типов сущностей.
        /// </summary>
        [Description("Задает срабатывание триггера при сохранении новой сущности.")]
        [DisplayName("При вставке")]
        public bool Insert
        {
            get { return _insert; }
            set { SetPropertyValue(ref _insert, value, "Insert"); }
        }

        /// <summary>
        /// Вызывать ли триггер при изменении существующей сущности
        /// для заданных типов сущностей.
        /// </summary>
        [Description("Задает срабатывание триггера при измении существующей сущности.")]
        [DisplayName("При измении")]
        public bool Update
        {
            get { return _update; }
            set { SetPropertyValue(ref _update, value, "Update"); }
        }

        /// <summary>
        /// Проводит обновление указанного триггера без внесения измененных действий.
        /// </summary>
        /// <param name="trigger">Триггер для обновления.</param>
        protected override void ApplyChangesWithoutActions(ITrigger trigger)
        {
            // The base values are applied first, then the Insert and Update flags of the trigger
            // are overwritten.
            base.ApplyChangesWithoutActions(trigger);
            ((IOnSaveTrigger)trigger).Insert = Insert;
            ((IOnSaveTrigger)trigger).Update = Update;
        }

        /// <summary>
        /// Возвращает или задает значение из которого можно определить, были ли изменения в модели или нет.
        /// </summary>
        public override bool HasChanges => base.HasChanges || Insert != (Trigger as IOnSaveTrigger).Insert || Update != (Trigger as IOnSaveTrigger).Update;
    }
}
