/*
 * Wraps an entity for grid display, giving it a caption, an icon, an indexer over the entity's
 * values and an optional list of detail rows. Three constructors build it: from a bare entity,
 * from an EntityResult that also carries extra calculated values, or from an EntityResult plus a
 * list view whose detail view is turned into a child grid through the repository and grid
 * factories. When that child grid's ItemsSource changes, the change is raised again as
 * DetailCollection. The first read of DetailCollection loads the child grid. Equality and hashing
 * follow the wrapped entity, so two wrappers of equal entities compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.Grid
{
    public class EntityViewModel : ViewModelBase
    {
        private readonly IRuntimePropertyInfo _displayProperty;
        private readonly IRuntimePropertyInfo _parentUidProperty;
        private IList<EntityViewModel> _detailCollection;
        private bool _detailsLoaded;

        /// <summary>
        /// Null unless the instance was built from an EntityResult; in the indexer its entries win
        /// over the entity's own values for the same name.
        /// </summary>
        protected readonly Dictionary<string, object> AdditionalCalculatedProperties;

        public EntityViewModel(IEntity entity, IRuntimePropertyInfo displayProperty = null, IRuntimePropertyInfo parentUidProperty = null)
        {
            Entity = entity;
            // Entity.EntityType is dereferenced here, so a null entity fails at construction
            // rather than later in Name.
            _displayProperty = displayProperty ?? Entity.EntityType.GetPresentationProperty();
            _parentUidProperty = parentUidProperty;
        }

        public EntityViewModel(EntityResult entityResult, 
            IRuntimePropertyInfo displayProperty = null, IRuntimePropertyInfo parentUidProperty = null)
        {
            if (entityResult == null)
                throw new ArgumentNullException(nameof(entityResult));

            Entity = entityResult.Entity;
            _displayProperty = displayProperty ?? Entity.EntityType.GetPresentationProperty();
            _parentUidProperty = parentUidProperty;
            AdditionalCalculatedProperties = entityResult.AdditionalCalculatedValues;
        }

        public EntityViewModel(EntityResult entityResult, ListView listView, IEntityRepositoryFactory entityRepositoryFactory, IEntitiesGridFactory entitiesGridFactory,
                               IRuntimePropertyInfo displayProperty = null, IRuntimePropertyInfo parentUidProperty = null)
            : this(entityResult, displayProperty, parentUidProperty)
        {
            var detailView = listView?.DetailView;
            if (detailView != null)
            {
                // The settings name is the detail type name plus a suffix, so a detail type named
                // Order gives "Order_Detail".
                var listViewSettings = new ListViewSettings
                {
                    Name = $"{detailView.EntityType.Name}_Detail",
                    Caption = detailView.EntityType.DisplayName,
                    EntityType = detailView.EntityType,
                    View = detailView,
                };

                // A null childTypes goes with ShowChildTypes; a text such as "A;B" is split and
                // each part is looked up by name in the model; otherwise only the detail type
                // itself is used. The Select is lazy, so the lookups run when the repository
                // enumerates it.
                IEnumerable<EntityType> childTypes;
                if (detailView?.ShowChildTypes == true)
                {
                    childTypes = null;
                }
                else if (!string.IsNullOrEmpty(detailView?.ShowSpecificChildTypes))
                {
                    childTypes = detailView?.ShowSpecificChildTypes?.Split(';').Select(it => detailView.EntityType.Model.GetEntityType(it));
                }
                else
                {
                    childTypes = new[] { detailView.EntityType };
                }

                // Container is set to this row's entity, and Top is capped by the detail view's
                // MaxRowNumber.
                var repo = entityRepositoryFactory.GetDbEntitiesRepository<IEntity>(detailView.EntityType, listViewSettings,
                    s =>
                    {
                        s.Filter = detailView.Filter;
                        s.PossibleChildTypes = childTypes;
                        s.Container = Entity;
                        s.Top = listView.DetailView.MaxRowNumber;
                    });
                var presentationProperty = detailView.EntityType.GetPresentationProperty();
                DetailGridViewModel = entitiesGridFactory.CreateEntitiesGridViewModel(repo, true, false,  presentationProperty);
                // Without this handler, bindings on DetailCollection would not see rows that the
                // child grid loads or replaces.
                DetailGridViewModel.PropertyChanged += DetailGridViewModelOnPropertyChanged;
            }
        }

        private void DetailGridViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName==nameof(DetailGridViewModel.ItemsSource))
                OnPropertyChanged(nameof(DetailCollection));
        }

        public virtual object this[string name]
        {
            get
            {
                object value;
                // Lookup order is calculated values first, then the entity value. A CLR property
                // with a TypeConverterAttribute declared directly on it (inherited attributes are
                // not checked) is converted to a string when its converter allows. Otherwise a
                // model property of reference type becomes the referenced entity's ToString, or an
                // empty string when it is null. Any other value is returned as is.
                if (AdditionalCalculatedProperties != null && AdditionalCalculatedProperties.TryGetValue(name, out value))
                    return value;

                value = Entity[name];
                var propertyInfo = Entity.GetType().GetProperty(name);
                if (propertyInfo?.GetCustomAttribute<TypeConverterAttribute>(false) !=null)
                {
                    var converter = TypeDescriptor.GetConverter(propertyInfo.PropertyType);
                    if (converter.CanConvertTo(typeof (string)))
                    {
                        value = converter.ConvertToString(value);
                    }
                }
                else if(Entity.EntityType.GetProperty(name)?.PropertyType.IsReferenceType == true)
                {
                    value = (value as IEntity)?.ToString() ?? string.Empty;
                }
                return value;
            }
            set
            {
                Entity[name] = value;
                // "Item[]" is the change name WPF uses for indexer bindings, so every column bound
                // through the indexer refreshes.
                OnPropertyChanged("Item[]");
            }
        }

        public IEntity Entity { get; }

        /// <summary>
        /// Refreshes the caption and every indexer-bound column after the entity has changed
        /// outside this wrapper.
        /// </summary>
        public void UpdateView()
        {
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged("Item[]");
        }

        public override string ToString()
        {
            return Entity.ToString();
        }

        public bool IsReadNotAllowed { get; set; }

        /// <summary>
        /// The read-denied message takes priority; otherwise the display property's value is used,
        /// and a null value falls back to the empty-entity caption.
        /// </summary>
        public string Name => IsReadNotAllowed ? Resources.Security_ReadIsNotAllowedMessage : _displayProperty.GetValue(Entity)?.ToString() 
        ?? Resources.Model_EmptyEntityCaption;

        /// <summary>
        /// A null "EntityIcon" value gives a null image instead of an exception.
        /// </summary>
        public System.Windows.Media.ImageSource Image => (((IEntityIcon)this.Entity["EntityIcon"])?.Bitmap);

        public IUniqueIdentifier Uid => Entity.UID;

        public virtual IUniqueIdentifier ParentUid
        {
            get
            {
                // Null when no parent property was given or its value is not an IEntity.
                return (_parentUidProperty?.GetValue(Entity) as IEntity)?.UID;
            }
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Runtime types must match exactly, so a subclass wrapper never equals a base wrapper
            // of the same entity.
            if (obj.GetType() != GetType()) return false;
            return Equals((EntityViewModel) obj);
        }

        protected bool Equals(EntityViewModel other)
        {
            return Equals(Entity, other.Entity);
        }

        public override int GetHashCode()
        {
            // Uses the entity's hash, matching Equals, so wrappers can serve as dictionary keys.
            return Entity?.GetHashCode() ?? 0;
        }

        public static bool operator ==(EntityViewModel left, EntityViewModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EntityViewModel left, EntityViewModel right)
        {
            return !Equals(left, right);
        }

        public EntitiesGridViewModel DetailGridViewModel { get; }

        public virtual IList<EntityViewModel> DetailCollection
        {
            get
            {
                // When a child grid exists, the value set through the setter is ignored. Load runs
                // only on the first read, and later reads return the grid's current ItemsSource.
                if (DetailGridViewModel != null)
                {
                    if (!_detailsLoaded)
                    {
                        DetailGridViewModel.Load();
                        _detailsLoaded = true;
                    }
                    return DetailGridViewModel.ItemsSource;
                }

                return _detailCollection;
            }
            set
            {
                SetPropertyValue(ref _detailCollection, value, nameof(DetailCollection));
            }
        }
    }
}
