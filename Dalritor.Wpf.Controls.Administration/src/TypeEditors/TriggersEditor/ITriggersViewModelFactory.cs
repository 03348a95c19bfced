/*
 * Declares a factory that builds trigger view models from builders registered per string type, and
 * collects extra property grid definitions.
 */
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using System;
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public interface ITriggersViewModelFactory
    {
        TriggerViewModel CreateViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName);
        /// <summary>
        /// Each registered builder receives the editor view model, the trigger, an icon name and an
        /// ITriggerActionsViewModelFactory.
        /// </summary>
        void RegisterActionVewModel(string type, Func<TriggersEditorViewModel, ITrigger, string, ITriggerActionsViewModelFactory, TriggerViewModel> func);

        void AddPropertyDefinition(Func<PropertyDefinition> propertyDefinition);

        IEnumerable<PropertyDefinitionBase> GetAdditionalPropertyDefinitions();
    }
}
