// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.DataAnnotations.PropertyGridEditorAttribute. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>Names the template (by resource key) that a property grid uses to edit the property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class PropertyGridEditorAttribute : Attribute
    {
        public string TemplateKey { get; set; }
    }
}
