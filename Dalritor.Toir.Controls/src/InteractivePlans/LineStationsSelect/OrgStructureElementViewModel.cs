/*
 * Wraps an org-structure element of any BaseOrgStructureElement subtype for display. ClassName and
 * ParentName are the presentation strings of Klass_elementa_orgstrukturi and Parent, and each is
 * null when that reference is null. DownCast wraps the same Item in a new view model typed with
 * the base class.
 */
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Wpf.Controls.Data;

namespace Dalritor.Toir.Controls.InteractivePlans.LineStationsSelect
{
    public class OrgStructureElementViewModel<T> : ItemViewModel<T> where T : BaseOrgStructureElement
    {
        public OrgStructureElementViewModel(T orgStructureElement):base(orgStructureElement)
        {
        }

        public string ClassName => Item.Klass_elementa_orgstrukturi?.GetPresentationString();
        public string ParentName => Item.Parent?.GetPresentationString();

        public OrgStructureElementViewModel<BaseOrgStructureElement> DownCast()
        {
            return new OrgStructureElementViewModel<BaseOrgStructureElement>(Item);
        }

    }
}
