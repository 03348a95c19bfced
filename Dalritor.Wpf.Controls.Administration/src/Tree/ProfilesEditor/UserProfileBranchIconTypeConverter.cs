using System;
using System.ComponentModel;
using System.Globalization;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.Tree.ProfilesEditor {
    /// <summary>
    /// Read-only display converter for the branch icon: the icon is shown by its name and is
    /// chosen with the icon editor, not typed in.
    /// </summary>
    public class UserProfileBranchIconTypeConverter : TypeConverter {
        private readonly IEntityManager _entityManager;

        public UserProfileBranchIconTypeConverter(IEntityManager entityManager) {
            _entityManager = entityManager;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string)) {
                return (value as IEntityIcon)?.Name ?? string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
