namespace Dalritor.Wpf.Controls.Module
{
    /// <summary>
    /// A view of which the main window shows at most one instance (a dock panel or tab), made by
    /// an <see cref="ISingletonViewCreator{T}"/>.
    /// </summary>
    public interface ISingletonView
    {
    }
}
