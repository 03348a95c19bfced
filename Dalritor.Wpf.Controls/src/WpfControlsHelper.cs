using System.Linq;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Text helpers for the captions and names of WPF elements.
    /// </summary>
    public static class WpfControlsHelper
    {
        /// <summary>
        /// Doubles each underscore, so WPF shows it instead of taking it for an access key:
        /// "a_b" gives "a__b".
        /// </summary>
        public static string FixUnderlines(this string text)
        {
            return text?.Replace("_", "__");
        }

        /// <summary>
        /// Makes an element name from a caption: every character that is not a letter, digit or
        /// underscore becomes an underscore, and a name starting with a digit gets a leading
        /// underscore. "Отчёты 2.0" gives "Отчёты_2_0".
        /// </summary>
        public static string FixCommandName(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var name = new string(text.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
            return char.IsDigit(name[0]) ? "_" + name : name;
        }
    }
}
