using System.Windows;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Xpf.Editors.ExpressionEditor;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Редактор формул
    /// </summary>
    public class FormulaEditor : ExpressionEditorControl
    {
        /// <summary>
        /// Автозаполняемое выражение
        /// </summary>
        public static readonly DependencyProperty BindableExpressionProperty =
            DependencyProperty.Register("BindableExpression", typeof(string), typeof(FormulaEditor),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Задано ли значение
        /// </summary>
        private bool _isValueSet;

        /// <summary>
        /// Конструктор редактора выражений, заполняет список колонок
        /// </summary>
        /// <param name="root">Столбец с колонками</param>
        public FormulaEditor(IDataColumnInfo root) : base(root)
        {
        }

        /// <inheritdoc />
        public FormulaEditor()
        {
        }

        /// <summary>
        /// Автозаполняемое выражение
        /// </summary>
        public string BindableExpression

        {
            // The getter reads the live editor text while the setter only stores the dependency
            // property value, so a value set after the first render is never shown and reading
            // back returns what the user typed, not what was set.
            get => ExpressionMemoEdit.Text;
            set => SetValue(BindableExpressionProperty, value);
        }


        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The stored expression is copied into the editor text only once, on the first render,
            // because ExpressionMemoEdit is not ready before the control is rendered; later
            // renders leave the user's edits untouched.
            if (!_isValueSet)
            {
                ExpressionMemoEdit.Text = (string) GetValue(BindableExpressionProperty);
                _isValueSet = true;
            }
        }
    }
}
