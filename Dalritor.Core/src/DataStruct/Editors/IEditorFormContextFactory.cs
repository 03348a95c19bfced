/*
 * Creates a fresh editor-form context for each unit of work.
 */
namespace Dalritor.Core.DataStruct.Editors
{
    public interface IEditorFormContextFactory
    {
        IEditorFormContext CreateContext();
    }
}
