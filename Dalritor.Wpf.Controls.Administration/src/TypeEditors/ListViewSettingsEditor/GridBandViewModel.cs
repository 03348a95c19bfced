/*
 * Holds the editable layout and display settings of one band, and exposes it as a leaf node of a
 * tree through IWpfTreeNode. Tree and placement members carry Browsable(false), so of the members
 * declared here only MinWidth, Width, AllowMoving, AllowResizing and Header are offered for
 * browsing, grouped by the localized Size and Display categories. Most setters go through the base
 * SetPropertyValue with the property name taken from nameof, so renaming a property keeps that
 * name in step.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.Core;
using System.Collections.Generic;
using DevExpress.Utils;
using System.Linq;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using System.ComponentModel;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class GridBandViewModel : DesignViewModelBase, IWpfTreeNode
    {
        /// <summary>
        /// intervalMs is only forwarded to the base constructor, with 200 used when no value is
        /// given.
        /// </summary>
        public GridBandViewModel(int intervalMs = 200) : base(intervalMs)
        {
        }

        /// <summary>
        /// The node's linked object is the view model itself, not a separate model object.
        /// </summary>
        [Browsable(false)]
        public object LinkedObject => this;

        [Browsable(false)]
        public ITreeNode ParentNode { get; set; }

        /// <summary>
        /// Children is always empty, so HasChildren always returns false and a band never shows
        /// sub-nodes in the tree.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<ITreeNode> Children => Enumerable.Empty<ITreeNode>();

        [Browsable(false)]
        public bool HasChildren => Children.Any();

        [Browsable(false)]
        public IEnumerable<BarItemViewModel> Commands { get; set; }

        [Browsable(false)]
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Caption is read from Header on every access and has no backing field of its own.
        /// </summary>
        [Browsable(false)]
        public string Caption => Header;

        private bool _isExpanded;
        [Browsable(false)]
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetPropertyValue(ref _isExpanded, value, nameof(IsExpanded));
        }

        /// <summary>
        /// Id is a plain auto-property, so unlike ParentBandId it is assigned without going through
        /// SetPropertyValue.
        /// </summary>
        [Browsable(false)]
        public string Id { get; set; }

        private string _parentBandId;

        [Browsable(false)]
        public string ParentBandId
        {
            get => _parentBandId;
            set => SetPropertyValue(ref _parentBandId, value, nameof(ParentBandId));
        }

        private bool _visible;
        [Browsable(false)]
        public bool Visible
        {
            get => _visible;
            set => SetPropertyValue(ref _visible, value, nameof(Visible));
        }

        private int _visibleIndex;
        [Browsable(false)]
        public int VisibleIndex
        {
            get => _visibleIndex;
            set => SetPropertyValue(ref _visibleIndex, value, nameof(VisibleIndex));
        }

        private int _gridRow;
        [Browsable(false)]
        public int GridRow
        {
            get => _gridRow;
            set => SetPropertyValue(ref _gridRow, value, nameof(GridRow));
        }

        /// <summary>
        /// Starts at 5, while Width below starts at 120; nothing in this class keeps Width at or
        /// above MinWidth.
        /// </summary>
        private double _minWidth = 5;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_MinWidth")]
        [LocalizedDescription("GridColumn_MinWidthDescription", true)]
        public double MinWidth
        {
            get => _minWidth;
            set => SetPropertyValue(ref _minWidth, value, nameof(MinWidth));
        }

        private double _width = 120;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_Width")]
        [LocalizedDescription("GridColumn_WidthDescription", true)]
        public double Width
        {
            get => _width;
            set => SetPropertyValue(ref _width, value, nameof(Width));
        }

        private DefaultBoolean _allowMoving;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_AllowMoving")]
        [LocalizedDescription("GridColumn_AllowMovingDescription", true)]
        public DefaultBoolean AllowMoving
        {
            get => _allowMoving;
            set => SetPropertyValue(ref _allowMoving, value, nameof(AllowMoving));
        }

        private DefaultBoolean _allowResizing;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_AllowResizing")]
        [LocalizedDescription("GridColumn_AllowResizingDescription", true)]
        public DefaultBoolean AllowResizing
        {
            get => _allowResizing;
            set => SetPropertyValue(ref _allowResizing, value, nameof(AllowResizing));
        }

        private string _header;
        /// <summary>
        /// The display name and description keys use the GridColumn_ prefix, so the band's Header
        /// shares its localized texts with a column's header.
        /// </summary>
        [LocalizedCategory("Display")]
        [LocalizedDisplayName("GridColumn_Header")]
        [LocalizedDescription("GridColumn_HeaderDescription", true)]
        public string Header
        {
            get => _header;
            set => SetPropertyValue(ref _header, value, nameof(Header));
        }
    }
}
