/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.CustomEditors.RecurrenceEditor
{
public partial class RecurrenceEditorForm : UserControl
{
   public RecurrenceEditorForm()
   {
      InitializeComponent();
   }
}
}
