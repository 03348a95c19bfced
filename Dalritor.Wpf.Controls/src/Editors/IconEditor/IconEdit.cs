/*
 * Provides a read-only button editor for icon values whose edit and display templates both come
 * from one resource. A Clear button empties the value and a Select button hands the control to
 * EditCommand. Both buttons follow ButtonsIsEnabled through bindings, and EditIconCommand does the
 * actual picking and the writing back of EditValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using Dalritor.Wpf.Controls.Commands;

namespace Dalritor.Wpf.Controls.Editors.IconEditor
{
    public class IconEdit : ButtonEdit
    {
        const string ICON_EDIT_TEMPLATE_RESOURCE_KEY = "IconEditTemplate";

        /// <summary>
        /// Has no default value; while it is null the Select button does nothing.
        /// </summary>
        public static readonly DependencyProperty EditCommandProperty =
            DependencyProperty.Register(nameof(EditCommand), typeof(EditIconCommand), typeof(IconEdit));

        public EditIconCommand EditCommand
        {
            get => (EditIconCommand)GetValue(EditCommandProperty);
            set => SetValue(EditCommandProperty, value);
        }

        public static readonly DependencyProperty ButtonsIsEnabledProperty =
            DependencyProperty.Register(nameof(ButtonsIsEnabled), typeof(bool), typeof(IconEdit), new PropertyMetadata(true));

        public bool ButtonsIsEnabled
        {
            get => (bool)GetValue(ButtonsIsEnabledProperty);
            set => SetValue(ButtonsIsEnabledProperty, value);
        }
        
        /// <summary>
        /// Whenever the template is replaced by anything other than the resource, the resource
        /// reference is restored, so the icon template always wins over templates set from outside.
        /// </summary>
        protected override void OnEditTemplateChanged(ControlTemplate newTemplate)
        {
            if (newTemplate != Resources[ICON_EDIT_TEMPLATE_RESOURCE_KEY])
            {
                SetResourceReference(EditTemplateProperty, ICON_EDIT_TEMPLATE_RESOURCE_KEY);
            }
        }

        protected override void OnDisplayTemplateChanged(ControlTemplate newTemplate)
        {
            if (newTemplate != Resources[ICON_EDIT_TEMPLATE_RESOURCE_KEY])
            {
                SetResourceReference(DisplayTemplateProperty, ICON_EDIT_TEMPLATE_RESOURCE_KEY);
            }
        }

        public IconEdit()
        {
            AllowDefaultButton = false;
            // Typing is blocked, so the value changes only through the buttons.
            IsReadOnly = true;

            // Resources is replaced before the templates are referenced, so the key resolves
            // against these XAML resources.
            var xamlResources = new XamlResources();
            Resources = xamlResources;
            SetResourceReference(EditTemplateProperty, ICON_EDIT_TEMPLATE_RESOURCE_KEY);
            SetResourceReference(DisplayTemplateProperty, ICON_EDIT_TEMPLATE_RESOURCE_KEY);

            var clear = new ButtonInfo
            {
                ToolTip = "Очистить",
                Name = "Clear",
                GlyphKind = GlyphKind.Cancel,
                Command = new ActionCommand(DoClear)
            };

            // A binding with this control as Source keeps the button's enabled state tied to
            // ButtonsIsEnabled, which defaults to true.
            clear.SetBinding(IsEnabledProperty, new Binding
            {
                Path = new PropertyPath(nameof(ButtonsIsEnabled)),
                Source = this,
            });

            Buttons.Add(clear);

            var edit = new ButtonInfo
            {
                ToolTip = "Выбрать",
                Name = "Select",
                GlyphKind = GlyphKind.Plus,
                Command = new ActionCommand(DoEdit)
            };

            edit.SetBinding(IsEnabledProperty, new Binding
            {
                Path = new PropertyPath(nameof(ButtonsIsEnabled)),
                Source = this,
            });

            Buttons.Add(edit);
        }

        private void DoEdit()
        {
            EditCommand?.Execute(this);
        }

        private void DoClear()
        {
            // Clearing needs neither a dialog nor EditCommand.
            EditValue = null;
        }

    }
}
