// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Printing.PrintableControlLink. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// A link that prints a control: CreateDocument writes the rows of the control's data (a grid
    /// view's rows, one line each, cells by the visible columns) into the link's printing system.
    /// </summary>
    public class PrintableControlLink : ILink
    {
        public PrintableControlLink(DependencyObject printableControl, string documentName)
        {
            PrintableControl = printableControl;
            DocumentName = documentName;
            PrintingSystem = new PrintingSystemBase();
        }

        public PrintableControlLink(DependencyObject printableControl) : this(printableControl, string.Empty)
        {
        }

        public DependencyObject PrintableControl { get; }

        public string DocumentName { get; set; }

        public bool Landscape { get; set; }

        public PaperKind PaperKind { get; set; } = PaperKind.Letter;

        public PrintingSystemBase PrintingSystem { get; }

        /// <summary>
        /// In this stub buildPagesInBackground is ignored and the document is built at once, unlike
        /// DevExpress, which builds pages in the background when it is true. Here each visible
        /// non-group row becomes one tab-separated line of XML loaded into PrintingSystem, rather
        /// than laid-out pages, and Landscape and PaperKind are never read.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            var lines = new List<string>();
            var view = PrintableControl as DevExpress.Xpf.Grid.DataViewBase;
            var control = view?.DataControl;

            if (control != null)
            {
                var grid = control as DevExpress.Xpf.Grid.GridControl;
                var treeList = control as DevExpress.Xpf.Grid.TreeListControl;
                IEnumerable<DevExpress.Xpf.Grid.ColumnBase> columnSet = grid != null ? grid.Columns.Cast<DevExpress.Xpf.Grid.ColumnBase>() : treeList != null ? treeList.Columns.Cast<DevExpress.Xpf.Grid.ColumnBase>() : Enumerable.Empty<DevExpress.Xpf.Grid.ColumnBase>();
                var columns = columnSet.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
                lines.Add(string.Join("\t", columns.Select(c => Convert.ToString(c.Header ?? c.FieldName))));

                for (var i = 0; i < control.VisibleRowCount; i++)
                {
                    var handle = control.GetRowHandleByVisibleIndex(i);

                    if (control.IsGroupRowHandle(handle))
                    {
                        continue;
                    }

                    lines.Add(string.Join("\t", columns.Select(c => Convert.ToString(control.GetCellValue(handle, c)))));
                }
            }

            var document = new XDocument(new XElement("PrintingSystemDocument",
                new XAttribute("Name", DocumentName ?? string.Empty),
                lines.Select(line => new XElement("Line", line))));

            using (var stream = new MemoryStream())
            {
                document.Save(stream);
                stream.Position = 0;
                PrintingSystem.LoadDocument(stream);
            }
        }
    }
}
