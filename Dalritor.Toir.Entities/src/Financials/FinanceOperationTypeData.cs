namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// A kind of finance operation with its name.
    /// </summary>
    public class FinanceOperationTypeData
    {
        public FinanceOperationTypeData(FinanceOperationEnum type, string name)
        {
            Type = type;
            Name = name;
        }

        public FinanceOperationEnum Type { get; }

        public string Name { get; }
    }
}
