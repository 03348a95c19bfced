/*
 * Supplies the add, edit and remove commands for the grid of case options, plus its default
 * command, and all of them act on the owning control. Each call reads the selection from the
 * context and builds new command objects. Each command hands the control an editing callback,
 * which opens an expression editor dialog set to the switch's case type and returns a new
 * CaseOptionView, or null on cancel. Adding is disabled once one option exists, unless the control
 * allows several.
 */
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Controls.Express;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    internal class ExpressGridCaseOptionsCommandProvider : ExpressGridControlCommandProvider
    {
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly ExpressGridCaseOptionsControl _control;
        private readonly ExpressionType _caseType;
        private readonly EntityTypeContext _entityTypes;
        private readonly IExpressionConverter _expressionConverter;

        public ExpressGridCaseOptionsCommandProvider(IExpressionEditorFactory expressionEditorFactory, ExpressGridCaseOptionsControl control, ExpressionType caseType, EntityTypeContext entityTypes, IExpressionConverter expressionConverter)
            : base(control)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _control = control;
            _caseType = caseType;
            _entityTypes = entityTypes;
            _expressionConverter = expressionConverter;
        }

        public override IEnumerable<ICommand> GetCommands(object sender, DataEventArgs<object> context)
        {
            List<ICommand> result = new List<ICommand>();
            // Only a selection of exactly one row counts: {3} gives 3, while {1, 4}, an empty
            // array or data that is not an int array gives -1.
            int selectedRow = (context.Data as int[] ?? new int[0]).Length == 1 ? (context.Data as int[])?[0] ?? -1 : -1;

            // Enabled while the control allows several options or the grid is still empty, so in
            // single-option mode a second option cannot be added.
            result.Add(new DelegateCommand("01_add", () => _control.AddItem(EditOption), ImageResourceHelper.GetImage("Image/new_dalritor/add_new_item_16.png", "Dalritor.Common.Resource"), ImageResourceHelper.GetImage("Image/new_dalritor/add_new_item_32.png", "Dalritor.Common.Resource"), Resources.BaseActions_AddCommandText)
            {
                Enabled = _control.AllowMultiOptions || _control.DataSource.Count == 0
            });
            // Edit and remove both take selectedRow as their argument and are disabled when it is
            // -1.
            result.Add(new DelegateCommand<int>("02_edit", index => _control.EditItem(index, EditOption), selectedRow, ImageResourceHelper.GetImage("Image/new_dalritor/edit_entity_16.png", "Dalritor.Common.Resource"), ImageResourceHelper.GetImage("Image/new_dalritor/edit_entity_32.png", "Dalritor.Common.Resource"), Resources.BaseActions_EditCommandText)
            {
                Enabled = selectedRow >= 0
            });

            result.Add(new DelegateCommand<int>("03_remove", index => _control.RemoveItem(index), selectedRow, ImageResourceHelper.GetImage("Image/new_dalritor/delete_medium_16.png", "Dalritor.Common.Resource"), ImageResourceHelper.GetImage("Image/new_dalritor/delete_medium_32.png", "Dalritor.Common.Resource"), Resources.BaseActions_RemoveCommandText)
            {
                Enabled = selectedRow >= 0
            });

            return result;
        }

        public override ICommand GetDefaultCommand(object sender, DataEventArgs<object> context)
        {
            int selectedRow = (context.Data as int[] ?? new int[0]).Length == 1 ? (context.Data as int[])?[0] ?? -1 : -1;
            // The default command is edit only when exactly one row is selected and GetData
            // returns a value for it; otherwise the base class supplies the default command.
            return selectedRow >= 0 && _control.GetData(selectedRow) != null
                ? new DelegateCommand<int>("02_edit", index => _control.EditItem(index, EditOption), selectedRow, ImageResourceHelper.GetImage("Image/new_dalritor/edit_entity_16.png", "Dalritor.Common.Resource"), ImageResourceHelper.GetImage("Image/new_dalritor/edit_entity_32.png", "Dalritor.Common.Resource"), Resources.BaseActions_EditCommandText)
                {
                    Enabled = selectedRow >= 0
                }
                : base.GetDefaultCommand(sender, context);
        }

        private CaseOptionView EditOption()
        {
            // Starting from Expression.Empty makes the editor open blank when a new option is
            // being added.
            CaseOptionView selectedDataOption = new CaseOptionView(Expression.Empty, _entityTypes, _expressionConverter);
            return EditOption(selectedDataOption);
        }

        private CaseOptionView EditOption(CaseOptionView option)
        {
            // The editor is disposed when the using block ends, after its expression has been read
            // into the new view.
            using (IExpressionEditorControl expressEditor = _expressionEditorFactory.CreateExpressionEditorControl(_entityTypes))
            {
                expressEditor.ReturnType = _caseType;
                expressEditor.SetExpression(option.Option);

                // Any dialog result other than Cancel counts as acceptance; the edited option
                // comes back as a new view, and the view passed in is left unchanged.
                return expressEditor.ShowDialog() == DalritorDialogResult.Cancel
                    ? null
                    : new CaseOptionView(expressEditor.GetExpression(), _entityTypes, _expressionConverter);
            }
        }
    }
}
