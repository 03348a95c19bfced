/*
 * Base for view models that show one entity member in a property grid. It places the member's
 * system name and two system flags under a system-information category and leaves DisplayName to
 * subclasses. All three values are read live from the wrapped member on each get.
 */
using System.ComponentModel;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    public abstract class  EntityMemberInfoViewModel : ViewModelBase
    {
        private readonly IEntityMemberInfo _entityMemberInfo;

        public EntityMemberInfoViewModel(IEntityMemberInfo entityMemberInfo)
        {
            _entityMemberInfo = entityMemberInfo;
        }
        
        [Category("Системная информация")]
        [DisplayName("Системное имя")]
        [DevExpress.Mvvm.DataAnnotations.PropertyGridEditor(TemplateKey = "Name")]
        public string Name
        {
            get => _entityMemberInfo.Name;
            // Writes are accepted and discarded, so an editable template can bind here while the
            // shown value stays the member's Name.
            set {}
        }
        
        [Category("Системная информация")]
        [DisplayName("Используется в коде")]
        public bool IsUsedInCode
        {
            get => _entityMemberInfo.IsUsedInCode;
        }
        
        [Category("Системная информация")]
        [DisplayName("Системный")]
        public bool IsSystem
        {
            // Reads the system-only flag through the member's IObjectMetaPropertyProvider
            // interface.
            get => (_entityMemberInfo as IObjectMetaPropertyProvider).GetIsSystemOnly();
        }
        
        public abstract string DisplayName { get; set; }
    }
}
