namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    partial class ExpressionPanelControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionPanelControl));
            this.expressionGroupBox = new System.Windows.Forms.GroupBox();
            this.expressionPanel = new System.Windows.Forms.Panel();
            this.operationButtonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.expressionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // expressionGroupBox
            // 
            this.expressionGroupBox.AccessibleDescription = null;
            this.expressionGroupBox.AccessibleName = null;
            resources.ApplyResources(this.expressionGroupBox, "expressionGroupBox");
            this.expressionGroupBox.BackgroundImage = null;
            this.expressionGroupBox.Controls.Add(this.expressionPanel);
            this.expressionGroupBox.Font = null;
            this.expressionGroupBox.Name = "expressionGroupBox";
            this.expressionGroupBox.TabStop = false;
            // 
            // expressionPanel
            // 
            this.expressionPanel.AccessibleDescription = null;
            this.expressionPanel.AccessibleName = null;
            resources.ApplyResources(this.expressionPanel, "expressionPanel");
            this.expressionPanel.BackColor = System.Drawing.SystemColors.Window;
            this.expressionPanel.BackgroundImage = null;
            this.expressionPanel.Font = null;
            this.expressionPanel.Name = "expressionPanel";
            this.expressionPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.expressionPanel_ControlAdded);
            this.expressionPanel.Resize += new System.EventHandler(this.expressionPanel_Resize);
            this.expressionPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.expressionPanel_ControlRemoved);
            // 
            // operationButtonsPanel
            // 
            this.operationButtonsPanel.AccessibleDescription = null;
            this.operationButtonsPanel.AccessibleName = null;
            resources.ApplyResources(this.operationButtonsPanel, "operationButtonsPanel");
            this.operationButtonsPanel.BackgroundImage = null;
            this.operationButtonsPanel.Font = null;
            this.operationButtonsPanel.Name = "operationButtonsPanel";
            // 
            // ExpressionPanelControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.operationButtonsPanel);
            this.Controls.Add(this.expressionGroupBox);
            this.Font = null;
            this.MinimumSize = new System.Drawing.Size(520, 160);
            this.Name = "ExpressionPanelControl";
            this.expressionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox expressionGroupBox;
        private System.Windows.Forms.FlowLayoutPanel operationButtonsPanel;
        private System.Windows.Forms.Panel expressionPanel;
    }
}
