using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core
{
    /// <summary>
    /// Репозиторий триггеров вместе с единицей работы над одним DboContext.
    /// </summary>
    public interface ITriggersContext : ITriggersRepository, IUnitOfWork<DboContext>
    {
    }
}
