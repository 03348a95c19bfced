/*
 * Holds the editable settings of one grid view in the list-view settings editor and exposes them
 * to a property grid. Each visible setting carries a localized category, name and description, and
 * helper flags are hidden with Browsable(false). Setters go through the base class's
 * SetPropertyValue with extra property names, so computed flags such as ViewTypeIsReadOnly,
 * IsTreeView or the *IsVisible flags are re-announced whenever a field they read changes. The
 * constructor subscribes weakly to ParentPropertiesSource, and every change to that collection
 * re-raises ViewTypeIsReadOnly. Switching ViewType to Tree can fill ParentField from the first
 * parent property, and SortOrder is read through from the owning form view model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    /// <summary>
    /// Implements IWeakEventListener so it can receive collection-changed events through the WPF
    /// weak event pattern. The event manager holds only a weak reference to this listener, so the
    /// subscription alone does not keep the view model alive. Most members are a private field plus
    /// a property whose setter calls SetPropertyValue. That call also names every computed property
    /// that reads the field, so if a new computed flag reads one of these fields, its name must be
    /// added to that field's setter.
    /// </summary>
    public class GridViewViewModel : DesignViewModelBase, IWeakEventListener
    {
        /// <summary>
        /// delayMs defaults to 200 and is passed unchanged to DesignViewModelBase; nothing in this
        /// class reads it. Owner is not checked for null here, but SortOrder dereferences it on
        /// every read.
        /// </summary>
        public GridViewViewModel(IModel model, ListViewSettingsEditorFormVm owner, string name, int delayMs = 200)
            : base(delayMs)
        {
            // ParentPropertiesSource is created by its property initializer, which runs before
            // this body, so the collection already exists when the listener is registered. From
            // here on, each change to it reaches ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(ParentPropertiesSource, this);
            // The model is used only to build this converter and is not kept in a field of this
            // class.
            ChildTypesConverter = new ChildTypesConverter(model);
            Owner = owner;
            // SystemName is get-only, so this is the only place it is assigned and it cannot
            // change for the lifetime of the instance.
            SystemName = name;
        }

        [Browsable(false)]
        public ChildTypesConverter ChildTypesConverter { get; }

        [Browsable(false)]
        public ListViewSettingsEditorFormVm Owner { get; }

        #region IWeakEventListener Members

        /// <summary>
        /// This is called by the WPF weak event managers. It returns true only for
        /// CollectionChangedEventManager, the one manager registered in the constructor, and false
        /// for any other manager type to report that the event was not handled here.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                // The cast holds because CollectionChangedEventManager delivers
                // NotifyCollectionChangedEventArgs.
                ParentPropertiesSourceOnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Candidate parent properties for a tree view. Within this class the collection is only
        /// read: its emptiness feeds ViewTypeIsReadOnly, and its first item's Path is the default
        /// for ParentField. Its contents are filled from elsewhere.
        /// </summary>
        [Browsable(false)]
        public ObservableCollection<IRuntimePropertyInfo> ParentPropertiesSource { get; } = new ObservableCollection<IRuntimePropertyInfo>();

        /// <summary>
        /// Computed from ViewType. It is refreshed because the ViewType setter names it in
        /// SetPropertyValue.
        /// </summary>
        [Browsable(false)]
        public bool IsTreeView => ViewType == GridViewStyle.Tree;

        /// <summary>
        /// Same as IsTreeView. The two are never both true, but both can be false if ViewType holds
        /// some other GridViewStyle value.
        /// </summary>
        [Browsable(false)]
        public bool IsTableView => ViewType == GridViewStyle.Table;

        /// <summary>
        /// Hidden from the grid. Five computed flags read _isDetailView, and all five are named in
        /// this setter so bindings re-evaluate when it flips: ViewTypeIsReadOnly and the four
        /// *IsVisible flags.
        /// </summary>
        [Browsable(false)]
        public bool IsDetailView
        {
            get { return _isDetailView; }
            set { SetPropertyValue(ref _isDetailView, value, "IsDetailView", "ViewTypeIsReadOnly", "ShowAutoFilterRowIsVisible", "ShowSearchPanelModeIsVisible", "SearchPanelFindModeIsVisible", "ShowCheckboxesIsVisible"); }
        }

        [Browsable(false)]
        public bool HasDetailView
        {
            get
            {
                return _hasDetailView;
            }

            // Only ViewTypeIsReadOnly and ShowCheckboxesIsVisible read _hasDetailView, so those
            // are the only extra names raised here.
            set { SetPropertyValue(ref _hasDetailView, value, "HasDetailView", "ViewTypeIsReadOnly", "ShowCheckboxesIsVisible"); }
        }

        /// <summary>
        /// A plain auto-property. Assigning it raises no PropertyChanged, so anything bound to it
        /// will not refresh on change.
        /// </summary>
        [Browsable(false)]
        public Expression Filter { get; set; }

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_Caption"), LocalizedDescription("GridView_CaptionDescription")]
        public string Caption
        {
            get { return _caption; }
            set { SetPropertyValue(ref _caption, value, "Caption"); }
        }

        /// <summary>
        /// Unlike the other settings, the label comes from a fixed DisplayName string rather than
        /// LocalizedDisplayName, and there is no description.
        /// </summary>
        [LocalizedCategory("View")]
        [DisplayName("Системное имя")]
        public string SystemName { get; }

        [LocalizedCategory("View"), LocalizedDisplayName("View"), LocalizedDescription("GridView_ViewDescription")]
        public GridViewStyle ViewType
        {
            get { return _viewType; }
            // The side effect runs only when SetPropertyValue returns true, the new value is Tree,
            // ParentField.IsNullOrEmpty() holds and the collection has items. Because &&
            // short-circuits, SetPropertyValue must stay first, or the field would not be stored
            // in every case. For example, switching from Table to Tree with ParentField unset and
            // a source of [A, B] sets ParentField to A's Path. Switching back to Table leaves
            // ParentField as it was.
            set
            {
                if (SetPropertyValue(ref _viewType, value, "ViewType", "IsTreeView", "IsTableView") && value == GridViewStyle.Tree && ParentField.IsNullOrEmpty() && ParentPropertiesSource.Any())
                    ParentField = ParentPropertiesSource.First().Path;
            }
        }

        /// <summary>
        /// True when this is a detail view, when it has a detail view, or when there are no parent
        /// properties to build a tree from. For example, with both detail flags false and an empty
        /// source it is true, and it becomes false as soon as one item is added. It is re-raised
        /// from three places: the two detail-flag setters and the collection-changed handler.
        /// </summary>
        [Browsable(false)]
        public bool ViewTypeIsReadOnly => _isDetailView || _hasDetailView || !ParentPropertiesSource.Any();

        /// <summary>
        /// When filled automatically, this holds the Path of an item from ParentPropertiesSource.
        /// When set through the grid, it is any string, and nothing here checks that it matches an
        /// item in the collection.
        /// </summary>
        [LocalizedCategory("View"), LocalizedDisplayName("GridView_ParentField"), LocalizedDescription("GridView_ParentFieldDescription")]
        public string ParentField
        {
            get { return _parentField; }
            set { SetPropertyValue(ref _parentField, value, "ParentField"); }
        }

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_EntityTypeName"), LocalizedDescription("GridView_EntityTypeNameDescription")]
        public string EntityTypeName
        {
            get { return _entityTypeName; }
            set { SetPropertyValue(ref _entityTypeName, value, "EntityTypeName"); }
        }

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_FilterText"), LocalizedDescription("GridView_FilterTextDescription")]
        public string FilterText
        {
            get { return _filterText; }
            set { SetPropertyValue(ref _filterText, value, "FilterText"); }
        }

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_ShowChildTypes"), LocalizedDescription("GridView_ShowChildTypesDescription")]
        public bool ShowChildTypes
        {
            get
            {
                return _showChildTypes;
            }

            set
            {
                // ShowSpecificChildTypesVisibility is the negation of this flag, so it must be
                // re-announced from this setter.
                SetPropertyValue(ref _showChildTypes, value, "ShowChildTypes", "ShowSpecificChildTypesVisibility");
            }
        }

        /// <summary>
        /// Shown only while ShowChildTypes is false; with the field's default of false, it starts
        /// out visible.
        /// </summary>
        [Browsable(false)]
        public bool ShowSpecificChildTypesVisibility => !ShowChildTypes;

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_ShowSpecificChildTypes"), LocalizedDescription("GridView_ShowSpecificChildTypesDescription")]
        public string ShowSpecificChildTypes
        {
            get { return _showSpecificChildTypes; }
            set { SetPropertyValue(ref _showSpecificChildTypes, value, "ShowSpecificChildTypes"); }
        }

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_UseForAllChildTypes"), LocalizedDescription("GridView_UseForAllChildTypesDescription")]
        public bool UseForAllChildTypes
        {
            get { return _useForAllChildTypes; }
            set
            {
                // UseForChildTypesVisibility is derived from this flag, which is why its name is
                // raised here.
                SetPropertyValue(ref _useForAllChildTypes, value, "UseForAllChildTypes", "UseForChildTypesVisibility");
            }
        }

        /// <summary>
        /// The inverse of UseForAllChildTypes. It starts true because the field defaults to false.
        /// </summary>
        [Browsable(false)]
        public bool UseForChildTypesVisibility => !UseForAllChildTypes;

        [LocalizedCategory("View"), LocalizedDisplayName("GridView_UseForChildTypes"), LocalizedDescription("GridView_UseForChildTypesDescription")]
        public string UseForChildTypes
        {
            get { return _useForChildTypes; }
            set { SetPropertyValue(ref _useForChildTypes, value, "UseForChildTypes"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridColumn_AllowResizing"), LocalizedDescription("GridColumn_AllowResizingDescription")]
        public bool AllowResizing
        {
            get { return _allowResizing; }
            set { SetPropertyValue(ref _allowResizing, value, "AllowResizing"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridView_AllowColumnMoving"), LocalizedDescription("GridView_AllowColumnMovingDescription")]
        public bool AllowColumnMoving
        {
            get { return _allowColumnMoving; }
            set { SetPropertyValue(ref _allowColumnMoving, value, "AllowColumnMoving"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridView_AutoWidth"), LocalizedDescription("GridView_AutoWidthDescription")]
        public bool AutoWidth
        {
            get { return _autoWidth; }
            set { SetPropertyValue(ref _autoWidth, value, "AutoWidth"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridView_AllowBestFit"), LocalizedDescription("GridView_AllowBestFitDescription")]
        public bool AllowBestFit
        {
            get { return _allowBestFit; }
            set { SetPropertyValue(ref _allowBestFit, value, "AllowBestFit"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridView_BestFitArea"), LocalizedDescription("GridView_BestFitAreaDescription")]
        public BestFitArea BestFitArea
        {
            get { return _bestFitArea; }
            set { SetPropertyValue(ref _bestFitArea, value, "BestFitArea"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridView_BestFitMode"), LocalizedDescription("GridView_BestFitModeDescription")]
        public BestFitMode BestFitMode
        {
            get { return _bestFitMode; }
            set { SetPropertyValue(ref _bestFitMode, value, "BestFitMode"); }
        }

        [LocalizedCategory("Size"), LocalizedDisplayName("GridView_ApplyBestFit"), LocalizedDescription("GridView_ApplyBestFitDescription")]
        public bool ApplyBestFit
        {
            get { return _applyBestFit; }
            set { SetPropertyValue(ref _applyBestFit, value, "ApplyBestFit"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_ShowColumnHeaders"), LocalizedDescription("GridView_ShowColumnHeadersDescription")]
        public bool ShowColumnHeaders
        {
            get { return _showColumnHeaders; }
            set { SetPropertyValue(ref _showColumnHeaders, value, "ShowColumnHeaders"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_AllowChangeColumnParent"), LocalizedDescription("GridView_AllowChangeColumnParentDescription")]
        public bool AllowChangeColumnParent
        {
            get { return _allowChangeColumnParent; }
            set { SetPropertyValue(ref _allowChangeColumnParent, value, "AllowChangeColumnParent"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_AllowChangeBandParent"), LocalizedDescription("GridView_AllowChangeBandParentDescription")]
        public bool AllowChangeBandParent
        {
            get { return _allowChangeBandParent; }
            set { SetPropertyValue(ref _allowChangeBandParent, value, "AllowChangeBandParent"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_AllowBandMoving"), LocalizedDescription("GridView_AllowBandMovingDescription")]
        public bool AllowBandMoving
        {
            get { return _allowBandMoving; }
            set { SetPropertyValue(ref _allowBandMoving, value, "AllowBandMoving"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_AllowBandResizing"), LocalizedDescription("GridView_AllowBandResizingDescription")]
        public bool AllowBandResizing
        {
            get { return _allowBandResizing; }
            set { SetPropertyValue(ref _allowBandResizing, value, "AllowBandResizing"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_ShowBandsPanel"), LocalizedDescription("GridView_ShowBandsPanelDescription")]
        public bool ShowBandsPanel
        {
            get { return _showBandsPanel; }
            set { SetPropertyValue(ref _showBandsPanel, value, "ShowBandsPanel"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_AllowMoveColumnToDropArea"), LocalizedDescription("GridView_AllowMoveColumnToDropAreaDescription")]
        public bool AllowMoveColumnToDropArea
        {
            get { return _allowMoveColumnToDropArea; }
            set { SetPropertyValue(ref _allowMoveColumnToDropArea, value, "AllowMoveColumnToDropArea"); }
        }

        [LocalizedCategory("Display"), LocalizedDisplayName("GridView_ShowNodeImages"), LocalizedDescription("GridView_ShowNodeImagesDescription")]
        public bool ShowNodeImages
        {
            get { return _showNodeImages; }
            set { SetPropertyValue(ref _showNodeImages, value, "ShowNodeImages"); }
        }

        [LocalizedCategory("CategorySummary"), LocalizedDisplayName("GridView_ShowTotalSummary"), LocalizedDescription("GridView_ShowTotalSummaryDescription")]
        public bool ShowTotalSummary
        {
            get { return _showTotalSummary; }
            set { SetPropertyValue(ref _showTotalSummary, value, "ShowTotalSummary"); }
        }

        [LocalizedCategory("CategorySummary"), LocalizedDisplayName("GridView_ShowFixedTotalSummary"), LocalizedDescription("GridView_ShowFixedTotalSummaryDescription")]
        public bool ShowFixedTotalSummary
        {
            get { return _showFixedTotalSummary; }
            set { SetPropertyValue(ref _showFixedTotalSummary, value, "ShowFixedTotalSummary"); }
        }

        [LocalizedCategory("CategorySummary"), LocalizedDisplayName("GridView_GroupSummaryDisplayMode"), LocalizedDescription("GridView_GroupSummaryDisplayModeDescription")]
        public GroupSummaryDisplayMode GroupSummaryDisplayMode
        {
            get { return _groupSummaryDisplayMode; }
            set { SetPropertyValue(ref _groupSummaryDisplayMode, value, "GroupSummaryDisplayMode"); }
        }

        [LocalizedCategory("CategoryGrouping"), LocalizedDisplayName("GridView_ShowGroupFooters"), LocalizedDescription("GridView_ShowGroupFootersDescription")]
        public bool ShowGroupFooters
        {
            get { return _showGroupFooters; }
            set { SetPropertyValue(ref _showGroupFooters, value, "ShowGroupFooters"); }
        }

        [LocalizedCategory("CategoryGrouping"), LocalizedDisplayName("GridView_ShowGroupedColumns"), LocalizedDescription("GridView_ShowGroupedColumnsDescription")]
        public bool ShowGroupedColumns
        {
            get { return _showGroupedColumns; }
            set { SetPropertyValue(ref _showGroupedColumns, value, "ShowGroupedColumns"); }
        }

        [LocalizedCategory("CategoryGrouping"), LocalizedDisplayName("GridView_AllowPartialGrouping"), LocalizedDescription("GridView_AllowPartialGroupingDescription")]
        public bool AllowPartialGrouping
        {
            get { return _allowPartialGrouping; }
            set { SetPropertyValue(ref _allowPartialGrouping, value, "AllowPartialGrouping"); }
        }

        [LocalizedCategory("CategoryGrouping"), LocalizedDisplayName("GridView_AllowGrouping"), LocalizedDescription("GridView_AllowGroupingDescription")]
        public bool AllowGrouping
        {
            get { return _allowGrouping; }
            set { SetPropertyValue(ref _allowGrouping, value, "AllowGrouping"); }
        }

        [LocalizedCategory("CategoryGrouping"), LocalizedDisplayName("GridView_ShowGroupPanel"), LocalizedDescription("GridView_ShowGroupPanelDescription")]
        public bool ShowGroupPanel
        {
            get { return _showGroupPanel; }
            set { SetPropertyValue(ref _showGroupPanel, value, "ShowGroupPanel"); }
        }

        /// <summary>
        /// DefaultBoolean from DevExpress.Utils has three states (True, False and Default), unlike
        /// the plain bool flags around it.
        /// </summary>
        [LocalizedCategory("CategoryGrouping"), LocalizedDisplayName("GridView_AllowFixedGroups"), LocalizedDescription("GridView_AllowFixedGroupsDescription")]
        public DefaultBoolean AllowFixedGroups
        {
            get { return _allowFixedGroups; }
            set { SetPropertyValue(ref _allowFixedGroups, value, "AllowFixedGroups"); }
        }

        [LocalizedCategory("Filtering"), LocalizedDisplayName("GridView_ShowFilterPanelMode"), LocalizedDescription("GridView_ShowFilterPanelModeDescription")]
        public ShowFilterPanelMode ShowFilterPanelMode
        {
            get { return _showFilterPanelMode; }
            set { SetPropertyValue(ref _showFilterPanelMode, value, "ShowFilterPanelMode"); }
        }

        [LocalizedCategory("Filtering"), LocalizedDisplayName("GridView_ShowAutoFilterRow"), LocalizedDescription("GridView_ShowAutoFilterRowDescription")]
        public bool ShowAutoFilterRow
        {
            get { return _showAutoFilterRow; }
            set { SetPropertyValue(ref _showAutoFilterRow, value, "ShowAutoFilterRow"); }
        }

        /// <summary>
        /// Reads only _isDetailView and is refreshed by the IsDetailView setter. HasDetailView does
        /// not affect it.
        /// </summary>
        [Browsable(false)]
        public bool ShowAutoFilterRowIsVisible => !_isDetailView;

        [LocalizedCategory("Filtering"), LocalizedDisplayName("GridView_AllowColumnFiltering"), LocalizedDescription("GridView_AllowColumnFilteringDescription")]
        public bool AllowColumnFiltering
        {
            get { return _allowColumnFiltering; }
            set { SetPropertyValue(ref _allowColumnFiltering, value, "AllowColumnFiltering"); }
        }

        [LocalizedCategory("Filtering"), LocalizedDisplayName("GridView_AllowFilterEditor"), LocalizedDescription("GridView_AllowFilterEditorDescription")]
        public bool AllowFilterEditor
        {
            get { return _allowFilterEditor; }
            set { SetPropertyValue(ref _allowFilterEditor, value, "AllowFilterEditor"); }
        }

        /// <summary>
        /// This is stored whatever ViewType is; nothing in this class ties it to IsTreeView.
        /// </summary>
        [LocalizedCategory("Filtering"), LocalizedDisplayName("GridView_FilterMode"), LocalizedDescription("GridView_FilterModeDescription")]
        public TreeListFilterMode FilterMode
        {
            get { return _filterMode; }
            set { SetPropertyValue(ref _filterMode, value, "FilterMode"); }
        }

        [LocalizedCategory("Filtering"), LocalizedDisplayName("GridView_ExpandNodesOnFiltering"), LocalizedDescription("GridView_ExpandNodesOnFilteringDescription")]
        public bool ExpandNodesOnFiltering
        {
            get { return _expandNodesOnFiltering; }
            set { SetPropertyValue(ref _expandNodesOnFiltering, value, "ExpandNodesOnFiltering"); }
        }

        [LocalizedCategory("Search"), LocalizedDisplayName("GridView_ShowSearchPanelMode"), LocalizedDescription("GridView_ShowSearchPanelModeDescription")]
        public ShowSearchPanelMode ShowSearchPanelMode
        {
            get { return _showSearchPanelMode; }
            set { SetPropertyValue(ref _showSearchPanelMode, value, "ShowSearchPanelMode"); }
        }

        /// <summary>
        /// Same dependency as ShowAutoFilterRowIsVisible: hidden for detail views and refreshed by
        /// the IsDetailView setter.
        /// </summary>
        [Browsable(false)]
        public bool ShowSearchPanelModeIsVisible => !_isDetailView;

        [LocalizedCategory("Search"), LocalizedDisplayName("GridView_SearchPanelFindMode"), LocalizedDescription("GridView_SearchPanelFindModeDescription")]
        public FindMode SearchPanelFindMode
        {
            get { return _searchPanelFindMode; }
            set { SetPropertyValue(ref _searchPanelFindMode, value, "SearchPanelFindMode"); }
        }

        /// <summary>
        /// Follows _isDetailView only, so it matches ShowSearchPanelModeIsVisible at all times.
        /// </summary>
        [Browsable(false)]
        public bool SearchPanelFindModeIsVisible => !_isDetailView;

        [LocalizedCategory("Sorting"), LocalizedDisplayName("GridView_AllowSorting"), LocalizedDescription("GridView_AllowSortingDescription")]
        public bool AllowSorting
        {
            get { return _allowSorting; }
            set { SetPropertyValue(ref _allowSorting, value, "AllowSorting"); }
        }

        /// <summary>
        /// Has no field or setter and reads Owner.SortOrder on each get. Nothing in this class
        /// raises PropertyChanged for it, so a bound display refreshes only when something calls
        /// FirePropertyChanged("SortOrder").
        /// </summary>
        [LocalizedCategory("Sorting"), LocalizedDisplayName("GridView_SortOrder"), LocalizedDescription("GridView_SortOrderDescription")]
        public string SortOrder => Owner.SortOrder;


        [LocalizedCategory("ConditionalFormatting"), LocalizedDisplayName("GridView_AllowConditionalFormattingMenu"), LocalizedDescription("GridView_AllowConditionalFormattingMenuDescription")]
        public bool AllowConditionalFormattingMenu
        {
            get { return _allowConditionalFormattingMenu; }
            set { SetPropertyValue(ref _allowConditionalFormattingMenu, value, "AllowConditionalFormattingMenu"); }
        }

        [LocalizedCategory("ConditionalFormatting"), LocalizedDisplayName("GridView_AllowConditionalFormattingManager"), LocalizedDescription("GridView_AllowConditionalFormattingManagerDescription")]
        public bool AllowConditionalFormattingManager
        {
            get { return _allowConditionalFormattingManager; }
            set { SetPropertyValue(ref _allowConditionalFormattingManager, value, "AllowConditionalFormattingManager"); }
        }

        [LocalizedCategory("CategoryOther"), LocalizedDisplayName("GridView_AllowCellMerge"), LocalizedDescription("GridView_AllowCellMergeDescription")]
        public bool AllowCellMerge
        {
            get { return _allowCellMerge; }
            set { SetPropertyValue(ref _allowCellMerge, value, "AllowCellMerge"); }
        }

        /// <summary>
        /// Accepts any int, including zero and negative values; no range is enforced here.
        /// </summary>
        [LocalizedCategory("CategoryOther"), LocalizedDisplayName("GridView_MaxRowNumber"), LocalizedDescription("GridView_MaxRowNumberDescription")]
        public int MaxRowNumber
        {
            get { return _maxRowNumber; }
            set { SetPropertyValue(ref _maxRowNumber, value, "MaxRowNumber"); }
        }

        [LocalizedCategory("CategoryOther"), LocalizedDisplayName("GridView_ShowDataNavigator"), LocalizedDescription("GridView_ShowDataNavigatorDescription")]
        public bool ShowDataNavigator
        {
            get { return _showDataNavigator; }
            set { SetPropertyValue(ref _showDataNavigator, value, "ShowDataNavigator"); }
        }

        [LocalizedCategory("CategoryOther"), LocalizedDisplayName("GridView_ShowCheckboxes"), LocalizedDescription("GridView_ShowCheckboxesDescription")]
        public bool ShowCheckboxes
        {
            get { return _showCheckboxes; }
            set { SetPropertyValue(ref _showCheckboxes, value, "ShowCheckboxes"); }
        }

        /// <summary>
        /// Hidden when either this is a detail view or it has one. For example, IsDetailView false
        /// and HasDetailView true gives false.
        /// </summary>
        [Browsable(false)]
        public bool ShowCheckboxesIsVisible => !_isDetailView && !_hasDetailView;

        [LocalizedCategory("CategoryOther"), LocalizedDisplayName("GridView_ShowRowNumbers"), LocalizedDescription("GridView_ShowRowNumbersDescription")]
        public bool ShowRowNumbers
        {
            get
            {
                return _showRowNumbers;
            }

            set
            {
                SetPropertyValue(ref _showRowNumbers, value, "ShowRowNumbers");
            }
        }

        /// <summary>
        /// None of the backing fields has an initializer, so a new instance starts with every bool
        /// false, every string null, and every enum at its zero value, including _viewType.
        /// </summary>
        private bool _isDetailView;
        private bool _hasDetailView;
        private string _caption;
        private GridViewStyle _viewType;
        private string _entityTypeName;
        private string _filterText;

        private bool _showChildTypes;
        private string _showSpecificChildTypes;
        private bool _useForAllChildTypes;
        private string _useForChildTypes;

        private bool _allowResizing;
        private bool _allowColumnMoving;
        private bool _autoWidth;
        private bool _allowBestFit;
        private BestFitArea _bestFitArea;
        private BestFitMode _bestFitMode;
        private bool _applyBestFit;

        private bool _showColumnHeaders;
        private bool _allowChangeColumnParent;
        private bool _allowChangeBandParent;
        private bool _allowBandMoving;
        private bool _allowBandResizing;
        private bool _showBandsPanel;
        private bool _allowMoveColumnToDropArea;
        private bool _showNodeImages;

        private bool _showTotalSummary;
        private bool _showFixedTotalSummary;
        private GroupSummaryDisplayMode _groupSummaryDisplayMode;

        private bool _showGroupFooters;
        private bool _showGroupedColumns;
        private bool _allowPartialGrouping;
        private bool _allowGrouping;
        private bool _showGroupPanel;
        private DefaultBoolean _allowFixedGroups;

        private ShowFilterPanelMode _showFilterPanelMode;
        private bool _showAutoFilterRow;
        private bool _allowColumnFiltering;
        private bool _allowFilterEditor;
        private TreeListFilterMode _filterMode;
        private bool _expandNodesOnFiltering;

        private ShowSearchPanelMode _showSearchPanelMode;
        private FindMode _searchPanelFindMode;

        private bool _allowSorting;

        private bool _allowConditionalFormattingMenu;
        private bool _allowConditionalFormattingManager;
        private bool _allowCellMerge;
        private int _maxRowNumber;
        private bool _showDataNavigator;
        private bool _showCheckboxes;
        private bool _showRowNumbers;
        private string _parentField;


        /// <summary>
        /// Exposes the protected OnPropertyChanged to code in the same assembly. This is how a
        /// value computed outside this class, such as SortOrder, can be re-announced without a
        /// setter here.
        /// </summary>
        internal void FirePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Ignores both sender and the kind of change: an add, remove or reset all lead to the same
        /// single notification. ParentField is not re-checked or cleared here, even if the item it
        /// came from is removed.
        /// </summary>
        private void ParentPropertiesSourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ViewTypeIsReadOnly");
        }
    }
}
