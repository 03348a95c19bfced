/*
 * Offset-and-count paging. A missing Offset or Count makes IsEmpty true, which
 * ListEntitiesRepository treats as returning all records. Empty is a shared instance with both
 * values null.
 */
namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class RecordsPaging
    {
        public static RecordsPaging Empty = new RecordsPaging();

        public RecordsPaging(int? offset, int? count)
        {
            Offset = offset;
            Count = count;
        }

        private RecordsPaging()
        {
            Offset = null;
            Count = null;
        }

        public int? Offset { get; set; }

        public int? Count { get; set; }

        public bool IsEmpty
        {
            get { return Offset == null || Count == null; }
        }
    }
}
