using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Converters;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    /// <summary>
    /// One field of a flight in the certificate editor. The value is kept as a number and shown
    /// in the form of the field's data type (hours, years, integer or decimal); edits stay here
    /// until the certificate is saved.
    /// </summary>
    public class FieldViewModel : ViewModelBase
    {
        private readonly FieldModel _model;
        private readonly CertificateEditorViewModel _owner;
        private readonly IEntityManager _entityManager;
        private readonly decimal? _originalValue;
        private decimal? _value;

        public FieldViewModel(FieldModel model, CertificateEditorViewModel owner, IEntityManager entityManager, IDataStructService dataStructService)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _owner = owner;
            _entityManager = entityManager;
            _originalValue = model.Value;
            _value = model.Value;
        }

        public PoleTipovojSpravki StandardField => _model.StandartField;

        /// <summary>
        /// Name of the data type of the field's counter unit, e.g. "Часы/Минуты/Секунды"; it also
        /// selects the editor of the field's column.
        /// </summary>
        public string DataType => _model.StandartField?.Spravochnik_schetchikov?.Edinica_izmereniya?.Tip_dannih;

        public decimal? Value
        {
            get => _value;
            set
            {
                if (SetPropertyValue(ref _value, value, nameof(Value), nameof(ValueStr), nameof(IsChanged)))
                {
                    _owner?.OnUiPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// The value as the column shows and edits it. Text that does not parse clears the value.
        /// </summary>
        public string ValueStr
        {
            get => ToText(DataType, Value);
            set => Value = FromText(DataType, value);
        }

        public bool IsChanged => _value != _originalValue;

        /// <summary>
        /// The field entity with the edited value: the stored one, or a new one for a field the
        /// flight did not have yet.
        /// </summary>
        public PoleRealjnojSpravki GetChangedEntity()
        {
            var entity = _model.Uid != null
                ? _entityManager.GetEntity<PoleRealjnojSpravki>(_model.Uid)
                : _entityManager.CreateEntity<PoleRealjnojSpravki>();
            if (_model.Uid == null)
            {
                entity.Pole_tipovoj_spravki = _model.StandartField;
                entity.Rejs = _model.Flight;
            }

            entity.Znachenie = Value;
            return entity;
        }

        /// <summary>
        /// Text of a value of the given data type; durations use the editor's masks ("12 ч 05 мин
        /// 00 сек", "1 лет 02 месяцев 10 дней"), numbers the current culture.
        /// </summary>
        public static string ToText(string dataType, decimal? value)
        {
            var converter = GetDurationConverter(dataType);
            if (converter != null)
            {
                return (string)converter.Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
            }

            return value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
        }

        /// <summary>
        /// Value of a text of the given data type; empty or unreadable text gives null.
        /// </summary>
        public static decimal? FromText(string dataType, string text)
        {
            var converter = GetDurationConverter(dataType);
            if (converter != null)
            {
                return (decimal?)converter.ConvertBack(text, typeof(decimal?), null, CultureInfo.CurrentCulture);
            }

            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var result) ? result : (decimal?)null;
        }

        private static IValueConverter GetDurationConverter(string dataType)
        {
            switch (dataType)
            {
                case "Часы/Минуты/Секунды":
                    return new HoursDurationConverter();
                case "Часы/Минуты":
                    return new HoursWithoutSecondsDurationConverter();
                case "Года/Месяцы/Дни":
                    return new YearsDurationConverter();
                default:
                    return null;
            }
        }
    }
}
