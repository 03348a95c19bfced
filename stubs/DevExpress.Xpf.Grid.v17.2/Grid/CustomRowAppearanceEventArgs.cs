// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CustomRowAppearanceEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Asks for the look of a row.</summary>
    public class CustomRowAppearanceEventArgs : CustomAppearanceEventArgs
    {
        public CustomRowAppearanceEventArgs(int rowHandle, object row, object conditionalValue) : base(conditionalValue)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }
    }
}
