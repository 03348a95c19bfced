namespace Dalritor.Wpf.Controls.Controls
{
    using System;
    using System.Windows.Forms;
    using Dalritor.Core.Components;

    /// <summary>
    /// Класс-расширение для DialogResult.
    /// </summary>
    public static class DialogResultExtension
    {
        /// <summary>
        /// Конвертация WF.DialogResult в DalritorDialogResult.
        /// </summary>
        /// <param name="dialogResult">Исходный объект.</param>
        /// <returns>Целевой объект.</returns>
        public static DalritorDialogResult ConvertToDalritorDialogResult(this DialogResult dialogResult)
        {
            // Conversion goes by member name, so every name must exist in both enums; Enum.Parse
            // throws ArgumentException for a name missing on the target side.
            return (DalritorDialogResult)Enum.Parse(typeof(DalritorDialogResult), dialogResult.ToString());
        }

        /// <summary>
        /// Конвертация DalritorDialogResult в WF.DialogResult.
        /// </summary>
        /// <param name="dalritorDialogResult">Исходный объект.</param>
        /// <returns>Целевой объект.</returns>
        public static DialogResult ConvertToDialogResult(this DalritorDialogResult dalritorDialogResult)
        {
            // Same name-based mapping in the other direction; an unmatched name throws.
            return (DialogResult)Enum.Parse(typeof(DialogResult), dalritorDialogResult.ToString());
        }
    }
}
