/*
 * Supplies the add, edit and remove commands for a grid of switch cases, plus a default edit
 * command, with each action calling into the grid control. The current selection arrives as an int
 * array in the context data, and edit and remove are enabled only when exactly one row is
 * selected. Add and edit open a modal case editor set up from the owning switch editor form's case
 * and result types. Cancelling returns null; otherwise the edited case view goes back to the
 * control.
 */
using System.Collections.Generic;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Common;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Common.Resource.Properties;
using Dalritor.Wpf.Controls.Controls.Express;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    internal class ExpressGridSwitchesCommandProvider : ExpressGridControlCommandProvider
    {
        /// <summary>
        /// Resource assembly name passed to ImageResourceHelper for every command icon.
        /// </summary>
        private const string resourceName = "Dalritor.Common.Resource";

        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly ExpressGridSwitchCasesControl _control;
        private readonly SwitchFunctionEditorForm _form;
        private readonly EntityTypeContext _entityTypes;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IFormManager _formManager;

        /// <summary>
        /// The control is passed to the base provider as well as kept here, because commands call
        /// its AddItem, EditItem, RemoveItem and GetData.
        /// </summary>
        public ExpressGridSwitchesCommandProvider(IUIApplicationService uiApplicationService, IExpressionEditorFactory expressionEditorFactory, ExpressGridSwitchCasesControl control, SwitchFunctionEditorForm form, EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IFormManager formManager)
            : base(control)
        {
            _uiApplicationService = uiApplicationService;
            _expressionEditorFactory = expressionEditorFactory;
            _control = control;
            _form = form;
            _entityTypes = entityTypes;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _formManager = formManager;
        }

        public override IEnumerable<ICommand> GetCommands(object sender, DataEventArgs<object> context)
        {
            var list = new List<ICommand>();
            // Null or non-int[] data is treated as no selection. The index is set only for a
            // single selection: {3} gives 3, while {1, 4} or {} gives -1.
            var selectedIndexes = context.Data as int[] ?? new int[0];
            var index = selectedIndexes.Length == 1 ? selectedIndexes[0] : -1;
            // Add is always enabled and hands the control the parameterless EditCase, so a new
            // case starts from a blank view.
            list.Add(new DelegateCommand("01_add", () => { _control.AddItem(EditCase); }, ImageResourceHelper.GetImage(@"Image/new_dalritor/add_new_item_16.png", resourceName), ImageResourceHelper.GetImage(@"Image/new_dalritor/add_new_item_32.png", resourceName), Resources.BaseActions_AddCommandText));
            // Edit and remove are bound to the computed index and disabled when it is -1, so their
            // actions never run without a single selection.
            list.Add(new DelegateCommand<int>("02_edit", (c) => { _control.EditItem(c, EditCase); }, index, ImageResourceHelper.GetImage(@"Image/new_dalritor/edit_entity_16.png", resourceName), ImageResourceHelper.GetImage(@"Image/new_dalritor/edit_entity_32.png", resourceName), Resources.BaseActions_EditCommandText) { Enabled = index >= 0 });
            list.Add(new DelegateCommand<int>("03_remove", (c) => { _control.RemoveItem(c); }, index, ImageResourceHelper.GetImage(@"Image/new_dalritor/delete_medium_16.png", resourceName), ImageResourceHelper.GetImage(@"Image/new_dalritor/delete_medium_32.png", resourceName), Resources.BaseActions_RemoveCommandText) { Enabled = index >= 0 });

            return list;
        }

        public override ICommand GetDefaultCommand(object sender, DataEventArgs<object> context)
        {
            // Uses the same single-selection rule as GetCommands, so the default command matches
            // the enabled edit command.
            var index = context.Data is int[] indexes && indexes.Length == 1 ? indexes[0] : -1;
            // Falls back to the base default command when there is no single selection or the
            // selected row returns no data.
            if (index < 0 || _control.GetData(index) is null)
            {
                return base.GetDefaultCommand(sender, context);
            }
            // Enabled is always true here, since index was already checked to be non-negative.
            return new DelegateCommand<int>("02_edit", (c) => { _control.EditItem(c, EditCase); }, index, ImageResourceHelper.GetImage(@"Image/new_dalritor/edit_entity_16.png", resourceName), ImageResourceHelper.GetImage(@"Image/new_dalritor/edit_entity_32.png", resourceName), Resources.BaseActions_EditCommandText) { Enabled = index >= 0 };
        }

        /// <summary>
        /// Builds a blank case with an empty list of option expressions and an empty result
        /// expression.
        /// </summary>
        private CaseFunctionView EditCase()
        {
            var caseView = new CaseFunctionView(new List<EntityFilter.Expression>(), EntityFilter.Expression.Empty, _entityTypes, _expressionConverter);
            return EditCase(caseView);
        }

        /// <summary>
        /// Returns the edited view, or null on cancel, which the control receives from its
        /// callback.
        /// </summary>
        private CaseFunctionView EditCase(CaseFunctionView caseView)
        {
            using (var editor = new CaseFunctionEditorForm(_expressionEditorFactory, _entityManager, _uiApplicationService, _expressionEvaluator, _expressionParsing, _expressionConverter))
            {
                // Case and result types come from the owning switch editor form, and multi-option
                // support is copied from the grid control.
                editor.Init(_form.CaseType, _form.ResultType, _entityTypes);
                editor.AllowMultiOptions = _control.AllowMultiOptions;
                editor.Value = caseView;
                var result = editor.ShowDalritorDialog(_formManager);
                // Only Cancel yields null; any other dialog result returns the editor's value
                // before the using block disposes the form.
                if (result == DalritorDialogResult.Cancel)
                {
                    return null;
                }
                return editor.Value;
            }
        }
    }
}
