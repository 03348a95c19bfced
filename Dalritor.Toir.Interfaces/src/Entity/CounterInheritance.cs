namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Классификация принадлежности показаний счётчика
    /// </summary>
    public enum CounterInheritance
    {
        /// <summary>
        /// Наработка, ресурс узла определяется наработкой, ресурсом самого узла или его потомков (если они установлены в узел)
        /// </summary>
        Inherited = 0,

        /// <summary>
        /// Наработка, ресурс узла определяются только показаниями самого узла, файл-лога самого узла
        /// </summary>
        Individual
    }
}
