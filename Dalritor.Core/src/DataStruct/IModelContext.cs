using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Репозиторий модели вместе с единицей работы над одним DboContext.
    /// </summary>
    public interface IModelContext : IModelRepository, IUnitOfWork<DboContext>
    {
    }
}
