// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ComboBoxEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A drop-down list editor.</summary>
    public class ComboBoxEdit : LookUpEditBase
    {
        protected override Settings.BaseEditSettings CreateEditorSettings()
        {
            return new Settings.ComboBoxEditSettings();
        }
    }
}
