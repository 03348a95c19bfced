// Stand-in for Aspose.Cells.Worksheet of the paid Aspose.Cells library (not served here).
namespace Aspose.Cells
{
    public class Worksheet
    {
        public Worksheet(string name)
        {
            Name = name;
            IsVisible = true;
            Cells = new Cells();
        }

        public string Name { get; set; }

        public bool IsVisible { get; set; }

        public Cells Cells { get; }
    }
}
