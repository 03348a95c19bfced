using System.Windows.Media;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.EditDetailStructure.AddDetails
{
    /// <summary>
    /// A candidate part in the add-parts tree; which of the detail properties is filled depends on
    /// whether it is a template or a real part.
    /// </summary>
    public class DetailToAddModel
    {
        public string Name { get; set; }

        public INode Node { get; set; }

        public DetailToAddModel Parent { get; set; }

        public bool IsVacant { get; set; }

        public bool IsAllowedToAdd { get; set; }

        /// <summary>
        /// Добавление детали с указанием пути
        /// </summary>
        public bool IsCertain { get; set; }

        /// <summary>
        /// Имеет смысл только для шаблонных детали
        /// </summary>
        public BaseStandardToirObject StandardDetail { get; set; }

        /// <summary>
        /// Имеет смысл только для реальных деталей
        /// </summary>
        public BaseRealToirObject RealDetail { get; set; }

        public DetailToAddModel[] Children { get; set; }

        public ImageSource Icon { get; set; }

        public MovementHistory MovementHistory { get; set; }
    }
}
