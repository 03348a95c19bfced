namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// StandardCertificateEditorForm
    /// </summary>
    public partial class StandardCertificateEditorForm : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        
        #pragma warning disable 1591 // Disable "Missing XML Comment" warning
        
        internal System.Windows.Controls.Grid StandardCertificateEditorGrid;
        
        internal DevExpress.Xpf.Grid.GridControl GridControl;
        
        private bool _contentLoaded;
        
        #pragma warning restore 1591 // Restore "Missing XML Comment" warning
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dalritor.Toir.Controls;component/standardcertificateeditor/standardcertificateeditorform.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\StandardCertificateEditor\StandardCertificateEditorForm.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.StandardCertificateEditorGrid = ((System.Windows.Controls.Grid)(target));
                return;
            case 2:
                
                #line 95 "..\..\..\StandardCertificateEditor\StandardCertificateEditorForm.xaml"
                ((DevExpress.Xpf.Editors.PopupBaseEdit)(target)).PopupClosed += new DevExpress.Xpf.Editors.ClosePopupEventHandler(this.PopupBaseEdit_OnPopupClosed);
                
                #line default
                #line hidden
                return;
            case 3:
                this.GridControl = ((DevExpress.Xpf.Grid.GridControl)(target));
                return;
            case 4:
                
                #line 250 "..\..\..\StandardCertificateEditor\StandardCertificateEditorForm.xaml"
                ((DevExpress.Xpf.Editors.Settings.ButtonEditSettings)(target)).DefaultButtonClick += new System.Windows.RoutedEventHandler(this.ButtonEditSettings_DefaultButtonClick);
                
                #line default
                #line hidden
                return;
            }
            this._contentLoaded = true;
        }
    }
}
