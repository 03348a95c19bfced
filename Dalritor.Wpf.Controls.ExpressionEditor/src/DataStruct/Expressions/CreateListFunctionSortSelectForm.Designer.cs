using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    partial class CreateListFunctionSortSelectForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateListFunctionSortSelectForm));
            this.propertiesTree = new DevExpress.XtraTreeList.TreeList();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesTree)).BeginInit();
            this.SuspendLayout();
            // 
            // propertiesTree
            // 
            resources.ApplyResources(this.propertiesTree, "propertiesTree");
            this.propertiesTree.Name = "propertiesTree";
            this.propertiesTree.OptionsBehavior.Editable = false;
            this.propertiesTree.OptionsLayout.AddNewColumns = false;
            this.propertiesTree.OptionsMenu.EnableColumnMenu = false;
            this.propertiesTree.OptionsView.ShowColumns = false;
            this.propertiesTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.PropertiesTreeFocusedNodeChanged);
            this.propertiesTree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.PropertiesTreeBeforeExpand);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            // 
            // CreateListFunctionSortSelectForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.propertiesTree);
            this.MinimizeBox = false;
            this.Name = "CreateListFunctionSortSelectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.propertiesTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraTreeList.TreeList propertiesTree;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
    }
}
