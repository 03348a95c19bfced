/*
 * A WinForms user control that puts a toolbar above a read-only, checkable DevExpress TreeList,
 * with the toolbar's contents coming from a pluggable command provider. Focus changes, node
 * checks, setting the provider and making the toolbar visible all call RefreshToolbar, which
 * empties the toolbar and refills it with the provider's commands for the current selection. A
 * double-click runs the provider's default command for that same selection. NameValidator is
 * exposed through IExpressDataControl so providers can check names.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Controls.Commands;

namespace Dalritor.Wpf.Controls.Controls.Express
{
    public abstract class ExpressTreeControl<T> : DevExpress.XtraEditors.XtraUserControl, IExpressDataControl where T : class
    {
        private ExpressTreeControlCommandProvider _commandProvider;
        private IContainer components;
        private Dalritor.Wpf.Controls.Controls.Commands.ToolBar toolBar;
        private TreeList treeList;

        public ExpressTreeControl() => this.InitializeComponent();

        protected TreeList TreeList => this.treeList;

        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsToolbarVisible
        {
            get => this.toolBar.Visible;
            set
            {
                this.toolBar.Visible = value;
                // Hiding the toolbar skips the rebuild, so its commands are refreshed only when it
                // becomes visible.
                if (!value)
                    return;
                this.RefreshToolbar();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExpressTreeControlCommandProvider CommandProvider
        {
            get => this._commandProvider;
            set
            {
                this._commandProvider = value;
                this.RefreshToolbar();
            }
        }

        private void TreeListFocusedNodeChanged(
          object sender,
          FocusedNodeChangedEventArgs e)
        {
            this.RefreshToolbar();
        }

        private void TreeListOnAfterCheckNode(
          object sender,
          NodeEventArgs nodeEventArgs)
        {
            // The subclass hook runs before the rebuild, so the commands are built from any state
            // it changes.
            this.OnNodeChecked(nodeEventArgs.Node);
            this.RefreshToolbar();
        }

        protected virtual void OnNodeChecked(TreeListNode node)
        {
        }

        protected void RefreshToolbar()
        {
            // The finally block makes EndUpdate run even on the early return, which leaves the
            // toolbar empty when no provider is set.
            try
            {
                this.toolBar.BeginUpdate();
                this.toolBar.ClearCommands();
                if (this._commandProvider == null)
                    return;
                this.toolBar.AddRange(this._commandProvider.GetCommands(this, new DataEventArgs<object>(this.GetSelection())));
            }
            finally
            {
                this.toolBar.EndUpdate();
            }
        }

        /// <summary>
        /// The selection is the focused node as a one-element array, or an empty array when nothing
        /// is focused. Subclasses may widen it.
        /// </summary>
        protected virtual TreeListNode[] GetSelection() => this.treeList.FocusedNode != null ? new TreeListNode[1]
        {
      this.treeList.FocusedNode
        } : new TreeListNode[0];

        public void CheckAllNodes() => this.treeList.CheckAll();

        public void UncheckAllNodes() => this.treeList.UncheckAll();

        private void TreeListDoubleClick(object sender, EventArgs e)
        {
            // Without a provider, a double-click does nothing.
            if (this._commandProvider == null)
                return;
            this._commandProvider.GetDefaultCommand(this, new DataEventArgs<object>(this.GetSelection())).Execute();
        }

        public Func<string, bool> NameValidator { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor calls this, so the toolbar and tree exist before any property setter
        /// uses them. It also wires the tree's check, focus and double-click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new Dalritor.Wpf.Controls.Controls.Commands.ToolBar();
            this.treeList = new TreeList();
            this.treeList.BeginInit();
            this.SuspendLayout();
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = nameof(toolBar);
            this.toolBar.Sender = this.toolBar;
            this.toolBar.Size = new System.Drawing.Size(253, 25);
            this.toolBar.TabIndex = 0;
            this.toolBar.Text = "toolBar1";
            this.treeList.Dock = DockStyle.Fill;
            this.treeList.Location = new System.Drawing.Point(0, 25);
            this.treeList.Name = nameof(treeList);
            this.treeList.OptionsBehavior.Editable = false;
            this.treeList.OptionsFilter.AllowFilterEditor = false;
            this.treeList.OptionsLayout.AddNewColumns = false;
            this.treeList.OptionsMenu.EnableColumnMenu = false;
            this.treeList.OptionsView.ShowCheckBoxes = true;
            this.treeList.OptionsView.ShowColumns = false;
            this.treeList.Size = new System.Drawing.Size(253, 208);
            this.treeList.TabIndex = 1;
            this.treeList.AfterCheckNode += new NodeEventHandler(this.TreeListOnAfterCheckNode);
            this.treeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.TreeListFocusedNodeChanged);
            this.treeList.DoubleClick += new EventHandler(this.TreeListDoubleClick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add((Control)this.treeList);
            this.Controls.Add((Control)this.toolBar);
            this.Name = nameof(ExpressTreeControl<T>);
            this.Size = new System.Drawing.Size(253, 233);
            this.treeList.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
