// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CustomAppearanceEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Asks for the look of an element: the value the format conditions give (ConditionalValue); the handler may set Result and Handled.</summary>
    public class CustomAppearanceEventArgs : EventArgs
    {
        public CustomAppearanceEventArgs(object conditionalValue)
        {
            ConditionalValue = conditionalValue;
        }

        public object ConditionalValue { get; }

        public object Result { get; set; }

        public bool Handled { get; set; }
    }
}
