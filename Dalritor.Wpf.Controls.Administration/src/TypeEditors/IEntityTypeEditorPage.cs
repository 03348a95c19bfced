using Dalritor.Core.DataStruct;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;

namespace Dalritor.Wpf.Controls.TypeEditors
{
    /// <summary>
    /// One page of the entity type editor, together with its column in the model structure tree.
    /// </summary>
    public interface IEntityTypeEditorPage
    {
        /// <summary>
        /// Sort key for the pages.
        /// </summary>
        int Order { get; }
        string Name { get; set; }
        string DisplayName { get; set; }
        ImageSource Image { get; set; }
        BarItem EditCommandItem { get; }
        TreeListColumn ModelStructureColumn { get; }
        Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel);
        object GetSoid();
        IEnumerable<ValidationModelResult> Validate();
        /// <summary>
        /// Decides whether this page is shown for the given type.
        /// </summary>
        bool IsAllowedForType(EntityType type);
        /// <summary>
        /// Returns the overall save result and puts the individual messages in the out parameter.
        /// </summary>
        ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages);
        Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType);
        void RemoveEntityType(EntityType currentItemEntityType);
    }

    public interface IEntityTypeEditorPageContent
    {
        /// <summary>
        /// The tags and the timestamp are passed in by the caller so that all pages saved together
        /// share them.
        /// </summary>
        bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now);
        bool HasChanges { get; }
        void UpdateModel();
        DevExpress.Xpf.Ribbon.RibbonPage GetRibbonPage();
    }

    public interface IEntityTypeEditorPageViewModel
    {
        bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now);
        bool HasChanges { get; }
        event Action Changed;
    }

    /// <summary>
    ///     Результат валидации формы на сохранение :
    ///     - Ok = все хорошо
    ///     - Warning = есть варнинги, можно спросить юзера, хочет ли он сохранить
    ///     - Error = есть ошибки, нельзя сохранить
    /// </summary>
    [Flags]
    public enum ValidationOnSaveResult
    {
        OK,
        Warning,
        Error,
        // The names below are the ones the notification rules page (Dalritor.Notifications.Controls.Administration) uses: without messages, with
        // messages to confirm, with an error-level message.
        Success = OK,
        Information = Warning,
        ErrorOrWarning = Warning | Error
    }

    /// <summary>
    /// Registry of editor pages.
    /// </summary>
    public interface IEntityTypeEditorService
    {
        void RegisterEntityTypeEditorPage(IEntityTypeEditorPage page);
        IEnumerable<IEntityTypeEditorPage> GetEntityTypeEditorPages();
    }
}
