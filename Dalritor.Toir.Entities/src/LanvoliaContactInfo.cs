using Dalritor.Core.Common;

namespace Dalritor.Toir.Entities
{
    /// <summary>
    /// Информация о контактах в LANVOLIA
    /// </summary>
    public class LanvoliaContactInfo
    {
        /// <summary>
        /// Вид информации - фактический адрес
        /// </summary>
        public const string LANVOLIA_KIND_OF_INFO_FACTICHESKIY_ADDRESS = "Фактический адрес";

        /// <summary>
        /// Вид информации - юридический адрес
        /// </summary>
        public const string LANVOLIA_KIND_OF_INFO_YURIDICHESKIY_ADDRESS = "Юридический адрес";

        /// <summary>
        /// Ид владельца
        /// </summary>
        public UniqueIdentifierGuid OwnerId;

        /// <summary>
        /// Вид информации
        /// </summary>
        public string KindOfInfo;

        /// <summary>
        /// Наименование информации
        /// </summary>
        public string Name;

        /// <summary>
        /// Конструктор
        /// </summary>
        public LanvoliaContactInfo(UniqueIdentifierGuid ownerId, string kindOfInfo, string name)
        {
            // The fields stay public and writable, so this constructor does not stop later changes
            // or check any value.
            OwnerId = ownerId;
            // Compared with the two constants above, which must match the exact Russian text
            // coming from master data.
            KindOfInfo = kindOfInfo;
            Name = name;
        }
    }
}
