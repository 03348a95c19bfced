/*
 * Edits a string pattern as a row of checked buttons inside ExpressionPanelControl; each operand
 * button is mapped in _buttonsData to a pattern token (a constant, a separator constant or a
 * property). Instances come only from CreatePatternEditorControl, which runs the private
 * constructor and then CreateButtons; OnCheckedButtonStateChanged touches the buttons created
 * there, so it must not run before them. The ExpressionString setter parses a pattern and appends
 * one button per argument of a PatternFunction. The getter reads the operand buttons in display
 * order, looks up their tokens and turns them back into a pattern presentation string.
 * GetExpression and SetExpression throw, so the string property is the only way in and out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Common;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.Controls.UI;
using Dalritor.Wpf.Controls.Controls.UniversityEditors;
using Dalritor.Wpf.Controls.Controls.UI;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using DockStyle = System.Windows.Forms.DockStyle;
using Point = System.Drawing.Point;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    /// <summary>
    /// Редактор форматных выражений
    /// </summary>
    public class StringExpressionEditorControl : BaseExpressionEditorControl, IStringExpressionEditorControl, IHelpControl
    {
        /// <summary>
        /// Display text that stands for a space; the separator menu shows this text, and the click
        /// handler replaces it with a real " ".
        /// </summary>
        private static readonly string _spaceSeparatorString = Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Space;

        private readonly EntityType _entityType;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IFormManager _formManager;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IEntityIconTable _entityIconTable;

        /// <summary>
        /// One separator menu item is made per entry; the first entry is the display text of a
        /// space, not the space itself.
        /// </summary>
        private readonly string[] _separators = new[] {_spaceSeparatorString, ".", ",", "-", ":", "(", ")"};

        /// <summary>
        /// Every operand button must have an entry here, because the ExpressionString getter
        /// indexes it directly and a missing key throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Control, Expression> _buttonsData = new Dictionary<Control, Expression>();


        #region Экземпляры контролов

        /// <summary>
        /// The operation buttons are created in CreateButtons, not in InitializeComponent, so they
        /// are null until that call.
        /// </summary>
        private Button _addButton;
        private Button _insertButton;

        private Button _propertyButton;
        private Button _separatorButton;
        private Button _textButton;

        private Button _deleteButton;
        private Button _formatButton;

        /// <summary>
        /// Stays null when CreateButtons is called with false, which is why
        /// OnCheckedButtonStateChanged checks it.
        /// </summary>
        private Button _functionButton;

        /// <summary>
        /// Owns the three context menus and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip separatorContextMenuStrip;
        private ContextMenuStrip propertyContextMenuStrip;
        private ContextMenuStrip functionContextMenuStrip;
        /// <summary>
        /// The panel that holds both the operation buttons and the operand buttons and tracks which
        /// operand button is active.
        /// </summary>
        private ExpressionPanelControl exprControl;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Создание объекта "редактор выражений, возвращающих строковое представление"
        /// Выражения могут содержать в себе свойства объектов, константы и пр.
        /// </summary>
        /// <param name="entityType">Тип данных</param>
        /// <param name="uiApplicationService">Сервис для работы с компиляцией</param>
        /// <param name="expressionEvaluator">Сервис для обработки SQL выражений</param>
        /// <param name="expressionParsing">Сервис для обработки SQL выражений</param>
        /// <param name="formManager">Менеджер форм</param>
        /// <param name="entityManager">Сервис для получения объекта по идентификатору</param>
        /// <param name="expressionConverter">Конвертер выражений</param>
        /// <param name="entityIconTable">Таблица идентификаторов иконок</param>
        /// <returns>Созданный объект</returns>
        public static StringExpressionEditorControl CreatePatternEditorControl(EntityType entityType, IUIApplicationService uiApplicationService, IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing, IFormManager formManager, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            // The constructor is private, so this is the only way to get an instance with its
            // buttons already created.
            StringExpressionEditorControl control = new StringExpressionEditorControl(entityType, uiApplicationService, expressionEvaluator, expressionParsing, formManager, entityManager, expressionConverter, entityIconTable);
            // Passing true also adds the function button.
            control.CreateButtons(true);

            return control;
        }

        /// <summary>
        /// Services are stored before InitializeComponent because it passes _expressionEvaluator
        /// and _expressionParsing into the new ExpressionPanelControl; reversing the order would
        /// hand it nulls.
        /// </summary>
        private StringExpressionEditorControl(EntityType entityType, IUIApplicationService uiApplicationService, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IFormManager formManager, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable) : base(uiApplicationService, formManager)
        {
            _entityType = entityType;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _formManager = formManager;
            _entityManager = entityManager;
            _expressionConverter = expressionConverter;
            _entityIconTable = entityIconTable;

            InitializeComponent();

            // Заполняю сепараторы
            foreach(string separator in _separators)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(separator);
                this.separatorContextMenuStrip.Items.Add(item);
            }
        }

        #endregion

        #region Создание кнопок

        /// <summary>
        /// Создать кнопки
        /// </summary>
        /// <param name="addFunction">Добавить функцию?</param>
        private void CreateButtons(bool addFunction)
        {
            // The property menu is filled from the entity type, with each item wired to
            // OnPropertyContextMenuItemClick; the two predicates are passed as they stand.
            this.exprControl.FillProperties(this.propertyContextMenuStrip.Items, this._entityType, new EventHandler(this.OnPropertyContextMenuItemClick), pi => true, pi => pi.PropertyType.IsReferenceType);

            // Add, Insert and Delete come first, then the Separator, Constant and Property
            // buttons, in the order they are added to the panel.
            this._addButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Add, this.addButton_Click);
            this._insertButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Insert, this.insertButton_Click);
            this._deleteButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Remove, this.deleteButton_Click);

            this._separatorButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Separator, this.separatorButton_Click);
            this._textButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Constant, this.textButton_Click);
            this._propertyButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Property, this.propertyButton_Click);

            if (addFunction)
            {
                this._functionButton = this.exprControl.AddOperationButton(Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor_Function, this.functionButton_Click);
            }

            // No operand button is active yet, so only Add starts out enabled.
            this.OnCheckedButtonStateChanged(false);
        }


        #endregion

        #region Методы

        /// <summary>
        /// Not supported here; callers use ExpressionString instead.
        /// </summary>
        public override Expression GetExpression()
        {
            throw new NotSupportedException();
        }

        public override void SetExpression(Expression value)
        {
            throw new NotSupportedException();
        }

        public override string Caption
        {
            get
            {
                return Dalritor.Wpf.Controls.Properties.Resources.PresentationEditor;
            }
        }

        public new Dalritor.Core.Components.DalritorDialogResult ShowDialog(string caption)
        {
            return base.ShowDialog(caption);
        }

        /// <summary>
        /// Установка выражения
        /// </summary>
        public string ExpressionString
        {
            // Appends buttons to whatever is already in the panel; neither the panel nor
            // _buttonsData is cleared first.
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                Expression pattern = _expressionParsing.Parse(value);

                // Anything that is not a PatternFunction, or one whose Arguments is null, adds no
                // buttons.
                FunctionExpression funcExpr = pattern as PatternFunction;
                if (null != funcExpr && null != funcExpr.Arguments)
                {
                    foreach (Expression argExpr in funcExpr.Arguments)
                    {
                        string text;
                        Expression expression;
                        // When an argument cannot be shown, the button gets the error text, and a
                        // constant with that same text replaces the token, so the getter later
                        // emits that text as a constant.
                        try
                        {
                            text = argExpr.GetDisplayString(new EntityTypeContext(this._entityType), _entityManager, _expressionConverter, _entityIconTable);
                            expression = argExpr;
                        }
                        catch (FormatException)
                        {
                            text = Common.Resource.Properties.Resources.ExpressionError_Property;
                            expression = new ConstantExpression(text);
                        }
                        var btn = exprControl.CreateCheckedButton(text, null);
                        // Add is safe here because each button is newly created.
                        _buttonsData.Add(btn, expression);
                        exprControl.Add(btn);
                    }
                }
            }
            get
            {
                // For buttons showing Name, a space and Code, the list becomes [property token,
                // constant " ", property token], which AsPatternPresentation turns into the
                // pattern string.
                var exprs = new List<Expression>();

                foreach (Control btn in exprControl.OperandControls)
                {
                    exprs.Add(_buttonsData[btn]);
                }

                return exprs.ToArray().AsPatternPresentation().ToString();
            }
        }

        /// <summary>
        /// Обработка изменения состояния отмеченной кнопки
        /// </summary>
        /// <param name="isChecked"></param>
        public override void OnCheckedButtonStateChanged(bool isChecked)
        {
            _addButton.Enabled = true;
            _insertButton.Enabled = isChecked;
            _deleteButton.Enabled = isChecked;

            _textButton.Enabled = isChecked;
            _separatorButton.Enabled = isChecked;
            _propertyButton.Enabled = isChecked;

            if (null != _functionButton)
            {
                _functionButton.Enabled = isChecked;
            }
        }

        #endregion

        #region Обработчики событий

        # region Кнопки операций
        /// <summary>
        /// Добавление точки
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            // The new button shows '' and maps to an empty constant token; it is appended at the
            // end and becomes the active one.
            var btn = exprControl.CreateCheckedButton("''", null);

            _buttonsData[btn] = _expressionParsing.CreatePatternConstantToken("");

            exprControl.Add(btn);
            exprControl.ActiveCheckedButton = btn;
        }

        /// <summary>
        /// Вставка
        /// </summary>
        private void insertButton_Click(object sender, EventArgs e)
        {
            // Rebuilds the whole panel: the new button goes in at the active button's index, which
            // pushes the active one and everything after it one place to the right.
            var ctrls = new List<Control>(exprControl.AllControls);

            var btn = exprControl.CreateCheckedButton("''", null);

            // The map is filled before the controls are re-added, so every operand button already
            // has a token.
            _buttonsData[btn] = _expressionParsing.CreatePatternConstantToken("");

            ctrls.Insert(exprControl.ActiveIndex, btn);

            exprControl.Clear();
            exprControl.AddRange(ctrls.ToArray());
            exprControl.ActiveCheckedButton = btn;
        }

        /// <summary>
        /// Удаление
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (null == exprControl.ActiveCheckedButton)
            {
                throw new InvalidOperationException("ActiveCheckedButton is null");
            }

            // The index is read before removal, because afterwards the active button is gone.
            int index = exprControl.ActiveIndex;
            exprControl.Remove(exprControl.ActiveCheckedButton);

            // Searches outward from the removed slot, trying index+i before index-i. Example:
            // deleting B from [A,B,C] leaves [A,C], and i=0 finds C at index 1. Deleting C (index
            // 2) leaves [A,B], and i=1 finds B at index 1. If nothing is left, count is 0, both
            // checks fail and no button becomes active.
            if (-1 != index)
            {
                int count = exprControl.OperandControls.Length;
                for (int i = 0; index + i < count || index - i >= 0; ++i)
                {
                    if (index + i < count && index + i >= 0 && exprControl.OperandControls[index + i] != null)
                    {
                        exprControl.ActiveCheckedButton = exprControl.OperandControls[index + i];
                        break;
                    }
                    if (index - i < count && index - i >= 0 && exprControl.OperandControls[index - i] != null)
                    {
                        exprControl.ActiveCheckedButton = exprControl.OperandControls[index - i];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ввод текста
        /// </summary>
        private void textButton_Click(object sender, EventArgs e)
        {
            if (exprControl.ActiveCheckedButton == null)
            {
                throw new InvalidOperationException("ActiveCheckedButton is null");
            }

            // The dialog is disposed by the using block whether or not the user confirms.
            using (TextEditorDialog editor = new TextEditorDialog())
            {
                // The dialog is prefilled only when the current token is a ConstantExpression;
                // otherwise it opens with its default text.
                var currConst = _buttonsData[exprControl.ActiveCheckedButton] as ConstantExpression;
                if (null != currConst)
                {
                    editor.TextValue = currConst.Value.ToString();
                }
                if (DalritorDialogResult.OK == editor.ShowDalritorDialog(_formManager))
                {
                    // On OK the token is replaced and the button text is refitted, keeping its
                    // colours and image.
                    var expr = _expressionParsing.CreatePatternConstantToken(editor.TextValue);
                    _buttonsData[exprControl.ActiveCheckedButton] = expr;

                    exprControl.SetControlTextAndFit(
                        exprControl.ActiveCheckedButton, expr.Value.ToString(),
                        exprControl.ActiveCheckedButton.BackColor,
                        exprControl.ActiveCheckedButton.ForeColor,
                        exprControl.ActiveCheckedButton.Image);
                }
            }
            // Runs whether the dialog was confirmed or cancelled.
            this.OnCheckedButtonStateChanged(true); // Иначе не обновляется состояние кнопок
        }

        /// <summary>
        /// Ввод разделителя
        /// </summary>
        private void separatorButton_Click(object sender, EventArgs e)
        {
            if (exprControl.ActiveCheckedButton == null)
            {
                throw new InvalidOperationException("ActiveCheckedButton is null");
            }

            // Only opens the menu to the right of the button; the token changes later, in
            // separatorContextMenuStrip_ItemClicked.
            separatorContextMenuStrip.Show(this._separatorButton, new Point(this._separatorButton.Width, 0));
            this.OnCheckedButtonStateChanged(true); // Иначе не обновляется состояние кнопок
        }

        /// <summary>
        /// Запрос списка свойств
        /// </summary>
        private void propertyButton_Click(object sender, EventArgs e)
        {
            if (exprControl.ActiveCheckedButton == null)
            {
                throw new InvalidOperationException("ActiveCheckedButton is null");
            }

            // The token is set later, in OnPropertyContextMenuItemClick.
            propertyContextMenuStrip.Show(this._propertyButton, new Point(this._propertyButton.Width, 0));
        }

        /// <summary>
        /// Запрос списка функций
        /// </summary>
        private void functionButton_Click(object sender, EventArgs e)
        {
            if (exprControl.ActiveCheckedButton == null)
            {
                throw new InvalidOperationException("ActiveCheckedButton is null");
            }

            functionContextMenuStrip.Show(this._functionButton, new Point(this._functionButton.Width, 0));
        }

        # endregion
        #region Контекстные меню и их элементы

        private void OnPropertyContextMenuItemClick(object sender, EventArgs e)
        {
            // A sender that is not a ToolStripMenuItem throws InvalidCastException at the cast, so
            // the null check covers only a null sender.
            ToolStripMenuItem propertiesMenuItem = (ToolStripMenuItem)sender;
            if (null == propertiesMenuItem)
            {
                return;
            }

            // Если цвет серый, значит свойство неактивно
            if (propertiesMenuItem.ForeColor == Color.Gray)
            {
                return;
            }

            // The panel handles the selection first and sets PropertySystemName, which the next
            // line reads, so the two calls must stay in this order.
            exprControl.OnPropertyContextMenuItemClick(sender, e, string.Empty);

            var expr = _expressionParsing.CreatePatternPropertyToken(exprControl.PropertySystemName, string.Empty, false);

            _buttonsData[exprControl.ActiveCheckedButton] = expr;

            // The button shows the captions along the property path joined with dots, for example
            // the caption of a reference property followed by ".", then the caption of its child
            // property.
            exprControl.SetControlTextAndFit(
                exprControl.ActiveCheckedButton, string.Join(".", expr.GetPropertyPath(this._entityType).Select(it => it.GetCaption())),
                exprControl.ActiveCheckedButton.BackColor,
                exprControl.ActiveCheckedButton.ForeColor,
                exprControl.ActiveCheckedButton.Image);

            this.OnCheckedButtonStateChanged(true); // Иначе не обновляется состояние кнопок
        }

        private void separatorContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (exprControl.ActiveCheckedButton == null)
            {
                throw new InvalidOperationException("ActiveCheckedButton is null");
            }

            // Так как пользователь видит пробел, как "пробел", а в текст нужно вставить именно
            // пробел, то эта костыль
            string separatorText = e.ClickedItem.Text == _spaceSeparatorString ? " " : e.ClickedItem.Text;

            var expr = _expressionParsing.CreatePatternConstantToken(separatorText);

            _buttonsData[exprControl.ActiveCheckedButton] = expr;

            exprControl.SetControlTextAndFit(exprControl.ActiveCheckedButton, expr.Value.ToString(), exprControl.ActiveCheckedButton.BackColor, exprControl.ActiveCheckedButton.ForeColor, exprControl.ActiveCheckedButton.Image);
            this.OnCheckedButtonStateChanged(true); // Иначе не обновляется состояние кнопок
        }
        #endregion
        #endregion

        #region Реализация интерфейса IHelpControl

        public override void FillControlKeywords(Dictionary<Control,string> keywords)
        {
            // Links this whole control to its help page.
            keywords.Add(this, @"/html/passport.winEditVisualName.html");
        }
        #endregion

        #region Компоненты

        protected override void Dispose(bool disposing)
        {
            // Disposes the context menus through their container before the base control cleans
            // up.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the separator menu gets an ItemClicked handler here; property items get their click
        /// handler through FillProperties in CreateButtons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.separatorContextMenuStrip = new ContextMenuStrip(this.components);
            this.propertyContextMenuStrip = new ContextMenuStrip(this.components);
            this.functionContextMenuStrip = new ContextMenuStrip(this.components);
            this.exprControl = new ExpressionPanelControl(this._expressionEvaluator, this._expressionParsing);
            this.SuspendLayout();
            // 
            // separatorContextMenuStrip
            // 
            this.separatorContextMenuStrip.Name = "separatorContextMenuStrip";
            this.separatorContextMenuStrip.Size = new Size(61, 4);
            this.separatorContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.separatorContextMenuStrip_ItemClicked);
            // 
            // propertyContextMenuStrip
            // 
            this.propertyContextMenuStrip.Name = "propertyContextMenuStrip";
            this.propertyContextMenuStrip.Size = new Size(61, 4);
            // 
            // functionContextMenuStrip
            // 
            this.functionContextMenuStrip.Name = "functionContextMenuStrip";
            this.functionContextMenuStrip.Size = new Size(61, 4);
            // 
            // exprControl
            // 
            this.exprControl.Dock = DockStyle.Fill;
            this.exprControl.Location = new Point(0, 0);
            this.exprControl.MinimumSize = new Size(520, 160);
            this.exprControl.Name = "exprControl";
            this.exprControl.Size = new Size(580, 160);
            this.exprControl.TabIndex = 2;
            // 
            // StringExpressionEditorControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.exprControl);
            this.MinimumSize = new Size(760, 160);
            this.Name = "StringExpressionEditorControl";
            this.Size = new Size(860, 160);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
