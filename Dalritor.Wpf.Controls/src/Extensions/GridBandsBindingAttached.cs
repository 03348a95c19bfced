/*
 * Generates DevExpress grid bands and band columns from plain data lists. Setting BandsSource on a
 * GridControl or a GridControlBand clears its Bands and adds one new band per list item, with the
 * item as the band's DataContext and the optional BandGeneratorStyle applied. BandColumnsSource
 * does the same for a band's Columns, using BandColumnGeneratorStyle. When a source raises
 * collection change notifications, a handler rebuilds the whole collection on every change. That
 * handler is kept in a private attached property so it can be unsubscribed when the source is
 * replaced.
 */
using System.Collections;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace Dalritor.Wpf.Controls.Extensions
{
    /// <summary>
    /// DevExpress表格控件的GridBand明细绑定附加属性
    /// </summary>
    public static class GridBandsBindingAttached
    {
        /// <summary>
        /// 通过 Attached Property 实现绑定集合到 GridBand
        /// </summary>
        public static readonly DependencyProperty BandsSourceProperty =
            DependencyProperty.RegisterAttached("BandsSource", typeof(IList), typeof(GridBandsBindingAttached),
                new PropertyMetadata(null, new PropertyChangedCallback(OnBandsSourcePropertyChanged)));

        /// <summary>
        /// 表格控件的GridBand 生成风格项
        /// </summary>
        public static readonly DependencyProperty BandGeneratorStyleProperty =
            DependencyProperty.RegisterAttached("BandGeneratorStyle", typeof(Style), typeof(GridBandsBindingAttached),
                new PropertyMetadata(null));

        /// <summary>
        /// GridBand 列绑定
        /// </summary>
        public static readonly DependencyProperty BandColumnsSourceProperty =
            DependencyProperty.RegisterAttached("BandColumnsSource", typeof(IList), typeof(GridBandsBindingAttached),
                new PropertyMetadata(null, new PropertyChangedCallback(OnBandColumnsSourcePropertyChanged)));

        /// <summary>
        /// GridBand 绑定列生成器的样式设置
        /// </summary>
        public static readonly DependencyProperty BandColumnGeneratorStyleProperty =
            DependencyProperty.RegisterAttached("BandColumnGeneratorStyle", typeof(Style),
                typeof(GridBandsBindingAttached),
                new PropertyMetadata(null));

        /// <summary>
        /// Holds the handler subscribed to the current BandsSource, per target object, so the next
        /// change of BandsSource can detach exactly that delegate.
        /// </summary>
        private static readonly DependencyProperty BandsSourceHandlerProperty =
            DependencyProperty.RegisterAttached("BandsSourceHandler",
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler),
                typeof(GridBandsBindingAttached), new PropertyMetadata(null));

        /// <summary>
        /// Same role for BandColumnsSource on a band.
        /// </summary>
        private static readonly DependencyProperty BandColumnsSourceHandlerProperty =
            DependencyProperty.RegisterAttached("BandColumnsSourceHandler",
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler),
                typeof(GridBandsBindingAttached), new PropertyMetadata(null));

        /// <summary>
        /// 取得 BandsSourceProperty
        /// </summary>
        public static IList GetBandsSource(DependencyObject obj)
        {
            return (IList)obj.GetValue(BandsSourceProperty);
        }

        /// <summary>
        /// 设置 BandsSourceProperty
        /// </summary>
        public static void SetBandsSource(DependencyObject obj, IList value)
        {
            obj.SetValue(BandsSourceProperty, value);
        }

        /// <summary>
        /// 当 BandsSourceProperty 改变时设置 BandCollection
        /// </summary>
        private static void OnBandsSourcePropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // A band can carry nested bands, so both the grid and a band are valid targets; any
            // other object is ignored.
            var grid = d as GridControl;
            var band = d as GridControlBand;
            var bandCollection = grid?.Bands ?? band?.Bands;

            // Checked before the handler swap, so on an unsupported target no subscription is
            // touched.
            if (bandCollection == null)
            {
                return;
            }

            // Detaching happens before the null check below, so setting BandsSource to null still
            // stops updates from the old list; the bands already generated are left in place.
            if (e.OldValue is System.Collections.Specialized.INotifyCollectionChanged oldBandsCollection &&
                d.GetValue(BandsSourceHandlerProperty) is System.Collections.Specialized.NotifyCollectionChangedEventHandler oldBandsHandler)
            {
                oldBandsCollection.CollectionChanged -= oldBandsHandler;
                d.ClearValue(BandsSourceHandlerProperty);
            }

            // Anything that is not an IList, including null, ends processing here.
            var bandsSource = e.NewValue as IList;
            if (bandsSource == null)
            {
                return;
            }

            // The style is read only at rebuild time. BandGeneratorStyle has no change callback,
            // so it must be set before BandsSource to affect the first build; setting it later
            // takes effect only at the next rebuild.
            ResetBandCollection(ref bandCollection, bandsSource, d.GetValue(BandGeneratorStyleProperty) as Style);

            bandCollection.BeginUpdate();

            // A list without change notification is read once; later edits to it are not
            // reflected.
            if (e.NewValue is System.Collections.Specialized.INotifyCollectionChanged notifyCollection)
            {
                // This handler is removed when the source is replaced.
                System.Collections.Specialized.NotifyCollectionChangedEventHandler bandsHandler = (sender, args) =>
                {
                    // The event arguments are ignored, so an add, remove, move or reset all lead
                    // to a full rebuild. Example: adding a fourth item to a three-item source
                    // clears three bands and creates four new ones.
                    if (sender is IList)
                    {
                        ResetBandCollection(ref bandCollection, bandsSource,
                            d.GetValue(BandGeneratorStyleProperty) as Style);
                    }
                };
                notifyCollection.CollectionChanged += bandsHandler;
                // Stored on the target so the old-value branch above can find and detach it.
                d.SetValue(BandsSourceHandlerProperty, bandsHandler);
            }
        }

        /// <summary>
        /// Clears the collection and adds one GridControlBand per source item, in source order; an
        /// empty source leaves no bands. The item becomes the band's DataContext, so bindings in
        /// the generator style resolve against it.
        /// </summary>
        private static void ResetBandCollection(ref DevExpress.Xpf.Core.ObservableCollectionCore<GridControlBand> collection, IList source, Style style)
        {
            collection.Clear();

            foreach (var bandSource in source)
            {
                var gridBand = new GridControlBand();

                if (style != null)
                {
                    gridBand.Style = style;
                }

                gridBand.DataContext = bandSource;
                collection.Add(gridBand);
            }
        }

        /// <summary>
        /// 取得 BandGeneratorStyleProperty
        /// </summary>
        public static Style GetBandGeneratorStyle(DependencyObject obj)
        {
            return (Style)obj.GetValue(BandGeneratorStyleProperty);
        }

        /// <summary>
        /// 设置 BandGeneratorStyleProperty
        /// </summary>
        public static void SetBandGeneratorStyle(DependencyObject obj, Style value)
        {
            obj.SetValue(BandGeneratorStyleProperty, value);
        }

        /// <summary>
        /// 取得 BandColumnsSourceProperty
        /// </summary>
        public static IList GetBandColumnsSource(DependencyObject obj)
        {
            return (IList)obj.GetValue(BandColumnsSourceProperty);
        }

        /// <summary>
        /// 设置 BandColumnsSourceProperty
        /// </summary>
        public static void SetBandColumnsSource(DependencyObject obj, IList value)
        {
            obj.SetValue(BandColumnsSourceProperty, value);
        }

        private static void OnBandColumnsSourcePropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Columns are generated only on a GridControlBand; a GridControl target is ignored.
            var band = d as GridControlBand;

            if (band == null)
            {
                return;
            }

            // Same detach-before-null-check order as for bands, so clearing the property ends the
            // subscription.
            if (e.OldValue is System.Collections.Specialized.INotifyCollectionChanged oldColumnsCollection &&
                d.GetValue(BandColumnsSourceHandlerProperty) is System.Collections.Specialized.NotifyCollectionChangedEventHandler oldColumnsHandler)
            {
                oldColumnsCollection.CollectionChanged -= oldColumnsHandler;
                d.ClearValue(BandColumnsSourceHandlerProperty);
            }

            var columnsSource = e.NewValue as IList;
            if (columnsSource == null)
            {
                return;
            }

            var columnsCollection = band.Columns;

            // BandColumnGeneratorStyle is likewise read only when the columns are rebuilt.
            ResetColumnsCollection(ref columnsCollection, columnsSource,
                d.GetValue(BandColumnGeneratorStyleProperty) as Style);

            if (e.NewValue is System.Collections.Specialized.INotifyCollectionChanged notifyCollection)
            {
                // Any collection change rebuilds every column of the band; the subscription is
                // detached when the source is replaced.
                System.Collections.Specialized.NotifyCollectionChangedEventHandler columnsHandler = (sender, args) =>
                {
                    if (sender is IList)
                    {
                        ResetColumnsCollection(ref columnsCollection, columnsSource,
                            d.GetValue(BandColumnGeneratorStyleProperty) as Style);
                    }
                };
                notifyCollection.CollectionChanged += columnsHandler;
                d.SetValue(BandColumnsSourceHandlerProperty, columnsHandler);
            }
        }

        /// <summary>
        /// Column counterpart of ResetBandCollection. It first removes every existing column of the
        /// band, including any added before the source was set. Each source item then yields a new
        /// GridColumn with the item as DataContext and the optional style applied.
        /// </summary>
        private static void ResetColumnsCollection(ref DevExpress.Xpf.Core.ObservableCollectionCore<GridColumn> collection, IList source, Style style)
        {
            collection.Clear();

            foreach (var bandSource in source)
            {
                var gridColumn = new GridColumn();

                if (style != null)
                {
                    gridColumn.Style = style;
                }

                gridColumn.DataContext = bandSource;
                collection.Add(gridColumn);
            }
        }

        /// <summary>
        /// 取得 BandColumnGeneratorStyleProperty
        /// </summary>
        public static Style GetBandColumnGeneratorStyle(DependencyObject obj)
        {
            return (Style)obj.GetValue(BandColumnGeneratorStyleProperty);
        }

        /// <summary>
        /// 设置 BandColumnGeneratorStyleProperty
        /// </summary>
        public static void SetBandColumnGeneratorStyle(DependencyObject obj, Style value)
        {
            obj.SetValue(BandColumnGeneratorStyleProperty, value);
        }
    }
}
