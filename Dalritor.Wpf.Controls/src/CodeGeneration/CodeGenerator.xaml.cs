/*
 * Code-behind for the generator window: after InitializeComponent, its two toolbar handlers expand
 * or collapse every node of the entity type tree view.
 */
using System.Windows;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using Dalritor.Wpf.Controls.CodeGeneration;
using DevExpress.Xpf.Bars;

namespace Dalritor.Wpf.Controls.CodeGeneration
{
    public partial class CodeGenerator
    {
        public CodeGenerator()
        {
            InitializeComponent();
        }

        void ExpandAllNodesButton_OnItemClick(object sender, ItemClickEventArgs e)
        {
            EntityTypesTree.View.ExpandAllNodes();
        }

        void CollapseAllNodesButton_OnItemClick(object sender, ItemClickEventArgs e)
        {
            EntityTypesTree.View.CollapseAllNodes();
        }
    }
}
