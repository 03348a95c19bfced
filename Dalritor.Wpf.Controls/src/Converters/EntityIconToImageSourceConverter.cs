/*
 * One-way converter that shows an entity icon's Bitmap; a value that is not an IEntityIcon shows
 * nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Shows an entity icon as its image. The conversion is one-way.
    /// </summary>
    [ValueConversion(typeof(IEntityIcon), typeof(ImageSource))]
    public class EntityIconToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as IEntityIcon)?.Bitmap;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing tells the binding to leave the source value as it is.
            return Binding.DoNothing;
        }
    }
}
