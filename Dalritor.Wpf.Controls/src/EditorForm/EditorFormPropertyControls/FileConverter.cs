/*
 * Turns an attached file into display text made of its name and extension joined by a dot; the
 * conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Forms;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    /// <summary>
    /// Конвертер прикреплённого файла в строку с именем и расширением.
    /// </summary>
    public class FileConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            // A value already of exactly targetType is returned untouched; a derived type does not
            // match here.
            if (value.GetType() == targetType)
                return value;

            // Name "report" with Extension "pdf" yields "report.pdf"; values of any other type
            // become null.
            if (value is IAttachedFile file)
                return $"{file.Name}.{file.Extension}";

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text cannot be turned back into a file, so this always throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
