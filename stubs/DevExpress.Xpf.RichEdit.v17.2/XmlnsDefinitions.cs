// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.RichEdit.v17.2): the XAML namespace that the parts
// declare, mapped to the stand-in's CLR namespaces.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/richedit", "DevExpress.Xpf.RichEdit")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/richedit", "DevExpress.Xpf.RichEdit.UI")]
