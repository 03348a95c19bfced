/*
 * Shows a TextBlock's full text as a tooltip only while the text is cut off. Turning AutoTooltip
 * on sets word-ellipsis trimming and measures once. The text is then re-measured on every size
 * change and, through the TextBlockText attached property bound to the block's own Text, on every
 * text change. Turning AutoTooltip off removes both triggers.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Extensions
{
    public class TextBlockAutoTooltipBehavior
    {
        /// <summary>
        /// Serves only as a change trigger; its value, the bound text, is not read anywhere else.
        /// </summary>
        public static readonly DependencyProperty TextBlockTextProperty =
            DependencyProperty.RegisterAttached("TextBlockText", typeof(string), typeof(TextBlockAutoTooltipBehavior),
                new PropertyMetadata(null, TextBlockTextPropertyChangedCallback));

        public static readonly DependencyProperty AutoTooltipProperty =
            DependencyProperty.RegisterAttached("AutoTooltip", typeof(bool), typeof(TextBlockAutoTooltipBehavior),
                new PropertyMetadata(false, OnAutoTooltipPropertyChanged));

        public static bool GetTextBlockText(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetTextBlockText(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        private static void TextBlockTextPropertyChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;

            if (textBlock != null)
            {
                ComputeAutoTooltip(textBlock);
            }
        }

        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // A false value unsubscribes and clears the binding; TextTrimming and any tooltip
            // already set stay as they are.
            if (e.NewValue.Equals(true))
            {
                textBlock.TextTrimming = TextTrimming.WordEllipsis;

                ComputeAutoTooltip(textBlock);

                textBlock.SizeChanged += TextBlock_SizeChanged;
                // Binding Text into TextBlockText makes the change callback fire whenever Text
                // changes, so new text is re-measured even if the size does not change.
                textBlock.SetBinding(TextBlockTextProperty, new Binding("Text")
                    { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            }
            else
            {
                textBlock.SizeChanged -= TextBlock_SizeChanged;
                textBlock.ClearValue(TextBlockTextProperty);
            }
        }

        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputeAutoTooltip((TextBlock)sender);
        }

        /// <summary>
        /// Measures the text on a single line with the block's font settings and compares that
        /// width with the rendered width.
        /// </summary>
        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            var text = textBlock.Text;
            var formattedText = new FormattedText(
                text ?? string.Empty,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    textBlock.FontFamily,
                    textBlock.FontStyle,
                    textBlock.FontWeight,
                    textBlock.FontStretch),
                textBlock.FontSize,
                Brushes.Black);
            // Before layout ActualWidth is 0, so MaxWidth is used; with the default infinite
            // MaxWidth, nothing counts as overflowing.
            var actualWidth = textBlock.ActualWidth > 0 ? textBlock.ActualWidth : textBlock.MaxWidth;
            var isOverflow = actualWidth < formattedText.Width;
            // Example: text measuring 150 wide in a block 100 wide gets the text as its tooltip;
            // widening the block to 160 removes the tooltip.
            ToolTipService.SetToolTip(textBlock, isOverflow ? text : null);
        }
    }
}
