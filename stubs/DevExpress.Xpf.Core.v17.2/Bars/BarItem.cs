// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarItem. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// A command of a bar, menu or ribbon. It keeps its caption, glyphs, command and state; it draws
    /// nothing. <see cref="PerformClick"/> raises <see cref="ItemClick"/> and runs the command.
    /// </summary>
    [ContentProperty("Content")]
    public class BarItem : FrameworkContentElement, IBarManagerControllerAction
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));

        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem));

        public static readonly DependencyProperty LargeGlyphProperty =
            DependencyProperty.Register(nameof(LargeGlyph), typeof(ImageSource), typeof(BarItem));

        /// <summary>
        /// Registered with no change callback, so the item's enabled state does not follow the
        /// command's CanExecute as it does in DevExpress; this stub checks CanExecute only inside
        /// PerformClick.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarItem));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(object), typeof(BarItem));

        public static readonly DependencyProperty HintProperty =
            DependencyProperty.Register(nameof(Hint), typeof(object), typeof(BarItem));

        public static readonly DependencyProperty SuperTipProperty =
            DependencyProperty.Register(nameof(SuperTip), typeof(SuperTip), typeof(BarItem));

        /// <summary>
        /// The gesture is only stored in this stub and pressing it does nothing, whereas in
        /// DevExpress the key combination invokes the item; here only PerformClick clicks it.
        /// </summary>
        public static readonly DependencyProperty KeyGestureProperty =
            DependencyProperty.Register(nameof(KeyGesture), typeof(KeyGesture), typeof(BarItem));

        public static readonly DependencyProperty ShowKeyGestureProperty =
            DependencyProperty.Register(nameof(ShowKeyGesture), typeof(bool), typeof(BarItem));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        public static readonly DependencyProperty RibbonStyleProperty =
            DependencyProperty.Register(nameof(RibbonStyle), typeof(RibbonItemStyles), typeof(BarItem), new PropertyMetadata(RibbonItemStyles.Default));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public ImageSource Glyph
        {
            get { return (ImageSource)GetValue(GlyphProperty); }
            set { SetValue(GlyphProperty, value); }
        }

        public ImageSource LargeGlyph
        {
            get { return (ImageSource)GetValue(LargeGlyphProperty); }
            set { SetValue(LargeGlyphProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public object Description
        {
            get { return GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public object Hint
        {
            get { return GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        public SuperTip SuperTip
        {
            get { return (SuperTip)GetValue(SuperTipProperty); }
            set { SetValue(SuperTipProperty, value); }
        }

        public KeyGesture KeyGesture
        {
            get { return (KeyGesture)GetValue(KeyGestureProperty); }
            set { SetValue(KeyGestureProperty, value); }
        }

        public bool ShowKeyGesture
        {
            get { return (bool)GetValue(ShowKeyGestureProperty); }
            set { SetValue(ShowKeyGestureProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public RibbonItemStyles RibbonStyle
        {
            get { return (RibbonItemStyles)GetValue(RibbonStyleProperty); }
            set { SetValue(RibbonStyleProperty, value); }
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Makes a new link to this item.</summary>
        public virtual BarItemLink CreateLink()
        {
            return new BarItemLink { Item = this };
        }

        /// <summary>Clicks the item: raises ItemClick, then runs the command when it can run.</summary>
        public virtual void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, null));

            var command = Command;

            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
        }

        /// <summary>Keeps the items of a collection in this item's logical tree, so that they inherit its DataContext.</summary>
        internal void AdoptItems(INotifyCollectionChanged items)
        {
            items.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveLogicalChild(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        AddLogicalChild(item);
                    }
                }
            };
        }
    }
}
