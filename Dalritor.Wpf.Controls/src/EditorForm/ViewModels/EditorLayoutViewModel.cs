/*
 * Binds one property of the form's entity to an editor. Value reads and writes the entity's field
 * by PropertyName, wrapping reference values in EntityViewModel on read and unwrapping them on
 * write. After a write, the setter runs the top-most parent's on-change triggers and tells that
 * parent the entity changed. It then raises Value and ValueNotNull notifications and passes the
 * parent the combined names of dependent and trigger-changed properties. Change notices coming
 * back from the parent become Value/ValueNotNull notifications only when a reload applies or this
 * property is named.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class EditorLayoutViewModel : BaseLayoutViewModel
    {
        public EditorLayoutViewModel(BaseLayoutViewModel parentViewModel, string propertyName)
            : base(parentViewModel)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }

        /// <summary>
        /// Значение свойства
        /// Для ссылочного - EntityViewModel
        /// </summary>
        public virtual object Value
        {
            get
            {
                // PropertyName is expected to name a property of the entity's type. For a non-null
                // reference, each read returns a new EntityViewModel.
                var propertyInfo = Entity.EntityType.GetProperty(PropertyName);
                if (propertyInfo.PropertyType.IsReferenceType)
                {
                    var referenceEntity = Entity[PropertyName];
                    return referenceEntity == null ? null : new EntityViewModel((IEntity)referenceEntity);
                }
                return Entity[PropertyName];
            }
            set
            {
                var propertyInfo = Entity.EntityType.GetProperty(PropertyName);
                if (propertyInfo.PropertyType.IsReferenceType)
                {
                    // Either an EntityViewModel or a raw entity is accepted, and an unchanged
                    // value returns early, so no triggers or notifications run.
                    if (value != null)
                    {
                        var viewModel = value as EntityViewModel;
                        if (viewModel != null)
                        {
                            if (Equals(Entity[PropertyName], viewModel.Entity))
                                return;
                            Entity[PropertyName] = viewModel.Entity;
                        }
                        else
                        {
                            if (Equals(Entity[PropertyName], value))
                                return;
                            Entity[PropertyName] = value;
                        }
                    }
                    else
                    {
                        if (Entity[PropertyName] == null)
                            return;
                        Entity[PropertyName] = null;
                    }
                }
                else if (MetaPropertyHelper.IsArrayTypeProperty(propertyInfo))
                {
                    // Arrays are changed in place: an enumerable of EntityViewModels replaces the
                    // current items with their entities, and null clears the list. This branch has
                    // no early return, so triggers and notifications always follow it.
                    if (value != null)
                    {
                        if (value is IArrayType<IEntity>)
                            Entity[PropertyName] = value;
                        else if (value is IEnumerable)
                        {
                            ((IArrayType<IEntity>)Entity[PropertyName]).Clear();
                            ((IArrayType<IEntity>)Entity[PropertyName]).AddRange(((IEnumerable<EntityViewModel>)value).Select(e => e.Entity));
                        }
                    }
                    else
                    {
                        ((IArrayType<IEntity>)Entity[PropertyName]).Clear();
                    }
                }
                else
                {
                    if (Equals(Entity[PropertyName], value))
                        return;
                    Entity[PropertyName] = value;
                }

                // Triggers run before the notifications so that the properties they changed are
                // part of the list reported at the end.
                var layoutControlViewModel = GetTopMostParent();
                var updatedPropertiesFromTrigger = layoutControlViewModel.RunTriggerOnChange(propertyInfo);
                layoutControlViewModel.OnEntityPropertyChanged(RefreshFormDb.No);

                OnPropertyChanged("Value");
                OnPropertyChanged("ValueNotNull");

                // Example: writing "Price" may make the entity report "Total" while a trigger
                // changes "Total" and "Tax". The parent then receives Total and Tax once each
                // because of Distinct.
                var updatedPropertiesForCurrent = Entity.GetPropertiesUpdatedWith(PropertyName);
                layoutControlViewModel.OnEntityPropertiesChanged(updatedPropertiesForCurrent.Concat(updatedPropertiesFromTrigger).Distinct());
            }
        }

        public bool ValueNotNull
        {
            get { return Entity[PropertyName] != null; }
        }

        public override void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            base.OnEntityPropertyChanged(refreshFromDb);
            // Yes always re-notifies, while WhenNotChanged re-notifies only when the entity
            // reports no changes.
            if (refreshFromDb == RefreshFormDb.Yes || (refreshFromDb == RefreshFormDb.WhenNotChanged && !Entity.IsChanged))
            {
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueNotNull");
            }
        }

        public override void OnEntityPropertiesChanged(IEnumerable<string> updatedProperties)
        {
            base.OnEntityPropertiesChanged(updatedProperties);
            // A null list or one not naming this property raises nothing beyond the base handling.
            if (updatedProperties != null && updatedProperties.Any(p => p == PropertyName))
            {
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueNotNull");
            }
        }
    }
}
