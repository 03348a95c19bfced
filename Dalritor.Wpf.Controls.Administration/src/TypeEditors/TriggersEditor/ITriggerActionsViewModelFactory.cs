/*
 * Factory contract: delegates registered per string type build action view models from an action
 * and its owning trigger view model.
 */
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using System;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public interface ITriggerActionsViewModelFactory
    {
        ActionViewModel CreateViewModel(IAction trigger, TriggerViewModel triggerViewModel, string type, string name);
        void RegisterActionVewModel(string type, Func<IAction, TriggerViewModel, ActionViewModel> func);
    }
}
