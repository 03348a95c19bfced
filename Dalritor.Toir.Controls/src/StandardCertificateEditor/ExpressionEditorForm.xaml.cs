using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Core;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Окно редактирования выражения
    /// </summary>
    public partial class ExpressionEditorForm : DXWindow
    {
        /// <summary>
        /// Элемент управления для редактирования выражения
        /// </summary>
        private readonly FormulaEditor _formulaEditorControl;

        /// <summary>
        /// Создает окно редактирования формул
        /// </summary>
        /// <param name="root">Корневая структура</param>
        /// <param name="counterName">Наименование счетчика</param>
        public ExpressionEditorForm(IDataColumnInfo root, string counterName)
        {
            // The formula editor is created in code rather than XAML because it needs the column
            // root in its constructor; it is added after InitializeComponent so that Panel already
            // exists.
            InitializeComponent();
            _formulaEditorControl = new FormulaEditor(root);
            Panel.Children.Add(_formulaEditorControl);
            // The counter name is appended to the title from the XAML, for example "Выражение для
            // счетчика: " followed by the counter's name.
            Title += counterName;
        }

        /// <summary>
        /// Применить выражения в параметре
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes it return true;
            // closing by other means leaves the result false or null.
            DialogResult = true;
        }

        /// <summary>
        /// Задает выражение
        /// </summary>
        public string Expression
        {
            // Expression reads the editor's live text, so the caller should read it after the
            // dialog closes to get what the user entered.
            get => _formulaEditorControl.BindableExpression;
            set => _formulaEditorControl.BindableExpression = value;
        }
    }
}
