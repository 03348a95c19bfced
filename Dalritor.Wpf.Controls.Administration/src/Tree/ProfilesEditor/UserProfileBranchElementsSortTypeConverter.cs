/*
 * Turns a user profile branch's element sort order into a read-only display string. The converter
 * converts only to string and never from any type. When the described instance is a
 * UserProfileBranchViewModel, the text is built from that view model's sort list. Any other
 * instance goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.Tree.ProfilesEditor {
    public class UserProfileBranchElementsSortTypeConverter : TypeConverter {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (context.Instance is UserProfileBranchViewModel userProfileBranchViewModel) {
                // Without a linked child entity type the text is empty, even if sort entries
                // exist.
                if (userProfileBranchViewModel.LinkChildEntityType == null) {
                    return string.Empty;
                }

                var sb = new StringBuilder();
                // Each entry becomes "Caption-Direction;". For example, entries Name ascending and
                // Date descending give "Name-<ascending text>;Date-<descending text>;", with a
                // trailing separator.
                foreach (Tuple<IProperty, SortDirection> tuple in userProfileBranchViewModel.ElementsSort) {
                    sb.Append(tuple.Item1.Caption);
                    sb.Append("-");
                    // Any direction other than Descending is shown with the ascending resource
                    // text.
                    sb.Append(tuple.Item2 == SortDirection.Descending ? Resources.Sort_DirectionDescending : Resources.Sort_DirectionAscending);
                    sb.Append(";");
                }
                return sb.ToString();
            }
            // Instances that are not branch view models fall back to the default string
            // conversion.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
