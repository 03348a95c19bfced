/*
 * Masked text editor that shows a YearsDuration as years, months and days, each followed by a
 * fixed word suffix, plus static converters between that text and YearsDuration. The mask and both
 * converters use the same suffix constants, so the text the mask keeps is the text
 * ConvertFromString takes apart. Typed input goes through YearsDurationInputMastSettings whenever
 * a mask is set.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation.Native;
using Dalritor.DataStruct.Durations;
using NLog;
using Dalritor.Core.Logging;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    /// <summary>
    /// Поле ввода по маске для отображения длительности в годах, месяцах и днях
    /// </summary>
    public class YearsDurationEdit : TextEdit
    {
        public const string YEARS_STR = " лет ";
        public const string MONTHS_STR = " месяцев ";
        public const string DAYS_STR = " дней";

        private static readonly string _displayPattern = $@"{{0}}{YEARS_STR}{{1}}{MONTHS_STR}{{2}}{DAYS_STR}";
        /// <summary>
        /// The display text with all three numbers empty, that is, only the suffixes; both
        /// converters treat it as the null duration.
        /// </summary>
        private static readonly string _nullString = string.Format(_displayPattern, string.Empty, string.Empty, string.Empty);

        public YearsDurationEdit()
        {
            MaskType = MaskType.RegEx;
            MaskBeepOnError = true;
            // Allows up to three digits of years and up to two each of months and days, each
            // followed by its literal suffix.
            Mask = $@"\d{{0,3}}{YEARS_STR}\d{{0,2}}{MONTHS_STR}\d{{0,2}}{DAYS_STR}";
            MaskSaveLiteral = true;
            MaskUseAsDisplayFormat = true;
            HorizontalContentAlignment = HorizontalAlignment.Right;
            MaskShowPlaceHolders = false;
        }

        public static string ConvertToString(YearsDuration yearsDurationValue)
        {
            if (yearsDurationValue == null)
                return _nullString;

            return string.Format(
                _displayPattern, 
                yearsDurationValue.Years,
                yearsDurationValue.Months,
                yearsDurationValue.Days);
        }

        public static YearsDuration ConvertFromString(string value)
        {
            if (string.IsNullOrEmpty(value) || value == _nullString)
                return null;

            // Turns, for example, "1 лет 2 месяцев 3 дней" into "1;2;3"; the suffixes are replaced
            // before spaces are stripped because the suffixes themselves contain spaces.
            return YearsDuration.MaybeParseDbValue(
                value
                    .Replace(YEARS_STR, ";")
                    .Replace(MONTHS_STR, ";")
                    .Replace(DAYS_STR, string.Empty)
                    .Replace(" ", string.Empty));
        }

        protected override TextInputSettingsBase CreateTextInputSettings()
        {
            if (MaskType != MaskType.None)
                return new YearsDurationInputMastSettings(this);
            else
                return new TextInputSettings(this);
        }
    }
}
