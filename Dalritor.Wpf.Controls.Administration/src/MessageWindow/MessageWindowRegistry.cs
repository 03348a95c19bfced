using Dalritor.Wpf.Controls.Module;
using StructureMap;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    /// <summary>
    /// Registers the message window: one view model per container, so the messages and the script
    /// history survive closing and reopening the window, and its creator among the main window's
    /// singleton views.
    /// </summary>
    public class MessageWindowRegistry : Registry
    {
        public MessageWindowRegistry()
        {
            For<MessageWindowViewModel>().Singleton();

            For<ISingletonViewCreator<ISingletonView>>()
                .Add<MessageWindowControlCreator>()
                .Singleton();
        }
    }
}
