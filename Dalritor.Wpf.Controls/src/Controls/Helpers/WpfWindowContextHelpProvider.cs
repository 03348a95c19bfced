namespace Dalritor.Wpf.Controls.Controls.Helpers
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core.Native;

    /// <summary>
    /// Класс для обработки контекстной помощи.
    /// </summary>
    public static class WpfWindowContextHelpProvider
    {
        /// <summary>
        /// Attached properties set on elements; the help file and the keyword are looked up from
        /// the element under the mouse.
        /// </summary>
        public static readonly DependencyProperty FilenameProperty;
        public static readonly DependencyProperty KeywordProperty;

        /// <summary>
        /// Конструктор.
        /// </summary>
        static WpfWindowContextHelpProvider()
        {
            FilenameProperty = DependencyProperty.RegisterAttached("Filename", typeof(string), typeof(WpfWindowContextHelpProvider));
            KeywordProperty = DependencyProperty.RegisterAttached("Keyword", typeof(string), typeof(WpfWindowContextHelpProvider));

            // Registering a class binding on FrameworkElement makes the Help command (F1) reach
            // these handlers from any element in the application.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));
        }

        /// <summary>
        /// Возвращает путь к файлу справки.
        /// </summary>
        /// <param name="d">Модель контрола.</param>
        public static string GetFilename(DependencyObject d)
        {
            return (string)d.GetValue(FilenameProperty);
        }

        /// <summary>
        /// Задает путь к файлу справки.
        /// </summary>
        /// <param name="d">Модель контрола.</param>
        /// <param name="value"></param>
        public static void SetFilename(DependencyObject d, string value)
        {
            d.SetValue(FilenameProperty, value);
        }

        /// <summary>
        /// Возвращает путь к ключевому слову.
        /// </summary>
        /// <param name="d">Модель контрола.</param>
        public static string GetKeyword(DependencyObject d)
        {
            return (string)d.GetValue(KeywordProperty);
        }

        /// <summary>
        /// Задает путь к ключевому слову.
        /// </summary>
        /// <param name="d">Модель контрола.</param>
        /// <param name="value"></param>
        public static void SetKeyword(DependencyObject d, string value)
        {
            d.SetValue(KeywordProperty, value);
        }

        /// <summary>
        /// Обработчик запроса при выполнении действия для исходного цели.
        /// </summary>
        /// <param name="sender">Объект источника события.</param>
        /// <param name="args">Аргументы события.</param>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // Help is enabled only when the element under the mouse or one of its visual ancestors
            // names a help file; CanExecute is otherwise left unchanged.
            var source = Mouse.DirectlyOver as DependencyObject;
            if (source != null && !string.IsNullOrEmpty(FindFilename(source)))
            {
                args.CanExecute = true;
            }
        }

        /// <summary>
        /// Обработчик события, вызывается при выполнении действия для исходного цели
        /// </summary>
        /// <param name="sender">Объект источника события.</param>
        /// <param name="args">Аргументы события.</param>
        private static void Executed(object sender, ExecutedRoutedEventArgs args)
        {
            // The mouse target is used instead of the command source, so help follows the pointer
            // rather than keyboard focus.
            var sorce = Mouse.DirectlyOver as DependencyObject;
            // The keyword is read only from the element itself, not from its ancestors as the file
            // name is.
            var keyword = GetKeyword(sorce);
            if (string.IsNullOrWhiteSpace(keyword))
            {
                // For DevExpress bar links the keyword is set on the bar item, not on the visual
                // control under the mouse.
                var control = LayoutHelper.FindParentObject<BarItemLinkControl>(sorce);
                if (control != null)
                {
                    keyword = GetKeyword(control.Link.Item);
                }
            }

            if (!string.IsNullOrEmpty(keyword))
            {
                // The file name is resolved relative to the application base directory; with a
                // keyword the help opens at that topic.
                System.Windows.Forms.Help.ShowHelp(
                    null,
                    Path.Combine(
                        System.AppDomain.CurrentDomain.BaseDirectory,
                        FindFilename(sorce)),
                    System.Windows.Forms.HelpNavigator.Topic,
                    keyword);
            }
            else
            {
                // Without a keyword the help file opens at its default page.
                System.Windows.Forms.Help.ShowHelp(
                    null,
                    Path.Combine(
                        System.AppDomain.CurrentDomain.BaseDirectory,
                        FindFilename(sorce)));
            }
        }

        /// <summary>
        /// Возвращает путь к файлу справки.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <returns>Путь к файлу справки.</returns>
        private static string FindFilename(DependencyObject sender)
        {
            if (sender != null)
            {
                string filename = GetFilename(sender);
                if (!string.IsNullOrEmpty(filename))
                {
                    return filename;
                }
                else
                {
                    // Walks up the visual tree (the logical tree for content elements) recursively
                    // until a file name is found or the root's parent is null.
                    return FindFilename(sender is Visual || sender is System.Windows.Media.Media3D.Visual3D
                        ? VisualTreeHelper.GetParent(sender)
                        : LogicalTreeHelper.GetParent(sender));
                }
            }

            return null;
        }
    }
}
