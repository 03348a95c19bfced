using System.Linq;
using System.Xml.Linq;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    /// Helpers that read editor form layouts stored as XML.
    /// </summary>
    public static class EditorFormXmlExtension
    {
        /// <summary>
        ///     Проверка на наличие Элементов формы редактора в XML документе
        /// </summary>
        public static bool HasPropertyControls(this string formWpf)
        {
            // Parse throws on malformed XML; any "Element" node at any depth counts, not just
            // direct children of the root.
            return Enumerable.Any(XDocument.Parse(formWpf).Root.Descendants("Element"));
        }
    }
}
