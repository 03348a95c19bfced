/*
 * Page-based paging; ListEntitiesRepository turns it into an offset and count, treating a null
 * index as the first page.
 */
namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class Paging
    {
        public Paging(int? pageIndex, int pageSize)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
        }

        public int? PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
