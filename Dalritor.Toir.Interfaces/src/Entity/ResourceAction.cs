namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Вид действия, с помощью которых создаются ресурсы и наработка
    /// </summary>
    public enum ResourceAction
    {
        /// <summary>
        /// Назначить
        /// </summary>
        Apply,
        /// <summary>
        /// Аннулировать
        /// </summary>
        Cancel,
        /// <summary>
        /// Продлить наработку
        /// </summary>
        Prolongation,
    }
}
