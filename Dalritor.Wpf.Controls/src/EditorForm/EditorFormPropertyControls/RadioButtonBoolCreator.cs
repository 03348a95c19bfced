/*
 * Obsolete abstract base for creators that edit bool properties with radio buttons; it fixes only
 * the name and the bool-only type test, leaving the control and the value handling to subclasses.
 */
using System;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    [Obsolete]
    internal abstract class RadioButtonBoolCreator : EditorFormControlCreator
    {
        public override string Name =>
            "RadioButtonBool";

        public override bool CanUseForProperty(IRuntimePropertyInfo property) =>
            CanUseForType(property.PropertyType);

        public override bool CanUseForType(EntityType entityType) =>
            entityType.SystemType == typeof(bool);
    }
}
