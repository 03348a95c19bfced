// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.LookUp.SearchLookUpEditStyleSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    /// <summary>A lookup that shows its items with a search box.</summary>
    public class SearchLookUpEditStyleSettings : BaseEditStyleSettings
    {
        public static readonly DependencyProperty IsTextEditableProperty =
            DependencyProperty.Register(nameof(IsTextEditable), typeof(bool?), typeof(SearchLookUpEditStyleSettings));

        public bool? IsTextEditable
        {
            get { return (bool?)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }
    }
}
