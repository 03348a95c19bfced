/*
 * Builds the models used to edit a real object's detail structure, in Common or DetailOnWarehouse
 * mode or for resource prolongation, and builds per-detail models. GetToirObjectDescendantsAdv
 * returns the descendants list and fills three out dictionaries keyed by element or object. These
 * yield the descendants and MovementHistory values that CreateDetailModel takes.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Models.EditDetailStructure;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.EditDetailStructure
{
    public enum EditDetailStructureMode
    {
        Common,
        DetailOnWarehouse
    }

    public interface IEditDetailStructureController
    {
        /// <summary>
        /// mode defaults to Common when the caller omits it.
        /// </summary>
        EditDetailStructureModel GetModel(BaseRealToirObject rootObject, EditDetailStructureMode mode = EditDetailStructureMode.Common);
        EditDetailStructureModel GetProlongResourcesModel(BaseRealToirObject rootObject);
        DetailModel CreateDetailModel(
            BaseRealToirObject target,
            IEnumerable<BaseElementOfRealToirObjectStructure> descendants,
            IEnumerable<MovementHistory> movementHistories);

        /// <summary>
        /// Every out dictionary must be declared by the caller. Each one maps a single element or
        /// object to one record of its value type.
        /// </summary>
        List<BaseElementOfRealToirObjectStructure> GetToirObjectDescendantsAdv(
            BaseRealToirObject toirObject,
            out Dictionary<BaseElementOfRealToirObjectStructure, MovementHistory> movementHistory,
            out Dictionary<BaseRealToirObject, DannieRuchnie> ruchnieDannie,
            out Dictionary<BaseRealToirObject, Nabor_rabot> naboryRabot);
    }
}
