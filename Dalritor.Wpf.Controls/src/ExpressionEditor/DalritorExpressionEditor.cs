/*
 * WPF code-behind for an AvalonEdit-based expression editor. Its state lives in a
 * DalritorExpressionEditorViewModel taken from DataContext. The constructor hooks keyboard, text
 * input, caret and hover events. Typing refreshes brace folding and auto-closes brackets and
 * quotes, while Ctrl+Space, dot or space ask the view model for suggestions based on the text
 * before the caret. Caret moves highlight the matching bracket and push the offset to the view
 * model, and hovering shows the tooltips of markers from the view model's marker service. Most
 * public members only forward to the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.DataStruct;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Microsoft.Scripting.Utils;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Interaction logic for DalritorExpressionEditor.xaml
    /// </summary>
    public partial class DalritorExpressionEditor: IExpressionEditorControl, IStringExpressionEditorControl
    {
        public const int CARET_TOKEN_TYPE = -10;
        /// <summary>
        /// Holds the open completion window, or null when none is open. The window's Closed handler
        /// clears it, and TextEntering checks it before committing a selection.
        /// </summary>
        CompletionWindow _completionWindow;
        /// <summary>
        /// Installed on the text area in the constructor. The brace strategy refreshes it after
        /// every key down and every text entry.
        /// </summary>
        private readonly ICSharpCode.AvalonEdit.Folding.FoldingManager _foldingManager;

       private readonly BraceFoldingStrategy _foldingStrategy;
        
        /// <summary>
        /// The searcher finds the bracket pair at the caret and the renderer paints it; both are
        /// driven only from Caret_PositionChanged.
        /// </summary>
        private readonly BracketHighlightRenderer _bracketRenderer;
        private readonly DalritorBracketSearcher _bracketSearcher;

        /// <summary>
        /// Event wiring happens before any DataContext exists, so every handler that touches
        /// ViewModel can run only once a DalritorExpressionEditorViewModel has been assigned; ViewModel
        /// is null before that.
        /// </summary>
        public DalritorExpressionEditor()
        {
            InitializeComponent();
            // KeyDown is hooked on the editor itself, while text entry, caret and hover events are
            // hooked on its inner text area and text view.
            textEditor.KeyDown += TextArea_KeyDown;

            textEditor.TextArea.TextEntering += textEditor_TextArea_TextEntering;
            textEditor.TextArea.TextEntered += textEditor_TextArea_TextEntered;
            textEditor.TextArea.Caret.PositionChanged += Caret_PositionChanged;
            var textView = textEditor.TextArea.TextView;
            textView.MouseHover += MouseHover;
            textView.MouseHoverStopped += TextEditorMouseHoverStopped;
            textView.VisualLinesChanged += VisualLinesChanged;
            
            _foldingManager = ICSharpCode.AvalonEdit.Folding.FoldingManager.Install(textEditor.TextArea);
            _foldingStrategy = new BraceFoldingStrategy();
            _bracketSearcher = new DalritorBracketSearcher();
            _bracketRenderer = new BracketHighlightRenderer(textEditor.TextArea.TextView);
           // DataContext is subscribed last; marker rendering is attached only when a view model
           // arrives through this event.
           DataContextChanged += DalritorExpressionEditor_DataContextChanged;
        }

        private void DalritorExpressionEditor_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The same marker service is added both as a background renderer and as a line
            // transformer, so markers such as squiggly underlines appear in the text. A
            // DataContext that is not this view model type adds nothing.
            if (e.NewValue is DalritorExpressionEditorViewModel newVM)
            {
                textEditor.TextArea.TextView.BackgroundRenderers.Add(newVM.MarkerService);
                textEditor.TextArea.TextView.LineTransformers.Add(newVM.MarkerService);
            }
        }


        private void MouseHover(object sender, MouseEventArgs e)
        {
            // The mouse point is shifted by the scroll offset into text-view coordinates and
            // mapped to the nearest text position; no value means the pointer is not over text.
            var pos = textEditor.TextArea.TextView.GetPositionFloor(e.GetPosition(textEditor.TextArea.TextView) + textEditor.TextArea.TextView.ScrollOffset);
            if (!pos.HasValue)
            {
                return;
            }

            var location = pos.Value.Location;
            var offset = textEditor.Document.GetOffset(location);

            var markersAtOffset = ViewModel.MarkerService.GetMarkersAtOffset(offset);
            // Squiggly-underline markers are sorted first, then only markers that carry a tooltip
            // are kept. Their tooltips are later joined with a blank line between them.
            var markerWithToolTip = markersAtOffset.OrderBy(it => it.MarkerTypes == TextMarkerTypes.SquigglyUnderline ? 0 : 1).Where(marker => marker.ToolTip != null);

            if (!markerWithToolTip.Any())
            {
                return;
            }
            // Only one tooltip is shown at a time: while one is open, a new hover is ignored.
            // ToolTipClosed clears the field, so the next hover can open a new one.
            if (_toolTip != null)
            {
                return;
            }
            _toolTip = new ToolTip();
            _toolTip.Closed += ToolTipClosed;
            _toolTip.PlacementTarget = this;
            _toolTip.Content = new TextBlock
            {
                Text = string.Join("\r\n\r\n", markerWithToolTip.Select(it => ViewModel.GetToolTip(it.ToolTip)))
            ,TextWrapping = TextWrapping.Wrap
            };
            _toolTip.IsOpen = true;
            e.Handled = true;
        }

        void ToolTipClosed(object sender, RoutedEventArgs e)
        {
            _toolTip = null;
        }

        void TextEditorMouseHoverStopped(object sender, MouseEventArgs e)
        {
            if (_toolTip != null)
            {
                // Setting IsOpen to false raises Closed, and its handler then clears _toolTip.
                _toolTip.IsOpen = false;
                e.Handled = true;
            }
        }

        void VisualLinesChanged(object sender, System.EventArgs e)
        {
            // Any change to the visible lines, such as scrolling, closes an open tooltip.
            if (_toolTip != null)
                _toolTip.IsOpen = false;
        }


        ToolTip _toolTip;

        #region Implementation of IStringExpressionEditorControl

        /// <summary>Тип значения, которое будет возвращать выражение</summary>
        public ExpressionType ResultType { get => ViewModel.ResultType; set => ViewModel.ResultType = value; }

        /// <summary>Набор параметров, с которыми необходимо осуществить проверку кода</summary>
        public EntityTypeContext Context { get => ViewModel.Context; set => ViewModel.Context = value; }

        #endregion

        private void Caret_PositionChanged(object sender, System.EventArgs e)
        {
            // The bracket highlight is recomputed on every caret move, and the view model receives
            // the same offset.
            _bracketRenderer.SetHighlight(_bracketSearcher.SearchBracket(textEditor.Document, textEditor.CaretOffset));
            ViewModel.CaretOffset = textEditor.CaretOffset;
        }

        void TextArea_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Space opens completion and marks the key as handled.
            if (e.Key == Key.Space && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                ShowCompletionWindow();
                e.Handled = true;
            }
            // Folding is refreshed on every key down, whether or not completion was opened.
            _foldingStrategy.UpdateFoldings(_foldingManager, textEditor.Document);
        }

        /// <summary>
        /// автодополнения скобок
        /// </summary>
        void textEditor_TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == ".")
            {
                // open code completion after the user has pressed dot:
                ShowCompletionWindow();
            }
            else if (e.Text == " ")
            {
                // A space also opens completion, so suggestions appear after each word.
                ShowCompletionWindow();
            }

            if (e.Text == "(" || e.Text == "{" || e.Text == "[")
            {
                // A closer is added only when nothing is selected. After PerformTextInput the
                // caret sits past the closer, so stepping back one place leaves it inside the
                // pair; for example, typing ( gives (|).
                if (string.IsNullOrEmpty(textEditor.SelectedText))
                {
                    if (e.Text == "(")
                    {
                        textEditor.TextArea.PerformTextInput(")");
                    }

                    if (e.Text == "{")
                    {
                        textEditor.TextArea.PerformTextInput("}");
                    }

                    if (e.Text == "[")
                    {
                        textEditor.TextArea.PerformTextInput("]");
                    }

                    textEditor.CaretOffset = textEditor.CaretOffset - 1;
                }
            }

            // A closing quote is added only when the caret is at offset 2 or more and the
            // character before the quote just typed is not itself a quote. The quote inserted here
            // re-enters this handler, then finds a quote before it and stops, so quotes do not
            // pile up. A quote typed at offset 1 gets no partner.
            if (e.Text == "\"" && string.IsNullOrEmpty(textEditor.SelectedText) && textEditor.CaretOffset >= 2 &&
                textEditor.Text[textEditor.CaretOffset - 2] != '"')
            {
                textEditor.TextArea.PerformTextInput("\"");
                textEditor.CaretOffset = textEditor.CaretOffset - 1;
            }

            _foldingStrategy.UpdateFoldings(_foldingManager, textEditor.Document);
        }

        private void ShowCompletionWindow()
        {
            // The prefix is the whole document text from offset 0 up to the caret, not only the
            // current line.
            var linePrefix = GetTextBeforeCaret();
            var predictionItems = ViewModel.GetSuggestions(linePrefix);
            _completionWindow = new CompletionWindow(textEditor.TextArea)
            {
                CloseWhenCaretAtBeginning = !linePrefix.TrimEnd().EndsWith("."),
                SizeToContent = SizeToContent.Width
            };

            var data = ViewModel.GetCompletionWindowData(predictionItems);
            // With no data the window is created but never shown; it is closed and the field cleared.
            if (data.Count > 0)
            {
                _completionWindow.CompletionList.CompletionData.AddRange(data);

                _completionWindow.Show();
                // Clearing the field on close keeps TextEntering from committing into a window
                // that is gone.
                _completionWindow.Closed += (o, args) => _completionWindow = null;
            }
            else
            {
                _completionWindow.Close();
                _completionWindow = null;
            }
        }

        private string GetTextBeforeCaret()
        {
            // Start offset is always zero
            return textEditor.TextArea.Document.GetText(0, textEditor.TextArea.Caret.Offset);
        }

        void textEditor_TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            // Nothing happens for empty input or when no completion window is open.
            if (e.Text.Length > 0 && _completionWindow != null)
            {
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    // Whenever a non-letter is typed while the completion window is open,
                    // insert the currently selected element.
                    _completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }
        #region Implementation of IDisposable
        public void Dispose()
        {
            
        }
        #endregion


        #region Implementation of IExpressionEditorControl

        /// <summary>Типы сущностей</summary>
        public EntityTypeContext EntityTypes => ViewModel.Context;

        /// <summary>Свойство</summary>
        public Dalritor.Core.DataStruct.CustomModel.IRuntimePropertyInfo PropertyInfo
        {
            get { return ViewModel.PropertyInfo; }
            set { ViewModel.PropertyInfo = value; }
        }

        /// <summary>Тип(и) выражения</summary>
        /// <remarks>Если <see cref="AllowEditArrayConstant"/> равно true, то к этому типу добавляется Array</remarks>
        public ExpressionType ReturnType { get => ViewModel.ResultType; set => ViewModel.ResultType = value; }

        /// <summary>Разрешить множественные значения (формат: {0, 1, 4, 5})</summary>
        /// <remarks>Если включено, то к типу <see cref="ReturnType"/> добавляется Array</remarks>
        public bool AllowEditArrayConstant { get => ViewModel.AllowEditArrayConstant; set => ViewModel.AllowEditArrayConstant = value; }

        /// <summary>Выражение является выражением значения по умолчанию для свойства</summary>
        public bool IsDefaultValueExpression { get => ViewModel.IsDefaultValueExpression; set => ViewModel.IsDefaultValueExpression = value; }

        /// <summary>Скрывать свойства</summary>
        public bool IsPropertiesHidden {  get => ViewModel.IsPropertiesHidden; set => ViewModel.IsPropertiesHidden = value; }

        /// <summary>Выражение</summary>
        public Expression GetExpression() => ViewModel.GetExpression();

        /// <summary>Установить выражение</summary>
        public void SetExpression(Expression value) => ExpressionString = value.ToString();

        /// <summary>Установить строковое выражение</summary>
        /// <remarks>Выражение типа "[570/290][576/290]" конвертируется в "[0/[76766cf1e3d74b5095f4e251ce072cf3]][23069/[76766cf1e3d74b5095f4e251ce072cf3]]"</remarks>
        public void SetExpression(string value) => ExpressionString = value;

        #endregion

        /// <summary>Показать диалог</summary>
        /// <param name="caption">Заголовок</param>
        public Dalritor.Core.Components.DalritorDialogResult ShowDialog(string caption = default)
        {
            // Passes this control and the caption to the view model's UI service, with
            // ButtonsType.None.
            return ViewModel.UIApplicationService.ShowDialog(this, caption, buttonsType: Dalritor.Core.Components.ButtonsType.None);
        }

        #region Свойства и функции расширения

        /// <summary>Строковое выражение</summary>
        public string ExpressionString
        {
            get { return ViewModel.ExpressionString; }
            set { ViewModel.ExpressionString = value; }
        }

        /// <summary>
        /// Null until a DalritorExpressionEditorViewModel is the DataContext, and every forwarding
        /// member here dereferences it.
        /// </summary>
        public DalritorExpressionEditorViewModel ViewModel => DataContext as DalritorExpressionEditorViewModel;

        #endregion

        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Uses PerformTextInput so that the inserted suggestion goes through the same
            // text-entry handlers, including completion and bracket closing.
            textEditor.TextArea.PerformTextInput(ViewModel.SelectedExpression.InputSuggestion);
        }

        private void TableView_OnRowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            if (ViewModel.SelectedError != null)
            {
                // Moves the caret to the error's start line and character, scrolls it into view
                // and focuses the editor so that typing continues there.
                textEditor.TextArea.Caret.Line = ViewModel.SelectedError.Position.Start.Line;
                textEditor.TextArea.Caret.Column = ViewModel.SelectedError.Position.Start.Char;
                textEditor.TextArea.Caret.BringCaretToView();
                textEditor.Focus();
            }
        }

        private void ConvertBarItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ExpressionSerializerVisitor visitor = new ExpressionSerializerVisitor(ViewModel.ExpressionInfoExpressionsInfoService);
            // Serializes the parsed expression back to text with the view model's info service,
            // strips whitespace and assigns the result to ExpressionString.
            ExpressionString = ViewModel.GetExpression().Accept(visitor).RemoveWhiteSpaces();
        }

        private void OptimizeBarItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Works like the convert action, except that the expression is first optimized against
            // the current entity type context.
            var exp = ViewModel.GetExpression().Optimize(ViewModel.Context);
            ExpressionSerializerVisitor visitor = new ExpressionSerializerVisitor(ViewModel.ExpressionInfoExpressionsInfoService);
            ExpressionString = exp.Accept(visitor).RemoveWhiteSpaces();
        }

        private void OldEditorBarItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ViewModel.EditInOldEditor();
        }
    }
}
