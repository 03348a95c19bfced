/*
 * Prepares the IronPython engine behind the script editor: one engine and one scope per view
 * model, filled first with the window's own commands and then with the actions that the script
 * action repository supplies, each one put in under its name through SetVariable.
 */
using System;
using IronPython.Hosting;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    public partial class MessageWindowViewModel
    {
        /// <summary>
        /// Creates the Python engine of the script editor once, and puts into its scope the
        /// commands of this window and the script actions registered by the modules; each command
        /// is also listed in ScriptCommandsSource.
        /// </summary>
        private void InitializeScriptEngine()
        {
            // A second call returns at once, keeping the engine, scope and listed commands from
            // the first call.
            if (this._engine != null)
            {
                return;
            }

            this._engine = Python.CreateEngine();
            this._scope = this._engine.CreateScope();
            // The command list is emptied before the SetVariable calls below fill it again.
            this.ScriptCommandsSource.Clear();

            this.SetVariable(this._scope, "WriteToLog", new Action<string>(this.WriteToLog));
            this.SetVariable(this._scope, "ListModels", new Action(this.ListModels));
            this.SetVariable(this._scope, "ProvideStructure", new Action(this.ProvideStructure));
            this.SetVariable(this._scope, "ProvideCalculated", new Action(this.ProvideCalcuated));
            this.SetVariable(this._scope, "FullTextView", new Action(this.DoFullTextView));
            this.SetVariable(this._scope, "CreateUpdateAllCalculated", new Action(this.CreateUpdateAllCalculated));
            this.SetVariable(this._scope, "MakeTypeAsSystem", new Action<string>(this.MakeTypeAsSystem));
            this.SetVariable(this._scope, "MakeTypeAsNonSystem", new Action<string>(this.MakeTypeAsNonSystem));
            this.SetVariable(this._scope, "ClearUnusedEntities", new Action(this.ClearUnusedEntities));
            this.SetVariable(this._scope, "EncryptString", new Action<string>(this.EncryptString));
            this.SetVariable(this._scope, "SetTempDirectory", new Action<string>(this.SetTempDirectory));
            this.SetVariable(this._scope, "Clear", new Action(this.Clear));
            this.SetVariable(this._scope, "Test", new Action(this.Test));

            // Module actions are added after the built-in commands, each under the key the
            // repository gives it.
            foreach (var action in this._scriptActionRepository.GetActions())
            {
                this.SetVariable(this._scope, action.Key, action.Value);
            }
        }
    }
}
