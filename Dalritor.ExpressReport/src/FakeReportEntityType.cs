/*
 * Builds an in-memory entity type whose properties are the parameters of an express report, each
 * wrapped in a FakeReportEntityPropertyInfo. Two virtual Name and Group properties are added after
 * them. The type has no base or child types and no presentation expression, and its value hooks
 * pass values through or return null. It is named "ExpressReport." plus the report id or a new
 * key. It is added to the model only when a report id is given and no type of that name exists.
 * Copies are made through IExpressReportCreator rather than by copying fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport
{
    public class FakeReportEntityType : EntityType
    {
        public FakeReportEntityType(IEnumerable<ExpressReportParameter> parameters, IModel model, IExpressReportCreator expressReportUtils, Dalritor.Core.Common.IUniqueIdentifier reportId = null)
        {
            // SetModel must run before the properties are created, because each property
            // constructor takes a member id from declaringType.Model.
            _expressReportUtils = expressReportUtils;
            SetModel(model);
            _properties = new System.Collections.Generic.List<FakeReportEntityPropertyInfo>();
            foreach (ExpressReportParameter parameter in parameters)
            {
                _properties.Add(new FakeReportEntityPropertyInfo(this, parameter));
            }
            // Name and Group come after the report parameters and are marked virtual, which hides
            // them from property lists. GetProperty returns the first match by name, so a report
            // parameter keyed Name or Group would take precedence over these.
            _properties.Add(new FakeReportEntityPropertyInfo(this, new ExpressReportParameter() {Key = "Name", TypeName = typeof(string).Name, Name = Resources.Parameter_Name, IsVirtual = true}));
            _properties.Add(new FakeReportEntityPropertyInfo(this, new ExpressReportParameter() {Key = "Group", TypeName = typeof(string).Name, Name = Resources.Parameter_Group, IsVirtual = true}));
            Name = CreateEntityTypeName(reportId, expressReportUtils);
            // Only types tied to a report id are registered, and an existing type with the same
            // name is left in place rather than replaced.
            if (reportId != null && Model.GetEntityType(Name) == null)
            {
                Model.AddNonSerializableEntityType(this);
            }
        }

        public override void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Disposing the type disposes every property it created and empties the list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                foreach (EntityMemberInfo prop in _properties) {
                    prop.Dispose();
                }
                _properties.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The value hooks below return values unchanged or return null, and changes to child types
        /// are ignored.
        /// </summary>
        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            return null;
        }

        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            return value;
        }

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, SysUser currentUser)
        {
            return null;
        }

        public override object ConvertValueDependingPropertyType(EntityType propertyType, object value)
        {
            return value;
        }

        public override void AddChildType(EntityType entityType)
        {
        }

        public override int Rank
        {
            get
            {
                return 0;
            }
        }

        public override EntityType BaseEntityType
        {
            get
            {
                return null;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public override IEnumerable<EntityType> GetDirectChildTypes()
        {
            return new EntityType[0];
        }

        public override string PresentationExpression
        {
            get
            {
                return string.Empty;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public override Type SystemType
        {
            get
            {
                return typeof(Dalritor.ExpressReport.ExpressReport);
            }
        }

        public override void RemoveChildType(EntityType entityType)
        {
        }

        public override void Validate(object value)
        {
        }

        /// <summary>
        /// A reportId whose ToString is "42" gives "ExpressReport.42"; a null reportId uses
        /// expressReportUtils.GetNewKey() instead.
        /// </summary>
        public static string CreateEntityTypeName(Dalritor.Core.Common.IUniqueIdentifier reportId, IExpressReportCreator expressReportUtils)
        {
            return "ExpressReport." + (reportId.Return(r => r.ToString()) ?? expressReportUtils.GetNewKey());
        }

        public override bool IsReferenceType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Looks properties up by Name in insertion order. The inherit flag is ignored since there
        /// is no base type.
        /// </summary>
        public override IRuntimePropertyInfo GetProperty(string name, bool inherit)
        {
            return _properties.FirstOrDefault(prop => prop.Name == name);
        }

        /// <summary>
        /// Matches the member Id assigned by the model in each property constructor.
        /// </summary>
        public override IRuntimePropertyInfo GetProperty(int globalId, bool inherit)
        {
            return _properties.FirstOrDefault(prop => prop.Id == globalId);
        }

        public override IEnumerable<IRuntimePropertyInfo> GetProperties(bool inherit, Func<IRuntimePropertyInfo, bool> filter = null)
        {
            return _properties.Where(prop => filter == null || filter(prop));
        }

        /// <summary>
        /// Passes every property's parameter, including the virtual Name and Group ones, to the
        /// creator with a null report id.
        /// </summary>
        public override object Clone()
        {
            return _expressReportUtils.CreateFakeEntityType(_properties.Select(prop => prop.ExpressParameter), null);
        }

        /// <summary>
        /// Copies the parameters of owner, which must be a FakeReportEntityType, rather than those
        /// of this instance.
        /// </summary>
        public override IEntityMemberInfo Clone(EntityType owner)
        {
            return _expressReportUtils.CreateFakeEntityType(((FakeReportEntityType)owner)._properties.Select(prop => prop.ExpressParameter), null);
        }

        protected override void InternalBeginEdit()
        {
        }

        /// <summary>
        /// Each access creates a new clone.
        /// </summary>
        protected override EntityType EditingCopy
        {
            get
            {
                return (FakeReportEntityType)Clone();
            }
        }

        /// <summary>
        /// Builds a parameter list for the report with parameter added or substituted. The virtual
        /// Name and Group entries are dropped, an entry with the same Key is replaced in place, and
        /// otherwise parameter is appended. For example, A, B, Name with a new B' gives A, B',
        /// while with a new C it gives A, B, C.
        /// </summary>
        public static FakeReportEntityType GetEntityType(ExpressReport report, ExpressReportParameter parameter, IExpressReportCreator expressReportUtils)
        {
            bool parameterAlreadyExists = false;
            List<ExpressReportParameter> reportParameters = new List<ExpressReportParameter>();
            foreach (ExpressReportParameter reportParameter in report.Parameters)
            {
                if (reportParameter.Key == "Name" || reportParameter.Key == "Group")
                {
                    continue;
                }
                if (parameter != null && parameter.Key == reportParameter.Key)
                {
                    reportParameters.Add(parameter);
                    parameterAlreadyExists = true;
                }
                else
                {
                    reportParameters.Add(reportParameter);
                }
            }
            if (!parameterAlreadyExists && parameter != null)
            {
                reportParameters.Add(parameter);
            }
            return expressReportUtils.CreateFakeEntityType(reportParameters, null);
        }

        /// <summary>
        /// Unlike the overload above, passes report.Parameters unfiltered.
        /// </summary>
        public static FakeReportEntityType GetEntityType(ExpressReport report, IExpressReportCreator expressReportCreator)
        {
            return expressReportCreator.CreateFakeEntityType(report.Parameters, null);
        }

        /// <summary>
        /// Holds one entry per report parameter plus Name and Group, in creation order; emptied on
        /// dispose.
        /// </summary>
        readonly IExpressReportCreator _expressReportUtils;
        readonly List<FakeReportEntityPropertyInfo> _properties;

        /// <summary>
        /// Only display name and description are answered, both with the same resource text;
        /// everything else is unset.
        /// </summary>
        public override object GetMetaValue(DependencyMetaProperty metaProperty, bool localized, bool canInheritFromBase)
        {
            if (metaProperty == DisplayNameMetaProperty || metaProperty == DescriptionMetaProperty)
            {
                return Resources.FakeReportEntityType_DisplayName;
            }
            return MetaProperty.UnsetValue;
        }
    }
}
