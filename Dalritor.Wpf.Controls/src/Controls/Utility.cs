namespace Dalritor.Wpf.Controls.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// Статический класс с утилитными функциями.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Конвертер для <see cref="ToolStripMenuItem.ShortcutKeys"/>.
        /// </summary>
        public static readonly KeysConverter KeyConverter = new KeysConverter();
    }
}
