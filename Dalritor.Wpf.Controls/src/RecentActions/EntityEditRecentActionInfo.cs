/*
 * Captures the settings of one entity edit as plain strings and flags, so it can be serialized
 * into a recent-action entry and later rebuilt into an edit context by
 * EntityEditRecentActionService.
 */
using System;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Wpf.Controls.RecentActions
{
    [Serializable]
    public class EntityEditRecentActionInfo
    {
        public bool NeedSave { get; set; } = true;

        public bool IsEntityMenuVisible { get; set; } = true;

        public bool AllowEdit { get; set; } = true;

        public string EntityUid { get; set; }

        public string EntityTypeName { get; set; }

        public bool NeedRefresh { get; set; }

        public bool NeedValidate { get; set; }

        public string CustomEditorForm { get; set; }

        public EntityEditRecentActionInfo()
        {
        }

        /// <summary>
        /// Copies the edit settings and stores the entity UID as text; AllowEdit is not copied here
        /// and stays true unless the caller sets it.
        /// </summary>
        public EntityEditRecentActionInfo(EntityEditCommandContext editCommandContext)
        {
            EntityUid = editCommandContext.Entity.UID.ToString();
            EntityTypeName = editCommandContext.Entity.EntityType.Name;
            NeedSave = editCommandContext.NeedSave;
            NeedRefresh = editCommandContext.NeedRefresh;
            NeedValidate = editCommandContext.NeedValidate;
            CustomEditorForm = editCommandContext.CustomEditorForm;
            IsEntityMenuVisible = editCommandContext.IsEntityMenuVisible;
        }
    }
}
