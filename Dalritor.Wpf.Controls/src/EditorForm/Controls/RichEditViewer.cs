using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.RichEdit;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    /// <summary>
    /// Shows an RTF text read-only, with a button that opens the text in the rich edit window
    /// (RichEditEditor). Text accepted there with OK becomes the control's content, which a binding
    /// writes back to the value. The button is disabled while IsReadOnly is set.
    /// </summary>
    public class RichEditViewer : UserControl
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(RichEditViewer),
                new PropertyMetadata(false, (d, e) => ((RichEditViewer)d)._editButton.IsEnabled = !(bool)e.NewValue));

        private readonly Button _editButton;

        public RichEditViewer()
        {
            RichEdit = new RichEditControl { ReadOnly = true };
            // The content is the stored RTF (see RtfToContentConverter), so the shown text follows it.
            DependencyPropertyDescriptor.FromProperty(RichEditControl.ContentProperty, typeof(RichEditControl))
                .AddValueChanged(RichEdit, (sender, args) => RichEdit.RtfText = RichEdit.Content as string);
            _editButton = new Button { Content = "Изменить...", Margin = new Thickness(0, 2, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            _editButton.Click += EditButtonClick;

            var panel = new DockPanel();
            DockPanel.SetDock(_editButton, Dock.Bottom);
            panel.Children.Add(_editButton);
            panel.Children.Add(RichEdit);
            Content = panel;
        }

        public RichEditControl RichEdit { get; }

        public IUIApplicationService UIApplicationService { get; set; }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            var editor = new RichEditEditor { UIApplicationService = UIApplicationService };
            editor.richEdit.RtfText = RichEdit.RtfText;
            if (UIApplicationService != null ? UIApplicationService.ShowWpfDialog(editor) == true : editor.ShowDialog() == true)
            {
                RichEdit.SetCurrentValue(RichEditControl.ContentProperty, editor.RtfText);
            }
        }
    }
}
