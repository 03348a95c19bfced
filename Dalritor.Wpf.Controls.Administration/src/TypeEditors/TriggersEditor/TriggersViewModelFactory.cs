/*
 * Chooses the view model class for a trigger by the trigger's type name. A dictionary maps type
 * names to constructor delegates. Save, change and read triggers are registered up front, more can
 * be registered later, and any type name without an entry falls back to the plain
 * TriggerViewModel. Every view model receives the same action view model factory that was passed
 * in here. Separately, the factory keeps a list of delegates for extra property grid definitions
 * that callers can add and read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class TriggersViewModelFactory : ITriggersViewModelFactory
    {
        private readonly ITriggerActionsViewModelFactory _triggerActionsViewModelFactory;

        public TriggersViewModelFactory(ITriggerActionsViewModelFactory triggerActionsViewModelFactory)
        {
            _triggerActionsViewModelFactory = triggerActionsViewModelFactory;
            // The field initializer for _factoryMethods has already run before this body, so the
            // dictionary exists here.
            _factoryMethods.Add(SaveTrigger.TypeName, (model, trigger, iconName, factory) => new SaveTriggerViewModel(model, trigger, iconName, factory));
            _factoryMethods.Add(ChangeTrigger.TypeName, (model, trigger, iconName, factory) => new ChangeTriggerViewModel(model, trigger, iconName, factory));
            _factoryMethods.Add(ReadTrigger.TypeName, (model, trigger, iconName, factory) => new ReadTriggerViewModel(model, trigger, iconName, factory));
        }

        private readonly Dictionary<string, Func<TriggersEditorViewModel, ITrigger, string, ITriggerActionsViewModelFactory, TriggerViewModel>> _factoryMethods = new Dictionary<string, Func<TriggersEditorViewModel, ITrigger, string, ITriggerActionsViewModelFactory, TriggerViewModel>>();
        
        public TriggerViewModel CreateViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName)
        {
            // An unregistered type name is not an error; it simply gets the base TriggerViewModel.
            if (_factoryMethods.ContainsKey(trigger.GetTypeName()))
            {
                return _factoryMethods[trigger.GetTypeName()](triggersEditorViewModel, trigger, iconName, _triggerActionsViewModelFactory);
            }
            return new TriggerViewModel(triggersEditorViewModel, trigger, iconName, _triggerActionsViewModelFactory);
        }

        public void RegisterActionVewModel(string type, Func<TriggersEditorViewModel, ITrigger, string, ITriggerActionsViewModelFactory, TriggerViewModel> func)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so registering a name
            // twice fails, including any of the three names registered in the constructor.
            _factoryMethods.Add(type, func);
        }

        private readonly List<Func<PropertyDefinition>> _additionalPropertyDefinitions = new List<Func<PropertyDefinition>>();
        public void AddPropertyDefinition(Func<PropertyDefinition> propertyDefinition)
        {
            _additionalPropertyDefinitions.Add(propertyDefinition);
        }

        public IEnumerable<PropertyDefinitionBase> GetAdditionalPropertyDefinitions()
        {
            // Evaluated lazily: each enumeration calls every delegate again, so callers get new
            // PropertyDefinition objects every time they enumerate.
            return _additionalPropertyDefinitions.Select(it => it());
        }
    }
}
