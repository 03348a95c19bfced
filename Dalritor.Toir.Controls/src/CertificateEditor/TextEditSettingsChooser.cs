/*
 * Chooses DevExpress text editor settings from the name of a field's data type. Integers and
 * decimals get numeric masks, and duration types get regular-expression masks. Each call returns a
 * new TextEditSettings, and an unrecognised type gets default settings with no mask.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    public static class TextEditSettingsChooser
    {
        public static TextEditSettings ChooseTextEditSettings(string dataType, bool allowNegative)
        {
            switch (dataType)
            {
                case "Целочисленное":
                    return GetIntegerTextEditSettings(allowNegative);
                case "Десятичное":
                    // Plain decimals get four fractional digits; the "(2)" variant gets two.
                    return GetDecimalTextEditSettings(4, allowNegative);
                case "Десятичное (2)":
                    return GetDecimalTextEditSettings(2, allowNegative);
                case "Часы/Минуты":
                    return GetHoursWithoutSecondsDurationTextEditSettings();
                case "Часы/Минуты/Секунды":
                    return GetHoursDurationTextEditSettings();
                case "Года/Месяцы/Дни":
                    return GetYearsDurationTextEditSettings();
                default:
                    return new TextEditSettings();
            }
        }

        private static TextEditSettings GetIntegerTextEditSettings(bool allowNegative)
        {
            var textEditSettings = new TextEditSettings
            {
                MaskType = MaskType.Numeric,
                MaskBeepOnError = true,
                Mask = @"###,###,###" + ((allowNegative) ? string.Empty : ";"),
                MaskSaveLiteral = false,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                AllowNullInput = true
            };
            return textEditSettings;
        }

        private static TextEditSettings GetDecimalTextEditSettings(byte precision, bool allowNegative)
        {
            var textEditSettings = new TextEditSettings
            {
                MaskType = MaskType.Numeric,
                MaskBeepOnError = true,
                Mask = @"###,###,###." + new string('#', precision) + ((allowNegative) ? string.Empty : ";"),
                MaskSaveLiteral = false,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                AllowNullInput = true
            };
            return textEditSettings;
        }

        private static TextEditSettings GetHoursDurationTextEditSettings()
        {
            return new TextEditSettings
            {
                MaskType = MaskType.RegEx,
                MaskBeepOnError = true,
                Mask = @"(\d| ){0,6} ч \d{0,2} мин \d{0,2} сек",
                MaskSaveLiteral = true,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                MaskShowPlaceHolders = false
            };
        }

        private static TextEditSettings GetHoursWithoutSecondsDurationTextEditSettings()
        {
            return new TextEditSettings
            {
                MaskType = MaskType.RegEx,
                MaskBeepOnError = true,
                Mask = @"(\d| ){0,6} ч \d{0,2} мин",
                MaskSaveLiteral = true,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                MaskShowPlaceHolders = false
            };
        }

        private static TextEditSettings GetYearsDurationTextEditSettings()
        {
            return new TextEditSettings
            {
                MaskType = MaskType.RegEx,
                MaskBeepOnError = true,
                Mask = @"(\d| ){0,3} лет \d{0,2} месяцев \d{0,2} дней",
                MaskSaveLiteral = true,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                MaskShowPlaceHolders = false
            };
        }
    }
}
