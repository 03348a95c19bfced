namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Должность из файла выгрузки AlfaSalary (элемент POST файла POSTS).
    /// </summary>
    public class AlfaSalaryPost
    {
        public AlfaSalaryPost(int id, string name, string nameFull)
        {
            Id = id;
            Name = name;
            NameFull = nameFull;
        }

        public int Id { get; }

        public string Name { get; }

        public string NameFull { get; }
    }
}
