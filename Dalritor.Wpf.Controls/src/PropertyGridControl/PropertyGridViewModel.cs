/*
 * Exposes an entity's properties to a property grid by describing them at runtime through
 * ICustomTypeDescriptor, and also through dynamic member access. The constructor checks read
 * rights, can fully load the entity, and builds one descriptor for each sorted entity property,
 * each carrying read-only, category, caption and description attributes. When the grid reads a
 * value, the descriptor loads the entity if needed and turns the raw value into something
 * displayable: a color, plain text from RTF, a masked password, a file name, an icon bitmap, or a
 * nested view model for references and arrays. Nested view models are created without a full load,
 * so they load only when their own values are first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using DevExpress.XtraRichEdit;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Common.Resource.Properties;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Wpf.Controls.PropertyGridControl
{
    /// <summary>
    /// Both the DynamicObject overrides and the type descriptor resolve members by entity property
    /// name, so binding by name and a descriptor-based grid reach the same entity.
    /// </summary>
    public class PropertyGridViewModel : DynamicObject, ICustomTypeDescriptor, INotifyPropertyChanged, ICurrentDataProvider
    {
        /// <summary>
        /// Describes one entity property by name and reads it from the owning view model's current
        /// entity on every call, so reads reflect a reloaded entity.
        /// </summary>
        class DynamicPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyGridViewModel _businessObject;
            private readonly bool _isReadAllowed;
            private readonly ISecurityService _securityService;

            /// <summary>
            /// propertyType is the grid-facing type chosen by GetPopertyTypeForPropertyGrid, not
            /// the raw entity type; for example, a reference property arrives here as
            /// PropertyGridViewModel.
            /// </summary>
            public DynamicPropertyDescriptor(PropertyGridViewModel businessObject, string propertyName, Type propertyType, bool isReadAllowed, ISecurityService securityService, Attribute[] propertyAttributes) : base(propertyName, propertyAttributes)
            {
                _businessObject = businessObject;
                _isReadAllowed = isReadAllowed;
                _securityService = securityService;
                PropertyType = propertyType;
            }

            public override bool CanResetValue(object component)
            {
                return true;
            }

            public override object GetValue(object component)
            {
                // When reading is denied, the grid shows a message string in place of the value,
                // whatever the declared property type.
                if (!_isReadAllowed)
                {
                    return Resources.Security_ReadIsNotAllowedMessage;
                }
                _businessObject.LoadEntity();
                var prop = _businessObject.Entity.EntityType.GetProperty(Name, true);
                if (prop.PropertyType.IsColorType())
                {
                    return new ArgbColorToWpfColorConverter().Convert(
                        _businessObject.Entity[Name], typeof(Color), null,
                        CultureInfo.CurrentCulture);
                }

                // Text values are treated as RTF and reduced to plain text; if that gives nothing
                // while the stored string is non-empty, the raw string is shown instead, and a
                // null value is handled as empty.
                if (MetaPropertyHelper.IsTextType(prop))
                {
                    var str = _businessObject.Entity[Name] as string ?? string.Empty;
                    var text = new RichEditDocumentServer
                    {
                        RtfText = str
                    }.Text;
                    return string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(str) ? str : text;
                }

                if (MetaPropertyHelper.IsPasswordType(prop))
                {
                    // The password is masked with one asterisk per character, so "abc" shows as
                    // "***"; a null value stays null.
                    string propVal = _businessObject.Entity[Name] as string;
                    if (propVal == null)
                        return null;

                    return new string(propVal.Select(c => '*').ToArray());
                }
                if (MetaPropertyHelper.IsFileProperty(prop))
                {
                    // The name and extension are joined with a dot, so Name "report" and Extension
                    // "pdf" give "report.pdf".
                    var file = (IAttachedFile)_businessObject.Entity[Name];
                    return file == null ? null : $"{file.Name}.{file.Extension}";
                }
                if (MetaPropertyHelper.IsIconProperty(prop))
                {
                    var iconInfo = (IEntityIcon)_businessObject.Entity[Name];
                    return iconInfo?.Bitmap;
                }

                var propertyGridViewModel = _businessObject.Entity[Name];
                // A non-null reference is wrapped in a view model created without a full load, so
                // each nested level fetches its data only when the grid expands and reads it; a
                // null reference falls through and is returned as null.
                if (PropertyType == typeof(PropertyGridViewModel) && propertyGridViewModel != null)
                    return new PropertyGridViewModel((IEntity)propertyGridViewModel, _securityService, false);
                // Each array element gets its own lazily loading view model.
                if (MetaPropertyHelper.IsArrayTypeProperty(prop))
                    return new PropertyGridViewModelCollection(((IArrayType<IEntity>)_businessObject.Entity[Name]).Select(e => new PropertyGridViewModel(e, _securityService, false)));

                return _businessObject.Entity[Name];
            }

            /// <summary>
            /// Both reset and set do nothing, so the grid cannot change entity values through this
            /// descriptor.
            /// </summary>
            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
            }

            /// <summary>
            /// Returning false tells serializers that no property value needs to be persisted.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            public override Type ComponentType => typeof(PropertyGridViewModel);

            public override bool IsReadOnly => false;
            public override Type PropertyType { get; }
        }
        /// <summary>
        /// An unknown name returns false, so the binder reports a missing member. The entity is
        /// loaded before reading, and an entity-valued result is wrapped in a lazily loading view
        /// model; unlike descriptor reads, no color, text or password formatting is applied.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            var propertyName = binder.Name;

            var prop = Entity.EntityType.GetProperty(propertyName);
            if (prop == null)
                return false;

            LoadEntity();
            result = Entity[prop];

            if (result is IEntity)
            {
                result = new PropertyGridViewModel(result as IEntity, _securityService, false);
            }

            return true;
        }

        /// <summary>
        /// The value is written straight into the entity. Afterwards, all properties are announced
        /// as changed so that every binding refreshes.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            var propertyName = binder.Name;
            var prop = Entity.EntityType.GetProperty(propertyName);
            if (prop == null)
                return false;

            Entity[prop] = value;
            NotifyToRefreshAllProperties();

            return true;
        }

        /// <summary>
        /// LoadEntity can replace this with a fully loaded copy, so read it through Entity rather
        /// than keeping an earlier reference.
        /// </summary>
        private IEntity _entity;
        private readonly ISecurityService _securityService;
        /// <summary>
        /// This is the read right on the entity type as a whole; each descriptor combines it with
        /// the right on its property's type.
        /// </summary>
        private readonly bool _isReadAllowed;

        public PropertyGridViewModel(IEntity entity, ISecurityService securityService, bool fullLoadEntity = true)
        {
            _entity = entity;
            _securityService = securityService;
            _isReadAllowed = securityService.IsSecurityAllowed(Entity.EntityType, SecurityRightTypes.Read);

            if (fullLoadEntity)
            {
                LoadEntity();
            }

            // Descriptors follow the order of GetSortedProperties, and a property is readable only
            // if both the entity type and the property's own type allow reading.
            var properties = Entity.EntityType.GetSortedProperties(true).Select(prop =>
            {
                var isReadAllowed = _isReadAllowed && securityService.IsSecurityAllowed(Entity.EntityType.GetProperty(prop.Name).PropertyType, SecurityRightTypes.Read);
                return new DynamicPropertyDescriptor(this, prop.Name, GetPopertyTypeForPropertyGrid(prop), isReadAllowed, securityService, GetAttributes(prop));
            });

            // ToArray runs the lazy Select now, so the security checks happen once at
            // construction, not on each enumeration.
            _collection = new PropertyDescriptorCollection(properties.ToArray());
        }

        /// <summary>
        /// The checks run in order, so a reference property maps to PropertyGridViewModel even if a
        /// later check would also match; anything unmatched falls back to the system type of its
        /// data type.
        /// </summary>
        private Type GetPopertyTypeForPropertyGrid(IRuntimePropertyInfo prop)
        {
            if (prop.PropertyType.IsReferenceType)
                return typeof(PropertyGridViewModel);
            if (prop.PropertyType.IsArrayType())
                return typeof(PropertyGridViewModelCollection);
            if (prop.IsIconProperty())
                return typeof(ImageSource);
            if (prop.PropertyType.IsColorType())
                return typeof(Color);
            if (prop.IsFileProperty())
                return typeof(string);

            return prop.GetDataType().SystemType;
        }

        public EntityType EntityType => Entity.GetEntityType();

        public IEntity Entity => _entity;

        /// <summary>
        /// Does nothing when there is no entity or it is already fully loaded, so repeated calls
        /// from descriptor reads cost only a flag check after the first load.
        /// </summary>
        private void LoadEntity()
        {
            if (Entity == null || Entity.IsFullLoaded)
                return;

            // Fetches by UID with all properties, plus the display names and entity types of
            // references.
            var retrieveOptions = new RetrieveOptions(Entity.EntityType)
            {
                Filter = EntityFilter.Expression.Equal(
                    EntityFilter.Expression.EntityProperty("UID"), Entity.UID),
                LoadAllProperties = true,
                LoadReferencePropertyDisplayNames = true,
                LoadReferencePropertyEntityTypes = true
            };

            // This replaces the instance with a fully loaded copy looked up by UID. If no record
            // matches, the current instance is kept.
            _entity = Entity.EntityManager.GetEntities(retrieveOptions).FirstOrDefault() ?? _entity;
        }

        /// <summary>
        /// Reloads only if the entity is not yet fully loaded, then notifies all properties either
        /// way.
        /// </summary>
        public void Refresh()
        {
            LoadEntity();
            NotifyToRefreshAllProperties();
        }

        public AttributeCollection GetAttributes()
        {
            return new AttributeCollection();
        }

        public string GetClassName()
        {
            return GetType().Name;
        }

        public string GetComponentName()
        {
            return "";
        }

        public TypeConverter GetConverter()
        {
            return new TypeConverter();
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        /// <summary>
        /// Returns the first descriptor in sorted order; if the entity type has no properties, the
        /// indexer throws.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty()
        {
            return _collection[0];
        }

        public object GetEditor(Type editorBaseType)
        {
            return new object();
        }

        public EventDescriptorCollection GetEvents()
        {
            return null;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return null;
        }

        private readonly PropertyDescriptorCollection _collection;

        /// <summary>
        /// Both overloads return the same prebuilt collection, and the attribute filter is not
        /// applied.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return _collection;
        }

        /// <summary>
        /// Every property is marked read-only for the grid. Only reference properties get
        /// ExpandableObjectConverter, which lets the grid expand them into the nested view model's
        /// own properties.
        /// </summary>
        private Attribute[] GetAttributes(IRuntimePropertyInfo prop)
        {
            var list = new List<Attribute>();
            list.Add(new CategoryAttribute(prop.GetCategory()));
            list.Add(new ReadOnlyAttribute(true));
            list.Add(new DisplayNameAttribute(prop.Caption));
            list.Add(new DescriptionAttribute(prop.GetDescription()));

            if (prop.PropertyType.IsReferenceType)
                list.Add(new TypeConverterAttribute(typeof(ExpandableObjectConverter)));

            return list.ToArray();
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return _collection;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            var e = new PropertyChangedEventArgs(propertyName);
            PropertyChanged(this, e);
        }

        /// <summary>
        /// By INotifyPropertyChanged convention, an empty property name means all properties
        /// changed.
        /// </summary>
        private void NotifyToRefreshAllProperties()
        {
            OnPropertyChanged(string.Empty);
        }

        public override string ToString()
        {
            return Entity.ToString();
        }

        /// <summary>
        /// Returns null when there is no entity; otherwise wraps the current entity, which may be
        /// the reloaded copy.
        /// </summary>
        public CurrentDataObject GetCurrentDataObject()
        {
            if (Entity == null)
                return null;
            return new CurrentDataObject(Entity);
        }

        public event Action CurrentDataChanged;
    }
}
