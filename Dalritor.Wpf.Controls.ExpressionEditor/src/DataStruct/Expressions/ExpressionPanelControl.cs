/*
 * Hosts a wrapping row of expression controls, such as checked operand buttons and labels, inside
 * a panel, plus a separate strip of operation buttons. Controls are re-flowed left to right on
 * each add, resize and (outside a multi-remove block) remove. At most one ExpressionButton is
 * active; ActiveCheckedButton highlights it and reports its state to a parent
 * BaseExpressionEditorControl. Property menus expand lazily from a placeholder child, and a click
 * writes a dotted caption and system name onto the active button. Each handler attached here is
 * recorded so that UnsubscribeEvents can detach it.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    public partial class ExpressionPanelControl : UserControl
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// While true, ControlRemoved skips both layout and the active-button check.
        /// EndMultiRemoveControls then lays out once for the whole batch.
        /// </summary>
        private bool _isMultiRemoveControls;
        private ExpressionButton _activeCheckedButton;
        /// <summary>
        /// Each menu item's Click handler is stored here under that item, so UnsubscribeEvents can
        /// detach it.
        /// </summary>
        public readonly Dictionary<ToolStripItem, EventHandler> ClickEventHandlers = new Dictionary<ToolStripItem, EventHandler>();
        private readonly Dictionary<ToolStripMenuItem, EventHandler> _dropDownEventHandlers = new Dictionary<ToolStripMenuItem, EventHandler>();
        private readonly Dictionary<Button, EventHandler> _buttonClickEventHandlers = new Dictionary<Button, EventHandler>();
        private readonly Dictionary<ExpressionButton, EventHandler> _checkedClickEventHandlers = new Dictionary<ExpressionButton, EventHandler>();
        /// <summary>
        /// Holds the active button's back colour from before it was highlighted, so it can be
        /// restored on deactivation. It is Color.Empty while no button is active.
        /// </summary>
        private Color _saveColor = Color.Empty;

        public ExpressionPanelControl(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            InitializeComponent();
        }

        /// <summary>
        /// Возвращает все кнопки выражения, без разделителей and операторов
        /// </summary>
        public ExpressionButton[] OperandControls => expressionPanel.Controls.OfType<ExpressionButton>().ToArray();

        /// <summary>
        /// Возвращает все контролы панели в порядке добавления
        /// </summary>
        public Control[] AllControls => expressionPanel.Controls.Cast<Control>().ToArray();


        /// <summary>
        /// Добавляет контрол в конец панели
        /// </summary>
        public void Add(Control control)
        {
            expressionPanel.Controls.Add(control);
        }

        /// <summary>
        /// Rebuilds the collection by clearing and re-adding in the new order. Here index counts
        /// every control, labels included, unlike RemoveAt. Because the clear happens outside a
        /// multi-remove block, each removal runs ControlRemoved, which also deselects the active
        /// button.
        /// </summary>
        public void Insert(Control control, int index)
        {
            var controls = expressionPanel.Controls.Cast<Control>().ToList();
            expressionPanel.Controls.Clear();
            controls.Insert(index, control);
            expressionPanel.Controls.AddRange(controls.ToArray());
        }

        /// <summary>
        /// Добавляет список контролов в конец панели
        /// </summary>
        public void AddRange(IEnumerable<Control> controls)
        {
            expressionPanel.Controls.AddRange(controls.ToArray());
        }

        /// <summary>
        /// Удаляет контрол с панели
        /// </summary>
		public void Remove(Control control)
        {
            expressionPanel.Controls.Remove(control);
        }

        /// <summary>
        /// Here index counts only ButtonBase controls. The loop converts it to a position in the
        /// full collection. Example: with [btnA, label, btnB] and index 1, i reaches 1 at btnB, so
        /// position is 2. If index exceeds the button count, position ends at Count and RemoveAt
        /// throws.
        /// </summary>
        public void RemoveAt(int index)
        {
            var i = 0;
            var position = 0;
            foreach (var control in expressionPanel.Controls)
            {
                if (control is ButtonBase buttonBase)
                {
                    if (i == index)
                    {
                        break;
                    }
                    i++;
                }
                position++;
            }

            expressionPanel.Controls.RemoveAt(position);
        }

        /// <summary>
        /// Начать удаление цепочки контролов с панели.
        /// Должно покрывать все вызовы процедуры Remove
        /// </summary>
        public void BeginMultiRemoveControls()
        {
            _isMultiRemoveControls = true;
        }

        /// <summary>
        /// Завершает удаление цепочки контролов с панели
        /// </summary>
        public void EndMultiRemoveControls()
        {
            _isMultiRemoveControls = false;
            // Performs the layout that ControlRemoved skipped during the block, once for all
            // removals.
            LayoutControls();
        }

        /// <summary>
        /// Полностью очищает контролы панели
        /// </summary>
		public void Clear()
        {
            BeginMultiRemoveControls();
            try
            {
                expressionPanel.Controls.Clear();
            }
            finally
            {
                EndMultiRemoveControls();
            }
            // Must follow the block, because ControlRemoved did not deselect during it. This
            // restores the saved colour on the removed button and notifies the parent with false.
            ActiveCheckedButton = null;
        }

        /// <summary>
        /// Индекс активного(выбранного) операнда. -1, если нет выбранного операнда
        /// </summary>
        public int ActiveIndex
        {
            get
            {
                // Counts ButtonBase controls just as RemoveAt does, so the result can be passed
                // back to it. IndexOf(null) yields -1.
                var buttons = expressionPanel.Controls.OfType<ButtonBase>().ToList();
                return buttons.IndexOf(ActiveCheckedButton);
            }
        }


        /// <summary>
        /// Flows controls in rows. Each control is placed leftSpacing after the previous one and
        /// wraps when it would not fit with trailing spacing. Example: a 100-wide panel with
        /// 40-wide controls puts them at left 5 and 50. The third would reach 95+40+5=140, so it
        /// wraps to left 5, top 10+height+10. The row step uses the wrapping control's own height.
        /// A control wider than the panel wraps even when it is first in its row.
        /// </summary>
        private void LayoutControls()
        {
            const int leftSpacing = 5;
            const int topSpacing = 10;

            int offLeft = leftSpacing, offTop = topSpacing;

            foreach (var control in expressionPanel.Controls.OfType<Control>())
            {
                if (offLeft + control.Width + leftSpacing >= expressionPanel.Width)
                {
                    offLeft = leftSpacing;
                    offTop += control.Height + topSpacing;
                }

                control.Left = offLeft; control.Top = offTop;

                offLeft = offLeft + control.Width + leftSpacing;
            }
        }

        /// <summary>
        /// Устанавливает текст операнда и ширину контрола так, чтобы в ней вписался текст
        /// </summary>
        public void SetControlTextAndFit(Control control, string text, Color color, Color textColor, Image image)
        {
            // Controls other than ExpressionButton are left untouched.
            if (!(control is ExpressionButton expressionButton))
            {
                return;
            }

            // EndUpdate sits in finally, so the Begin/End pair always closes even if a setter
            // throws.
            expressionButton.BeginUpdate();
            try
            {
                expressionButton.Text = text;
                expressionButton.BackColor = color;
                expressionButton.ForeColor = textColor;
                expressionButton.Image = image;
            }
            finally
            {
                expressionButton.EndUpdate();
            }
            // Buttons not yet on the panel, as in CreateCheckedButton, skip layout here;
            // ControlAdded lays them out once they are added.
            if (expressionPanel.Controls.Contains(expressionButton))
            {
                LayoutControls();
            }
        }

        /// <summary>
        /// Re-applies the button's current values so it is refitted and the panel re-flowed.
        /// </summary>
        public void SetControlTextAndFit(ExpressionButton control)
        {
            SetControlTextAndFit(control, control.Text, control.BackColor, control.ForeColor, control.Image);
        }

        public ExpressionButton CreateCheckedButton(string text, Image image)
        {
            return CreateCheckedButton(text, Color.LightGray, image);
        }

        public ExpressionButton CreateCheckedButton(string text, Color color, Image image)
        {
            return CreateCheckedButton(text, color, Color.Black, image);
        }

        /// <summary>
        /// The CheckedChanged handler is recorded for UnsubscribeEvents. The new button is not
        /// added to the panel; the caller must add it.
        /// </summary>
        public ExpressionButton CreateCheckedButton(string text, Color color, Color textColor, Image image)
        {
            var button = new ExpressionButton { Text = text };
            button.CheckedChanged += OnCheckedButtonChecked;
            _checkedClickEventHandlers.Add(button, OnCheckedButtonChecked);
            SetControlTextAndFit(button, text, color, textColor, image);
            return button;
        }

        public static Label CreateLabel(string text)
        {
            var label = new Label { AutoSize = true, Text = text };
            // Doubles the default font size; AutoSize lets the label grow to the larger text.
            label.Font = new Font(label.Font.FontFamily, label.Font.Size * 2);
            return label;
        }

        public ExpressionButton ActiveCheckedButton
        {
            get => _activeCheckedButton;
            set
            {
                if (ReferenceEquals(_activeCheckedButton, value))
                {
                    return;
                }

                // The field is nulled before Checked = false. The CheckedChanged handler then sets
                // ActiveCheckedButton = null and stops at the reference guard, instead of
                // recursing and notifying the parent twice.
                if (_activeCheckedButton != null)
                {
                    var button = _activeCheckedButton;
                    _activeCheckedButton = null;
                    button.Checked = false;
                    button.BackColor = _saveColor;
                }
                _activeCheckedButton = value;
                if (_activeCheckedButton != null)
                {
                    // Checked = true raises CheckedChanged, whose handler assigns this same button
                    // and returns at the guard. The colour is saved only after that, then replaced
                    // with the highlight.
                    _activeCheckedButton.Checked = true;
                    _saveColor = _activeCheckedButton.BackColor;
                    _activeCheckedButton.BackColor = Color.LightSkyBlue;
                    OnCheckedButtonStateChanged(true);
                }
                else
                {
                    _saveColor = Color.Empty;
                    OnCheckedButtonStateChanged(false);
                }
            }
        }


        /// <summary>
        /// Nothing happens unless the direct Parent is a BaseExpressionEditorControl.
        /// </summary>
        private void OnCheckedButtonStateChanged(bool isChecked)
        {
            (Parent as BaseExpressionEditorControl)?.OnCheckedButtonStateChanged(isChecked);
        }


        /// <summary>
        /// Mirrors a user toggle into ActiveCheckedButton. Checking a button unchecks the
        /// previously active one through the setter.
        /// </summary>
        private void OnCheckedButtonChecked(object sender, EventArgs e)
        {
            if (!(sender is ExpressionButton button))
            {
                return;
            }

            if (button.Checked)
            {
                ActiveCheckedButton = button;
            }
            else
            {
                ActiveCheckedButton = null;
            }
        }

        private void expressionPanel_Resize(object sender, EventArgs e)
        {
            LayoutControls();
        }

        private void expressionPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            LayoutControls();
        }

        /// <summary>
        /// Removing the active button deselects it, restoring its colour and notifying the parent,
        /// except inside a multi-remove block.
        /// </summary>
        private void expressionPanel_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (_isMultiRemoveControls)
            {
                return;
            }

            if (ReferenceEquals(e.Control, ActiveCheckedButton))
            {
                ActiveCheckedButton = null;
            }

            LayoutControls();
        }

        /// <summary>
        /// Возвращает имя ссылки на разыменование по Tag пункта списка выбора 
        /// </summary>
        private static string GetTagDataName(ToolStripItem item)
        {
            // Special captions are matched by text before any Tag check and returned as they are,
            // except the "this" item, which maps to the literal __this__.
            if (item.Text == EntityPropertyExpression.ContainerObjectCaption)
            {
                return item.Text;
            }

            if (item.Text == ArrayContainerPropertyExpression.ArrayContainerObjectCaption)
            {
                return item.Text;
            }

            if (item.Text == ReportParameterPropertyExpression.ReportParameterCaption)
            {
                return item.Text;
            }

            if (item.Text == LinkEntityPropertyExpression.ThisCaption)
            {
                return @"__this__";
            }

            if (item.Tag is IRuntimePropertyInfo runtimePropertyInfo)
            {
                return runtimePropertyInfo.Name;
            }

            if (item.Tag is EntityType entityTypeTag)
            {
                return entityTypeTag.Name;
            }

            // Items created by FillTypes yield "property:type".
            if (item.Tag is Tuple<IRuntimePropertyInfo, EntityType> linkedPropertyTag)
            {
                return linkedPropertyTag.Item1.Name + @":" + linkedPropertyTag.Item2.Name;
            }

            return item.Text;
        }

        /// <summary>
        /// Walks from the clicked item up through OwnerItem, prepending each level's caption and
        /// GetTagDataName result. Example: "City" under "Address" with prefix "P" gives the caption
        /// "P.Address.City". The name is built the same way from the tag names.
        /// </summary>
        public void OnPropertyContextMenuItemClick(object sender, EventArgs e, string prefix)
        {
            if (ActiveCheckedButton == null)
            {
                // The result is written onto the active button, so one must be selected first.
                throw new InvalidOperationException(@"ActiveCheckedButton is null");
            }

            var menuItem = (ToolStripMenuItem)sender;
            var buttonName = GetTagDataName(menuItem);
            var buttonCaption = menuItem.Text;
            // Each owner is cast to ToolStripMenuItem; the loop ends when OwnerItem is null.
            menuItem = (ToolStripMenuItem)menuItem.OwnerItem;

            while (menuItem != null)
            {
                buttonCaption = menuItem.Text + @"." + buttonCaption;
                buttonName = GetTagDataName(menuItem) + @"." + buttonName;
                menuItem = (ToolStripMenuItem)menuItem.OwnerItem;
            }

            if (!string.IsNullOrEmpty(prefix))
            {
                buttonCaption = $@"{prefix}.{buttonCaption}";
                buttonName = $@"{prefix}.{buttonName}";
            }

            // Keeps the background and image but resets the text colour to black.
            SetControlTextAndFit(ActiveCheckedButton, buttonCaption, ActiveCheckedButton.BackColor, Color.Black, ActiveCheckedButton.Image);

            // The system name passes through the report-parameter fix first, then the
            // array-container fix. The parent is notified again so it can read the new
            // PropertySystemName.
            PropertySystemName = ArrayContainerPropertyExpression.FixSystemString(ReportParameterPropertyExpression.FixSystemString(buttonName));
            OnCheckedButtonStateChanged(true);
        }

        public string PropertySystemName { get; private set; }

        /// <summary>
        /// Adds one item per (property, type) pair, captioned "type:property". These items get no
        /// Click handler; handler travels in the placeholder child and is attached to the
        /// properties filled in on first opening.
        /// </summary>
        internal void FillTypes(ToolStripItemCollection menuItems, IEnumerable<Tuple<IRuntimePropertyInfo, EntityType>> types, EventHandler handler)
        {
            foreach (var entityType in types)
            {
                var item = new ToolStripMenuItem($@"{EntityTypeUIExtension.GetCaption(entityType.Item2)}:{PropertyUIHelper.GetCaption(entityType.Item1)}")
                {
                    Tag = entityType
                };
                item.DropDownOpening += item_DropDownOpening;
                _dropDownEventHandlers.Add(item, item_DropDownOpening);

                menuItems.Add(item);

                item.DropDownItems.Add(@"<<TemporaryItem>>").Tag = new ExpandingData(handler);
            }
        }

        public void FillProperties(ToolStripItemCollection menuItems, EntityType entityType, EventHandler handler)
        {
            FillProperties(menuItems, entityType, handler, p => true, p => false);
        }

        public void FillProperties(ToolStripItemCollection menuItems, EntityType entityType, EventHandler handler, Func<IRuntimePropertyInfo, bool> propertiesFilter, Func<IRuntimePropertyInfo, bool> disabler)
        {
            // A null type adds nothing.
            if (entityType == null)
            {
                return;
            }

            // System-only properties and those rejected by propertiesFilter are dropped; mandatory
            // ones get a "*" prefix.
            var properties = entityType
                .GetSortedByCaptionProperties()
                .Where(property => !property.GetIsSystemOnly() && propertiesFilter(property));

            foreach (var property in properties)
            {
                var caption = PropertyUIHelper.GetCaption(property);

                if (property.GetMandatory(_expressionEvaluator, _expressionParsing))
                {
                    caption = $@"*{caption}";
                }

                var item = new ToolStripMenuItem(caption)
                {
                    Tag = property
                };
                item.Click += handler;
                item.DropDownOpening += item_DropDownOpening;
                ClickEventHandlers.Add(item, handler);
                _dropDownEventHandlers.Add(item, item_DropDownOpening);

                // Disabled properties are only greyed and keep their click handler. Patterned ones
                // turn purple, and the disabler check takes precedence.
                if (disabler != null && disabler(property))
                {
                    item.ForeColor = Color.Gray;
                }
                else if (property.GetUsePattern() && !string.IsNullOrEmpty(property.GetPattern()))
                {
                    item.ForeColor = Color.Purple;
                }

                // Only non-value types get the placeholder child, so value-typed properties are
                // leaves with no submenu.
                if (!property.PropertyType.IsValueEntityType())
                {
                    item.DropDownItems.Add(@"<<TemporaryItem>>").Tag = new ExpandingData(handler);
                }

                menuItems.Add(item);
            }
        }

        /// <summary>
        /// Marker tag for the placeholder child; it carries the click handler used when the submenu
        /// is filled.
        /// </summary>
        private class ExpandingData
        {
            public ExpandingData(EventHandler handler)
            {
                Handler = handler;
            }

            public EventHandler Handler { get; }
        }

        private void item_DropDownOpening(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;

            EntityType runtimeType;

            // Resolves the type whose properties will fill the submenu; items with any other tag
            // are not expanded.
            if (menuItem.Tag is IRuntimePropertyInfo)
            {
                runtimeType = ((IRuntimePropertyInfo)menuItem.Tag).GetPropertyType();
            }
            else if (menuItem.Tag is EntityType)
            {
                runtimeType = (EntityType)menuItem.Tag;
            }
            else if (menuItem.Tag is Tuple<IRuntimePropertyInfo, EntityType>)
            {
                runtimeType = ((Tuple<IRuntimePropertyInfo, EntityType>)menuItem.Tag).Item2;
            }
            else
            {
                return;
            }

            // Expands only while the sole child is the placeholder, so later openings keep the
            // list already built.
            if (menuItem.DropDownItems.Count == 1 && menuItem.DropDownItems[0].Tag is ExpandingData expandingData)
            {
                menuItem.DropDownItems.Clear();

                // Deeper levels use the unfiltered overload, so propertiesFilter and disabler
                // apply only to the level they were passed to.
                FillProperties(menuItem.DropDownItems, runtimeType, expandingData.Handler);

                // Raised after the fill so subscribers can adjust the new items.
                DropDownExpanded?.Invoke(menuItem);
            }
        }

        public event Action<ToolStripMenuItem> DropDownExpanded;

        public Button AddOperationButton(string caption, EventHandler handler)
        {
            // The button is appended to the operations strip, and its handler is recorded for
            // UnsubscribeEvents.
            var item = new Button
            {
                AutoSize = true,
                Text = caption
            };
            item.Click += handler;
            _buttonClickEventHandlers.Add(item, handler);

            operationButtonsPanel.Controls.Add(item);

            return item;
        }

        public void AddThisProperty(ToolStripItemCollection items, EntityType entityType, EventHandler handler)
        {
            // Carries the entity type as Tag and has no submenu. GetTagDataName maps it by its
            // caption.
            var item = new ToolStripMenuItem(Resources.Expressions_LinkThis)
            {
                Tag = entityType
            };
            item.Click += handler;
            ClickEventHandlers.Add(item, handler);
            items.Add(item);
        }

        /// <summary>
        /// Detaches each recorded handler and then clears the dictionaries, so a repeated call does
        /// nothing. Controls and menu items are neither removed nor disposed.
        /// </summary>
        public void UnsubscribeEvents()
        {
            foreach (var toolStripClickEventHandler in ClickEventHandlers)
            {
                toolStripClickEventHandler.Key.Click -= toolStripClickEventHandler.Value;
            }
            foreach (var toolStripDropDownEventHandler in _dropDownEventHandlers)
            {
                toolStripDropDownEventHandler.Key.DropDownOpening -= toolStripDropDownEventHandler.Value;
            }
            foreach (var toolStripButtonEventHandler in _buttonClickEventHandlers)
            {
                toolStripButtonEventHandler.Key.Click -= toolStripButtonEventHandler.Value;
            }
            foreach (var toolStripCheckEventHandler in _checkedClickEventHandlers)
            {
                toolStripCheckEventHandler.Key.CheckedChanged -= toolStripCheckEventHandler.Value;
            }

            ClickEventHandlers.Clear();
            _dropDownEventHandlers.Clear();
            _buttonClickEventHandlers.Clear();
            _checkedClickEventHandlers.Clear();
        }
    }
}
