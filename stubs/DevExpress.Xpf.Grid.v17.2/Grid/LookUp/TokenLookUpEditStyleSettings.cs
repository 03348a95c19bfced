// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.LookUp.TokenLookUpEditStyleSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    /// <summary>A lookup whose checked items are shown as tokens.</summary>
    public class TokenLookUpEditStyleSettings : BaseEditStyleSettings
    {
        public static readonly DependencyProperty AllowEditTokensProperty =
            DependencyProperty.Register(nameof(AllowEditTokens), typeof(bool), typeof(TokenLookUpEditStyleSettings), new PropertyMetadata(true));

        public static readonly DependencyProperty NewTokenPositionProperty =
            DependencyProperty.Register(nameof(NewTokenPosition), typeof(NewTokenPosition), typeof(TokenLookUpEditStyleSettings), new PropertyMetadata(NewTokenPosition.Near));

        public bool AllowEditTokens
        {
            get { return (bool)GetValue(AllowEditTokensProperty); }
            set { SetValue(AllowEditTokensProperty, value); }
        }

        public NewTokenPosition NewTokenPosition
        {
            get { return (NewTokenPosition)GetValue(NewTokenPositionProperty); }
            set { SetValue(NewTokenPositionProperty, value); }
        }
    }
}
