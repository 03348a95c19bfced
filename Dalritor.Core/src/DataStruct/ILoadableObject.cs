/*
 * Marks the start and end of loading through BeginLoad and EndLoad.
 */
namespace Dalritor.Core.DataStruct
{
    public interface ILoadableObject
    {
        void BeginLoad();
        void EndLoad();
    }
}
