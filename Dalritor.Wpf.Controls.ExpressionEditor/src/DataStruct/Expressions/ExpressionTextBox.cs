/*
 * Shows a filter expression as read-only display text next to a "..." button, inside a Windows
 * Forms user control. Clicking the button opens an expression editor built by the injected factory
 * for EntityType. On OK, the control stores the edited expression and renders its display text
 * through the converter, using EntityType and ContainerType as context. Setting Filter renders the
 * text the same way, so EntityType should be assigned before Filter.
 */
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Dalritor.Wpf.Controls.DataStruct;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    /// <summary>
    /// 带表达式按钮的文本框
    /// </summary>
    public class ExpressionTextBox : UserControl
    {
        #region 字段

        private readonly IDataStructService _dataStructService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionConverter _expressionConverter;

        /// <summary>
        /// Starts as Expression.Empty so the editor receives an expression even if Filter is never
        /// set.
        /// </summary>
        private Expression _filter = Expression.Empty;

        /// <summary>
        /// Tracks only the button's state; the text editor is read-only either way.
        /// </summary>
        private bool _enabled;
        private ExpressionType _returnType;

        #endregion

        #region 属性

        /// <summary>
        /// 实体类型
        /// </summary>
        public EntityType EntityType { get; set; }

        /// <summary>
        /// 所在容器的实体类型
        /// </summary>
        public EntityType ContainerType { get; set; }

        /// <summary>
        /// 表达式
        /// </summary>
        public Expression Filter
        {
            get => _filter;

            set
            {
                _filter = value;

                // Without an entity type there is no context to render in, so the text is cleared
                // while _filter still keeps the value; assigning EntityType later does not refresh
                // the text.
                if (EntityType == null)
                {
                    teExpression.Text = string.Empty;
                }
                else
                {
                    teExpression.Text = _expressionConverter.ExpressionSystemToDisplay(Filter,
                        new EntityTypeContext(EntityType, ContainerType));
                }
            }
        }

        /// <summary>
        /// 启用状态
        /// </summary>
        public bool Enabled
        {
            get => _enabled;

            // The chained assignment stores the same value in the field and in the button's
            // Enabled.
            set => _enabled = btnGetFilter.Enabled = value;
        }

        public Type ReturnType
        {
            set
            {
                // A new helper is built from the current model on every set, and the mapped type
                // is read only when the editor opens.
                var helper = new ExpressionHelper(_dataStructService.GetModel());

                _returnType = helper.GetObjectType(value);
            }
        }

        public string Label
        {
            set => label1.Text = value;
        }

        #endregion

        #region 构造函数

        public ExpressionTextBox(IDataStructService dataStructService, IExpressionEditorFactory expressionEditorFactory,
            IExpressionConverter expressionConverter)
        {
            _dataStructService = dataStructService;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionConverter = expressionConverter;

            InitializeComponent();
        }

        #endregion

        #region 按钮事件

        /// <summary>
        /// 弹出表达式设置界面
        /// </summary>
        private void btnGetFilter_Click(object sender, EventArgs e)
        {
            // With no entity type the button does nothing.
            if (EntityType == null)
                return;

            var editor = _expressionEditorFactory.CreateBaseFilterEditorControl(EntityType, false);
            // Filter's setter accepts null, so null is replaced by an empty expression before
            // reaching the editor.
            editor.SetExpression(_filter ?? Expression.Empty);

            // Left unset, the editor keeps its own default return type.
            if (_returnType != null)
            {
                editor.ReturnType = _returnType;
            }

            if (editor.ShowDialog(null) == DalritorDialogResult.OK)
            {
                // Writes the field rather than the Filter setter, so the text is refreshed
                // explicitly below; EntityType is non-null here because of the earlier check.
                _filter = editor.GetExpression();
                
                teExpression.Text = _expressionConverter.ExpressionSystemToDisplay(Filter,
                    new EntityTypeContext(EntityType, ContainerType));
            }
        }

        #endregion

        #region 控件自动生成代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null unless assigned
            // elsewhere.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer 支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnGetFilter = new Infragistics.Win.Misc.UltraButton();
            this.teExpression = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.teExpression)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // btnGetFilter
            // 
            this.btnGetFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetFilter.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.btnGetFilter.Location = new System.Drawing.Point(483, 4);
            this.btnGetFilter.Name = "btnGetFilter";
            this.btnGetFilter.Size = new System.Drawing.Size(24, 24);
            this.btnGetFilter.TabIndex = 2;
            this.btnGetFilter.Text = "...";
            this.btnGetFilter.Click += new System.EventHandler(this.btnGetFilter_Click);
            // 
            // teExpression
            // 
            this.teExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.teExpression.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.teExpression.Location = new System.Drawing.Point(65, 7);
            this.teExpression.Name = "teExpression";
            this.teExpression.ReadOnly = true;
            this.teExpression.Size = new System.Drawing.Size(412, 19);
            this.teExpression.TabIndex = 3;
            // 
            // ExpressionTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.teExpression);
            this.Controls.Add(this.btnGetFilter);
            this.Controls.Add(this.label1);
            this.Name = "ExpressionTextBox";
            this.Size = new System.Drawing.Size(513, 32);
            ((System.ComponentModel.ISupportInitialize)(this.teExpression)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label label1;
        private UltraButton btnGetFilter;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor teExpression;

        #endregion
    }
}
