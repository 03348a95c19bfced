namespace Dalritor.Notifications.Controls.NotificationRulesEditor
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using CronExpressionDescriptor;

    /// <summary>
    /// Конвертер расписания.
    /// </summary>
    public class SchedulerInfoConverter: IValueConverter
    {
        /// <summary>
        /// Конвертирует значение.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="targetType">Тип.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="culture">Локализация.</param>
        /// <returns>Конвертированное значение.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cron = value as string;
            if (string.IsNullOrEmpty(cron))
            {
                // An empty schedule yields an empty string rather than a description.
                return "";
            }

            try
            {
                // Day-of-week numbering starts at zero and times use 24-hour format. The cron text
                // passed in must follow this convention.
                return ExpressionDescriptor.GetDescription(cron, new Options { Use24HourTimeFormat = true, DayOfWeekStartIndexZero = true });
            }
            catch (Exception)
            {
                // When the expression cannot be described, the raw schedule string is shown
                // unchanged instead of an error.
                return value;
            }
        }

        /// <summary>
        /// Обратное преобразование не поддерживается.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="targetType">Тип.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="culture">Локализация.</param>
        /// <returns>Конвертированное значение.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, for display only.
            throw new NotSupportedException();
        }
    }
}
