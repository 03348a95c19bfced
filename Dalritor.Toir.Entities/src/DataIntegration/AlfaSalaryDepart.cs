namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Подразделение из файла выгрузки AlfaSalary (элемент DEPART файла DEPARTS).
    /// </summary>
    public class AlfaSalaryDepart
    {
        public AlfaSalaryDepart(int id, string name, string nameFull, int? parentId)
        {
            Id = id;
            Name = name;
            NameFull = nameFull;
            ParentId = parentId;
        }

        public int Id { get; }

        public string Name { get; }

        public string NameFull { get; }

        public int? ParentId { get; }
    }
}
