namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Документ об образовании (элемент DOC записи EDUCATION).
    /// </summary>
    public class AlfaSalaryDocRecord
    {
        public AlfaSalaryDocRecord(string name, string number, string ser)
        {
            Name = name;
            Number = number;
            Ser = ser;
        }

        public string Name { get; }

        public string Number { get; }

        public string Ser { get; }
    }
}
