/*
 * Runs a dialog that builds or edits a list-creating function for the entity type in
 * EntityTypes.This. Assigning Expression fills five candidate lists, one per typeOptionSet option,
 * and stores them in _expressionMap. It then checks the option that matches the incoming
 * function's class and selects the list item whose expression text matches its list definition.
 * Changing the option refills propertyListView. Changing the selected item restores or creates
 * that item's condition, sorting and child types in _conditionSaveMap and shows them in the
 * condition box, sort grid and child-types tree. The Expression getter reads those controls back
 * and wraps them in the function class for the checked option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions {
    public class CreateListFunctionEditorForm : Form {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IFormManager _formManager;
        private readonly IEntityManager _entityManager;
        /// <summary>
        /// Greys out options, and typeOptionSet_ValueChanged compares against this colour to refuse
        /// a pick, so the colour is the only disabled marker.
        /// </summary>
        private static readonly Color _disabledColor = Color.Gray;
        /// <summary>
        /// Key is the typeOptionSet index: 0 array, 1 referenced, 2 sibling, 3 by property type, 4
        /// by type. Value is that option's candidates, rebuilt on every Expression assignment.
        /// </summary>
        private readonly Dictionary<int, List<CreateListFunctionItem>> _expressionMap = new Dictionary<int, List<CreateListFunctionItem>>();
        /// <summary>
        /// Stores the condition, sorting and child types last set for each list item, so switching
        /// away and back restores them. Keys are item instances, so entries from an earlier
        /// assignment never match the newly built items.
        /// </summary>
        private readonly Dictionary<CreateListFunctionItem, Tuple<Expression, Expression, Expression>> _conditionSaveMap = new Dictionary<CreateListFunctionItem, Tuple<Expression, Expression, Expression>>();
        /// <summary>
        /// List definition of the selected item, or Expression.Empty when nothing is selected.
        /// </summary>
        private Expression _propertyExpression;
        /// <summary>
        /// Condition of the current item; an empty value is turned into constant true by the
        /// getter.
        /// </summary>
        private Expression _condition;
        /// <summary>
        /// Last option accepted, restored when a greyed option is clicked.
        /// </summary>
        private int _lastCheckedIndex;
        /// <summary>
        /// Re-entry guard, because assigning CheckedIndex inside the handler raises ValueChanged
        /// again.
        /// </summary>
        private bool _isCheckingChanging;
        private IContainer components;
        private UltraOptionSet typeOptionSet;
        private UltraListView propertyListView;
        private UltraTextEditor typeNameTextEditor;
        private Label label1;
        private UltraTextEditor conditionTextEditor;
        private UltraButton editConditionButton;
        private UltraButton okButton;
        private UltraButton cancelButton;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private ExpressGridSortControl sortGridControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private ExpressTreeChildTypesSelectControl childTypesTreeControl;

        /// <summary>
        /// Stores the services and builds the controls; the lists stay empty until Expression is
        /// assigned.
        /// </summary>
        public CreateListFunctionEditorForm(IUIApplicationService uiApplicationService, IDataStructService dataStructService,
            IExpressionEditorFactory expressionEditorFactory, IExpressionConverter expressionConverter, IFormManager formManager, IEntityManager entityManager) {
            _uiApplicationService = uiApplicationService;
            _dataStructService = dataStructService;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionConverter = expressionConverter;
            _formManager = formManager;
            _entityManager = entityManager;
            InitializeComponent();
        }

        /// <summary>
        /// Its This is the type lists are built from; every Fill method and every item-type lookup
        /// reads it.
        /// </summary>
        public EntityTypeContext EntityTypes { get; set; }

        /// <summary>
        /// Its ListType is combined by &amp; with each candidate's entity type, and candidates
        /// whose result is empty are dropped, except under option 4.
        /// </summary>
        public ExpressionType ResultType { get; set; }

        /// <summary>
        /// When true, options 1 to 3 are greyed, and incoming referenced or sibling functions
        /// reopen under option 4.
        /// </summary>
        public bool IsDefaultValueExpression { private get; set; }

        public bool AllowReportParameters { private get; set; }

        public Expression Expression {
            get {
                var condition = _condition;
                // An empty condition means no filter, stored as constant true.
                if (condition.IsEmpty()) {
                    condition = Expression.Constant(true);
                }

                // A bare entity property is compared with true, so property P becomes P = true.
                if (condition is EntityPropertyExpression) {
                    condition = new EqualOpExpression(condition, Expression.Constant(true));
                }

                // Sorting and child types are read from the grid and tree as shown now, not from
                // _conditionSaveMap.
                var sorting = GetSorting();
                var childTypes = GetChildTypes();
                if (typeOptionSet.CheckedIndex == 0) {
                    return new CreateArrayListFunction(_propertyExpression, condition, sorting, childTypes);
                }
                if (typeOptionSet.CheckedIndex == 1) {
                    return new CreateReferencedListFunction(_propertyExpression, condition, sorting, childTypes);
                }
                if (typeOptionSet.CheckedIndex == 2) {
                    return new CreateSiblingListFunction(_propertyExpression, condition, sorting, childTypes);
                }
                // Index 3 offers the types of the current type's reference properties; the list is
                // the by-type list of the chosen type.
                if (typeOptionSet.CheckedIndex == 3) {
                    // The cast throws InvalidCastException if the selected expression is not a
                    // list definition.
                    return new CreateByTypeListFunction(new AggregateTypeArgumentExpression(((IListDefinitionExpression) _propertyExpression).GetListItemType(EntityTypes.This).Name), condition, sorting, childTypes);
                }
                if (typeOptionSet.CheckedIndex == 4) {
                    return new CreateByTypeListFunction(_propertyExpression, condition, sorting, childTypes);
                }
                // Reached only when CheckedIndex is outside 0 to 4, such as when no option is
                // checked.
                throw new InvalidOperationException();
            }
            set {
                // Null or any value that is not a CreateListBaseFunction is handled as an empty
                // sibling function.
                var listFunction = value as CreateListBaseFunction ?? new CreateSiblingListFunction(Expression.Empty, Expression.Empty, Expression.Empty, Expression.Empty);

                // The lists are rebuilt here because they depend on EntityTypes, ResultType and
                // IsPrevNextFilter as set at this moment, so those must be assigned first.
                _expressionMap.Clear();
                _expressionMap.Add(0, FillArrayProperties());
                _expressionMap.Add(1, FillReferencedProperties());
                _expressionMap.Add(2, FillSiblingProperties());
                _expressionMap.Add(3, FillByPropertyProperties());
                _expressionMap.Add(4, FillByTypeProperties());

                // Changing CheckedIndex runs typeOptionSet_ValueChanged, which reads
                // _expressionMap, so the map must be filled before this point. A function built
                // under option 3 reopens under option 4, since both produce
                // CreateByTypeListFunction.
                if (listFunction is CreateArrayListFunction) {
                    typeOptionSet.CheckedIndex = 0;
                }
                else if (listFunction is CreateReferencedListFunction && IsDefaultValueExpression == false) {
                    typeOptionSet.CheckedIndex = 1;
                }
                else if (listFunction is CreateSiblingListFunction && IsDefaultValueExpression == false) {
                    typeOptionSet.CheckedIndex = 2;
                }
                else {
                    typeOptionSet.CheckedIndex = 4;
                }

                // The type change may already have selected the first item, so the selection is
                // cleared before the match from listFunction is selected.
                propertyListView.SelectedItems.Clear();
                UltraListViewItem item = null;
                // Items are matched by comparing expression ToString texts, and the first match
                // wins. With no match, nothing is selected and listFunction's sorting and child
                // types are not stored for any item.
                foreach (UltraListViewItem listViewItem in propertyListView.Items) {
                    var propertyItem = (CreateListFunctionItem) listViewItem.Value;
                    if (propertyItem.Expression.ToString() == listFunction.ListDefinition.ToString()) {
                        // This is seeded before the item is selected because the selection handler
                        // adds defaults only when no entry exists, so the incoming values take
                        // precedence.
                        _conditionSaveMap[propertyItem] = new Tuple<Expression, Expression, Expression>(listFunction.Condition, listFunction.Sorting, listFunction.ChildTypes);
                        item = listViewItem;
                        break;
                    }
                }

                if (item != null) {
                    propertyListView.SelectedItems.Add(item);
                }

                // Condition, sorting and child types are applied again straight from listFunction.
                // If no list definition is current, all three editors are cleared.
                if (_propertyExpression is IListDefinitionExpression) {
                    _condition = listFunction.Condition;
                    var typeContext = ((IListDefinitionExpression) _propertyExpression).GetListItemTypes(EntityTypes, _entityManager);
                    conditionTextEditor.Text = _expressionConverter.ExpressionSystemToDisplay(_condition, typeContext);
                    SetSorting(listFunction.Sorting, typeContext);
                    SetChildTypes(listFunction.ChildTypes, typeContext);
                }
                else {
                    conditionTextEditor.Text = string.Empty;
                    SetSorting(null, null);
                    SetChildTypes(null, null);
                }

                // Only colours change here. Options become unselectable through the colour check
                // in typeOptionSet_ValueChanged, and because this runs after the option was set,
                // it never blocks the initial choice.
                if (IsDefaultValueExpression) {
                    typeOptionSet.Items[1].Appearance.ForeColor = _disabledColor;
                    typeOptionSet.Items[2].Appearance.ForeColor = _disabledColor;
                    typeOptionSet.Items[3].Appearance.ForeColor = _disabledColor;
                }
            }
        }

        /// <summary>
        /// When true, options 0, 1, 3 and 4 keep only candidates tied to EntityTypes.This itself;
        /// option 2 ignores it. Set it before Expression.
        /// </summary>
        public bool IsPrevNextFilter { get; set; }

        /// <summary>
        /// The button is enabled only while a list definition is selected, so the cast and
        /// SelectedItems[0] hold. Cancel leaves all state untouched. After OK the condition is
        /// saved together with the sorting and child types currently shown, so all three survive a
        /// switch to another item.
        /// </summary>
        private void editConditionButton_Click(object sender, EventArgs e) {
            var typeContext = ((IListDefinitionExpression) _propertyExpression).GetListItemTypes(EntityTypes, _entityManager);
            using (var expressionEditor = _expressionEditorFactory.CreateExpressionEditorControl(typeContext, false, AllowReportParameters)) {
                expressionEditor.ReturnType = ExpressionType.GetBooleanType(_dataStructService.GetModel());
                expressionEditor.SetExpression(_condition);
                if (expressionEditor.ShowDialog() == DalritorDialogResult.Cancel) {
                    return;
                }
                _condition = expressionEditor.GetExpression();
                conditionTextEditor.Text = _expressionConverter.ExpressionSystemToDisplay(_condition, typeContext);
                _conditionSaveMap[(CreateListFunctionItem) propertyListView.SelectedItems[0].Value] = new Tuple<Expression, Expression, Expression>(_condition, GetSorting(), GetChildTypes());
            }
        }

        #region Type Select

        private void typeOptionSet_ValueChanged(object sender, EventArgs e) {
            if (_isCheckingChanging) {
                return;
            }
            _isCheckingChanging = true;
            try {
                // A greyed pick is undone by restoring _lastCheckedIndex. The nested ValueChanged
                // this raises is swallowed by the guard, and the return keeps the current list.
                if (typeOptionSet.CheckedItem.Appearance.ForeColor == _disabledColor) {
                    typeOptionSet.CheckedIndex = _lastCheckedIndex;
                    return;
                }
                _lastCheckedIndex = typeOptionSet.CheckedIndex;
            }
            finally {
                _isCheckingChanging = false;
            }

            // Each view item carries its CreateListFunctionItem in Value, which the selection
            // handler and the Expression setter cast back.
            var functionList = _expressionMap[typeOptionSet.CheckedIndex];

            propertyListView.Items.Clear();
            foreach (var function in functionList) {
                var viewItem = new UltraListViewItem();
                viewItem.Value = function;
                propertyListView.Items.Add(viewItem);
            }
            // Selecting the first item runs the selection handler. For an empty list the handler
            // is called directly, so the editors are reset and OK is disabled.
            if (propertyListView.Items.Count > 0) {
                propertyListView.SelectedItems.Add(propertyListView.Items[0]);
            }
            else {
                propertyListView_ItemSelectionChanged(null, new ItemSelectionChangedEventArgs(propertyListView));
            }
        }

        /// <summary>
        /// Option 0 lists array properties of This. Each is kept only when its element entity type
        /// combined with ResultType.ListType by &amp; is not empty, and, under IsPrevNextFilter,
        /// when the element type is This itself.
        /// </summary>
        private List<CreateListFunctionItem> FillArrayProperties() {
            return new List<CreateListFunctionItem>(from it in EntityTypes.This.GetProperties(true)
                                                    where MetaPropertyHelper.IsArrayTypeProperty(it as IRuntimePropertyInfo)
                                                    where !ExpressionType.IsEmpty(ExpressionType.EntityType(MetaPropertyHelper.GetArrayElementType((IRuntimePropertyInfo) it)) & ResultType.ListType)
                                                    where !IsPrevNextFilter || MetaPropertyHelper.GetArrayElementType((IRuntimePropertyInfo) it) == EntityTypes.This
                                                    select new CreateListFunctionItem(EntityTypes.This, new ArrayEntityPropertyExpression(it.Name), _expressionConverter));
        }

        /// <summary>
        /// Option 1 holds two groups, each sorted by display text on its own, so the first stays
        /// ahead. First come references to This written as "Type.Property". Then come references to
        /// the type of each reference property of This, written as "prop:Type.Property".
        /// </summary>
        private List<CreateListFunctionItem> FillReferencedProperties() {
            var properties = new List<CreateListFunctionItem>((from it in ModelHelper.GetReferences(EntityTypes.This, InheritanceRelationType.ParentAndSelfAndChildren, true)
                                                              where !ExpressionType.IsEmpty(ExpressionType.EntityType(it.ReflectedType) & ResultType.ListType)
                                                              where !IsPrevNextFilter || it.ReflectedType == EntityTypes.This
                                                              select new CreateListFunctionItem(EntityTypes.This, new AggregatePropertyArgumentExpression(it.ReflectedType.Name + "." + it.Name), _expressionConverter))
                .OrderBy(func => _expressionConverter.ExpressionSystemToDisplay(func.Expression, EntityTypes)));

            properties.AddRange((from prop in EntityTypes.This.GetProperties(true)
                                where prop.PropertyType.IsReferenceType
                                from it in ModelHelper.GetReferences(prop.PropertyType, InheritanceRelationType.ParentAndSelfAndChildren, true)
                                where !ExpressionType.IsEmpty(ExpressionType.EntityType(it.ReflectedType) & ResultType.ListType)
                                where !IsPrevNextFilter || it.ReflectedType == EntityTypes.This
                                select new CreateListFunctionItem(EntityTypes.This, new AggregatePropertyArgumentExpression(prop.Name + ":" + it.ReflectedType.Name + "." + it.Name),
                                    _expressionConverter)).OrderBy(func => _expressionConverter.ExpressionSystemToDisplay(func.Expression, EntityTypes)));
            return properties;
        }

        /// <summary>
        /// Option 2 is empty when This itself fails the ResultType check. Otherwise a NullFunction
        /// entry comes first, followed by each non-embedded reference property of This.
        /// </summary>
        private List<CreateListFunctionItem> FillSiblingProperties() {
            var properties = new List<CreateListFunctionItem>();
            if (ExpressionType.IsEmpty(ExpressionType.EntityType(EntityTypes.This) & ResultType.ListType)) {
                return properties;
            }

            properties.Add(new CreateListFunctionItem(EntityTypes.This, new NullFunction(), _expressionConverter));
            properties.AddRange(from it in EntityTypes.This.GetProperties(true)
                                where it.PropertyType.IsReferenceType && !MetaPropertyHelper.IsEmbeddedProperty(it)
                                select new CreateListFunctionItem(EntityTypes.This, new EntityPropertyExpression(it.Name), _expressionConverter));
            return properties;
        }

        /// <summary>
        /// Option 3 gives one entry per distinct type among reference properties, holding the type
        /// as a constant. Two properties of the same type give one entry. Entries are sorted by
        /// item text.
        /// </summary>
        private List<CreateListFunctionItem> FillByPropertyProperties() {
            return new List<CreateListFunctionItem>((from it in EntityTypes.This.GetProperties(true).Where(it => it.PropertyType.IsReferenceType).Where(it => !IsPrevNextFilter || it.PropertyType == EntityTypes.This).Distinct(new PropertyTypeComparer())
                                                    select new CreateListFunctionItem(EntityTypes.This, new ConstantExpression(it.PropertyType), _expressionConverter)).OrderBy(it => it.ToString()));
        }

        /// <summary>
        /// Treats properties as equal when their PropertyType is equal; the hash uses the same
        /// field, so Distinct stays consistent.
        /// </summary>
        private class PropertyTypeComparer : IEqualityComparer<IRuntimePropertyInfo> {
            public bool Equals(IRuntimePropertyInfo x, IRuntimePropertyInfo y) {
                return x.PropertyType.Equals(y.PropertyType);
            }

            public int GetHashCode(IRuntimePropertyInfo obj) {
                return obj.PropertyType.GetHashCode();
            }
        }

        /// <summary>
        /// Option 4 lists every reference entity type in the model, sorted by item text, with no
        /// ResultType check. Under IsPrevNextFilter only This remains.
        /// </summary>
        private List<CreateListFunctionItem> FillByTypeProperties() {
            return new List<CreateListFunctionItem>((from it in _dataStructService.GetModel().GetEntityTypes().Where(it => it.IsReferenceType).Where(it => !IsPrevNextFilter || it == EntityTypes.This)
                                                    select new CreateListFunctionItem(EntityTypes.This, new AggregateTypeArgumentExpression(it.Name), _expressionConverter)).OrderBy(it => it.ToString()));
        }

        #endregion

        #region Sorting
        /// <summary>
        /// The default sorting is the entity order of the list item type, as a constant. Option 0
        /// finds the array property by FieldName and uses its element type. It returns null when
        /// This has no such property, which leaves the sort grid empty.
        /// </summary>
        private ConstantExpression GetDefaultSorting(IListDefinitionExpression listDef, EntityTypeContext entityTypes) {
            if (typeOptionSet.CheckedIndex == 0) {
                var arrayProperty = (ArrayEntityPropertyExpression) listDef;
                var runtimeProperty = entityTypes.This.GetProperty(arrayProperty.FieldName);
                if (runtimeProperty == null) {
                    return null;
                }
                var itemType = MetaPropertyHelper.GetArrayElementType(runtimeProperty);
                var orderTypes = EntityOrderMetaProperty.GetEntityOrder(itemType);
                return (ConstantExpression) Expression.Constant(orderTypes);
            }
            return (ConstantExpression) Expression.Constant(EntityOrderMetaProperty.GetEntityOrder(listDef.GetListItemType(entityTypes.This)));
        }
        #endregion

        #region ChildTypes

        /// <summary>
        /// The default child types is the single name of the list item type; SetChildTypes parses
        /// it back into one type.
        /// </summary>
        private ConstantExpression GetDefaultChildTypes(IListDefinitionExpression listDef, EntityTypeContext entityTypes) {
            return new ConstantExpression(listDef.GetListItemType(entityTypes.This).Name);
        }

        #endregion

        /// <summary>
        /// Runs on user selection, on programmatic selection, and directly from
        /// typeOptionSet_ValueChanged for an empty list.
        /// </summary>
        private void propertyListView_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e) {
            CreateListFunctionItem propertyItem = null;
            if (e.SelectedItems.Count != 0) {
                propertyItem = (CreateListFunctionItem) e.SelectedItems[0].Value;
                _propertyExpression = propertyItem.Expression;
            }
            else {
                _propertyExpression = Expression.Empty;
            }

            var listDef = _propertyExpression as IListDefinitionExpression;
            typeNameTextEditor.Text = listDef != null ? listDef.GetListItemType(EntityTypes.This).GetCaption() : string.Empty;

            // The first visit to an item stores an empty condition with the default sorting and
            // child types; later visits reuse what was stored.
            if (propertyItem != null && !_conditionSaveMap.ContainsKey(propertyItem) && listDef != null) {
                _conditionSaveMap[propertyItem] = new Tuple<Expression, Expression, Expression>(Expression.Empty, (Expression) GetDefaultSorting(listDef, EntityTypes), (Expression)GetDefaultChildTypes(listDef, EntityTypes));
            }

            if (propertyItem != null && _conditionSaveMap.ContainsKey(propertyItem)) {
                // The editors are filled against the item-type context of the list, not against
                // EntityTypes.
                var entityTypes = ((IListDefinitionExpression) _propertyExpression).GetListItemTypes(EntityTypes, _entityManager);
                _condition = _conditionSaveMap[propertyItem].Item1;
                conditionTextEditor.Text = _expressionConverter.ExpressionSystemToDisplay(_condition, entityTypes);
                SetSorting(_conditionSaveMap[propertyItem].Item2, entityTypes);
                SetChildTypes(_conditionSaveMap[propertyItem].Item3, entityTypes);
            }
            else {
                // Reached when no item is selected or the selection is not a list definition. The
                // grid and tree still get the item type when one is known.
                _condition = Expression.Empty;
                conditionTextEditor.Text = string.Empty;
                if (listDef != null) {
                    SetSorting(null, listDef.GetListItemTypes(EntityTypes, _entityManager));
                    SetChildTypes(null, listDef.GetListItemTypes(EntityTypes, _entityManager));
                }
                else {
                    SetSorting(null, null);
                    SetChildTypes(null, null);
                }
            }

            // Both buttons need a list definition, which keeps the casts in the getter and in
            // editConditionButton_Click valid.
            okButton.Enabled = listDef != null;
            editConditionButton.Enabled = listDef != null;
        }

        #region Sorting

        /// <summary>
        /// Each grid row becomes a property and a direction, where Order 1 is ascending and any
        /// other value descending. EntityOrderTypeConverter then writes the rows as one string
        /// constant.
        /// </summary>
        private Expression GetSorting() {
            return Expression.Constant(EntityOrderTypeConverter.ToString(sortGridControl.DataSource.Select(it => new KeyValuePair<IProperty, SortDirection>(it.PropertyInfo, it.Order == 1 ? SortDirection.Ascending : SortDirection.Descending))));
        }

        #endregion

        #region ChildTypes

        /// <summary>
        /// NullFunction stands for all data. Otherwise the tree's types are joined with ";", so
        /// types A and B give the constant "A;B".
        /// </summary>
        private Expression GetChildTypes() {
            if (childTypesTreeControl.IsAllData) {
                return new NullFunction();
            }
            var typeNames = new System.Text.StringBuilder();
            foreach (EntityType entityType in childTypesTreeControl.DataSource) {
                if (typeNames.Length > 0) {
                    typeNames.Append(";");
                }

                typeNames.Append(entityType.Name);
            }
            return Expression.Constant(typeNames.ToString());
        }

        #endregion

        /// <summary>
        /// A null context clears the grid's type and rows. Only a string constant is parsed; any
        /// other sorting value leaves the grid empty. Ascending maps to Order 1 and descending to
        /// -1, mirroring GetSorting.
        /// </summary>
        private void SetSorting(Expression sorting, EntityTypeContext entityTypes) {
            var sortItems = new List<CreateListFunctionSort>();
            if (entityTypes == null) {
                sortGridControl.EntityType = null;
            }
            else {
                sortGridControl.EntityType = entityTypes.This;
                var constExpression = sorting as ConstantExpression;
                if (constExpression != null && constExpression.Value is string) {
                    sortItems.AddRange(EntityOrderTypeConverter.ParseEntityOrderString(entityTypes.This, (string) constExpression.Value).Select(it => new CreateListFunctionSort {
                        PropertyInfo = (CombinedEntityPropertyInfo) it.Key,
                        Order = it.Value == SortDirection.Ascending ? 1 : -1
                    }));
                }
            }
            sortGridControl.DataSource = sortItems;
        }

        /// <summary>
        /// The value is split on ";" with empty parts dropped, and names the model does not know
        /// are skipped, so "A;;B" gives A and B. If no type remains from a null, non-string or
        /// empty value, or from unknown names, This and its child types fill the tree whenever a
        /// context exists.
        /// </summary>
        private void SetChildTypes(Expression childTypes, EntityTypeContext entityTypes) {
            var types = new List<EntityType>();
            if (entityTypes == null) {
                childTypesTreeControl.EntityType = null;
            }
            else {
                childTypesTreeControl.EntityType = entityTypes.This;
                var constExpression = childTypes as ConstantExpression;
                if (constExpression != null && constExpression.Value is string) {
                    var parts = ((string) constExpression.Value).Split(";", StringSplitOptions.RemoveEmptyEntries);
                    types.AddRange(parts.Select(it => _dataStructService.GetModel().GetEntityType(it)).Where(it => it != null));
                }
            }
            if (entityTypes != null && types.Count == 0) {
                types.AddRange(entityTypes.This.GetChildTypesAndSelf());
            }
            childTypesTreeControl.DataSource = types;
        }

        /// <summary>
        /// Disposes the designer component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateListFunctionEditorForm));
            var valueListItem1 = new Infragistics.Win.ValueListItem();
            var valueListItem2 = new Infragistics.Win.ValueListItem();
            var valueListItem3 = new Infragistics.Win.ValueListItem();
            var valueListItem4 = new Infragistics.Win.ValueListItem();
            var valueListItem5 = new Infragistics.Win.ValueListItem();
            typeOptionSet = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            propertyListView = new UltraListView();
            typeNameTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            label1 = new System.Windows.Forms.Label();
            conditionTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            editConditionButton = new Infragistics.Win.Misc.UltraButton();
            okButton = new Infragistics.Win.Misc.UltraButton();
            cancelButton = new Infragistics.Win.Misc.UltraButton();
            xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            sortGridControl = new ExpressGridSortControl(_formManager);
            xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            childTypesTreeControl = new ExpressTreeChildTypesSelectControl();
            ((System.ComponentModel.ISupportInitialize) (typeOptionSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (propertyListView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (typeNameTextEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (conditionTextEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (xtraTabControl1)).BeginInit();
            xtraTabControl1.SuspendLayout();
            xtraTabPage1.SuspendLayout();
            xtraTabPage2.SuspendLayout();
            xtraTabPage3.SuspendLayout();
            xtraTabPage4.SuspendLayout();
            SuspendLayout();
            // 
            // typeOptionSet
            // 
            resources.ApplyResources(typeOptionSet, "typeOptionSet");
            typeOptionSet.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            valueListItem1.DataValue = 0;
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = 1;
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = 2;
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            valueListItem4.DataValue = 3;
            resources.ApplyResources(valueListItem4, "valueListItem4");
            valueListItem4.ForceApplyResources = "";
            valueListItem5.DataValue = 4;
            resources.ApplyResources(valueListItem5, "valueListItem5");
            valueListItem5.ForceApplyResources = "";
            typeOptionSet.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5});
            typeOptionSet.ItemSpacingVertical = 8;
            typeOptionSet.Name = "typeOptionSet";
            typeOptionSet.ValueChanged += typeOptionSet_ValueChanged;
            // 
            // propertyListView
            // 
            resources.ApplyResources(propertyListView, "propertyListView");
            propertyListView.ItemSettings.HideSelection = false;
            propertyListView.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Extended;
            propertyListView.Name = "propertyListView";
            propertyListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Tile;
            propertyListView.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
            propertyListView.ViewSettingsList.MultiColumn = false;
            propertyListView.ItemSelectionChanged += propertyListView_ItemSelectionChanged;
            // 
            // typeNameTextEditor
            // 
            resources.ApplyResources(typeNameTextEditor, "typeNameTextEditor");
            typeNameTextEditor.Name = "typeNameTextEditor";
            typeNameTextEditor.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // conditionTextEditor
            // 
            resources.ApplyResources(conditionTextEditor, "conditionTextEditor");
            conditionTextEditor.Name = "conditionTextEditor";
            conditionTextEditor.ReadOnly = true;
            // 
            // editConditionButton
            // 
            resources.ApplyResources(editConditionButton, "editConditionButton");
            editConditionButton.Name = "editConditionButton";
            editConditionButton.Click += editConditionButton_Click;
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Name = "okButton";
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(xtraTabControl1, "xtraTabControl1");
            xtraTabControl1.Name = "xtraTabControl1";
            xtraTabControl1.SelectedTabPage = xtraTabPage1;
            xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            xtraTabPage1,
            xtraTabPage2,
            xtraTabPage3,
            xtraTabPage4});
            // 
            // xtraTabPage1
            // 
            resources.ApplyResources(xtraTabPage1, "xtraTabPage1");
            xtraTabPage1.Controls.Add(propertyListView);
            xtraTabPage1.Controls.Add(typeOptionSet);
            xtraTabPage1.Name = "xtraTabPage1";
            // 
            // xtraTabPage2
            // 
            resources.ApplyResources(xtraTabPage2, "xtraTabPage2");
            xtraTabPage2.Controls.Add(conditionTextEditor);
            xtraTabPage2.Controls.Add(editConditionButton);
            xtraTabPage2.Name = "xtraTabPage2";
            // 
            // xtraTabPage3
            // 
            resources.ApplyResources(xtraTabPage3, "xtraTabPage3");
            xtraTabPage3.Controls.Add(sortGridControl);
            xtraTabPage3.Name = "xtraTabPage3";
            // 
            // sortGridControl
            // 
            resources.ApplyResources(sortGridControl, "sortGridControl");
            sortGridControl.EntityType = null;
            sortGridControl.Name = "sortGridControl";
            // 
            // xtraTabPage4
            // 
            resources.ApplyResources(xtraTabPage4, "xtraTabPage4");
            xtraTabPage4.Controls.Add(childTypesTreeControl);
            xtraTabPage4.Name = "xtraTabPage4";
            // 
            // childTypesTreeControl
            // 
            resources.ApplyResources(childTypesTreeControl, "childTypesTreeControl");
            childTypesTreeControl.EntityType = null;
            childTypesTreeControl.Name = "childTypesTreeControl";
            // 
            // CreateListFunctionEditorForm
            // 
            AcceptButton = okButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add(xtraTabControl1);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(label1);
            Controls.Add(typeNameTextEditor);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateListFunctionEditorForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize) (typeOptionSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (propertyListView)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (typeNameTextEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (conditionTextEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (xtraTabControl1)).EndInit();
            xtraTabControl1.ResumeLayout(false);
            xtraTabPage1.ResumeLayout(false);
            xtraTabPage2.ResumeLayout(false);
            xtraTabPage2.PerformLayout();
            xtraTabPage3.ResumeLayout(false);
            xtraTabPage4.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
