// Stand-in for Aspose.Cells.Worksheet of the paid Aspose.Cells library (not served here).
namespace Aspose.Cells
{
    public class Worksheet
    {
        internal Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsVisible { get; internal set; } = true;

        public Cells Cells { get; } = new Cells();
    }
}
