/*
 * Tree node for a real detail in the structure editor. It adds folder info, child nodes, movement
 * history and date limits to the base item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.EditDetailStructure
{
    public class DetailModel : ItemModel
    {
        private ImageSource _icon;

        public FolderInfoModel FolderInfo { get; set; }

        public override string Name { get; set; }

        /// <summary>
        /// Read-only for binding. The icon is changed only through SetIcon.
        /// </summary>
        public override ImageSource Icon => _icon;

        public void SetIcon(ImageSource icon)
        {
            _icon = icon;
        }

        public BaseRealToirObject ToirObject { get; set; }

        /// <summary>
        /// True when the detail's standard object has at least one counter. Throws if ToirObject or
        /// its StandardToirObject is null.
        /// </summary>
        public bool HasResource
        {
            get
            {
                var value = ToirObject.StandardToirObject.Kolichestvo_schetchikov;
                return value > 0;
            }
        }

        public override bool IsVisibleInFilteredTree { get; set; }

        public List<DetailModel> Children { get; set; }

        public MovementHistory MovementHistory { get; set; }

        public DateTime? MinimumInstallDate { get; set; }

        /// <summary>
        /// Есть ли где-либо в детали начальные разрядки?
        /// </summary>
        public bool IsThereAnyInitialDischarge { get; set; }
        public DateTime? LastRepairDate { get; set; }
    }
}
