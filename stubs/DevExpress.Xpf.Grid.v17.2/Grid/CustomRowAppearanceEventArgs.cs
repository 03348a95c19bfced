// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CustomRowAppearanceEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Asks for the look of a row; the handler may set Result (a brush) and Handled.</summary>
    public class CustomRowAppearanceEventArgs : EventArgs
    {
        public CustomRowAppearanceEventArgs(int rowHandle, object row, object conditionalValue)
        {
            RowHandle = rowHandle;
            Row = row;
            ConditionalValue = conditionalValue;
        }

        public int RowHandle { get; }

        public object Row { get; }

        public object ConditionalValue { get; }

        public object Result { get; set; }

        public bool Handled { get; set; }
    }
}
