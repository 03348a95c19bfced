/*
 * Describes one importable column as a path of property steps from a root entity type, with an
 * import formula, a key flag and a unique formula used to match referenced entities.
 * CreatePropertyList walks an entity type through the base class and wraps every path it reaches
 * in a new instance that starts with no formula. During import, GetUniqueFormulaFilter builds the
 * lookup expression for a cell value, and GetUniqueFormulaValue gives the text for an existing
 * entity; both pick their source in the same order. The parsing, evaluation and conversion
 * services are passed in once and handed on to every instance derived from this one.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Arrays;

#endregion

namespace Dalritor.Core.DataStruct.ExtendedPropertyInfos
{
    /// <summary>
    /// Instances sort by DisplayName through IComparable.
    /// </summary>
    public class ImportPropertyInfo : PathPropertyInfo, IComparable
    {
        /// <summary>
        /// The services are kept so that FuzzyArray and FuzzyArrayItem can build new instances that
        /// use the same ones.
        /// </summary>
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;

        #region Constructors

        public ImportPropertyInfo(IndexedEntityPropertyInfo[] propertyInfos, bool isDefined, 
            string formulaValue, IExpressionParsing expressionParsing, IExpressionEvaluator expressionEvaluator,
            IExpressionConverter expressionConverter)
            : base(propertyInfos)
        {
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
			// A null formula string becomes Expression.Empty rather than null, so Formula can be
			// read without a null check right after construction.
			Formula = formulaValue != null ? expressionParsing.Parse(formulaValue) : Expression.Empty;
            // A column is a key by default unless its final step is calculated; callers can change
            // this through the setter.
            IsKey = !MetaPropertyHelper.IsCalculatedProperty(FinalPropertyInfo);
            IsDefined = isDefined;
            _expressionConverter = expressionConverter;
            // UniqueFormula starts empty, so both unique-formula methods use their fallbacks until
            // one is set.
            UniqueFormula = Expression.Empty;
        }

        #endregion

        #region Properties
        
        [Browsable(true), LocalizedDisplayName("Import_PropertyName")]
        public override string DisplayName => base.DisplayName;

        [Browsable(true), LocalizedDisplayName("Import_PropertyType")]
        public override EntityType Type => base.Type;

        [LocalizedDisplayName("Import_PropertyMandatory")]
        public bool Mandatory
        {
            get
            {
                // True only when every step along the path is mandatory; the seed true makes an
                // empty path mandatory, and && skips GetMandatory for the steps after the first
                // one that returns false.
                return PropertyInfos.Aggregate(true,
                        (current, propertyInfo) => current && MandatoryMetaProperty.GetMandatory(propertyInfo.PropertyInfo, _expressionEvaluator, _expressionParsing));
            }
        }

        /// <summary>
        /// The formula is shown in the context of the type that declares the final property
        /// (ReflectedType), while DisplayUniqueFormula uses the property's own type.
        /// </summary>
        [LocalizedDisplayName("Import_PropertyFormula")]
        public string DisplayFormula => _expressionConverter.ExpressionSystemToDisplay(Formula, new EntityTypeContext(FinalPropertyInfo.ReflectedType));

        [Browsable(false)]
        public Expression Formula { get; set; }

        [LocalizedDisplayName("Import_PropertyKey")]
        public bool IsKey { get; set; }
        
        [Browsable(false)]
        public bool IsCalculated => MetaPropertyHelper.IsCalculatedProperty(FinalPropertyInfo);

        [Browsable(false)]
        public bool IsDefined { get; private set; }

        /// <summary>
        /// Splits a fuzzy-array path: for steps A.B.C, FuzzyArray covers A.B with no formula, and
        /// FuzzyArrayItem covers C alone and keeps the formula, re-parsed from Formula.ToString().
        /// Each read builds a new instance, and both are null when IsFuzzyArrayProperty is false.
        /// UniqueFormula and a changed IsKey are not carried over; the new instances start from
        /// constructor defaults.
        /// </summary>
        [Browsable(false)]
        public ImportPropertyInfo FuzzyArray => IsFuzzyArrayProperty
                    ? new ImportPropertyInfo(PropertyInfos.Take(PropertyInfos.Count() - 1).ToArray(), IsDefined, null, 
                        _expressionParsing, _expressionEvaluator, _expressionConverter)
                    : null;

        [Browsable(false)]
        public ImportPropertyInfo FuzzyArrayItem => IsFuzzyArrayProperty
                    ? new ImportPropertyInfo(PropertyInfos.Skip(PropertyInfos.Count() - 1).ToArray(), IsDefined, Formula.ToString(), 
                        _expressionParsing, _expressionEvaluator, _expressionConverter)
                    : null;

        [Browsable(false)]
        public bool IsAnyArray => PropertyInfos.Any(p => p.IsArray);

        [Browsable(false)]
        public Expression UniqueFormula { get; set; }

        /// <summary>
        /// The unique formula is written against the referenced entity, so it is displayed in the
        /// context of the final property's type.
        /// </summary>
        [LocalizedDisplayName("Import_PropertyUniqueFormula")]
        public string DisplayUniqueFormula => _expressionConverter.ExpressionSystemToDisplay(UniqueFormula, new EntityTypeContext(FinalPropertyInfo.PropertyType));

        /// <summary>
        /// A path is hidden when any of its steps is a system property, not only the last one.
        /// </summary>
        [Browsable(false)]
        public bool IsHidden => PropertyInfos.Any(p => MetaPropertyHelper.IsSystem(p.PropertyInfo));

        #endregion

        #region Methods
        
        /// <summary>
        /// Builds the filter that finds a referenced entity by cell value. The source is chosen in
        /// this order: an explicit referenceProperty, then a non-empty UniqueFormula, then the
        /// presentation expression of Type. A null value gives an IsNull test instead of Equal.
        /// Example: referenceProperty "Code" and value "A1" give Equal(EntityProperty("Code"),
        /// "A1").
        /// </summary>
        public Expression GetUniqueFormulaFilter(string value, string referenceProperty)
        {
            if (!string.IsNullOrEmpty(referenceProperty))
            {
                return value != null 
                            ? Expression.Equal(Expression.EntityProperty(referenceProperty), value)
                            : Expression.IsNull(Expression.EntityProperty(referenceProperty));
            }

            if (UniqueFormula != null && !UniqueFormula.IsEmpty())
            {
                return value != null 
                            ? Expression.Equal(UniqueFormula, value)
                            : Expression.IsNull(UniqueFormula);
            }

            return value != null 
                        ? Expression.Equal(Expression.EntityProperty(Type.PresentationExpression), value)
                        : Expression.IsNull(Expression.EntityProperty(Type.PresentationExpression));
        }

        /// <summary>
        /// Chooses its source in the same order as GetUniqueFormulaFilter, but its last fallback is
        /// refEntity.ToString() rather than the presentation expression.
        /// </summary>
        public string GetUniqueFormulaValue(IEntity refEntity, string referenceProperty)
        {
            if (!string.IsNullOrEmpty(referenceProperty))
            {
                // Gives null if the referenced property value is null.
                return refEntity[referenceProperty]?.ToString();
            }
            if (UniqueFormula != null && !UniqueFormula.IsEmpty())
            {
                string error;
                // The result is cast with as, so a non-string result becomes null and takes the
                // fallback below.
                var strValue = _expressionEvaluator.Evaluate(UniqueFormula, refEntity, out error, null, null, null, false, true) as string;
                // An evaluation error or an empty result falls back to refEntity.ToString()
                // instead of failing.
                if (!string.IsNullOrEmpty(error) || string.IsNullOrEmpty(strValue))
                    return refEntity.ToString();
                return strValue;
            }
            return refEntity.ToString();
        }

        /// <summary>
        /// Empties the first array along the path and writes it back. Steps that are not arrays
        /// are walked into to reach the owner of the array.
        /// </summary>
        public void ClearArrayValue(IEntity entity)
        {
            // An empty path has nothing to clear.
            if (!PropertyInfos.Any())
                return;

            object value = entity;

            for (var i = 0; i < PropertyInfos.Count(); i++)
            {
                var propertyInfo = PropertyInfos.ElementAt(i);
                if (propertyInfo.IsArray)
                {
                    var owner = value as IEntity;
                    // value is replaced at every step, so an array is read from the result of
                    // the previous step.
                    value = propertyInfo.PropertyInfo.GetValue(owner);

                    var arrayValue = value as IArrayType<IEntity>;
                    // A step that is an array but not an IArrayType<IEntity> is not cleared; the
                    // walk goes on into its value.
                    if (arrayValue != null)
                    {
                        arrayValue.Clear();
                        // The cleared array is written back to its owner through the property, and
                        // the loop then stops. Example: for Customer.Orders.Lines, the walk reads
                        // Customer, clears Orders and never reaches Lines.
                        propertyInfo.PropertyInfo.SetValue(owner, arrayValue, false);
                        break;
                    }
                }
                else
                {
                    value = propertyInfo.PropertyInfo.GetValue(value as IEntity);
                    // A null on the way means there is no array to reach, so the method returns
                    // without changes.
                    if (value == null)
                        return;
                }
            }
        }

        /// <summary>
        /// Получить список свойств с учетом всех зависимостей
        /// </summary>
        public static List<ImportPropertyInfo> CreatePropertyList(EntityType entityType, bool enableHidden, 
            Dictionary<IRuntimePropertyInfo, object> definedProperties, IExpressionParsing expressionParsing,
            IExpressionEvaluator expressionEvaluator, IExpressionConverter expressionConverter)
        {
            // res is filled by InternalGetPropertyList. Every path it reaches becomes an
            // ImportPropertyInfo through the factory below, which ignores defaultValue and passes
            // no formula, so each entry starts with an empty Formula.
            var res = new List<ImportPropertyInfo>();

            var startPath = new Stack<IndexedEntityPropertyInfo>();
            var indexes = new Dictionary<EntityType, int>();
            // The indexes dictionary is filled during the walk; arrays are
            // expanded one cell per item.
            InternalGetPropertyList(res, entityType, enableHidden, ArrayOption.CellForItem, true, definedProperties,
                startPath, indexes, (path, isDefined, defaultValue) => new ImportPropertyInfo(path.ToArray(), isDefined, null,
                    expressionParsing, expressionEvaluator, expressionConverter), allowDetails: true);

            return res;
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Null sorts before any instance. Instances are ordered by DisplayName with the invariant
        /// culture, and any other type throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            if (obj is ImportPropertyInfo info)
                return string.Compare(DisplayName, info.DisplayName, StringComparison.InvariantCulture);
            throw new ArgumentException("Object is not a ImportPropertyInfo");
        }
        #endregion
    }
}
