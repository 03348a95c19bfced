/*
 * Mutable name and value pair, for example a display label with the value it stands for.
 */
namespace Dalritor.Wpf.Controls.Data
{
    public class GenericItemInfo<T>
    {
        public GenericItemInfo()
        {
        }

        public GenericItemInfo(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public T Value { get; set; }
    }
}
