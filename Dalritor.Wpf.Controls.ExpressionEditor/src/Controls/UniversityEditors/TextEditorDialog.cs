/*
 * A small fixed-size modal dialog with one text box above an OK and a Cancel button; the caller
 * sets TextValue, shows the dialog, and reads TextValue back when it returns OK.
 */
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.Controls.UniversityEditors
{
    /// <summary>
    /// Dialog for entering a piece of text; OK and Cancel close it through their DialogResult.
    /// </summary>
    public class TextEditorDialog : Form
    {
        private readonly TextBox _textBox;

        public TextEditorDialog()
        {
            _textBox = new TextBox { Dock = DockStyle.Top };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // The panel flows right to left, so the first control added sits rightmost: Cancel
            // ends up on the right and OK to its left.
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Controls.Add(okButton);

            Controls.Add(_textBox);
            Controls.Add(buttonsPanel);
            // Enter presses OK and Esc presses Cancel, and each closes the dialog with its
            // button's DialogResult.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = "Текст";
            ClientSize = new System.Drawing.Size(400, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string TextValue
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }
    }
}
