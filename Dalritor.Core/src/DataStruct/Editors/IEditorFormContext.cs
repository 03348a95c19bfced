using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    /// <summary>
    /// Формы редактирования в единице работы с базой данных
    /// </summary>
    public interface IEditorFormContext : IEditorFormRepository, IUnitOfWork<DboContext>
    {
    }
}
