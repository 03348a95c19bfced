using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{
	/// <summary>
	/// Value converter made of two functions; without the back function the target value is not
	/// written back to the source.
	/// </summary>
	public class GenericConverter<TSource, TTarget> : IValueConverter
	{
		private readonly Func<TSource, TTarget> _convert;
		private readonly Func<TTarget, TSource> _convertBack;

		public GenericConverter(Func<TSource, TTarget> convert, Func<TTarget, TSource> convertBack)
		{
			_convert = convert;
			_convertBack = convertBack;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return _convert(value is TSource source ? source : default(TSource));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (_convertBack == null)
			{
				return Binding.DoNothing;
			}
			return _convertBack(value is TTarget target ? target : default(TTarget));
		}
	}
}
