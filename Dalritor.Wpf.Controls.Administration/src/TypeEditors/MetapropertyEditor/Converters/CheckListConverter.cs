/*
 * Produces the text "local / inherited", counting the validation checks of an entity type; the
 * bound value is ignored, and the counts always come from the type passed to the constructor.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    [ValueConversion(typeof (string), typeof (string))]
    public class CheckListConverter : IValueConverter
    {
        private readonly EntityType _entityType;

        public CheckListConverter(EntityType entityType)
        {
            _entityType = entityType;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(_entityType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static string Convert(EntityType entityType)
        {
            string localText = ValidationMetaProperty.GetCheckCollection(entityType).Count().ToString();
            // A base type's check counts when it applies to all child types, or when its
            // semicolon-separated child list holds this type's exact name, untrimmed; for example,
            // a base with one all-children check and one check for "A;B", seen from type B, adds
            // 2.
            string baseText = entityType.GetBaseTypes().Sum(t => ValidationMetaProperty.GetCheckCollection(t).Count(p => p.UsedForAllChildTypes || !string.IsNullOrEmpty(p.UsedForChildTypes) && p.UsedForChildTypes.Split(';').Contains(entityType.Name))).ToString();
            return localText + " / " + baseText;
        }
    }
}
