/*
 * Holds the parameter values of an express report as an in-memory entity, so report parameters can
 * be edited, validated and evaluated through the same entity interfaces as stored data. The
 * constructor creates one slot per property of the FakeReportEntityType. It then computes the
 * non-virtual defaults from each parameter's default-value expression and writes them into both
 * the current and the original dictionaries, so only later edits count as changes. Virtual
 * parameters are computed only when GetParametersValues is called, against the values present at
 * that moment. Many of the persistence and edit-cycle members do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows.Media;
using JetBrains.Annotations;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport {
    public class FakeReportEntity : IEntity, IEntityPropertyValueProvider, IEditableObject, ILoadableObject, IValidationRulesProvider, IEntityTypeProvider, IValueInDbProvider, IUniqueIdentifiableObject {
        private readonly FakeReportEntityType _reportEntityType;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionValidator _expressionValidator;
        private readonly IUniqueIdentifier _uid;
        private readonly IEntityValidationRule _validationRule;
        /// <summary>
        /// Current values by property name. The key set is fixed in the constructor and the string
        /// indexer never adds keys, so unknown names read as null and writes to them are dropped.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// Snapshot compared by IsValueChanged. Only the constructor and the default calculation
        /// write it, so it keeps the computed defaults while _values takes edits.
        /// </summary>
        private readonly Dictionary<string, object> _originalValues = new Dictionary<string, object>();

        public FakeReportEntity(FakeReportEntityType reportEntityType, IEntityManager entityManager, IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator, string name, string group) {
            // Each instance gets a fresh GUID identity, which also backs Key and the database
            // value.
            _uid = new UniqueIdentifierGuid(Guid.NewGuid());
            _reportEntityType = reportEntityType;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionValidator = expressionValidator;
            // Every property starts as null in both dictionaries, so the calculation below can
            // look up and overwrite each slot.
            foreach (var property in reportEntityType.GetProperties(true)) {
                _values.Add(property.Name, null);
                _originalValues.Add(property.Name, null);
            }
            // Computes non-virtual defaults and gives null array properties an empty report array.
            // It runs before Name and Group are written, so these two take the constructor
            // arguments in both dictionaries, whatever the defaults pass left there.
            InitDefaults(null);
            _values["Name"] = name;
            _originalValues["Name"] = name;
            _values["Group"] = group;
            _originalValues["Group"] = group;
            // The entity's own rule runs the mandatory-value check, and GetValidationRules appends
            // it to the entity type's rules.
            _validationRule = new CommonEntityValidationRule(expressionEvaluator, expressionParsing, expressionConverter, expressionValidator,
                new[] {
                    new RuleHandler((entity, property, args, context) => CommonRules.CheckMandatory(entity, property, args, context, expressionEvaluator, expressionParsing))
                });
        }
        public object GetValue(IRuntimePropertyInfo property) {
            return this[property.Name];
        }

        /// <summary>
        /// Returns the same as GetValue, because there is no separate raw storage.
        /// </summary>
        public object GetRawValue(IRuntimePropertyInfo property) {
            return this[property.Name];
        }

        /// <summary>
        /// Null for unknown names, matching the indexer's read behaviour.
        /// </summary>
        public object GetOriginalValue(IRuntimePropertyInfo property) {
            if (!_originalValues.ContainsKey(property.Name)) {
                return null;
            }
            return _originalValues[property.Name];
        }

        public void SetValue(IRuntimePropertyInfo propInfo, object value) {
            this[propInfo.Name] = value;
        }

        /// <summary>
        /// The processing flag is ignored. Both overloads go through the string indexer, so dotted
        /// names throw and unknown names are ignored.
        /// </summary>
        public void SetValue(IRuntimePropertyInfo propInfo, object value, bool processing) {
            this[propInfo.Name] = value;
        }
        /// <summary>
        /// Compares current to original with object.Equals. For example, a default of 5 edited to 7
        /// reports true, and edited back to 5 reports false again. Unknown names report false.
        /// </summary>
        public bool IsValueChanged(IEntityPropertyInfo property) {
            if (!_values.ContainsKey(property.Name)) {
                return false;
            }
            return !Equals(_values[property.Name], _originalValues[property.Name]);
        }

        /// <summary>
        /// The edit and load cycle hooks do nothing; values are written directly and never rolled
        /// back.
        /// </summary>
        public void BeginEdit() {
        }

        public void EndEdit() {
        }

        public void CancelEdit() {
        }

        public void BeginLoad() {
        }

        public void EndLoad() {
        }

        /// <summary>
        /// Returns a new list of the type's rules with this entity's mandatory rule added last. The
        /// arguments reach only the type's rules; the own rule keeps the services given to the
        /// constructor.
        /// </summary>
        public IEnumerable<IEntityValidationRule> GetValidationRules(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter, IExpressionValidator expressionValidator) {
            return new List<IEntityValidationRule>(EntityType.GetEntityValidationRules(expressionEvaluator, expressionParsing,
                    expressionConverter, expressionValidator)) {
                _validationRule
            };
        }

        [CanBeNull]
        public ValidationContext GetValidationContext(bool deepScan = false) {
            return null;
        }

        /// <summary>
        /// Every instance compares equal to any object.
        /// </summary>
        public int CompareTo(object obj) {
            return 0;
        }

        public EntityType GetEntityType() {
            return EntityType;
        }

        public IUniqueIdentifier UID => _uid;

        public bool Empty => false;

        public EntityType EntityType => _reportEntityType;

        public bool IsFullLoaded => true;

        public bool IsPropertyLoaded(IRuntimePropertyInfo property) {
            return true;
        }

        /// <summary>
        /// A dotted name walks nested entities. For "A.B.C", A is read from this entity's values,
        /// then B and C are each read through the IEntity indexer of the previous result. A missing
        /// first segment or any non-entity step yields null.
        /// </summary>
        public object this[string name] {
            get {
                if (name.Contains(".")) {
                    string[] names = name.Split('.');
                    if (!_values.ContainsKey(names[0])) {
                        return null;
                    }
                    object getValue = _values[names[0]];
                    for (int i = 1; i < names.Length; i++) {
                        if (getValue is IEntity entity) {
                            getValue = entity[names[i]];
                        } else {
                            return null;
                        }
                    }
                    return getValue;
                }
                if (!_values.ContainsKey(name)) {
                    return null;
                }
                return _values[name];
            }
            // Writes accept only plain names of existing slots. Dotted paths throw
            // ArgumentException and unknown names are skipped silently.
            set {
                if (name.Contains(".")) {
                    throw new ArgumentException("Запрещено изменение путей свойтсв отчетов.", nameof(name));
                }
                if (!_values.ContainsKey(name)) {
                    return;
                }
                _values[name] = value;
            }
        }

        /// <summary>
        /// The typed indexers all reduce to the property's Name and share the string indexer's
        /// rules.
        /// </summary>
        object IEntity.this[IRuntimePropertyInfo property] {
            get { return this[property.Name]; }
            set { this[property.Name] = value; }
        }

        object IEntity.this[IModelPropertyInfo property] {
            get { return this[property.Name]; }
            set { this[property.Name] = value; }
        }

        object IEntity.this[CombinedEntityPropertyInfo property] {
            get { return this[property.Name]; }
            set { this[property.Name] = value; }
        }
        /// <summary>
        /// The entity has no owner and no owner property.
        /// </summary>
        public IEntity Owner => null;

        public IEntityPropertyInfo OwnerProperty => null;


        /// <summary>
        /// The user argument is not used. After the non-virtual defaults are computed, any
        /// array-typed property that is still null gets an empty ReportArrayType owned by this
        /// entity, stored as both current and original.
        /// </summary>
        public void InitDefaults(SysUser getCurrentUser) {
            CalculateProperties(false);
            foreach (string propName in _values.Keys.ToArray()) {
                var propInfo = (FakeReportEntityPropertyInfo)_reportEntityType.GetProperty(propName, true);
                if (ArrayHelper.IsArrayType(propInfo.PropertyType) && (_values[propName] == null)) {
                    var arrayEntity = new ReportArrayType(propInfo, this);
                    _values[propName] = arrayEntity;
                    _originalValues[propName] = arrayEntity;
                }
            }
        }

        /// <summary>
        /// Computes defaults for either the non-virtual or the virtual parameters, skipping Name
        /// and Group. Each default text is parsed against the report type and rewritten by
        /// FixOldReportParameters. It is then handled by shape: list and array results become
        /// ReportArrayType, some are evaluated locally against this entity, and the remaining
        /// non-empty expressions go to the entity manager in one batch. Results are written to both
        /// dictionaries.
        /// </summary>
        private void CalculateProperties(bool isVirtual) {
            var expressions = new Dictionary<string, Expression>();
            var propertyNamesArray = _values.Keys.ToArray();
            foreach (var propertyName in propertyNamesArray) {
                if (propertyName == "Name" || propertyName == "Group") {
                    continue;
                }
                var propInfo = (FakeReportEntityPropertyInfo)_reportEntityType.GetProperty(propertyName, true);
                if (propInfo.ExpressParameter.IsVirtual == isVirtual) {
                    Expression expression = _expressionParsing.Parse(propInfo.ExpressParameter.DefaultValue, EntityTypeContext.CreateWithParameters(_reportEntityType, _reportEntityType), propInfo.ExpressParameter.GetPropertyExpressionType(_reportEntityType.Model), _expressionValidator, out bool isValid);
                    expression = FixOldReportParameters(expression, propertyNamesArray);
                    // A default that fails to parse leaves the parameter null in both
                    // dictionaries.
                    if (!isValid) {
                        _values[propertyName] = null;
                        _originalValues[propertyName] = null;
                        continue;
                    }
                    // Virtual parameters see the values already held in _values, including user
                    // edits, through the extended data.
                    if (isVirtual) {
                        expression = expression.ApplyExtendedData(null, null, _values, false);
                    }
                    object value;
                    var multyListExpression = expression as MultyListExpression;
                    var constantExpression = expression as ConstantExpression;
                    // Constant list items are turned into entities by ConstantListToEntities using
                    // the entity manager.
                    if (multyListExpression != null) {
                        //Для отчета нельзя выполнить обычный переход. Приходится трансформировать константное выражение
                        var array = new ReportArrayType(propInfo, this);
                        array.AddRange(FakeReportEntityPropertyInfo.ConstantListToEntities(propInfo, multyListExpression,
                            _entityManager));
                        value = array;
                    } else if (constantExpression?.Value is IArrayType<IEntity> ) {
                        //Аналогично
                        var reportArrayType = new ReportArrayType(propInfo, this);
                        reportArrayType.AddRange((IArrayType<IEntity>)constantExpression.Value);
                        value = reportArrayType;
                    } else if (constantExpression?.Value is IConstantExpressionWrapper || propInfo.ExpressParameter.IsArray || 
                               expression is ListBaseFunction) {
                        value = _expressionEvaluator.Evaluate(expression, this, out _);
                        if (value is IArrayType<IEntity> arrayEntitity) {
                            var reportArrayType = new ReportArrayType(propInfo, this);
                            reportArrayType.AddRange(arrayEntitity);
                            value = reportArrayType;
                        }
                    } else {
                        // Other non-empty expressions are collected and skipped here, so their
                        // slots keep their previous values until the batch result arrives. An
                        // empty expression yields null.
                        if (!expression.IsEmpty()) {
                            expressions.Add(propertyName, expression);
                            continue;
                        }
                        value = null;
                    }
                    // A value that is an identifier is replaced by the entity it identifies.
                    if (value is IUniqueIdentifier) {
                        value = _entityManager.GetEntity((IUniqueIdentifier)value);
                    }
                    _values[propertyName] = value;
                    _originalValues[propertyName] = value;
                }
            }
            if (expressions.Any()) {
                // One CalculateExpressions call evaluates all collected expressions, and a null
                // result leaves those slots unchanged. Values from which
                // UniqueIdentifierGuid.FromObject gets an identifier are replaced by the looked-up
                // entity.
                var expressionValues = _entityManager.CalculateExpressions(expressions);
                if (expressionValues != null) {
                    foreach (var expressionValue in expressionValues) {
                        object value = expressionValue.Value;
                        var uid = UniqueIdentifierGuid.FromObject(value);
                        if (uid != null) {
                            value = _entityManager.GetEntity(uid);
                        }
                        _values[expressionValue.Key] = value;
                        _originalValues[expressionValue.Key] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Renames plain property references to the $ReportParameter$-prefixed form for each
        /// parameter name; a reference to Period, for example, becomes $ReportParameter$Period.
        /// Only subexpressions of exactly EntityPropertyExpression are collected, not derived
        /// types, and with none the expression is returned unchanged. Otherwise the renaming is
        /// applied to the collected subexpressions, and expression.ToString() is parsed again with
        /// the single-argument Parse overload.
        /// </summary>
        private Expression FixOldReportParameters(Expression expression, string[] parameterNames) {
            var subExpressions = expression.GetAllSubexpressions<EntityPropertyExpression>().Where(exp => exp.GetType() == typeof(EntityPropertyExpression)).ToArray();
            if(subExpressions.Length == 0) {
                return expression;
            }
            foreach (string parameterName in parameterNames) {
                subExpressions.ReplacePropertyExpressionsFieldNames(parameterName, $"$ReportParameter${parameterName}");
            }
            return _expressionParsing.Parse(expression.ToString());
        }

        /// <summary>
        /// Copying, rejecting, refreshing and filling do nothing. IsChanged is always false,
        /// whatever IsValueChanged reports, and GetAllValues returns an empty dictionary.
        /// </summary>
        public void CopyFrom(IEntity source, bool copyEmptyValues = true) { }

        public void RejectChanges() { }

        public bool IsChanged => false;

        public void RefreshPropertyModification() {
        }

        public void RefreshArray<T>(IArrayType<T> arrayEntity, string propertyName) where T : class, IEntity { }

        public void FillEntityFromDictionary(DbDataReader values, List<ModelEntityFillStructureElement> structure) { }
        /// <summary>
        /// Changed values are not available and the call throws NotSupportedException.
        /// </summary>
        public PropertyValueDictionaryInt GetChangedValues() { throw new System.NotSupportedException(); }
        public PropertyValueDictionaryInt GetAllValues() {
            return new PropertyValueDictionaryInt();
        }

        public string CreatedBy { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Reads report false, and any attempt to set throws NotSupportedException.
        /// </summary>
        public bool IsDeleted {
            get => false;
            set => throw new System.NotSupportedException();
        }

        public bool IsNew => true;

        public IUniqueIdentifier PredefinedUID { get; set; }

        /// <summary>
        /// Returns the GUID identity without consulting PredefinedUID, while
        /// GetOrGeneratePredefinedUID returns null.
        /// </summary>
        public IUniqueIdentifier GetUIDOrPredefinedUID() {
            return _uid;
        }

        public IUniqueIdentifier GetOrGeneratePredefinedUID() {
            return null;
        }

        /// <summary>
        /// Returns the Name slot; a non-string value there makes the cast throw.
        /// </summary>
        public string GetPresentationString() {
            return (string)_values["Name"];
        }

        public IEntityManager EntityManager => _entityManager;

        public ImageSource IconImageSource => null;

        public void OnBeforeDelete() {
        }

        public IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName) {
            return new string[0];
        }

        public string ModifiedBy { get; set; }

        public DateTime ModifiedAt { get; set; }
        
        /// <summary>
        /// Computes the virtual parameters first against the current values, then maps every slot
        /// to its ExpressParameter. Each call recalculates, so virtual slots are overwritten every
        /// time.
        /// </summary>
        public Dictionary<ExpressReportParameter, object> GetParametersValues() {
            CalculateProperties(true);
            return _values.ToDictionary(pair => ((FakeReportEntityPropertyInfo) EntityType.GetProperty(pair.Key)).ExpressParameter, pair => pair.Value);
        }
        /// <summary>
        /// Maps each parameter to the text parameter_ followed by its Key, without calculating
        /// anything. For a Key of Period, the value is parameter_Period.
        /// </summary>
        public Dictionary<ExpressReportParameter, object> GetParametersFakeValues() {
            return _values.Select(value =>
                ((FakeReportEntityPropertyInfo) EntityType.GetProperty(value.Key)).ExpressParameter).ToDictionary(p => p,
                p => (object) ("parameter_" + p.Key));
        }

        /// <summary>
        /// The GUID in text form, also returned by GetValueForDb.
        /// </summary>
        public string Key => UID == null ? "" : UID.ToString();


        /// <summary>
        /// Formats the Name slot with a resource format string.
        /// </summary>
        public override string ToString() {
            return string.Format(Resources.FakeEntity_ToString, _values["Name"]);
        }
        public object GetValueForDb() {
            return Key;
        }

        public void LoadIfNotFullLoaded() { }

        /// <summary>
        /// Unlike the IEntity indexer for CombinedEntityPropertyInfo, this overload stores nothing.
        /// </summary>
        public void SetValue(CombinedEntityPropertyInfo propInfo, object value, bool processing = true) { }
    }
}
