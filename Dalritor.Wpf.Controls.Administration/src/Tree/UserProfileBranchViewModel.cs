/*
 * Wraps one user profile branch as an editable view model for a property grid; every setter writes
 * straight through to the wrapped branch and raises change notifications, including IsChanged. The
 * lists offered for the parent and child entity types are recomputed from the data model on each
 * read, and which list applies depends on the IsRoot and IsSimple flags. Choosing a parent can
 * clear the child, and choosing a child resets the branch name, sub-catalog, default list view,
 * join filter and icon, so these setters cascade. GetProperties decorates each reflected property
 * with a display name and description taken from the "UserProfileBranch" entity type's metadata,
 * and attaches custom converters to three of them. Init is meant to be called on a new branch
 * after construction to attach the profile and set defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Reflection;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;
using Dalritor.Wpf.Controls.Editors.IconEditor;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.Tree.ProfilesEditor;
using SystemNameAttribute=Dalritor.Wpf.Controls.Core.SystemNameAttribute;

namespace Dalritor.Wpf.Controls.Tree
{
	/// <summary>
	/// Holds no branch state of its own beyond the injected services; every browsable value is read
	/// from or written to Branch, so two view models over the same branch see each other's changes.
	/// </summary>
	public class UserProfileBranchViewModel : ViewModelBase, ICustomTypeDescriptor
	{
		#region Fields

		private readonly IDataStructService _dataStructService;
		private readonly IUserProfileManager _userProfileManager;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IEntityManager _entityManager;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;
		private readonly IEntityIconTable _entityIconTable;
		private readonly IExpressionConverter _expressionConverter;
		private readonly ICatalogTreeLoader _catalogTreeLoader;
		/// <summary>
		/// Metadata entity type for branches, resolved once in the constructor; it supplies the
		/// BranchName max length, the grid display names and descriptions, and the join filter
		/// dialog title.
		/// </summary>
		private readonly EntityType _entityType;

		#endregion

		#region Constuctors

		public UserProfileBranchViewModel(
			IUserProfileBranch branch, 
			IDataStructService dataStructService, 
			IUserProfileManager userProfileManager,
			IExpressionEditorFactory expressionEditorFactory,
			IEntityManager entityManager,
			IUIApplicationService uiApplicationService,
			IListViewSettingsService listViewSettingsService,
			IPropertyHierarchyConverter propertyHierarchyConverter, 
			IEntityIconTable entityIconTable, 
			IExpressionConverter expressionConverter, 
			ICatalogTreeLoader catalogTreeLoader)
		{
			_entityManager = entityManager;
			_uiApplicationService = uiApplicationService;
			_listViewSettingsService = listViewSettingsService;
			_propertyHierarchyConverter = propertyHierarchyConverter;
			_entityIconTable = entityIconTable;
			_expressionConverter = expressionConverter;
			_catalogTreeLoader = catalogTreeLoader;

			_dataStructService = dataStructService;
			_userProfileManager = userProfileManager;
			_expressionEditorFactory = expressionEditorFactory;
			// A model without a "UserProfileBranch" type leaves this null, and later lookups on it
			// would then fail.
			_entityType = _dataStructService.GetModel().GetEntityType("UserProfileBranch");

			Branch = branch;
			EditIconCommand = new EditIconCommand(uiApplicationService, entityIconTable);
		}

		#endregion

		#region Properties

		[Browsable(false)]
		public IUserProfileBranch Branch { get; }

		[Browsable(false)]
		public IEntity BranchEntity => Branch as IEntity;

		[Browsable(false)]
		public bool IsChanged => BranchEntity?.IsChanged ?? false;

		[SystemName("BranchName")]
		[LocalizedCategory("UserProfileBranch_Main")]
		public string BranchName
		{
			get => Branch.BranchName;
			set
			{
				Branch.BranchName = value;
				OnPropertyChanged(nameof(BranchName));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[Browsable(false)]
		public int? BranchNameMaxLength => Dalritor.Core.DataStruct.Meta.MaxLengthMetaProperty.GetMaxLength(_entityType.GetProperty(nameof(BranchName)));

		[SystemName("IsSimpleCatalog")]
		[LocalizedCategory("UserProfileBranch_Main")]
		public bool IsSimple
		{
			get => Branch.IsSimpleCatalog;
			set
			{
				Branch.IsSimpleCatalog = value;
				OnPropertyChanged(nameof(IsSimple));
				OnPropertyChanged(nameof(IsChanged));
				// Parent and child candidate lists depend on IsSimple, so bindings to them are
				// told to re-read.
				RefreshLinkTypes();
			}
		}

		[Browsable(false)]
		public string IsSimpleText => IsSimple ? Dalritor.Core.DataStruct.Reflection.BooleanTypeConverter.YesString : Dalritor.Core.DataStruct.Reflection.BooleanTypeConverter.NoString;

		[SystemName("IsRoot")]
		[LocalizedCategory("UserProfileBranch_Main")]
		public bool IsRoot
		{
			// An unset IsRoot reads as false here, while IsRootText shows the empty-value text for
			// it instead of No.
			get => Branch.IsRoot.GetValueOrDefault();
			set
			{
				Branch.IsRoot = value;
				OnPropertyChanged(nameof(IsRoot));
				OnPropertyChanged(nameof(IsChanged));
				RefreshLinkTypes();

				// A root branch has no parent; clearing it runs the parent setter, which may in
				// turn drop a child type the root no longer allows.
				if (value)
					LinkParentEntityType = null;
			}
		}

		[Browsable(false)]
		public string IsRootText => Branch.IsRoot == null
			? Dalritor.Common.Resource.Properties.Resources.ModelName_PropertyHierarchy_EmptyValue 
			: (Branch.IsRoot.Value ? Dalritor.Core.DataStruct.Reflection.BooleanTypeConverter.YesString : Dalritor.Core.DataStruct.Reflection.BooleanTypeConverter.NoString);

		[SystemName("TypeParent")]
		[LocalizedCategory("UserProfileBranch_LinkTo")]
		public EntityTypeViewModel LinkParentEntityType
		{
			// Matches by type name against a freshly built candidate list, so a stored TypeParent
			// that is not among the current candidates reads back as null even though the branch
			// still holds it.
			get => PossibleLinkParentTypes.FirstOrDefault(it => it.Type != null && it.Type.Name == Branch.TypeParent);
			set
			{
				Branch.TypeParent = value?.Type.Name;
				OnPropertyChanged(nameof(LinkParentEntityType));
				OnPropertyChanged(nameof(PossibleLinkChildTypes));
				OnPropertyChanged(nameof(IsLinkChildTypeReadOnly));
				OnPropertyChanged(nameof(EntityTypes));
				OnPropertyChanged(nameof(FilterExpressionConverter));
				OnPropertyChanged(nameof(IsChanged));

				// A child type that the new parent no longer allows is cleared. The child setter
				// then resets the name, sub-catalog and list view; the icon is cleared here.
				if (!string.IsNullOrEmpty(Branch.TypeChild))
				{
					var types = GetChildTypes();
					if (types == null || !types.Any(t => t.Name == Branch.TypeChild))
					{
						LinkChildEntityType = null;
						Icon = null;
					}
				}
			}
		}

		[SystemName("TypeChild")]
		[LocalizedCategory("UserProfileBranch_CatalogItems")]
		public EntityTypeViewModel LinkChildEntityType
		{
			// Like the parent getter, this returns null when the stored TypeChild is not in the
			// current child candidate list.
			get => PossibleLinkChildTypes.FirstOrDefault(it => it.Type.Name == Branch.TypeChild);
			set
			{
				Branch.TypeChild = value?.Type.Name;
				OnPropertyChanged(nameof(LinkChildEntityType));
				OnPropertyChanged(nameof(PossibleListViewForms));
				OnPropertyChanged(nameof(EntityTypes));
				OnPropertyChanged(nameof(FilterExpressionConverter));
				OnPropertyChanged(nameof(IsChanged));

				// The branch name follows the child type's caption and becomes null when the child
				// is cleared. Branch.TypeChild is assigned before these steps because
				// PossibleListViewForms reads LinkChildEntityType back through it.
				BranchName = value?.Type.GetCaption();
				FictiveSubCatalog = string.Empty;
				// Picks the first list view defined for the new child type, or null when it has
				// none or the child was cleared.
				DefaultListView = PossibleListViewForms.FirstOrDefault();

				if (IsSimple)
				{
					if (value?.Type != null)
					{
						if (LinkParentEntityType?.Type != null)
						{
							// For a simple catalog, the join filter links the first child property
							// whose data type is exactly the parent type to the parent instance.
							// For example, a child property P of the parent's type yields a filter
							// equating P with the "__this__" link. When no property matches,
							// JoinFilter keeps its previous value.
							var prop = value.Type.GetProperties().FirstOrDefault(it => it.GetDataType() == LinkParentEntityType.Type);
							if (prop != null)
								JoinFilter = Expression.Equal(Expression.EntityProperty(prop.Name), new LinkEntityPropertyExpression("__this__", false)).ToString();
						}
					}
				}

				if (value?.Type != null)
				{
					// The icon is copied from the child type's icon meta property, or cleared when
					// that property has no id; clearing the child leaves the icon to the parent
					// setter.
					var iconId = MetaProperty.GetValue<int?>(value.Type, EntityType.IconMetaProperty);
					Icon = iconId.HasValue ? _entityIconTable.GetIconById(iconId) : null;
				}
			}
		}

		[SystemName("ManualSort")]
		[LocalizedCategory("UserProfileBranch_Main")]
		public int? ManualSort
		{
			get => Branch.ManualSort;
			set
			{
				Branch.ManualSort = value;
				OnPropertyChanged(nameof(ManualSort));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("ElementsSort")]
		[LocalizedCategory("UserProfileBranch_CatalogItems")]
		public IEnumerable<Tuple<IProperty, SortDirection>> ElementsSort =>
			_catalogTreeLoader.GetSortOrder(DefaultListView?.ViewFormSettings).Select(t => new Tuple<IProperty, SortDirection>(t.Item1, t.Item2));

		[SystemName("FictiveSubCatalog")]
		[LocalizedCategory("UserProfileBranch_CatalogItems")]
		public string FictiveSubCatalog
		{
			get => Branch.FictiveSubCatalog;
			set
			{
				Branch.FictiveSubCatalog = value;
				OnPropertyChanged(nameof(FictiveSubCatalog));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("JoinFilter")]
		[LocalizedCategory("UserProfileBranch_JoinFilterCat")]
		public string JoinFilter
		{
			// A null stored filter reads as empty, and "ContainerEntity" is shown as the
			// parent-this token; the setter stores whatever text it gets without reversing that
			// replacement.
			get => (Branch.JoinFilter ?? string.Empty).Replace("ContainerEntity", LinkEntityPropertyExpression.ParentThis);
			set
			{
				Branch.JoinFilter = value;
				OnPropertyChanged(nameof(JoinFilter));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("Icon2")]
		[LocalizedCategory("UserProfileBranch_Main")]
		public IEntityIcon Icon
		{
			get => Branch.Icon;
			set
			{
				Branch.Icon = value;
				OnPropertyChanged(nameof(Icon));
				OnPropertyChanged(nameof(IsChanged));
				OnPropertyChanged(nameof(IconImage));
			}
		}

		[Browsable(false)]
		public EditIconCommand EditIconCommand { get; }

		/// <summary>
		/// Recomputed from Icon on each read; the Icon setter raises its notification.
		/// </summary>
		[Browsable(false)]
		public ImageSource IconImage => Icon?.Bitmap;

		[SystemName("HideCatalogBetweenEntyties")]
		[LocalizedCategory("UserProfileBranch_Misc")]
		public bool HideCatalogBetweenEntyties
		{
			// Like the other nullable flags below, an unset value reads as false, and writing
			// stores an explicit value.
			get => Branch.HideCatalogBetweenEntities.GetValueOrDefault();
			set
			{
				Branch.HideCatalogBetweenEntities = value;
				OnPropertyChanged(nameof(HideCatalogBetweenEntyties));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("ShowParentChildCatalog")]
		[LocalizedCategory("UserProfileBranch_Misc")]
		public bool ShowParentChildCatalog
		{
			get => Branch.ShowParentChildCatalog.GetValueOrDefault();
			set
			{
				Branch.ShowParentChildCatalog = value;
				OnPropertyChanged(nameof(ShowParentChildCatalog));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("ChildWithChild")]
		[LocalizedCategory("UserProfileBranch_Misc")]
		public bool ChildWithChild
		{
			get => Branch.ChildWithChild.GetValueOrDefault();
			set
			{
				Branch.ChildWithChild = value;
				OnPropertyChanged(nameof(ChildWithChild));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("ShowChildChildCatalog")]
		[LocalizedCategory("UserProfileBranch_Misc")]
		public bool ShowChildChildCatalog
		{
			get => Branch.ShowChildChildCatalog.GetValueOrDefault();
			set
			{
				Branch.ShowChildChildCatalog = value;
				OnPropertyChanged(nameof(ShowChildChildCatalog));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("ShowObjectsInTree")]
		[LocalizedCategory("UserProfileBranch_Misc")]
		public bool ShowObjectsInTree
		{
			get => Branch.ShowObjectsInTree;
			set
			{
				Branch.ShowObjectsInTree = value;
				OnPropertyChanged(nameof(ShowObjectsInTree));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[SystemName("DefaultListView")]
		[LocalizedCategory("UserProfileBranch_CatalogItems")]
		public ListViewDesignViewModel DefaultListView
		{
			// Matched by settings name among the current child type's list views, so a name the
			// child type does not define reads as null.
			get => PossibleListViewForms.FirstOrDefault(it => it.ViewFormSettings.Name == Branch.DefaultListView);
			set
			{
				Branch.DefaultListView = value?.ViewFormSettings.Name;
				OnPropertyChanged(nameof(DefaultListView));
				OnPropertyChanged(nameof(ElementsSort));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		[Browsable(false)]
		public EntityTypeContext EntityTypes
		{
			get
			{
				// Types are resolved by name on each read; no child type means no context, and
				// with a parent the context is a link from the child to the parent.
				var parentType = !string.IsNullOrEmpty(Branch.TypeParent) ? _dataStructService.GetModel().GetEntityType(Branch.TypeParent) : null;
				var childType = !string.IsNullOrEmpty(Branch.TypeChild) ? _dataStructService.GetModel().GetEntityType(Branch.TypeChild) : null;

				if (childType == null)
					return null;

				return parentType == null 
					? new EntityTypeContext(childType) 
					: EntityTypeContext.CreateLink(childType, parentType);
			}
		}

		[Browsable(false)]
		public ExpressionSystemToDisplayConverter FilterExpressionConverter
		{
			get
			{
				// A new converter is built on each read from the current EntityTypes, which can be
				// null when no child type is set.
				return new ExpressionSystemToDisplayConverter(EntityTypes, Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType.GetBooleanType(_dataStructService.GetModel()), _expressionConverter);
			}
		}

		[Browsable(false)]
		public ObservableList<EntityTypeViewModel> PossibleLinkParentTypes
		{
			get
			{
				// A new list of new wrappers is built on every read, sorted by Name, so each
				// change notification hands the bound control fresh instances.
				var types = (GetParentTypes() ?? new EntityType[0]).Select(it => new EntityTypeViewModel(it));
				return new ObservableList<EntityTypeViewModel>(types.OrderBy(it => it.Name));
			}

		}

		[Browsable(false)]
		public ObservableList<EntityTypeViewModel> PossibleLinkChildTypes
		{
			get
			{
				var types = (GetChildTypes() ?? new EntityType[0]).Select(it => new EntityTypeViewModel(it));
				return new ObservableList<EntityTypeViewModel>(types.OrderBy(it => it.Name));
			}
		}

		[Browsable(false)]
		public bool IsLinkChildTypeReadOnly => GetChildTypes() == null;

		[Browsable(false)]
		public bool IsLinkParentTypeReadOnly => GetParentTypes() == null;

		[Browsable(false)]
		public Visibility LinkParentTypeVisibility => IsLinkParentTypeReadOnly
			? Visibility.Collapsed
			: Visibility.Visible;
		
		[Browsable(false)]
		public ObservableList<ListViewDesignViewModel> PossibleListViewForms
		{
			get
			{
				// Without a child type there are no list views to offer, so an empty list is
				// returned rather than null.
				if (LinkChildEntityType == null)
				{
					return new ObservableList<ListViewDesignViewModel>();
				}
				
				return new ObservableList<ListViewDesignViewModel>(
					_listViewSettingsService.GetSettings(LinkChildEntityType.Type).Select(it => new ListViewDesignViewModel(it)));
			}
		}
		
		/// <summary>
		/// Called after IsSimple or IsRoot change, because those flags select which candidate sets
		/// GetParentTypes and GetChildTypes return.
		/// </summary>
		private void RefreshLinkTypes()
		{
			OnPropertyChanged(nameof(PossibleLinkParentTypes));
			OnPropertyChanged(nameof(IsLinkParentTypeReadOnly));
			OnPropertyChanged(nameof(LinkParentTypeVisibility));
			OnPropertyChanged(nameof(PossibleLinkChildTypes));
			OnPropertyChanged(nameof(IsLinkChildTypeReadOnly));
		}

		#endregion

		#region Methods

		/// <summary>
		/// Profile is set first because the candidate type lists read Branch.Profile. Each
		/// assignment below goes through its setter, so notifications fire, and the IsRoot and
		/// IsSimple setters refresh the type lists.
		/// </summary>
		public void Init(UserProfile userProfile)
		{
			Branch.Profile = userProfile;
			Branch.Tag = userProfile.Tag;
			IsRoot = false;
			IsSimple = true;
			HideCatalogBetweenEntyties = false;
			ShowParentChildCatalog = false;
			ChildWithChild = false;
			ShowChildChildCatalog = false;
			ManualSort = 0;
		}

		/// <summary>
		/// A simple catalog may hang under a child type of the profile's own branches, or under any
		/// business type that has at least one property of a business type; otherwise under any
		/// non-system business type. The HashSet drops duplicates between the two sources.
		/// </summary>
		public EntityType[] GetParentTypes()
		{
			if (IsSimple)
			{
				var parentTypes = new HashSet<EntityType>();
				parentTypes.AddRange(GetProfileGroupBranchesTypes());
				parentTypes.AddRange(GetReferencedBusinessAndDictionaryTypes(_dataStructService.GetModel()));
				return parentTypes.ToArray();
			}

			var parentGroupTypes = new HashSet<EntityType>();
			parentGroupTypes.AddRange(GetProfileGroupBranchesTypes());
			parentGroupTypes.AddRange(GetAllBusinessAndDictionaryTypes(_dataStructService.GetModel()));
			return parentGroupTypes.ToArray();
		}

		/// <summary>
		/// A root branch or a non-simple branch may show any business type. A simple branch only
		/// offers types that reference the chosen parent type or one of its base types, plus the
		/// profile's branch child types. With no parent chosen, only the profile branch types
		/// remain.
		/// </summary>
		public EntityType[] GetChildTypes()
		{
			if (IsRoot)
			{
				var childTypes = new HashSet<EntityType>();
				childTypes.AddRange(GetProfileGroupBranchesTypes());
				childTypes.AddRange(GetAllBusinessAndDictionaryTypes(_dataStructService.GetModel()));
				return childTypes.ToArray();
			}

			if (IsSimple)
			{
				var childTypes = new HashSet<EntityType>();
				childTypes.AddRange(GetProfileGroupBranchesTypes());
				childTypes.AddRange(GetReferencingBusinessAndDictionaryTypes(LinkParentEntityType?.Type));
				return childTypes.ToArray();
			}
			else
			{
				var childGroupTypes = new HashSet<EntityType>();
				childGroupTypes.AddRange(GetProfileGroupBranchesTypes());
				childGroupTypes.AddRange(GetAllBusinessAndDictionaryTypes(_dataStructService.GetModel()));
				return childGroupTypes.ToArray();
			}
		}

		private IEnumerable<EntityType> GetProfileGroupBranchesTypes()
		{
			// Each existing branch of the profile contributes the entity type its child link
			// names; branches whose type cannot be resolved are skipped, and a branch with no
			// profile contributes nothing.
			return Branch.Profile == null
				? new EntityType[0]
				: Branch.Profile.GetBranches(_userProfileManager).Select(br => br.GetChildLinkEntityType(_dataStructService.GetModel())).Where(t => t != null).Distinct();
		}

		private static IEnumerable<EntityType> GetAllBusinessAndDictionaryTypes(IModel model)
		{
			// Keeps only business entity types that are not marked system-only.
			return model.GetEntityTypes().Where(type => !type.IsSystemOnly() && type.IsBusinessEntityType());
		}

		private static IEnumerable<EntityType> GetReferencedBusinessAndDictionaryTypes(IModel model)
		{
			var res = new HashSet<EntityType>();
			foreach (var type in GetAllBusinessAndDictionaryTypes(model))
			{
				// A type qualifies when any of its properties has a business entity type as its
				// data type.
				if (type.GetProperties().Any(prop => prop.GetDataType().IsBusinessEntityType()))
				{
					res.Add(type);
				}
			}

			return res;
		}

		private static IEnumerable<EntityType> GetReferencingBusinessAndDictionaryTypes(EntityType parentType)
		{
			if (parentType == null)
				return new EntityType[0];

			// Collects the parent and its whole base-type chain, so a type referencing an ancestor
			// also qualifies. For example, parent C with base B with base A gives the set {C, B,
			// A}.
			var parentTypes = new HashSet<EntityType>();
			var ancestor = parentType;
			while (ancestor != null)
			{
				parentTypes.Add(ancestor);
				ancestor = ancestor.BaseEntityType;
			}

			var res = new HashSet<EntityType>();
			foreach (var type in GetAllBusinessAndDictionaryTypes(parentType.Model))
			{
				if (type.GetProperties().Any(prop => parentTypes.Contains(prop.GetDataType())))
				{
					res.Add(type);
				}
			}

			return res;
		}

		/// <summary>
		/// Cancel, or a missing child type, returns false with newValue equal to oldValue. On OK
		/// the editor's expression text is returned and the caller stores it; the editor control is
		/// disposed in every case.
		/// </summary>
		public bool ShowJoinFilterEditor(string oldValue, out string newValue)
		{
			newValue = oldValue;

			var entityType = EntityTypes;
			if (entityType == null)
				return false;

			// The dialog title is the display name of the JoinFilter property in the branch
			// metadata.
			var title = _entityType.GetProperty(nameof(Branch.JoinFilter), true).GetDisplayName();

			using (var editorControl = _expressionEditorFactory.CreateLinkFilterEditorControl(entityType))
			{
				editorControl.SetExpression(oldValue);
				if (editorControl.ShowDialog(title) == DalritorDialogResult.OK)
				{
					newValue = editorControl.ExpressionString;
					return true;
				}

				return false;
			}
		}

		public void ShowFictiveSubCatalogEditor()
		{
			// Without a child type there is no type to build a property path from, so the editor
			// is not shown.
			if (LinkChildEntityType == null)
				return;

			var viewModel = new PropertyHierarchyEditorFormViewModel(LinkChildEntityType.Type, _uiApplicationService, _propertyHierarchyConverter, _entityIconTable, _expressionConverter)
			{
				Properties = FictiveSubCatalog
			};

			var form = new PropertyHierarchyEditorForm() { DataContext = viewModel };


			if (_uiApplicationService.ShowDialog(form, Resources.PropertyHierarchyEditorForm_Title) == DalritorDialogResult.OK)
			{
				// Only an OK result writes the edited path back, through the setter so
				// notifications fire.
				FictiveSubCatalog = viewModel.Properties;
			}
		}

		#endregion

		#region ICustomTypeDescriptor implementation

		public virtual AttributeCollection GetAttributes()
		{
			// The branch object itself reports no attributes to the property grid.
			return new AttributeCollection(null);
		}

		public virtual String GetClassName()
		{
			return GetType().Name;
		}

		public virtual String GetComponentName()
		{
			return string.Empty;
		}

		public virtual TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(GetType());
		}

		public virtual EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(GetType());
		}

		public virtual PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(GetType());
		}

		public virtual object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(GetType(), editorBaseType);
		}

		public virtual EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(GetType());
		}

		public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(GetType(), attributes);
		}

		/// <summary>
		/// Rebuilds the descriptor set on each call from the reflected properties, keeping their
		/// original attributes, including Browsable(false), so hidden properties stay hidden.
		/// </summary>
		public virtual PropertyDescriptorCollection GetProperties()
		{
			var collection = new PropertyDescriptorCollection(null);
			var baseProps = TypeDescriptor.GetProperties(GetType());

			foreach (PropertyDescriptor baseProp in baseProps)
			{
				var attributes = new List<Attribute>(baseProp.Attributes.Cast<Attribute>());
				var systemAttribute = (SystemNameAttribute)attributes.FirstOrDefault(att => att is SystemNameAttribute);
				if (systemAttribute != null)
				{
					// SystemName maps a view-model property to a metadata property whose name may
					// differ, such as IsSimple to IsSimpleCatalog.
					var prop = _entityType.GetProperty(systemAttribute.SystemName, true);
					if (prop != null)
					{
						attributes.Add(new DisplayNameAttribute(prop.GetDisplayName()));
						attributes.Add(new DescriptionAttribute(prop.GetDescription()));
					}
				}

				// A second lookup by the property's own name adds another description when the
				// metadata has a property of that name, so properties like BranchName can carry
				// two description attributes.
				if (_entityType.GetProperty(baseProp.Name, true) != null)
				{
					attributes.Add(new DescriptionAttribute(_entityType.GetProperty(baseProp.Name, true).GetDescription()));
				}

				var type = baseProp.PropertyType;
				var converter = (TypeConverter)null;

				// Only Icon, ElementsSort and FictiveSubCatalog get custom converters; every other
				// property is wrapped with a null converter.
				if (baseProp.Name == nameof(Icon))
				{
					converter = new UserProfileBranchIconTypeConverter(_entityManager);
				}
				else if (baseProp.Name == nameof(ElementsSort))
				{
					converter = new UserProfileBranchElementsSortTypeConverter();
				}
				else if (baseProp.Name == nameof(FictiveSubCatalog))
				{
					converter = new UserProfileBranchFictiveSubCatalogsTypeConverter(_entityManager, _propertyHierarchyConverter);
				}

				var value = new ProxyPropertyDescriptor(baseProp, type, attributes.ToArray(), converter);
				collection.Add(value);
			}

			return collection;
		}

		public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored; callers always receive the full set.
			return GetProperties();
		}

		public virtual object GetPropertyOwner(PropertyDescriptor pd)
		{
			// All descriptors read and write against this view model, not against the wrapped
			// branch.
			return this;
		}

		public void FirePropertyChanged(string propertyName)
		{
			OnPropertyChanged(propertyName);
		}

		public void FireAllPropertiesChanged()
		{
			// An empty property name tells WPF bindings that every property may have changed.
			OnPropertyChanged(string.Empty);
		}

		#endregion

		public override string ToString()
		{
			// Returns the branch name, which is null when no name is set, for example after the
			// child type is cleared.
			return BranchName;
		}
	}
}
