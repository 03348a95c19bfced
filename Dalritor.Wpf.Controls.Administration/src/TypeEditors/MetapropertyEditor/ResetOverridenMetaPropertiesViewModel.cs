/*
 * Gathers, for each child type of an entity type, the meta-properties explicitly set either on
 * that child type or on its same-named property, skipping pairs already reset, and groups them by
 * child for a reset dialog. Rows for the user to tick go into CheckedMetaProperties, which the
 * constructor leaves empty. Ticked rows come back through SelectedMetaProperties as meta-property
 * and owner pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    public class ResetOverridenMetaPropertiesViewModel : ViewModelBase
    {
        #region Constructors

        public ResetOverridenMetaPropertiesViewModel(EntityType entityType, IRuntimePropertyInfo propertyInfo, List<Tuple<DependencyMetaProperty, IObjectMetaPropertyProvider>> alreadyResetMetaProperties)
        {
            MetaProperties = new List<Tuple<EntityType, IObjectMetaPropertyProvider, List<Tuple<DependencyMetaProperty, object>>>>();
            foreach (EntityType childType in entityType.GetChildTypes(true))
            {
                // With a property given, each child looks it up by name. A child without it gets
                // null here and is then inspected at type level instead.
                IRuntimePropertyInfo childPropertyInfo = propertyInfo == null
                                                                    ? null
                                                                    : childType.GetProperty(propertyInfo.Name);

                // Keeps meta-properties that are set on the chosen provider. Drops any whose
                // meta-property and provider both equal an entry in alreadyResetMetaProperties.
                // Pairs each survivor with its value read now.
                List<Tuple<DependencyMetaProperty, object>> overridenMetaProperties = (childPropertyInfo == null
                                                ? DependencyMetaProperty.GetMetaProperties(childType).
                                                    Where(it => it.IsSet(childType)).
                                                    Where(it => !alreadyResetMetaProperties.Any(mp => mp.Item1 == it && mp.Item2 == childType)).
                                                    Select(it => new Tuple<DependencyMetaProperty, object>(it, it.GetValue(childType)))
                                                : DependencyMetaProperty.GetMetaProperties(childPropertyInfo).
                                                    Where(it => it.IsSet(childPropertyInfo)).
                                                    Where(it => !alreadyResetMetaProperties.Any(mp => mp.Item1 == it && mp.Item2 == childPropertyInfo)).
                                                    Select(it => new Tuple<DependencyMetaProperty, object>(it, it.GetValue(childPropertyInfo)))).ToList();
                // Children left with nothing are omitted, so MetaProperties can be empty. The
                // stored owner is the child property when found, otherwise the child type.
                if (overridenMetaProperties.Any())
                    MetaProperties.Add(new Tuple<EntityType, IObjectMetaPropertyProvider, List<Tuple<DependencyMetaProperty, object>>>(childType, (IObjectMetaPropertyProvider)childPropertyInfo ?? childType, overridenMetaProperties));
            }
            // Captions the dialog by the property when one was passed, otherwise by the entity
            // type.
            Title = propertyInfo != null ? $"{Resources.ResetOverridenMetaProperties_TitleProperty} \"{PropertyUIHelper.GetCaption(propertyInfo)}\"" : $"{Resources.ResetOverridenMetaProperties_TitleType} \"{entityType.GetCaption()}\"";
        }

        #endregion

        #region Properties

        public string Title { get; }

        /// <summary>
        /// Each entry holds the child type, the provider its values were read from, and the
        /// meta-properties with their values at construction time.
        /// </summary>
        public List<Tuple<EntityType, IObjectMetaPropertyProvider, List<Tuple<DependencyMetaProperty, object>>>> MetaProperties { get; }

        public List<CheckedMetaPropertyViewModel> CheckedMetaProperties { get; } = new List<CheckedMetaPropertyViewModel>();

        public IEnumerable<Tuple<DependencyMetaProperty, IObjectMetaPropertyProvider>> SelectedMetaProperties
        {
            // Built anew on every read, so it follows the current IsChecked state of each row.
            get { return CheckedMetaProperties.Where(it => it.IsChecked).Select(it => new Tuple<DependencyMetaProperty, IObjectMetaPropertyProvider>(it.MetaProperty, it.Owner)); }
        }

        #endregion

        #region CheckedMetaProperty

        /// <summary>
        /// One selectable row tying a meta-property to the provider it would be reset on.
        /// </summary>
        public class CheckedMetaPropertyViewModel : ViewModelBase
        {
            private bool _isChecked;

            public CheckedMetaPropertyViewModel(IObjectMetaPropertyProvider owner, DependencyMetaProperty metaProperty)
            {
                MetaProperty = metaProperty;
                Owner = owner;
            }

            public IObjectMetaPropertyProvider Owner { get; }

            public DependencyMetaProperty MetaProperty { get; }

            public bool IsChecked
            {
                get => _isChecked;
                set => SetPropertyValue(ref _isChecked, value, nameof(IsChecked));
            }
        }

        #endregion
    }
}
