/*
 * Holds what one menu or toolbar entry shows and runs: caption, glyph, command with its parameter,
 * enabled state, a free tag and a separator flag. Only Content and IsEnabled raise change
 * notifications through SetPropertyValue, so changes to the other properties after binding are not
 * announced.
 */
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor
{
    public class BarItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts false, so an item is disabled until IsEnabled is set.
        /// </summary>
        private bool _isEnabled;
        private string _content;

        public string Content
        {
            get { return _content; }
            set { SetPropertyValue(ref _content, value, "Content"); }
        }

        public ImageSource Glyph { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetPropertyValue(ref _isEnabled, value, "IsEnabled"); }
        }

        public object Tag { get; set; }

        public bool IsSeparator { get; set; }
    }
}
