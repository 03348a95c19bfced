/*
 * Turns a user profile branch's fictive sub-catalog into display text. The converter converts only
 * to string and never from any type. When the described instance is a UserProfileBranchViewModel,
 * the injected property hierarchy converter formats the sub-catalog against the branch's linked
 * child entity type. Any other instance goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;

namespace Dalritor.Wpf.Controls.Tree.ProfilesEditor {
    public class UserProfileBranchFictiveSubCatalogsTypeConverter : TypeConverter {
        private readonly IEntityManager _entityManager;
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;

        /// <summary>
        /// Both dependencies are supplied by the caller, because this converter has no
        /// parameterless constructor.
        /// </summary>
        public UserProfileBranchFictiveSubCatalogsTypeConverter(IEntityManager entityManager, IPropertyHierarchyConverter propertyHierarchyConverter) {
            _entityManager = entityManager;
            _propertyHierarchyConverter = propertyHierarchyConverter;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (context.Instance is UserProfileBranchViewModel userProfileBranchViewModel) {
                // The null check guards the dereference of LinkChildEntityType below, and yields
                // empty text when no child entity is linked.
                if (userProfileBranchViewModel.LinkChildEntityType == null) {
                    return string.Empty;
                }
                // The child entity's Type is passed so that FictiveSubCatalog is rendered relative
                // to that entity.
                return _propertyHierarchyConverter.ConvertToDisplay(userProfileBranchViewModel.FictiveSubCatalog, userProfileBranchViewModel.LinkChildEntityType.Type);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
