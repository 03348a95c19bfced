/*
 * A tree node for one entity property in the report wizard, with nested nodes in Children. The
 * constructor decides once whether the property is editable. Selecting an editable node seeds
 * TypeData with a "Name" entry typed from the property's data type, and deselecting clears
 * TypeData's properties.
 */
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    public class ReportCommonPropertyViewModel : ViewModelBase
    {
        private bool _isSelected;

        public ObservableList<ReportCommonPropertyViewModel> Children { get; } = new ObservableList<ReportCommonPropertyViewModel>();

        public ReportCommonPropertyViewModel(CombinedEntityPropertyInfo property, EntityTypeContext thisTypeContext, ExpressReportTypeData typeData)
        {
            Property = property;
            ThisTypeContext = thisTypeContext;
            TypeData = typeData;
            // Editable when the type is a non-additional reference type, or an array whose final
            // element type is known and non-additional. A null element type makes the array branch
            // false.
            AllowEdit = (property.PropertyType.IsReferenceType && property.PropertyType.IsAdditionalEntityType() == false)
                || (ArrayHelper.IsArrayType(property.PropertyType) && property.GetFinalPropertyInfo()?.GetArrayElementType()?.IsAdditionalEntityType() == false);
        }

        public CombinedEntityPropertyInfo Property { get; }
        public EntityTypeContext ThisTypeContext { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The selection is stored and announced even for non-editable nodes. Only the
                // TypeData changes below are skipped.
                this.SetPropertyValue(ref _isSelected, value, nameof(IsSelected));

                if (AllowEdit == false)
                {
                    return;
                }

                // Adding only when the list is empty keeps repeated selection from stacking
                // duplicate entries.
                if (value && TypeData.Properties.Empty())
                {
                    // The child TypeData shares this node's Report.
                    TypeData.Properties.Add(new ExpressReportCommonProperty { Key = "Name", DataSourceEntityTypes = new EntityTypeContext(Property.GetFinalPropertyInfo().GetDataType(), ThisTypeContext), TypeData = new ExpressReportTypeData { Report = TypeData.Report }, RelationName = null });
                }

                if (value == false && TypeData.Properties.Any())
                {
                    TypeData.Properties.Clear();
                }
            }
        }
        public string Key => this.Property.Path;
        public string Name => this.Property.ShortCaption;
        public bool AllowEdit { get; }
        public ExpressReportTypeData TypeData { get; set; }
        public string RelationName { get; set; }
    }
}
