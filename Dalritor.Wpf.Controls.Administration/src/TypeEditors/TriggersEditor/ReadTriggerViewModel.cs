using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using System.ComponentModel;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Edits a trigger that fires when an entity is opened for viewing or for editing.
    /// </summary>
    public class ReadTriggerViewModel : TriggerViewModel
    {
        private bool _edit;
        private bool _read;

        public ReadTriggerViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName,
            ITriggerActionsViewModelFactory triggerActionsViewModelFactory)
            : base(triggersEditorViewModel, trigger, iconName, triggerActionsViewModelFactory)
        {
            // The trigger passed in is expected to implement IOnReadTrigger; otherwise these lines
            // throw NullReferenceException.
            Edit = (trigger as IOnReadTrigger).Edit;
            Read = (trigger as IOnReadTrigger).Read;
        }

        /// <summary>
        /// Вызывать ли триггер при открытии на редактирование
        /// для заданных типов сущностей.
        /// </summary>
        [Description("Задает срабатывание триггера при открытии сущности на редактирование.")]
        [DisplayName("Редактирование")]
        public bool Edit
        {
            get { return _edit; }
            set { SetPropertyValue(ref _edit, value, "Edit"); }
        }

        /// <summary>
        /// Вызывать ли триггер при открытии на просмотр
        /// для заданных типов сущностей.
        /// </summary>
        [Description("Задает срабатывание триггера при открытии сущности на просмотр.")]
        [DisplayName("Просмотр")]
        public bool Read
        {
            get { return _read; }
            set { SetPropertyValue(ref _read, value, "Read"); }
        }

        /// <summary>
        /// Проводит обновление указанного триггера без внесения измененных действий.
        /// </summary>
        /// <param name="trigger">Триггер для обновления.</param>
        protected override void ApplyChangesWithoutActions(ITrigger trigger)
        {
            // The base values are applied first, then the Read and Edit flags of the trigger are
            // overwritten.
            base.ApplyChangesWithoutActions(trigger);
            ((IOnReadTrigger)trigger).Read = Read;
            ((IOnReadTrigger)trigger).Edit = Edit;
        }

        /// <summary>
        /// Возвращает или задает значение из которого можно определить, были ли изменения в модели или нет.
        /// </summary>
        public override bool HasChanges => base.HasChanges || Read != (Trigger as IOnReadTrigger).Read || Edit != (Trigger as IOnReadTrigger).Edit;
    }
}
