/*
 * Dialog that edits one case of a switch function: a grid of the case's values and one result
 * expression. The caller creates it, calls Init with the value type, the result type and the
 * entity type context, then sets Value, shows the dialog and reads Value back. The values grid is
 * edited inside ExpressGridCaseOptionsControl. The result is kept in _result and changes only
 * through the expression editor opened by the button beside the read-only result box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Controls;
using DockStyle = System.Windows.Forms.DockStyle;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    /// <summary>
    /// Окно редактирования варианта функции выбора: значения (условия) варианта и его результат
    /// </summary>
    public class CaseFunctionEditorForm : Form
    {
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionConverter _expressionConverter;
        private readonly ExpressGridCaseOptionsControl _optionsControl;
        private readonly TextBox _resultEdit;
        /// <summary>
        /// Set by Init and read by both halves of Value and by the result editor, so Init has to
        /// run before Value is set.
        /// </summary>
        private EntityTypeContext _entityTypes;
        private ExpressionType _resultType;
        /// <summary>
        /// Starts as Expression.Empty so that reading Value or opening the result editor works even
        /// if Value was never set.
        /// </summary>
        private Expression _result = Expression.Empty;

        public CaseFunctionEditorForm(
            IExpressionEditorFactory expressionEditorFactory,
            IEntityManager entityManager,
            IUIApplicationService uiApplicationService,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _expressionConverter = expressionConverter;

            _optionsControl = new ExpressGridCaseOptionsControl(expressionEditorFactory, expressionConverter) { Dock = DockStyle.Fill };
            var optionsGroup = new GroupBox { Text = "Значения", Dock = DockStyle.Fill };
            optionsGroup.Controls.Add(_optionsControl);

            // Read-only, so its text changes only through the Value setter or after the result
            // editor returns a new expression.
            _resultEdit = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            var resultEditButton = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            resultEditButton.Click += resultEditButton_Click;
            var resultGroup = new GroupBox { Text = "Результат", Dock = DockStyle.Bottom, Height = 50 };
            resultGroup.Controls.Add(_resultEdit);
            resultGroup.Controls.Add(resultEditButton);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Controls.Add(okButton);

            Controls.Add(optionsGroup);
            Controls.Add(resultGroup);
            Controls.Add(buttonsPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = "Вариант";
            ClientSize = new System.Drawing.Size(500, 350);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Разрешено ли несколько значений в варианте
        /// </summary>
        public bool AllowMultiOptions
        {
            get => _optionsControl.AllowMultiOptions;
            set => _optionsControl.AllowMultiOptions = value;
        }

        /// <summary>
        /// Инициализация: тип значений варианта, тип результата и контекст типов сущностей
        /// </summary>
        public void Init(ExpressionType caseType, ExpressionType resultType, EntityTypeContext entityTypes)
        {
            _resultType = resultType;
            _entityTypes = entityTypes;
            _optionsControl.Init(caseType, entityTypes);
        }

        /// <summary>
        /// Редактируемый вариант
        /// </summary>
        public CaseFunctionView Value
        {
            get
            {
                // Each read builds a new CaseFunctionView from the grid's current rows and the
                // current result.
                return new CaseFunctionView(_optionsControl.DataSource.Select(it => it.Option).ToList(), _result, _entityTypes, _expressionConverter);
            }
            set
            {
                // Each option is wrapped with _entityTypes as it is at this moment, which is one
                // reason Init comes first.
                _optionsControl.DataSource = value.Options.Select(it => new CaseOptionView(it, _entityTypes, _expressionConverter)).ToList();
                _result = value.Result;
                _resultEdit.Text = value.ResultString;
            }
        }

        private void resultEditButton_Click(object sender, EventArgs e)
        {
            // The editor is made for the current entity context and disposed when the block ends,
            // whether or not the user confirms.
            using (var expressionEditor = _expressionEditorFactory.CreateExpressionEditorControl(_entityTypes))
            {
                // The result of a case must match the type of the whole switch function.
                expressionEditor.ReturnType = _resultType;
                expressionEditor.SetExpression(_result);

                // The form's caption is passed as the editor's title; on Cancel the previous
                // result and its text stay unchanged.
                if (expressionEditor.ShowDialog(Text) == DalritorDialogResult.Cancel)
                {
                    return;
                }

                _result = expressionEditor.GetExpression();
                // The box shows the display form of the new expression, converted in the same
                // entity context.
                _resultEdit.Text = _expressionConverter.ExpressionSystemToDisplay(_result, _entityTypes);
            }
        }
    }
}
