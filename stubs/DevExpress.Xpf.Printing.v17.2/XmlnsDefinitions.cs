// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): the XAML namespace that the parts
// declare, mapped to the stand-in's CLR namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/reports/userdesigner", "DevExpress.Xpf.Reports.UserDesigner")]
