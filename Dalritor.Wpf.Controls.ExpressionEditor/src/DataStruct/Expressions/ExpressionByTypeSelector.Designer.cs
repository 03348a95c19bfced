namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    partial class ExpressionByTypeSelector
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionByTypeSelector));
            Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.EmptyExpression emptyExpression1 = Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.EmptyExpression.Instance;
            this.label1 = new System.Windows.Forms.Label();
            this.cmbType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.expression = new ExpressionTextBox(_dataStructService, _expressionEditorFactory, _expressionConverter);
            ((System.ComponentModel.ISupportInitialize)(this.cmbType)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmbType
            // 
            this.cmbType.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.OfficeXP;
            this.cmbType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbType.HideSelection = false;
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.Name = "cmbType";
            this.cmbType.SyncWithCurrencyManager = false;
            this.cmbType.ValueChanged += new System.EventHandler(this.cmbType_ValueChanged);
            // 
            // expression
            // 
            this.expression.ContainerType = null;
            resources.ApplyResources(this.expression, "expression");
            this.expression.EntityType = null;
            this.expression.Filter = emptyExpression1;
            this.expression.Name = "expression";
            // 
            // ExpressionByTypeSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.expression);
            this.Name = "ExpressionByTypeSelector";
            ((System.ComponentModel.ISupportInitialize)(this.cmbType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ExpressionTextBox expression;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbType;
    }
}
