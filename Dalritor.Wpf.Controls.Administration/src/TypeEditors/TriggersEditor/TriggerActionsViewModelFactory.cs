/*
 * Maps action type names to delegates that build the matching editor view model. The constructor
 * registers the four built-in kinds, with adding to and removing from an array sharing
 * ArrayActionViewModel. CreateViewModel looks up the delegate by type name, runs it and sets the
 * view model's Name.
 */
using DevExpress.Xpf.Grid;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using System;
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class TriggerActionsViewModelFactory : ITriggerActionsViewModelFactory
    {
        /// <summary>
        /// Keyed by the action's type name; each key holds exactly one delegate.
        /// </summary>
        private readonly Dictionary<string, Func<IAction, TriggerViewModel, ActionViewModel>> _factoryMethods = new Dictionary<string, Func<IAction, TriggerViewModel, ActionViewModel>>();

        public TriggerActionsViewModelFactory(IDataStructService dataStructService,
            IExpressionConverter expressionConverter, IExpressionEditorFactory expressionEditorFactory)
        {
            RegisterActionVewModel(SetPropertyAction.TypeName,
                (action, triggerViewModel) =>
                    new SetPropertyActionViewModel(action as SetPropertyAction, triggerViewModel));

            RegisterActionVewModel(CreateEntityAction.TypeName,
                (action, triggerViewModel) =>
                    new CreateEntityActionViewModel(action as CreateEntityAction, triggerViewModel, dataStructService,
                        expressionConverter, expressionEditorFactory));

            RegisterActionVewModel(AddToArrayAction.TypeName,
                (action, triggerViewModel) =>
                    new ArrayActionViewModel(action as BaseArrayAction, triggerViewModel));

            RegisterActionVewModel(RemoveFromArrayAction.TypeName,
                (action, triggerViewModel) =>
                    new ArrayActionViewModel(action as BaseArrayAction, triggerViewModel));
        }

        public ActionViewModel CreateViewModel(IAction trigger, TriggerViewModel triggerViewModel, string type, string name)
        {
            // The indexer throws KeyNotFoundException for a type name that was never registered.
            var result = _factoryMethods[type].Invoke(trigger, triggerViewModel);
            result.Name = name;
            return result;
        }

        public void RegisterActionVewModel(string type, Func<IAction, TriggerViewModel, ActionViewModel> func)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so the four names
            // registered in the constructor cannot be registered again.
            _factoryMethods.Add(type, func);
        }
    }
}
