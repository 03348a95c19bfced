/*
 * Runs a modal WinForms dialog that edits a switch-style function in one of two forms: a value
 * switch at radio index 0, which builds a SwitchFunction from a value, a case list and a default
 * result, or a search switch at index 1, which builds a SwitchSearchFunction from cases and a
 * default result only. Init loads an existing function, or an empty one of the requested type,
 * into the fields and the cases grid. The two edit buttons open nested expression editors that
 * replace _value or _defaultResult. The OK handler keeps the dialog open while a required part is
 * empty. Result builds a new function from the current fields and grid rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit;
using Dalritor.Wpf.Controls.Properties;
using ButtonsType = Dalritor.Core.Components.ButtonsType;
using IContainer = System.ComponentModel.IContainer;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    /// <summary>
    /// Окно редактирования функции выбора из перечня
    /// </summary>
    public class SwitchFunctionEditorForm : Form
    {
        /// <summary>
        /// These services are kept mainly so InitializeComponent can pass them to the cases grid
        /// control it constructs.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly ExpressionHelper _expressionHelper;
        private readonly IExpressionConverter _expresionConverter;
        private readonly IFormManager _formManager;
        /// <summary>
        /// Set by Init and used by every nested editor and every display conversion, so Init must
        /// run before any button is used.
        /// </summary>
        private EntityTypeContext _entityTypes;
        /// <summary>
        /// Meaningful only for the value switch; the search form never reads or writes it except
        /// when it is cleared.
        /// </summary>
        private Expression _value;
        private Expression _defaultResult;

        /// <inheritdoc />
        public SwitchFunctionEditorForm(
            IUIApplicationService uiApplicationService,
            IDataStructService dataStructService,
            IExpressionEditorFactory expressionEditorFactory,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionConverter expresionConverter,
            IFormManager formManager)
        {
            _uiApplicationService = uiApplicationService;
            _expressionEditorFactory = expressionEditorFactory;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expresionConverter = expresionConverter;
            _formManager = formManager;
            // Must run after the service fields above are assigned, because the cases control is
            // constructed inside it from those fields; calling it earlier would pass nulls.
            InitializeComponent();
            // Built from the current data model; it supplies the case type in UpdateCaseType and
            // in the value editor handler.
            _expressionHelper = new ExpressionHelper(dataStructService.GetModel());
        }

        /// <summary>
        /// Возвращает тип результата выражения
        /// </summary>
        internal ExpressionType ResultType { get; private set; }

        /// <summary>
        /// Возвращает тип выбора
        /// </summary>
        internal ExpressionType CaseType { get; private set; }

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        /// <param name="function">Функция выбора</param>
        /// <param name="expressionType">Тип выражения</param>
        /// <param name="resultType">Тип функции выбора</param>
        /// <param name="entityTypes">Контекст типов сущностей</param>
        public void Init(FunctionExpression function, Type expressionType, ExpressionType resultType, EntityTypeContext entityTypes)
        {
            // At most one of these casts succeeds; both are null when a new function is being
            // created.
            var switchFunction = function as SwitchFunction;
            var switchSearchFunction = function as SwitchSearchFunction;

            ResultType = resultType;
            _entityTypes = entityTypes;

            resultTypeEdit.Text = resultType.GetCaption();
            // The form passes itself to the grid, which exposes ResultType and CaseType to it.
            // This happens before any DataSource assignment below.
            casesControl.Init(this, entityTypes);

            if (switchFunction != null)
            {
                // The index is set before the fields are loaded. If this changes the selection,
                // the change handler clears every field, so assigning the values afterwards keeps
                // them.
                switchTypeRadioGroup.SelectedIndex = 0;
                _value = switchFunction.Value;
                _defaultResult = switchFunction.DefaultResult;
                valueEdit.Text = _expresionConverter.ExpressionSystemToDisplay(_value, _entityTypes);
                // OfType skips any operand that is not a CaseFunction. Each case becomes one grid
                // row holding a copy of its option list and its result.
                casesControl.DataSource =
                    switchFunction.Cases.Operands.OfType<CaseFunction>()
                        .Select(op => new CaseFunctionView(op.Options.Operands.ToList(), op.Result, _entityTypes, _expresionConverter))
                        .ToList();
                defaultResultEdit.Text = _expresionConverter.ExpressionSystemToDisplay(_defaultResult, _entityTypes);
            }
            else if (switchSearchFunction != null)
            {
                switchTypeRadioGroup.SelectedIndex = 1;
                _defaultResult = switchSearchFunction.DefaultResult;
                // The search form has no value to test, so the value box is blanked.
                valueEdit.Text = string.Empty;
                casesControl.DataSource =
                    switchSearchFunction.Cases.Operands.OfType<CaseFunction>()
                        .Select(op => new CaseFunctionView(op.Options.Operands.ToList(), op.Result, _entityTypes, _expresionConverter))
                        .ToList();
                defaultResultEdit.Text = _expresionConverter.ExpressionSystemToDisplay(_defaultResult, _entityTypes);
            }
            else if (expressionType == typeof(SwitchFunction))
            {
                // Creating a new function only selects the variant; the fields stay as the change
                // handler left them.
                switchTypeRadioGroup.SelectedIndex = 0;
            }
            else if (expressionType == typeof(SwitchSearchFunction))
            {
                switchTypeRadioGroup.SelectedIndex = 1;
            }
            else
            {
                // Reached when the function is neither variant and the requested type names
                // neither editor.
                throw new ArgumentException(@"Invalid function and function type for Switch/SwitchSearch function editor!");
            }

            // Runs last so the case type reflects the value just loaded.
            UpdateCaseType();
        }

        /// <summary>
        /// Возвращает созданную функцию выбора
        /// </summary>
        public FunctionExpression Result
        {
            get
            {
                // Index 0 means the value switch. A new function is built on every read, so later
                // grid edits show up in the next read.
                if (switchTypeRadioGroup.SelectedIndex == 0)
                {
                    // Each grid row is wrapped again as a CaseFunction. For example, rows ([1,2] →
                    // A) and ([3] → B) give a case list of two items, where the first has a
                    // two-item options list.
                    return new SwitchFunction(_value,
                        new MultyListExpression(casesControl.DataSource
                            .Select(it => new CaseFunction(new MultyListExpression(it.Options.ToArray()), it.Result))
                            .Cast<Expression>()
                            .ToArray()),
                        _defaultResult);
                }

                return new SwitchSearchFunction(
                    new MultyListExpression(casesControl.DataSource
                        .Select(it => new CaseFunction(new MultyListExpression(it.Options.ToArray()), it.Result))
                        .Cast<Expression>()
                        .ToArray()),
                    _defaultResult);
            }
        }

        private void editValueButton_Click(object sender, EventArgs e)
        {
            // The value may be of any type. On cancel the old value, text and case type stay as
            // they were.
            using (var expressionEditor = _expressionEditorFactory.CreateExpressionEditorControl(_entityTypes))
            {
                expressionEditor.ReturnType = ExpressionType.AnyType();
                expressionEditor.SetExpression(_value);

                if (expressionEditor.ShowDialog(Text) == DalritorDialogResult.Cancel)
                {
                    return;
                }

                _value = expressionEditor.GetExpression();
                valueEdit.Text = _expresionConverter.ExpressionSystemToDisplay(_value, _entityTypes);
                // Updates the case type directly, the same way UpdateCaseType does for the value
                // switch. The value group is enabled only in that mode.
                CaseType = _expressionHelper.GetPossibleType(_value, _entityTypes);
            }
        }

        private void defaultResultEditButton_Click(object sender, EventArgs e)
        {
            using (var expressionEditor = _expressionEditorFactory.CreateExpressionEditorControl(_entityTypes))
            {
                // Unlike the value, the default result is constrained to the function's declared
                // result type.
                expressionEditor.ReturnType = ResultType;
                expressionEditor.SetExpression(_defaultResult);

                if (expressionEditor.ShowDialog(Text) == DalritorDialogResult.Cancel)
                {
                    return;
                }

                _defaultResult = expressionEditor.GetExpression();
                defaultResultEdit.Text = _expresionConverter.ExpressionSystemToDisplay(_defaultResult, _entityTypes);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // okButton carries DialogResult.OK. Setting None here cancels the close so the user
            // can fix the input. The value is checked first and only in value-switch mode.
            if (switchTypeRadioGroup.SelectedIndex == 0 && _value.IsEmpty())
            {
                _uiApplicationService.ShowMessage(Resources.SwitchFunctionEditor_ValueEmpty, Text);
                DialogResult = DialogResult.None;
                return;
            }

            // The default result is required in both modes.
            if (_defaultResult.IsEmpty())
            {
                _uiApplicationService.ShowMessage(Resources.SwitchFunctionEditor_DefaultResultEmpty, Text);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Switching variants discards the value, the default result and every case, because the
        /// two forms are not converted into each other.
        /// </summary>
        private void switchTypeRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            _value = Dalritor.Core.DataStruct.EntityFilter.Expression.Empty;
            _defaultResult = Dalritor.Core.DataStruct.EntityFilter.Expression.Empty;
            valueEdit.Text = string.Empty;
            casesControl.DataSource = new List<CaseFunctionView>();
            defaultResultEdit.Text = string.Empty;

            var isSwitchFunction = switchTypeRadioGroup.SelectedIndex == 0;
            valueGroupControl.Enabled = isSwitchFunction;
            // Only the value switch lets a case list several options.
            casesControl.AllowMultiOptions = isSwitchFunction;

            Text = isSwitchFunction
                ? Resources.SwitchFunctionEditor_SwitchFunctionEditorCaption
                : Resources.SwitchFunctionEditor_SwitchSearchFunctionEditorCaption;
            
            UpdateCaseType();
        }

        /// <summary>
        /// In value mode the case type comes from the type of _value. In search mode it is the
        /// helper's BoolType.
        /// </summary>
        private void UpdateCaseType()
        {
            var isSwitchFunction = switchTypeRadioGroup.SelectedIndex == 0;

            CaseType = isSwitchFunction
                ? _expressionHelper.GetPossibleType(_value, _entityTypes)
                : _expressionHelper.BoolType;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout code. The cases grid is created with the service fields, the OK
        /// and Cancel buttons double as AcceptButton and CancelButton, and the radio group gets two
        /// items whose order matches indexes 0 and 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwitchFunctionEditorForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.resultTypeEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.valueGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.editValueButton = new DevExpress.XtraEditors.SimpleButton();
            this.valueEdit = new DevExpress.XtraEditors.MemoEdit();
            this.defaultResultGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.defaultResultEditButton = new DevExpress.XtraEditors.SimpleButton();
            this.defaultResultEdit = new DevExpress.XtraEditors.MemoEdit();
            this.casesGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.casesControl = new Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit.ExpressGridSwitchCasesControl(this._uiApplicationService, this._expressionEditorFactory, this._entityManager, this._expressionEvaluator, this._expressionParsing, this._expresionConverter, this._formManager);
            this.switchTypeRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.resultTypeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueGroupControl)).BeginInit();
            this.valueGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.valueEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultResultGroupControl)).BeginInit();
            this.defaultResultGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defaultResultEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.casesGroupControl)).BeginInit();
            this.casesGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.switchTypeRadioGroup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            // 
            // resultTypeEdit
            // 
            resources.ApplyResources(this.resultTypeEdit, "resultTypeEdit");
            this.resultTypeEdit.Name = "resultTypeEdit";
            this.resultTypeEdit.Properties.AccessibleDescription = resources.GetString("resultTypeEdit.Properties.AccessibleDescription");
            this.resultTypeEdit.Properties.AccessibleName = resources.GetString("resultTypeEdit.Properties.AccessibleName");
            this.resultTypeEdit.Properties.AutoHeight = ((bool)(resources.GetObject("resultTypeEdit.Properties.AutoHeight")));
            this.resultTypeEdit.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("resultTypeEdit.Properties.Mask.AutoComplete")));
            this.resultTypeEdit.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("resultTypeEdit.Properties.Mask.BeepOnError")));
            this.resultTypeEdit.Properties.Mask.EditMask = resources.GetString("resultTypeEdit.Properties.Mask.EditMask");
            this.resultTypeEdit.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("resultTypeEdit.Properties.Mask.IgnoreMaskBlank")));
            this.resultTypeEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("resultTypeEdit.Properties.Mask.MaskType")));
            this.resultTypeEdit.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("resultTypeEdit.Properties.Mask.PlaceHolder")));
            this.resultTypeEdit.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("resultTypeEdit.Properties.Mask.SaveLiteral")));
            this.resultTypeEdit.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("resultTypeEdit.Properties.Mask.ShowPlaceHolders")));
            this.resultTypeEdit.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("resultTypeEdit.Properties.Mask.UseMaskAsDisplayFormat")));
            this.resultTypeEdit.Properties.NullValuePrompt = resources.GetString("resultTypeEdit.Properties.NullValuePrompt");
            this.resultTypeEdit.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("resultTypeEdit.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // valueGroupControl
            // 
            resources.ApplyResources(this.valueGroupControl, "valueGroupControl");
            this.valueGroupControl.Controls.Add(this.editValueButton);
            this.valueGroupControl.Controls.Add(this.valueEdit);
            this.valueGroupControl.Name = "valueGroupControl";
            // 
            // editValueButton
            // 
            resources.ApplyResources(this.editValueButton, "editValueButton");
            this.editValueButton.Name = "editValueButton";
            this.editValueButton.Click += new System.EventHandler(this.editValueButton_Click);
            // 
            // valueEdit
            // 
            resources.ApplyResources(this.valueEdit, "valueEdit");
            this.valueEdit.Name = "valueEdit";
            this.valueEdit.Properties.AccessibleDescription = resources.GetString("valueEdit.Properties.AccessibleDescription");
            this.valueEdit.Properties.AccessibleName = resources.GetString("valueEdit.Properties.AccessibleName");
            this.valueEdit.Properties.NullValuePrompt = resources.GetString("valueEdit.Properties.NullValuePrompt");
            this.valueEdit.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("valueEdit.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // defaultResultGroupControl
            // 
            resources.ApplyResources(this.defaultResultGroupControl, "defaultResultGroupControl");
            this.defaultResultGroupControl.Controls.Add(this.defaultResultEditButton);
            this.defaultResultGroupControl.Controls.Add(this.defaultResultEdit);
            this.defaultResultGroupControl.Name = "defaultResultGroupControl";
            // 
            // defaultResultEditButton
            // 
            resources.ApplyResources(this.defaultResultEditButton, "defaultResultEditButton");
            this.defaultResultEditButton.Name = "defaultResultEditButton";
            this.defaultResultEditButton.Click += new System.EventHandler(this.defaultResultEditButton_Click);
            // 
            // defaultResultEdit
            // 
            resources.ApplyResources(this.defaultResultEdit, "defaultResultEdit");
            this.defaultResultEdit.Name = "defaultResultEdit";
            this.defaultResultEdit.Properties.AccessibleDescription = resources.GetString("defaultResultEdit.Properties.AccessibleDescription");
            this.defaultResultEdit.Properties.AccessibleName = resources.GetString("defaultResultEdit.Properties.AccessibleName");
            this.defaultResultEdit.Properties.NullValuePrompt = resources.GetString("defaultResultEdit.Properties.NullValuePrompt");
            this.defaultResultEdit.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("defaultResultEdit.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // casesGroupControl
            // 
            resources.ApplyResources(this.casesGroupControl, "casesGroupControl");
            this.casesGroupControl.Controls.Add(this.casesControl);
            this.casesGroupControl.Name = "casesGroupControl";
            // 
            // casesControl
            // 
            resources.ApplyResources(this.casesControl, "casesControl");
            this.casesControl.Name = "casesControl";
            this.casesControl.NameValidator = null;
            // 
            // switchTypeRadioGroup
            // 
            resources.ApplyResources(this.switchTypeRadioGroup, "switchTypeRadioGroup");
            this.switchTypeRadioGroup.Name = "switchTypeRadioGroup";
            this.switchTypeRadioGroup.Properties.AccessibleDescription = resources.GetString("switchTypeRadioGroup.Properties.AccessibleDescription");
            this.switchTypeRadioGroup.Properties.AccessibleName = resources.GetString("switchTypeRadioGroup.Properties.AccessibleName");
            this.switchTypeRadioGroup.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("switchTypeRadioGroup.Properties.Appearance.BackColor")));
            this.switchTypeRadioGroup.Properties.Appearance.FontSizeDelta = ((int)(resources.GetObject("switchTypeRadioGroup.Properties.Appearance.FontSizeDelta")));
            this.switchTypeRadioGroup.Properties.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("switchTypeRadioGroup.Properties.Appearance.FontStyleDelta")));
            this.switchTypeRadioGroup.Properties.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("switchTypeRadioGroup.Properties.Appearance.GradientMode")));
            this.switchTypeRadioGroup.Properties.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("switchTypeRadioGroup.Properties.Appearance.Image")));
            this.switchTypeRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this.switchTypeRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.switchTypeRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("switchTypeRadioGroup.Properties.Items"), resources.GetString("switchTypeRadioGroup.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("switchTypeRadioGroup.Properties.Items2"), resources.GetString("switchTypeRadioGroup.Properties.Items3"))});
            this.switchTypeRadioGroup.SelectedIndexChanged += new System.EventHandler(this.switchTypeRadioGroup_SelectedIndexChanged);
            // 
            // SwitchFunctionEditorForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.switchTypeRadioGroup);
            this.Controls.Add(this.casesGroupControl);
            this.Controls.Add(this.defaultResultGroupControl);
            this.Controls.Add(this.valueGroupControl);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.resultTypeEdit);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SwitchFunctionEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.resultTypeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueGroupControl)).EndInit();
            this.valueGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.valueEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultResultGroupControl)).EndInit();
            this.defaultResultGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.defaultResultEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.casesGroupControl)).EndInit();
            this.casesGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.switchTypeRadioGroup.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.TextEdit resultTypeEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.GroupControl valueGroupControl;
        private DevExpress.XtraEditors.SimpleButton editValueButton;
        private DevExpress.XtraEditors.MemoEdit valueEdit;
        private DevExpress.XtraEditors.GroupControl defaultResultGroupControl;
        private DevExpress.XtraEditors.SimpleButton defaultResultEditButton;
        private DevExpress.XtraEditors.MemoEdit defaultResultEdit;
        /// <summary>
        /// The grid whose DataSource rows are read by Result and replaced by Init and the variant
        /// change handler.
        /// </summary>
        private ExpressGridSwitchCasesControl casesControl;
        private DevExpress.XtraEditors.GroupControl casesGroupControl;
        private DevExpress.XtraEditors.RadioGroup switchTypeRadioGroup;
    }
}
