/*
 * Base WinForms user control for hosted content. It keeps the application service passed to its
 * protected constructor, raises InfoChanged whenever Title or Description is assigned, and raises
 * ShortcutKeyDown through OnShortcutKeyUp. The virtual hooks (OnShown, the dialog-result getters,
 * OnCtrlEnter, GetStartPosition) return defaults that subclasses can override. AllowRefresh
 * decides whether refresh may run by combining the AutoRefreshEnabled flag with the contents of a
 * per-key counter dictionary.
 */
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.Controls.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.Controls {

    public class ContextableControl : UserControl, IShortcutKeyProvider, IUIElementInfo, IHelpControl {
        IContainer components;
        public IUIApplicationService UiApplicationService { get; }

        string _description = string.Empty;
        string _title = string.Empty;

        public event KeyEventHandler ShortcutKeyDown;

        /// <summary>
        /// Copies the handler to a local before the null check, so an unsubscribe between the check
        /// and the call cannot null it. It then raises ShortcutKeyDown with this control as sender.
        /// </summary>
        protected void OnShortcutKeyUp(KeyEventArgs e) {
            KeyEventHandler temp = ShortcutKeyDown;
            if (temp != null) {
                temp(this, e);
            }
        }

        /// <summary>
        /// AutoRefreshEnabled is set to true before InitializeComponent creates the components
        /// container, so refresh starts enabled.
        /// </summary>
        protected ContextableControl(IUIApplicationService uiApplicationService) : base() {
            UiApplicationService = uiApplicationService;
            AutoRefreshEnabled = true;
            InitializeComponent();
        }

        public virtual void OnShown() { }

        /// <summary>
        /// Has the EventHandler signature, so it can be subscribed to a Shown-style event; it
        /// forwards to the overridable parameterless OnShown.
        /// </summary>
        public void OnShown(Object sender, EventArgs e) {
            OnShown();
        }
        public virtual DialogResult GetAcceptDialogResult() {
            return DialogResult.OK;
        }

        public virtual DialogResult GetCancelDialogResult() {
            return DialogResult.Cancel;
        }

        public virtual void OnCtrlEnter() {

        }

        public virtual Point? GetStartPosition() {
            return null;
        }

        public virtual string Title {
            get { return _title; }
            // Raises InfoChanged on every assignment, even when the new value equals the old one;
            // Description behaves the same.
            set {
                _title = value;
                OnInfoChanged(this);
            }
        }

        public virtual string Description {
            get {
                return _description;
            }
            set {
                _description = value;
                OnInfoChanged(this);
            }
        }

        public Image Icon { get; set; }

        public Keys Hotkeys { get; set; }

        public event Action<IUIElementInfo> InfoChanged;

        void OnInfoChanged(IUIElementInfo info) {
            Action<IUIElementInfo> temp = InfoChanged;
            if (temp != null) {
                temp(info);
            }
        }

        readonly Dictionary<object, int> _multyRefreshIndexers = new Dictionary<object, int>();

        protected bool AllowRefresh {
            // True only when auto refresh is on and _multyRefreshIndexers is empty, so any key
            // present blocks refresh regardless of its count.
            get { return AutoRefreshEnabled && _multyRefreshIndexers.Count == 0; }
        }

        public bool AutoRefreshEnabled { get; set; }

        #region Form

        /// <summary>
        /// Explicit interface implementation that reads and writes the control's own Size property.
        /// </summary>
        Size IUIElementInfo.Size {
            get { return Size; }
            set { Size = value; }
        }

        #endregion

        public virtual void FillControlKeywords(Dictionary<Control, string> keywords) {            
            // Dictionary.Add throws ArgumentException if this control is already a key, so callers
            // must pass a dictionary that does not yet hold it.
            keywords.Add(this, "/html/index.html");
        }      
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Returns early on repeat calls, so components is not disposed a second time.
            if (IsDisposed) {
                return;
            }
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
