/*
 * Builds an expression in a WinForms panel of buttons, one per operation and operand, and turns it
 * back into an Expression tree. _currentExpression holds the chosen operation, and _operands maps
 * each operand button to its expression. The operation's code fixes where operands sit, and most
 * methods branch on that code. Constant editors, property menus and nested editors of this class
 * fill the selected operand. GetExpression rebuilds the tree through the operation type's public
 * constructor, and GetAcceptDialogResult checks the operands first. The tool buttons come from
 * CreateButtons, which reads EntityTypes, so both must be ready before ReturnType, SetExpression
 * or the visibility properties are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit;
using Dalritor.Wpf.Controls.Dialogs.Model;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Properties;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinEditors;
using Point = System.Drawing.Point;

namespace Dalritor.Wpf.Controls.Expressions
{
	public class ExpressionEditorControl : BaseExpressionEditorControl, IExpressionEditorControl, IDisposable
	{
		/// <summary>
		/// Entity types are looked up by system name from the model the first time the constant
		/// button is clicked, then reused. Each stays null until that first click, so code outside
		/// buttonConst_Click cannot rely on them.
		/// </summary>
		private EntityType _textType;
		private EntityType _dataTypeType;
		private EntityType _colorType;
		private EntityType _editorFormType;
		private EntityType _timeSpanType;
		private EntityType _iconType;
		/// <summary>
		/// Fixed at construction. It decides which factory method
		/// CreateInnerExpressionEditorControl uses, whether source property items become link
		/// references, and which property buttons CreateButtons puts on the panel.
		/// </summary>
		private readonly ExpressionEditorControl.ControlType _controlType;
		private readonly IDataStructService _dataStructService;
		private readonly IEntityRepositoryFactory _entityRepositoryFactory;
		private readonly IDesignerFormService _designerFormService;
		private readonly IEntityCommandFactory _entityCommandFactory;
		private readonly IEntityManager _entityManager;
		private readonly IExpressionEditorFactory _expressionEditorControlsFactory;
		private readonly IExpressionEvaluator _expressionEvaluator;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IExpressionValidator _expressionValidator;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IExpressionConverter _expressionConverter;
		private readonly IFormManager _formManager;
		private readonly IEntityIconTable _entityIconTable;
		private Button _arrayPropertyButton;
		private Button _clearButton;
		private Button _constButton;
		/// <summary>
		/// The operation currently shown. It is _emptyCustomType when nothing is chosen. Its code
		/// from ExpressionHelper decides the slot layout that GetExpression, MoveFocus,
		/// GetActiveButtonArgType and GetAcceptDialogResult assume.
		/// </summary>
		private CustomType _currentExpression;
		private Button _destPropertyButton;
		private Button _expressionButton;
		private Button _hierarchyButton;
		private Button _innerButton;
		/// <summary>
		/// The type last used to colour the property menus. UpdatePropertyMenu(ToolStripMenuItem)
		/// reuses it when a submenu drops down later, so the new submenu is coloured the same way
		/// as the rest of the menu.
		/// </summary>
		private ExpressionType _lastExpressionType;
		private Button _multiAddButton;
		private Button _multiInsertButton;
		private Button _multiRemoveButton;
		private Button _parametersButton;
		private Button _reportParametersButton;
		/// <summary>
		/// Written by the ReturnType setter with the set of types convertible to the requested
		/// result. Menu filtering, argument types, placeholder captions, clipboard copies and the
		/// paste list all read it, so it must be set before these are used.
		/// </summary>
		internal ExpressionType InternalReturnType;
		private Button _sourcePropertyButton;
		private bool _isDefaultValueExpression;
		protected IContainer components;
		private ContextMenuStrip expressionContextMenu;
		internal ContextMenuStrip sourcePropertyContextMenuStrip;
		private ContextMenuStrip hierarchyContextMenu;
		private ContextMenuStrip aggregateContextMenu;
		private ContextMenuStrip parametersContextMenu;
		/// <summary>
		/// Panel that holds the operation and operand buttons in slot order. OperandControls
		/// indexes these slots, and ActiveCheckedButton and ActiveIndex give the current selection.
		/// Bracket and comma labels added with CreateLabel are not slots.
		/// </summary>
		private ExpressionPanelControl exprControl;
		internal ContextMenuStrip destPropertyContextMenuStrip;
		internal ContextMenuStrip arrayPropertyContextMenuStrip;
		private ToolStrip toolbar;
		private ToolStripButton copyButton;
		private ToolStripDropDownButton pasteButton;
		private Panel helpPanel;
		private Label label2;
		private Label label1;
		private UltraTextEditor expressionHelpBox;
		private UltraFormattedTextEditor descriptionHelpBox;
		internal ContextMenuStrip reportParametersContextMenu;
		/// <summary>
		/// Maps each operand button in the panel to the expression it currently holds. Operation
		/// buttons and label controls never get an entry, so ContainsKey on a button tells whether
		/// it is an editable operand.
		/// </summary>
		private readonly Dictionary<Control, Expression> _operands = new Dictionary<Control, Expression>();
		/// <summary>
		/// Default argument list, kept between function choices in expressionMenuItem_Click. It is
		/// reused as is only while its count matches the new function's code and all its entries
		/// are still empty.
		/// </summary>
		private readonly List<Expression> _functionArgList = new List<Expression>();
		/// <summary>
		/// Sentinel for "no operation". It is compared by reference with _currentExpression in
		/// GetExpression and in expressionMenuItem_Click.
		/// </summary>
		private readonly CustomType _emptyCustomType = new CustomType(typeof(EmptyExpression));
		private const int MAX_HELP_BUTTON_TEXT_LENGTH = 48;
		/// <summary>
		/// Created at the end of the constructor. UpdateHelpButtons clears it and sets one tooltip
		/// per empty operand each time it runs.
		/// </summary>
		private readonly ToolTip _helpToolTip;
		/// <summary>
		/// Kept so that IsPropertiesHidden can take this entry out of its Function submenu. Once it
		/// is removed, DisposeMenuItems no longer reaches it, which is why Dispose clears its Tag
		/// on its own.
		/// </summary>
		private ToolStripMenuItem _valueFromChildMenuItem;

		/// <summary>
		/// Handles the constant button. It works out the allowed type of the selected operand and
		/// narrows it for comparisons and sums. It then opens the editor of the first case that
		/// fits: type name argument, concatenation, value types, then text, data type, editor form,
		/// colour, time span and icon, then entity arrays, and finally single entities or enums.
		/// </summary>
		private void buttonConst_Click(object sender, EventArgs e)
		{
			// Each lookup runs once. Later clicks find the field already set and skip the model
			// query.
			if (_textType == null)
			{
				_textType = _dataStructService.GetModel().GetEntityType("Text");
			}
			if (_dataTypeType == null)
			{
				_dataTypeType = _dataStructService.GetModel().GetEntityType("DataType");
			}
			if (_colorType == null)
			{
				_colorType = _dataStructService.GetModel().GetEntityType("Color");
			}
			if (_editorFormType == null)
			{
				_editorFormType = _dataStructService.GetModel().GetEntityType("EditorFormType");
			}
			if (_timeSpanType == null)
			{
				_timeSpanType = _dataStructService.GetModel().GetEntityType("TimeSpan");
			}
			if (_iconType == null)
			{
				_iconType = _dataStructService.GetModel().GetEntityType("Icon");
			}
			// Constants can only be set on an operand slot. An operation button or no selection
			// leaves nothing to edit.
			if (!_operands.ContainsKey(exprControl.ActiveCheckedButton))
			{
				return;
			}
			// The selected button is an operand here, so this is the type of its argument after
			// mapping the control slot to an argument index.
			ExpressionType expressionType = GetActiveButtonArgType();
			// The right operand (control slot 2) of a code -2 expression is narrowed to the types
			// that are compatible with the left operand in slot 0.
			if (ExpressionHelper.GetCode(_currentExpression) == -2 && exprControl.ActiveCheckedButton == exprControl.OperandControls[2])
			{
				expressionType &= GetFilterByFirstOperand(0);
			}
			else if ((_currentExpression.Type == typeof(MultyAddExpression) || _currentExpression.Type == typeof(MultyMulExpression)) && exprControl.ActiveIndex != 0 
				&& _operands[exprControl.OperandControls[0]] != Expression.Empty)
			{
				expressionType &= GetFilterByFirstOperand(0);
			}
			else if (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.COMMON_OPERATION_CODE && PropertyInfo != null)
			{
				CustomEnum customEnum = new CustomEnum(PropertyInfo.PropertyType);
				customEnum.FromString(ItemListMetaProperty.GetItemListString(PropertyInfo), PropertyInfo.GetModel());
			}
			// The cast gives null when the operand holds a property, a nested expression or
			// nothing. The editors below then open without a current value.
			ConstantExpression constantExpression = _operands[exprControl.ActiveCheckedButton] as ConstantExpression;
			// A stored double is converted to decimal when the target type accepts no floating
			// type, so the editor gets a value of a type it can show.
			if (constantExpression != null && constantExpression.Value is double && ExpressionType.IsEmpty(expressionType & ExpressionHelper.FloatType))
			{
				// For example, a stored 2.5 as double becomes 2.5m as decimal when the operand
				// accepts only non-floating numbers.
				constantExpression = new ConstantExpression((decimal)(double)constantExpression.Value);
			}
			// Argument 1 of CreateArrayByConditionFunction holds an entity type name. The editor
			// picks a DataType value and wraps its name in an AggregateTypeArgumentExpression.
			if (_currentExpression.Type == typeof(CreateArrayByConditionFunction) && exprControl.ActiveIndex == 1)
			{
				// The current type name is passed on only when the operand already holds an
				// AggregateTypeArgumentExpression. Otherwise the DataType editor opens empty.
				AggregateTypeArgumentExpression aggregateTypeArgumentExpression = _operands[exprControl.ActiveCheckedButton] as AggregateTypeArgumentExpression;
				EditConstant((aggregateTypeArgumentExpression != null) ? aggregateTypeArgumentExpression.Argument : null, _dataTypeType, (object newValue) => new AggregateTypeArgumentExpression(((EntityType)newValue).Name));
			}
			else if (_currentExpression.Type == typeof(MultyConcatStringExpression))
			{
				// The concatenation accepts any type, so the user first chooses the type of the
				// constant. Cancelling the chooser leaves the operand unchanged.
				EntityType entityType = TypeChoosingForm.ChooseType(_dataStructService.GetModel().GetEntityTypes(), _uiApplicationService);
				if (entityType == null)
				{
					return;
				}
				// Reference types are picked from a database list of entities. Other types go to
				// the value editor registered for that type.
				if (entityType.IsReferenceType)
				{
					// The icon and name columns are loaded so the list can show them. The type's
					// child types are included so entities of derived types can be picked too.
					IRuntimePropertyInfo property = entityType.GetProperty("EntityIcon", null);
					RetrieveOptions retrieveOptions = new RetrieveOptions(entityType);
					retrieveOptions.Filter = EntityConstFilter;
					retrieveOptions.AddPropertyToLoad(property.Name, null, true);
					IRuntimePropertyInfo nameProperty = entityType.GetProperty("Name", null);
					retrieveOptions.AddPropertyToLoad(nameProperty.Name, null, true);
					retrieveOptions.PossibleChildTypes = entityType.GetChildTypesAndSelf();
					IEntity entity = (constantExpression != null) ? (constantExpression.Value as IEntity) : null;
					// A previously chosen entity of a different type is not preselected in the
					// list.
					if (entity != null && entity.EntityType != entityType)
					{
						entity = null;
					}
					// The repository uses the constant filter and the child types set above. The
					// current entity, or null, is passed as the preselection, and
					// MultiSelectMode.Row is used here, against MultipleRow in the array branch.
					IEntity[] enumerable = _entityCommandFactory.SelectEntitiesFromList(_entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>(retrieveOptions.EntityType, retrieveOptions.Filter, retrieveOptions.PossibleChildTypes), DevExpress.Xpf.Grid.MultiSelectMode.Row, new IEntity[]
					{
						entity
					}, null, null, false, true, null)?.ToArray<IEntity>();
					// Only a selection of exactly one entity is applied. An empty or cancelled
					// selection changes nothing.
					if (enumerable != null && enumerable.Length == 1)
					{
						UpdateExpression(new ConstantExpression(enumerable.First<IEntity>()), null);
						MoveFocus();
					}
				}
				else
				{
					object currentValue = (constantExpression != null) ? constantExpression.Value : null;
					// A previous value whose system type differs from the chosen type is dropped,
					// so the editor starts empty instead of getting a value of the wrong type.
					if (currentValue != null && currentValue.GetType() != entityType.SystemType)
					{
						currentValue = null;
					}
					EditConstant(currentValue, entityType, null);
				}
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionHelper.ValueType))
			{
				EntityType valueType = null;
				// When more than one value type fits, the user chooses one. With exactly one it is
				// taken directly. With none the method returns without editing.
				List<EntityType> entityTypes = new List<EntityType>(expressionType);
				if (entityTypes.Count > 1)
				{
					// The chooser runs through the WPF application dispatcher, so the dialog opens
					// on that dispatcher's thread.
					System.Windows.Application.Current.Dispatcher.Invoke(delegate()
					{
						valueType = TypeChoosingForm.ChooseType(entityTypes, _uiApplicationService);
					}, System.Windows.Threading.DispatcherPriority.Normal);
				}
				else
				{
					// FirstOrDefault gives null for an empty list, and the check below then ends
					// the edit without opening an editor.
					valueType = entityTypes.FirstOrDefault<EntityType>();
				}
				if (valueType == null)
				{
					return;
				}
				EditConstant((constantExpression != null) ? constantExpression.Value : null, valueType, null);
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionType.EntityType(_textType)))
			{
				// Text, data type, editor form, colour, time span and icon are tried in this
				// order. An operand that accepts several of them gets the editor of the earliest
				// one.
				EditConstant((constantExpression != null) ? constantExpression.Value : null, _textType, null);
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionHelper.DataTypeType))
			{
				EditConstant((constantExpression != null) ? constantExpression.Value : null, _dataTypeType, null);
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionHelper.EditorFormType))
			{
				EditConstant((constantExpression != null) ? constantExpression.Value : null, _editorFormType, null);
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionHelper.ColorType))
			{
				EditConstant((constantExpression != null) ? constantExpression.Value : null, _colorType, null);
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionHelper.TimeSpanType))
			{
				EditConstant((constantExpression != null) ? constantExpression.Value : null, _timeSpanType, null);
			}
			else if (!ExpressionType.IsEmpty(expressionType & ExpressionHelper.IconType))
			{
				EditConstant((constantExpression != null) ? constantExpression.Value : null, _iconType, null);
			}
			else if ((!ExpressionType.IsEmpty(expressionType & ExpressionHelper.EntityArrayType) || (expressionType.ArrayType != null && expressionType.ArrayType.Any<EntityType>())) && AllowEditArrayConstant)
			{
				// Entity arrays are edited only when AllowEditArrayConstant is set. Otherwise such
				// an operand falls through to the entity and enum branch.
				IArrayType<IEntity> arrayType;
				// An existing array constant is passed on as the current selection. Otherwise a
				// new empty list is made, typed by the edited property's element type or by the
				// common type of the allowed array element types.
				if (constantExpression != null && constantExpression.Value is IArrayType<IEntity>)
				{
					arrayType = (IArrayType<IEntity>)constantExpression.Value;
				}
				else if (PropertyInfo != null)
				{
					arrayType = new ListArrayType<IEntity>(PropertyInfo.GetArrayElementType());
				}
				else
				{
					arrayType = new ListArrayType<IEntity>(EntityTypeHelper.GetCommonType(expressionType.ArrayType));
				}
				// The element type is read again in the same order, property first, to build a
				// repository with an empty filter. The current array is passed as the
				// preselection, and MultipleRow allows several rows.
				IEnumerable<IEntity> selectedEntities = _entityCommandFactory.SelectEntitiesFromList(_entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>((PropertyInfo != null) ? PropertyInfo.GetArrayElementType() : EntityTypeHelper.GetCommonType(expressionType.ArrayType), Expression.Empty, null), DevExpress.Xpf.Grid.MultiSelectMode.MultipleRow, arrayType, null, null, false, true, null);
				if (selectedEntities != null)
				{
					// The selection is copied into a new list of the same element type, so the
					// array held by the previous constant is not changed.
					ListArrayType<IEntity> listArrayType = new ListArrayType<IEntity>(arrayType.EntityType);
					listArrayType.AddRange(selectedEntities);
					UpdateExpression(new ConstantExpression(listArrayType), null);
					MoveFocus();
				}
			}
			else
			{
				// The remaining types are split into entity types and enum types.
				// Other types are ignored here.
				List<EntityType> entityTypes = new List<EntityType>();
				List<EntityType> enumTypes = new List<EntityType>();
				foreach (EntityType type in expressionType)
				{
					// Types whose system type can be assigned to IEntity are picked as entities.
					// Enum system types go to the enum editor.
					if (typeof(IEntity).IsAssignableFrom(type.SystemType))
					{
						entityTypes.Add(type);
					}
					else if (type.SystemType.IsEnum)
					{
						enumTypes.Add(type);
					}
				}
				EntityType entityType = null;
				// For ArrayContainsFunction the entity type is the element type of the array
				// property in the first argument. When that argument is not a property, no entity
				// type is found and the enum path is used.
				if (_currentExpression.Type == typeof(ArrayContainsFunction) && !ExpressionType.IsEmpty(expressionType & ExpressionHelper.EntityObjectType))
				{
					// Control slot 1 holds argument 0 of the function, which is the array
					// property.
					Control key = exprControl.OperandControls[1];
					if (_operands.ContainsKey(key) && _operands[key] is EntityPropertyExpression)
					{
						IRuntimePropertyInfo arrayProperty = ((EntityPropertyExpression)_operands[key]).GetProperty(EntityTypes);
						if (arrayProperty != null)
						{
							entityType = arrayProperty.GetArrayElementType();
						}
					}
				}
				else
				{
					entityType = entityTypes.FirstOrDefault<EntityType>();
				}
				// With several entity types the user must choose one, even if the ArrayContains
				// branch already found one. Cancelling ends the edit.
				if (entityTypes.Count > 1)
				{
					// The chosen type replaces any type found earlier, including the array element
					// type.
					entityType = TypeChoosingForm.ChooseType(entityTypes, _uiApplicationService);
					if (entityType == null)
					{
						return;
					}
				}
				if (entityType != null)
				{
					IRuntimePropertyInfo iconProperty = entityType.GetProperty("EntityIcon", null);
					RetrieveOptions retrieveOptions;
					IEntity entity;
					IEnumerable<IEntity> selectedEntities;
					// When the target is the edited reference property itself, the lookup uses
					// that property's data type, child types, filter and sort order instead of the
					// plain entity type.
					if (PropertyInfo != null && PropertyInfo.PropertyType.IsReferenceType && !PropertyInfo.IsEmbeddedProperty() && entityType == PropertyInfo.PropertyType)
					{
						// The lookup reads entities of the property's data type and loads the icon
						// column and the Name column of that data type.
						retrieveOptions = new RetrieveOptions(PropertyInfo.GetDataType());
						retrieveOptions.Filter = EntityConstFilter;
						retrieveOptions.AddPropertyToLoad(iconProperty.Name, null, true);
						retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(PropertyInfo.GetDataType(), "Name"), null, true);
						retrieveOptions.PossibleChildTypes = PropertyInfo.GetChildTypes();
						string filter = PropertyInfo.GetFilter();
						if (!string.IsNullOrEmpty(filter))
						{
							bool isCorrect;
							Expression expression = _expressionParsing.ParseFilter(filter, new EntityTypeContext(PropertyInfo.GetDataType()), _expressionValidator, out isCorrect);
							// A property filter that fails to parse is replaced by an empty
							// expression, so the lookup is not restricted by it.
							if (!isCorrect)
							{
								expression = Expression.Empty;
							}
							// The property's own filter is joined with And to EntityConstFilter,
							// so both restrict the list.
							retrieveOptions.Filter = retrieveOptions.Filter.And(expression);
						}
						List<Tuple<CombinedEntityPropertyInfo, bool>> orderProperties = new List<Tuple<CombinedEntityPropertyInfo, bool>>();
						// The property's sort order string is parsed into property and direction
						// pairs against the data type. Each key is cast to
						// CombinedEntityPropertyInfo.
						using (IEnumerator<KeyValuePair<IProperty, SortDirection>> enumerator = EntityOrderTypeConverter.ParseEntityOrderString(PropertyInfo.GetDataType(), PropertyInfo.GetEntityOrder()).GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								KeyValuePair<IProperty, SortDirection> keyValuePair = enumerator.Current;
								// Each sort entry becomes a pair of property and "is descending".
								orderProperties.Add(new Tuple<CombinedEntityPropertyInfo, bool>((CombinedEntityPropertyInfo)keyValuePair.Key, keyValuePair.Value == SortDirection.Descending));
							}
						}
						retrieveOptions.OrderProperties = orderProperties;
					}
					else
					{
						// Icon and name columns are loaded only when the type has such properties.
						// The list covers the type and its child types.
						IRuntimePropertyInfo nameProperty = entityType.GetProperty("Name", null);
						retrieveOptions = new RetrieveOptions(entityType);
						retrieveOptions.Filter = EntityConstFilter;
						if (iconProperty != null)
						{
							retrieveOptions.AddPropertyToLoad(iconProperty.Name, null, true);
						}
						if (nameProperty != null)
						{
							retrieveOptions.AddPropertyToLoad(nameProperty.Name, null, true);
						}
						retrieveOptions.PossibleChildTypes = entityType.GetChildTypesAndSelf();
					}
					// A non-entity constant gives null, so nothing is preselected.
					entity = null;
					if (constantExpression != null)
					{
						entity = (constantExpression.Value as IEntity);
					}
					// The lookup is made from the options built above: filter, child types and the
					// current entity as preselection.
					selectedEntities = _entityCommandFactory.SelectEntitiesFromList(_entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>(retrieveOptions.EntityType, retrieveOptions.Filter, retrieveOptions.PossibleChildTypes), DevExpress.Xpf.Grid.MultiSelectMode.Row, new IEntity[]
					{
						entity
					}, null, null, false, true, null);
					// Count of one is required. Any other number leaves the operand as it was.
					if (selectedEntities != null && selectedEntities.Count<IEntity>() == 1)
					{
						UpdateExpression(new ConstantExpression(selectedEntities.First<IEntity>()), null);
						MoveFocus();
					}
				}
				else
				{
					// The enum editor needs exactly one enum type. Zero or several types show an
					// operand type error.
					if (enumTypes.Count != 1)
					{
						_uiApplicationService.ShowMessage(Resources.ExpressionEditorError_OperandType, Caption, ButtonsType.Ok, IconType.Error, null);
						return;
					}
					// The form gets the enum's system type, and the using block disposes it when
					// the dialog closes.
					using (EnumConstantEditorForm enumConstantEditorForm = new EnumConstantEditorForm(enumTypes[0].SystemType))
					{
						// An existing enum constant is shown as the starting value. Any other
						// operand opens the form with its own default.
						if (constantExpression is EnumConstantExpression)
						{
							enumConstantEditorForm.Expression = (EnumConstantExpression)constantExpression;
						}
						// Only an OK result writes the form's expression into the operand and
						// moves the selection on.
						if (enumConstantEditorForm.ShowDalritorDialog(_formManager) == DalritorDialogResult.OK)
						{
							UpdateExpression(enumConstantEditorForm.Expression, null);
							MoveFocus();
						}
					}
				}
			}
			// Sums, products, subtraction and division may now contain a nested sum or subtraction
			// that needs brackets.
			UpdateBrackets();
		}

		/// <summary>
		/// Opens the registered WPF editor for entityType, seeded with the current value, and
		/// writes the result into the active operand. If no editor is registered it does nothing. A
		/// null result becomes NullFunction. convertFromEditor, when given, wraps the raw editor
		/// value in place of a ConstantExpression.
		/// </summary>
		private void EditConstant(object expressionValue, EntityType entityType, Func<object, Expression> convertFromEditor = null)
		{
			// The creator registered as default for the type builds the WPF control. When it
			// returns none, no dialog is shown.
			EditorFormControlCreator defaultRegisteredCreatorForType = _designerFormService.GetDefaultRegisteredCreatorForType(entityType);
			System.Windows.FrameworkElement frameworkElement = (defaultRegisteredCreatorForType != null) ? defaultRegisteredCreatorForType.CreateControl(null) : null;
			if (frameworkElement == null)
			{
				return;
			}
			// Restrictions come from the left operand of a code -2 expression, so a constant
			// compared with a property is edited under that property's rules.
			IRuntimePropertyInfo propertyInfoForRestrictions = GetPropertyInfoForRestrictions();
			try
			{
				// Computed before the value is set, because colours are converted both when the
				// value goes into the editor and when it comes back.
				bool isColor = entityType.IsColorType();
				// DataType is always set by type, never by property restrictions.
				if (entityType.Name == "DataType")
				{
					defaultRegisteredCreatorForType.SetType(frameworkElement, entityType);
				}
				else if (propertyInfoForRestrictions != null)
				{
					// With a property, the editor takes that property's restrictions, such as its
					// allowed values, instead of just the type.
					defaultRegisteredCreatorForType.SetProperty(frameworkElement, propertyInfoForRestrictions);
				}
				else
				{
					defaultRegisteredCreatorForType.SetType(frameworkElement, entityType);
				}
				object editorValue;
				// Color editors work with ARGB integers. The value is converted on the way in and
				// back to Color on the way out.
				if (isColor && expressionValue is Color)
				{
					Color color = (Color)expressionValue;
					// Opaque red, for instance, becomes the integer with alpha, red, green and
					// blue packed as 255, 255, 0 and 0.
					editorValue = color.ToArgb();
				}
				else
				{
					// Wrapped constants are resolved to their real value before they are shown in
					// the editor.
					IConstantExpressionWrapper constantExpressionWrapper = expressionValue as IConstantExpressionWrapper;
					if (constantExpressionWrapper != null)
					{
						// The wrapper's real value is resolved through the entity manager, the
						// current model and the icon table.
						editorValue = constantExpressionWrapper.GetValue(_entityManager, _dataStructService.GetModel(), _entityIconTable);
					}
					else
					{
						editorValue = expressionValue;
					}
				}
				defaultRegisteredCreatorForType.SetValue(frameworkElement, editorValue);
				// The dialog shows the type's caption as its label and hosts the editor control as
				// its content.
				ConstantExpressionWindow constantExpressionWindow = new ConstantExpressionWindow();
				constantExpressionWindow.Item.Label = entityType.GetCaption();
				constantExpressionWindow.Item.Content = frameworkElement;
				// The dialog is shown through the WPF application dispatcher, and Invoke waits for
				// its bool? result before going on.
				bool? dialogResult = System.Windows.Application.Current.Dispatcher.Invoke<bool?>(() => _uiApplicationService.ShowWpfDialog(constantExpressionWindow));
				// Only an explicit true result accepts the value. False or null (dialog cancelled)
				// leaves the operand unchanged.
				if (dialogResult != true)
				{
					return;
				}
				object value = defaultRegisteredCreatorForType.GetValue(frameworkElement);
				if (value == null)
				{
					// A cleared editor is stored as NullFunction, not as a constant that holds
					// null.
					UpdateExpression(new NullFunction(), null);
				}
				else
				{
					if (isColor)
					{
						// The editor returns an int for colours, which is turned back into a Color
						// here.
						value = Color.FromArgb((int)value);
					}
					// convertFromEditor lets the caller store the raw editor value in another
					// form, as the type name argument does.
					Expression expression = (convertFromEditor != null) ? convertFromEditor(value) : new ConstantExpression(value);
					UpdateExpression(expression, null);
				}
				// Runs after both a null and a non-null result, so the selection moves on in
				// either case.
				MoveFocus();
			}
			catch (NotImplementedException)
			{
				// A creator that throws NotImplementedException for this type is reported as an
				// information message. The operand is left unchanged.
				_uiApplicationService.ShowMessage(Resources.ExpressionEditorControl_CannotEditConstant, Caption, ButtonsType.Ok, IconType.Information, null);
			}
		}

		/// <summary>
		/// Set to true on editors created as nested editors of another one.
		/// </summary>
		public bool IsInnerEditor { get; set; }

		/// <summary>
		/// Passed on to the nested editor opened from the default case of buttonInner_Click.
		/// </summary>
		public bool IsState { get; set; }

		/// <summary>
		/// The control type stays fixed for the editor's life. standardFunctionsFilter, when given,
		/// hides function menu entries whose expression type it rejects, each time the menu is
		/// refreshed.
		/// </summary>
		public ExpressionEditorControl(IUIApplicationService uiApplicationService, IConfigurationService configurationService, IDataStructService dataStructService, IEntityManager entityManager, IExpressionEvaluator expressionEvaluator, IExpressionEditorFactory expressionEditorControlsFactory, IExpressionParsing expressionParsing, IExpressionValidator expressionValidator, IEntityCommandFactory entityCommandFactory, IEntityRepositoryFactory entityRepositoryFactory, IDesignerFormService designerFormService, IExpressionConverter expressionConverter, IFormManager formManager, IEntityIconTable entityIconTable, ExpressionEditorControl.ControlType controlType, Func<Type, bool> standardFunctionsFilter = null)
			: base(uiApplicationService, formManager)
		{
			_dataStructService = dataStructService;
			// The helper needs the model, and every later step that reads an operation code goes
			// through it, so it is created before anything else.
			ExpressionHelper = new ExpressionHelper(_dataStructService.GetModel());
			// The editor starts with no operation and no operands. GetExpression returns
			// Expression.Empty until one is chosen.
			_currentExpression = _emptyCustomType;
			_uiApplicationService = uiApplicationService;
			_entityManager = entityManager;
			_expressionEvaluator = expressionEvaluator;
			_expressionEditorControlsFactory = expressionEditorControlsFactory;
			_expressionParsing = expressionParsing;
			_expressionValidator = expressionValidator;
			_entityCommandFactory = entityCommandFactory;
			_entityRepositoryFactory = entityRepositoryFactory;
			_designerFormService = designerFormService;
			_controlType = controlType;
			_expressionConverter = expressionConverter;
			_formManager = formManager;
			_entityIconTable = entityIconTable;
			// Entity lookups start unfiltered until a caller sets a filter.
			EntityConstFilter = Expression.Empty;
			// Creates exprControl and the menus. It must run before the menus are filled and
			// before handlers are attached to exprControl.
			InitializeComponent();
			StandardFunctionsFilter = standardFunctionsFilter;
			// The filter is stored before the menu is filled. It is applied later in
			// InternalUpdateExpressionMenu, not while the items are added.
			FillStandartFunctions();
			// When a property submenu opens, it is coloured with the last type used, so lazily
			// filled submenus match the rest of the menu.
			exprControl.DropDownExpanded += UpdatePropertyMenu;
			// The toolbar is refreshed whenever anything is copied to the shared expression
			// clipboard, so the paste list stays current.
			ExpressionClipboard.DataAdded += OnClipboardDataAdded;
			if (!configurationService.ShowExpressionHelp)
			{
				helpPanel.Visible = false;
				// The control shrinks by the height of the hidden help panel, so no empty space is
				// left.
				Height -= helpPanel.Height;
			}
			// With no operation yet, this clears both help boxes.
			UpdateHelpPanel();
			_helpToolTip = new ToolTip();
		}

		/// <summary>
		/// Null means no function is hidden.
		/// </summary>
		private Func<Type, bool> StandardFunctionsFilter { get; }

		public ExpressionHelper ExpressionHelper { get; internal set; }

		/// <summary>
		/// Context of entity types the expression is written against. Its This type is the
		/// context's own type. CreateButtons reads HasLinkParent from it, and display text,
		/// property lookups and the paste filter all use it.
		/// </summary>
		public EntityTypeContext EntityTypes { get; internal set; }

		/// <summary>
		/// The property being edited, if any. It supplies restrictions, array element types and
		/// reference lookups for constants, and it is copied to nested editors.
		/// </summary>
		public IRuntimePropertyInfo PropertyInfo { get; set; }

		/// <summary>
		/// Write-only. Setting it refreshes the function menu, the tool buttons and the paste list,
		/// so the tool buttons must already exist.
		/// </summary>
		public ExpressionType ReturnType
		{
			set
			{
				// The value is stored as the set of types that can be converted to the requested
				// type. The function menu, buttons and paste list are then filtered against it.
				InternalReturnType = ExpressionHelper.GetConvertFromType(value);
				UpdateExpressionMenu(expressionContextMenu.Items);
				OnCheckedButtonStateChanged(false);
				UpdateToolbar();
			}
		}

		/// <summary>
		/// Joined into every entity lookup that the constant editor opens.
		/// </summary>
		public Expression EntityConstFilter { get; set; }

		/// <summary>
		/// Allows array constants to be edited. It is copied to nested editors and checked before
		/// the array editor and the constant button are enabled.
		/// </summary>
		public bool AllowEditArrayConstant { get; set; }

		/// <summary>
		/// When true, source property items become parameter references, because
		/// sourcePropertyContextMenuItem_Click passes this flag as isParameter.
		/// </summary>
		public bool IsDefaultValueExpression
		{
			get
			{
				return _isDefaultValueExpression;
			}
			set
			{
				_isDefaultValueExpression = value;
				if (value)
				{
					// Needs the source property button from CreateButtons. Setting false leaves
					// the label as it is.
					_sourcePropertyButton.Text = Resources.ExpressionEditor_Param;
				}
			}
		}

		public bool ArrayListAsConstant { get; set; }

		/// <summary>
		/// Used as the title of the error and information messages this control shows.
		/// </summary>
		public override string Caption
		{
			get
			{
				return Resources.ExpressionEditor;
			}
		}

		/// <summary>
		/// Creates a nested editor of the same kind as this one and copies over the settings that
		/// limit what the user may pick. LinkFilter editors open a plain expression editor for list
		/// contexts. An unknown control type throws.
		/// </summary>
		private IExpressionEditorControl CreateInnerExpressionEditorControl(EntityTypeContext entityTypes, bool isList = false)
		{
			ExpressionEditorControl expressionEditorControl;
			switch (_controlType)
			{
			case ExpressionEditorControl.ControlType.Filter:
				// Filter editors open nested filter editors over the given context.
				expressionEditorControl = (ExpressionEditorControl)_expressionEditorControlsFactory.CreateFilterEditorControl(entityTypes, false);
				break;
			case ExpressionEditorControl.ControlType.Expression:
				expressionEditorControl = (ExpressionEditorControl)_expressionEditorControlsFactory.CreateExpressionEditorControl(entityTypes, false, AllowReportParameters, null);
				break;
			case ExpressionEditorControl.ControlType.LinkFilter:
				expressionEditorControl = (isList ? ((ExpressionEditorControl)_expressionEditorControlsFactory.CreateExpressionEditorControl(entityTypes, false, false, null)) : ((ExpressionEditorControl)_expressionEditorControlsFactory.CreateLinkFilterEditorControl(entityTypes)));
				break;
			default:
				throw new ExpressionException();
			}
			// Settings copied from this editor, so the nested editor offers the same constants,
			// parameters and property that this one does.
			expressionEditorControl.AllowEditArrayConstant = AllowEditArrayConstant;
			expressionEditorControl.AllowParameters = AllowParameters;
			expressionEditorControl.PropertyInfo = PropertyInfo;
			expressionEditorControl.IsInnerEditor = true;
			expressionEditorControl.IsDefaultValueExpression = IsDefaultValueExpression;
			// Properties stay hidden in the nested editor only while its context holds at most one
			// entity type.
			expressionEditorControl.IsPropertiesHidden = (IsPropertiesHidden && entityTypes.Size <= 1);
			return expressionEditorControl;
		}

		/// <summary>
        /// Создает редактор внутреннего выражения.
        /// </summary>
        /// <returns>Редактор выражений.</returns>
		private IExpressionEditorControl CreateInnerExpressionEditorControl()
		{
			// The nested editor uses this editor's own context.
			return CreateInnerExpressionEditorControl(EntityTypes, false);
		}

		/// <summary>
		/// Builds the expression from the operand map. Slot layout depends on the code: code -2
		/// uses operands at controls 0 and 2 with the operation button at 1. Code -1 uses control
		/// 1. Multi expressions use the even slots. Functions keep the name button at slot 0 and
		/// arguments from slot 1. Returns null for negative codes that match no branch.
		/// </summary>
		public override Expression GetExpression()
		{
			// An empty panel also counts as empty, even if an operation is selected.
			if (_currentExpression == _emptyCustomType || _currentExpression.Type == typeof(EmptyExpression) || exprControl.AllControls.Length == 0)
			{
				return Expression.Empty;
			}
			int code = ExpressionHelper.GetCode(_currentExpression);
			if (code == -2)
			{
				// Slot 1 holds the operation button, so the operands are read from slots 0 and 2.
				Expression left = _operands[exprControl.OperandControls[0]];
				Expression right = _operands[exprControl.OperandControls[2]];
				// Each binary operation type must have a public constructor that takes two
				// Expression parameters. Otherwise ExpressionException is thrown with the type in
				// its message.
				ConstructorInfo constructor = _currentExpression.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[]
				{
					typeof(Expression),
					typeof(Expression)
				}, null);
				if (constructor == null)
				{
					throw new ExpressionException(string.Format("Не существует конструктор класса {0} необходимого типа.", _currentExpression));
				}
				return (Expression)constructor.Invoke(new object[]
				{
					left,
					right
				});
			}
			else if (code == -1)
			{
				// The unary operand sits after the operation button, at slot 1.
				Expression operand = _operands[exprControl.OperandControls[1]];
				ConstructorInfo constructor = _currentExpression.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[]
				{
					typeof(Expression)
				}, null);
				if (constructor == null)
				{
					throw new ExpressionException(string.Format("Не существует конструктор класса {0} необходимого типа.", _currentExpression));
				}
				return (Expression)constructor.Invoke(new object[]
				{
					operand
				});
			}
			else
			{
				if (code == ExpressionHelper.COMMON_OPERATION_CODE || code == ExpressionHelper.EXT_FUNCTION_OPERATION_CODE)
				{
					// A value or extension operand is already the whole expression, so it is
					// returned unwrapped.
					return _operands[exprControl.OperandControls[0]];
				}
				if (code == ExpressionHelper.MULTY_OPERATION_CODE)
				{
					// Operands and operation buttons alternate, so n controls hold (n + 1) / 2
					// operands. For example, 5 controls give 3 operands at slots 0, 2 and 4.
					int operandCount = (exprControl.OperandControls.Length + 1) / 2;
					Expression[] arguments = new Expression[operandCount];
					for (int i = 0; i < operandCount; i++)
					{
						// Slot i * 2 holds operand i. For 5 controls that is 0, 2 and 4.
						arguments[i] = _operands[exprControl.OperandControls[i * 2]];
					}
					ConstructorInfo constructor = _currentExpression.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[]
					{
						typeof(Expression[])
					}, null);
					if (constructor == null)
					{
						throw new ExpressionException(string.Format("Не существует конструктор класса {0} необходимого типа.", _currentExpression));
					}
					return (Expression)constructor.Invoke(new object[]
					{
						arguments
					});
				}
				else if (_currentExpression.Type == typeof(PatternFunction))
				{
					// PatternFunction is built from its one argument at slot 1 through its
					// Expression[] constructor.
					return new PatternFunction(new Expression[]
					{
						_operands[exprControl.OperandControls[1]]
					});
				}
				else
				{
					if (code < 0 || ExpressionHelper.GetCategory(_currentExpression) != ExpressionCategory.Function && ExpressionHelper.GetCategory(_currentExpression) != ExpressionCategory.ArrayFunction && ExpressionHelper.GetCategory(_currentExpression) != ExpressionCategory.DateOnlyFunction)
					{
						// Negative codes not handled above, and non-function categories, give
						// null. Callers such as copyButton_Click check for null.
						return null;
					}
					// For functions the code is the argument count. Each argument is passed to a
					// public constructor that takes that many Expression parameters.
					object[] arguments = new object[ExpressionHelper.GetCode(_currentExpression)];
					Type[] argumentTypes = new Type[arguments.Length];
					for (int j = 0; j < arguments.Length; j++)
					{
						// For code 3 the arguments come from slots 1, 2 and 3.
						arguments[j] = _operands[exprControl.OperandControls[j + 1]];
						argumentTypes[j] = typeof(Expression);
					}
					ConstructorInfo constructor = _currentExpression.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, argumentTypes, null);
					if (constructor == null)
					{
						throw new ExpressionException(string.Format("Не существует конструктор класса {0} необходимого типа.", _currentExpression));
					}
					return (Expression)constructor.Invoke(arguments);
				}
			}
		}

		public override void SetExpression(Expression value)
		{
			// The panel and the operand map are emptied together, so no button from the previous
			// layout stays in _operands.
			exprControl.Clear();
			_operands.Clear();
			// A sum is shown as a string concatenation when the requested type allows strings but
			// no numbers.
			if (value is MultyAddExpression && ExpressionType.IsEmpty(InternalReturnType & ExpressionHelper.NumberType) && !ExpressionType.IsEmpty(InternalReturnType & ExpressionHelper.StringType))
			{
				// ToStringExpression turns the sum into its string form, so it is laid out as a
				// concatenation.
				value = ((MultyAddExpression)value).ToStringExpression();
			}
			// The operation is taken from the value's own type, and its code picks the layout
			// below.
			_currentExpression = value.GetCustomType();
			int code = ExpressionHelper.GetCode(_currentExpression);
			// Non-negative codes are functions. Other categories with such a code add no buttons.
			if (code >= 0)
			{
				if (ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Function || ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.DateOnlyFunction)
				{
					SetFunctionExpression(_currentExpression, ((FunctionExpression)value).Arguments);
				}
				else if (ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.ArrayFunction)
				{
					SetArrayFunctionExpression(_currentExpression, ((FunctionExpression)value).Arguments);
				}
			}
			else if (code == -1)
			{
				// Unary and binary expressions expose their operands as Value1 and Value2, read
				// here by property name.
				SetUnaryExpression(_currentExpression, ExpressionHelper.GetExpressionProperty(value, "Value1"));
			}
			else if (code == -2)
			{
				SetBinaryExpression(_currentExpression, ExpressionHelper.GetExpressionProperty(value, "Value1"), ExpressionHelper.GetExpressionProperty(value, "Value2"));
			}
			else if (code == ExpressionHelper.COMMON_OPERATION_CODE || code == ExpressionHelper.EXT_FUNCTION_OPERATION_CODE)
			{
				SetValueExpression(_currentExpression, value);
			}
			else if (code == ExpressionHelper.MULTY_OPERATION_CODE)
			{
				SetMultyExpression(_currentExpression, ((MultyExpression)value).Operands);
			}
			// The add, insert and remove operand buttons exist only for multi expressions (code
			// ExpressionHelper.MULTY_OPERATION_CODE).
			_multiAddButton.Visible = (code == ExpressionHelper.MULTY_OPERATION_CODE);
			_multiInsertButton.Visible = (code == ExpressionHelper.MULTY_OPERATION_CODE);
			_multiRemoveButton.Visible = (code == ExpressionHelper.MULTY_OPERATION_CODE);
			// The array property button starts hidden for every new expression.
			_arrayPropertyButton.Visible = false;
			// After the layout is rebuilt, the menu, the buttons and the help placeholders are
			// refreshed for the new operation.
			UpdateExpressionMenu(expressionContextMenu.Items);
			OnCheckedButtonStateChanged(false);
			UpdateHelpButtons();
		}

		/// <summary>
		/// Parses system-form text and lays out the result as the overload above does.
		/// </summary>
		public void SetExpression(string value)
		{
			SetExpression(_expressionParsing.Parse(value));
		}

		/// <summary>
		/// The system form of the built expression. It is the same text that copyButton_Click puts
		/// on the clipboard.
		/// </summary>
		public string ExpressionString
		{
			get
			{
				return GetExpression().ToString();
			}
		}

		/// <summary>
		/// Refreshes which menu entries are available. Submenus are first made available so that
		/// their children are filtered as well. After filtering, a submenu stays only if some child
		/// is available. Separators are hidden when no visible item comes before them since the
		/// last separator, or when they are the last item.
		/// </summary>
		private void UpdateExpressionMenu(ToolStripItemCollection items)
		{
			foreach (ToolStripMenuItem toolStripMenuItem in items.OfType<ToolStripMenuItem>())
			{
				if (toolStripMenuItem.DropDownItems.Count > 0)
				{
					toolStripMenuItem.Available = true;
				}
			}
			InternalUpdateExpressionMenu(items);
			foreach (ToolStripMenuItem toolStripMenuItem in items.OfType<ToolStripMenuItem>())
			{
				if (toolStripMenuItem.DropDownItems.Count > 0)
				{
					// Cast needs every child of a submenu to be a ToolStripMenuItem.
					toolStripMenuItem.Available = toolStripMenuItem.DropDownItems.Cast<ToolStripMenuItem>().Any((ToolStripMenuItem it) => it.Available);
				}
			}
			int i = 0;
			int j = 0;
			while (j < items.Count)
			{
				if (items[j] is ToolStripSeparator)
				{
					// Example: with items [A hidden, separator, B] the separator is hidden because
					// no visible item precedes it.
					items[j].Available = (i > 0 && j != items.Count - 1);
					i = 0;
				}
				else if (items[j].Available)
				{
					i++;
				}
				j++;
			}
		}

		private void InternalUpdateExpressionMenu(ToolStripItemCollection items)
		{
			foreach (object obj in items)
			{
				ToolStripMenuItem toolStripMenuItem = obj as ToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					if (toolStripMenuItem.DropDownItems.Count > 0)
					{
						InternalUpdateExpressionMenu(toolStripMenuItem.DropDownItems);
					}
					else
					{
						// Every leaf was made by AddMenuItem, so its Tag holds a CustomType.
						CustomType customType = (CustomType)toolStripMenuItem.Tag;
						// An entry is offered only if the external filter allows its type and its
						// result type overlaps the requested type.
						bool available = (StandardFunctionsFilter == null || StandardFunctionsFilter(customType.Type)) && !ExpressionType.IsEmpty(InternalReturnType & GetReturnType(customType));
						toolStripMenuItem.Available = available;
					}
				}
			}
		}

		/// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <param name="type">Функция.</param>
        /// <returns>Тип результата выполнения функции.</returns>
		private ExpressionType GetReturnType(CustomType type)
		{
			// ContainerFunction yields the context's own type, which the static lookup cannot
			// know.
			if (type.Type == typeof(ContainerFunction))
			{
				// Example: in a context whose This type is an order, the container function is
				// offered only where an order is accepted.
				return ExpressionType.EntityType(EntityTypes.This);
			}
			return ExpressionHelper.GetReturnType(type);
		}

		/// <summary>
		/// Colours the property menu by compatibility with expressionType. Gray means incompatible,
		/// purple means compatible and backed by a pattern, black means compatible otherwise. A
		/// null type resets everything to black. The type is remembered so that submenus opened
		/// later are coloured the same way.
		/// </summary>
		private void UpdatePropertyMenu(ToolStripItemCollection items, ExpressionType expressionType)
		{
			_lastExpressionType = expressionType;
			foreach (object obj in items)
			{
				ToolStripMenuItem toolStripMenuItem = obj as ToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					bool isIncompatible = false;
					ExpressionType type = null;
					IRuntimePropertyInfo prop = null;
					// Tags are a property, an EntityType for container and "this" items, or a
					// property with an EntityType as a tuple. Other tags leave type null, and the
					// colour of such an item is then left as it was.
					IRuntimePropertyInfo runtimePropertyInfo = toolStripMenuItem.Tag as IRuntimePropertyInfo;
					if (runtimePropertyInfo != null)
					{
						prop = runtimePropertyInfo;
						// Array properties without a known element type are always shown as
						// incompatible.
						if (prop.IsArrayTypeProperty() && prop.GetArrayElementType() == null)
						{
							isIncompatible = true;
						}
						else
						{
							type = ExpressionHelper.GetObjectType(prop);
						}
					}
					else
					{
						EntityType entityType = toolStripMenuItem.Tag as EntityType;
						if (entityType != null)
						{
							type = ExpressionHelper.GetObjectType(entityType, true);
						}
						else
						{
							Tuple<IRuntimePropertyInfo, EntityType> tuple = toolStripMenuItem.Tag as Tuple<IRuntimePropertyInfo, EntityType>;
							if (tuple != null)
							{
								type = ExpressionHelper.GetObjectType(tuple.Item2, true);
							}
						}
					}
					if (expressionType == null)
					{
						toolStripMenuItem.ForeColor = Color.Black;
					}
					else if (type != null)
					{
						// Compatible means the item's object type and the requested type share at
						// least one type.
						if (!isIncompatible && !ExpressionType.IsEmpty(type & expressionType))
						{
							if (prop != null && prop.GetUsePattern() && !string.IsNullOrEmpty(prop.GetPattern()))
							{
								toolStripMenuItem.ForeColor = Color.Purple;
							}
							else
							{
								toolStripMenuItem.ForeColor = Color.Black;
							}
						}
						else
						{
							toolStripMenuItem.ForeColor = Color.Gray;
						}
					}
					if (toolStripMenuItem.DropDownItems.Count > 0)
					{
						// Submenus are coloured with the same type, so a whole property tree is
						// marked at once.
						UpdatePropertyMenu(toolStripMenuItem.DropDownItems, expressionType);
					}
				}
			}
		}

		/// <summary>
		/// Handler for the panel's DropDownExpanded event, attached in the constructor.
		/// </summary>
		private void UpdatePropertyMenu(ToolStripMenuItem item)
		{
			UpdatePropertyMenu(item.DropDownItems, _lastExpressionType);
		}

		/// <summary>
		/// Returns the allowed type for the selected operand, mapped from its control slot to the
		/// argument index. For code -2, slot 2 is argument 1. For functions the argument is the
		/// slot minus 1. For multi expressions it is slot / 2, so slot 4 is argument 2.
		/// </summary>
		private ExpressionType GetActiveButtonArgType()
		{
			if (exprControl.ActiveCheckedButton == null)
			{
				return ExpressionHelper.EmptyType;
			}
			int argumentIndex = -1;
			int code = ExpressionHelper.GetCode(_currentExpression);
			if (code == -2)
			{
				// Slot 0 is argument 0 and slot 2 becomes argument 1. Slot 1 is the operation
				// button and is never an operand.
				argumentIndex = exprControl.ActiveIndex;
				if (argumentIndex == 2)
				{
					argumentIndex = 1;
				}
			}
			else if (code == -1)
			{
				argumentIndex = 0;
			}
			else
			{
				if (code == 0)
				{
					// Functions with no arguments have no operand type.
					return ExpressionHelper.EmptyType;
				}
				if (code == ExpressionHelper.COMMON_OPERATION_CODE || code == ExpressionHelper.EXT_FUNCTION_OPERATION_CODE)
				{
					// A value or extension operand is the whole expression, so it takes the whole
					// requested type.
					return InternalReturnType;
				}
				if (code > 0)
				{
					argumentIndex = exprControl.ActiveIndex - 1;
				}
				else if (code == ExpressionHelper.MULTY_OPERATION_CODE)
				{
					argumentIndex = exprControl.ActiveIndex / 2;
				}
			}
			// For ArrayContainsFunction, argument 1 must match the element type of the array
			// property in the first argument.
			if (_currentExpression.Type == typeof(ArrayContainsFunction) && argumentIndex == 1)
			{
				Control key = exprControl.OperandControls[1];
				if (_operands.ContainsKey(key) && _operands[key] is EntityPropertyExpression)
				{
					IRuntimePropertyInfo property = ((EntityPropertyExpression)_operands[key]).GetProperty(EntityTypes);
					if (property != null)
					{
						// The second argument must match the array's element type, widened to the
						// types convertible to it.
						return ExpressionHelper.GetConvertFromType(ExpressionType.EntityType(property.GetArrayElementType()));
					}
				}
			}
			// The argument type for this operation is widened to every type convertible to it. For
			// example, an argument that takes a number also accepts types the helper can convert
			// to a number.
			return ExpressionHelper.GetConvertFromType(ExpressionHelper.GetArgType(_currentExpression, argumentIndex, InternalReturnType));
		}

		/// <summary>
		/// Same slot-to-argument mapping as GetActiveButtonArgType. It returns -1 when nothing is
		/// selected or the code has no argument index. The help panel uses it to highlight the
		/// current argument.
		/// </summary>
		private int GetCurrentOperand()
		{
			if (exprControl.ActiveCheckedButton == null)
			{
				return -1;
			}
			int code = ExpressionHelper.GetCode(_currentExpression);
			if (code == -2)
			{
				int activeIndex = exprControl.ActiveIndex;
				if (activeIndex == 2)
				{
					return 1;
				}
				return activeIndex;
			}
			else
			{
				if (code == -1)
				{
					return 0;
				}
				if (code == 0)
				{
					return -1;
				}
				if (code == ExpressionHelper.COMMON_OPERATION_CODE)
				{
					return -1;
				}
				if (code > 0)
				{
					return exprControl.ActiveIndex - 1;
				}
				if (code == ExpressionHelper.MULTY_OPERATION_CODE)
				{
					return exprControl.ActiveIndex / 2;
				}
				return -1;
			}
		}

		/// <summary>
		/// Sets which tool buttons are enabled for the current operation and selected slot. With
		/// isChecked false or no operand selected, the operand tools are all disabled. The report
		/// parameter button then follows the property button, and the help panel and toolbar are
		/// refreshed.
		/// </summary>
		public override void OnCheckedButtonStateChanged(bool isChecked)
		{
			// The operation can be changed while no operand is selected, or while the whole
			// expression is a single value.
			_expressionButton.Enabled = (exprControl.ActiveCheckedButton == null || !_operands.ContainsKey(exprControl.ActiveCheckedButton) || ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.COMMON_OPERATION_CODE);
			// Clear is enabled in every state: it empties an operand or, with none selected, the
			// whole expression.
			_clearButton.Enabled = true;
			if (isChecked && exprControl.ActiveCheckedButton != null && _operands.ContainsKey(exprControl.ActiveCheckedButton))
			{
				ExpressionType activeButtonArgType = GetActiveButtonArgType();
				// List arguments can only be built in the nested list editor.
				if (!ExpressionType.IsEmpty(activeButtonArgType.ListType))
				{
					_innerButton.Enabled = true;
					_constButton.Enabled = false;
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = false;
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
				}
				else if ((_currentExpression.Type.IsSubclassOf(typeof(ListBaseDoubleFunction)) || _currentExpression.Type.IsSubclassOf(typeof(ListBaseTripleFunction))) && exprControl.ActiveIndex == 2)
				{
					// The item argument at slot 2 of list functions can be edited only after slot
					// 1 holds a list definition, because the nested editor needs its item types.
					_innerButton.Enabled = (_operands[exprControl.OperandControls[1]] is IListDefinitionExpression);
					_constButton.Enabled = false;
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = false;
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
				}
				else if (_currentExpression.Type == typeof(PatternFunction))
				{
					_innerButton.Enabled = true;
					_constButton.Enabled = false;
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = false;
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
				}
				else if (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.EXT_FUNCTION_OPERATION_CODE)
				{
					_innerButton.Enabled = true;
					_constButton.Enabled = false;
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = false;
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
				}
				else if (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.COMMON_OPERATION_CODE)
				{
					_innerButton.Enabled = false;
					// Constants are disabled when the type forbids them, when arrays are not
					// allowed as constants, or when every allowed type is an additional entity
					// type.
					_constButton.Enabled = (!activeButtonArgType.ConstantDisabled && ((ExpressionType.IsEmpty(activeButtonArgType & ExpressionHelper.EntityArrayType) || AllowEditArrayConstant) && (!activeButtonArgType.Any<EntityType>() || !activeButtonArgType.All((EntityType t) => t.IsAdditionalEntityType()))));
					// The hierarchy menu replaces the constant button when constants are disabled.
					_hierarchyButton.Enabled = (activeButtonArgType.ConstantDisabled && hierarchyContextMenu.Items.Count > 0);
					if (!activeButtonArgType.PropertyDisabled)
					{
						_sourcePropertyButton.Enabled = true;
						_destPropertyButton.Enabled = true;
					}
					// The property menus are coloured against the whole requested type, because
					// the value operand is the whole expression.
					UpdatePropertyMenu(sourcePropertyContextMenuStrip.Items, InternalReturnType);
					UpdatePropertyMenu(destPropertyContextMenuStrip.Items, InternalReturnType);
					UpdatePropertyMenu(reportParametersContextMenu.Items, InternalReturnType);
					// The parameters button is enabled only when its menu has entries.
					_parametersButton.Enabled = (parametersContextMenu.Items.Count != 0);
				}
				else if (_currentExpression.Type == typeof(CreateArrayByConditionFunction))
				{
					// For CreateArrayByCondition, slot 1 takes a type name as a constant. The
					// condition at slot 2 opens in a nested editor only after that type is set.
					_innerButton.Enabled = (exprControl.ActiveIndex == 2 && _operands[exprControl.OperandControls[1]] is AggregateTypeArgumentExpression);
					_constButton.Enabled = (exprControl.ActiveIndex == 1);
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = false;
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
				}
				else if (_currentExpression.Type == typeof(InListFunction) && exprControl.ActiveIndex == 2)
				{
					// The list argument of InList at slot 2 is edited only in a nested editor.
					_innerButton.Enabled = true;
					_constButton.Enabled = false;
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = false;
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
				}
				else if (_currentExpression.Type == typeof(ListToDescriptionFunction))
				{
					// For ListToDescription, slot 1 is the list and slot 4 the item expression,
					// which needs the list. Other slots accept a constant, a property or a nested
					// expression.
					if (exprControl.ActiveIndex == 1)
					{
						_innerButton.Enabled = true;
						_constButton.Enabled = false;
						_hierarchyButton.Enabled = false;
						_sourcePropertyButton.Enabled = false;
						_destPropertyButton.Enabled = false;
						_parametersButton.Enabled = false;
					}
					else if (exprControl.ActiveIndex == 4)
					{
						_innerButton.Enabled = (_operands[exprControl.OperandControls[1]] is IListDefinitionExpression);
						_constButton.Enabled = false;
						_hierarchyButton.Enabled = false;
						_sourcePropertyButton.Enabled = false;
						_destPropertyButton.Enabled = false;
						_parametersButton.Enabled = false;
					}
					else
					{
						_innerButton.Enabled = true;
						_constButton.Enabled = true;
						_hierarchyButton.Enabled = false;
						_sourcePropertyButton.Enabled = true;
						_destPropertyButton.Enabled = false;
						_parametersButton.Enabled = false;
					}
				}
				else if (_currentExpression.Type.IsSubclassOf(typeof(ArrayIntersectFunction)))
				{
					// Intersect functions accept only properties, so constants, nested editors,
					// hierarchy and parameters are all disabled.
					_innerButton.Enabled = false;
					_constButton.Enabled = false;
					_hierarchyButton.Enabled = false;
					_parametersButton.Enabled = false;
					if (exprControl.ActiveIndex == 1)
					{
						_sourcePropertyButton.Enabled = true;
						_destPropertyButton.Enabled = true;
						// The first argument of the intersect functions must be an array property.
						// Only the Extract variant uses the requested return type.
						ExpressionType expressionType = (_currentExpression.Type == typeof(ArrayIntersectExtractFunction)) ? InternalReturnType : ExpressionHelper.EntityArrayType;
						UpdatePropertyMenu(sourcePropertyContextMenuStrip.Items, expressionType);
						UpdatePropertyMenu(destPropertyContextMenuStrip.Items, expressionType);
						UpdatePropertyMenu(reportParametersContextMenu.Items, expressionType);
					}
					else if (exprControl.ActiveIndex == 2)
					{
						EntityPropertyExpression entityPropertyExpression = _operands[exprControl.OperandControls[1]] as EntityPropertyExpression;
						_sourcePropertyButton.Enabled = (entityPropertyExpression != null);
						_destPropertyButton.Enabled = (entityPropertyExpression != null);
						// The second argument is offered only after the first names an array
						// property, and it is restricted to arrays of that property's element
						// type.
						if (entityPropertyExpression != null)
						{
							// The element type is read from the array property in slot 1. For the
							// functions other than Extract, it is then widened to the types
							// convertible to it.
							ExpressionType secondArgumentType = ExpressionType.EntityType(entityPropertyExpression.GetProperty(EntityTypes).GetArrayElementType());
							if (_currentExpression.Type != typeof(ArrayIntersectExtractFunction))
							{
								secondArgumentType = ExpressionHelper.GetConvertFromType(secondArgumentType);
							}
							secondArgumentType = ExpressionType.ArrayEntityType(secondArgumentType);
							UpdatePropertyMenu(sourcePropertyContextMenuStrip.Items, secondArgumentType);
							UpdatePropertyMenu(destPropertyContextMenuStrip.Items, secondArgumentType);
							UpdatePropertyMenu(reportParametersContextMenu.Items, secondArgumentType);
						}
					}
				}
				else if (_currentExpression.Type == typeof(ValueFromChildFunction))
				{
					// ValueFromChildFunction arguments: slot 1 is a property, slot 2 is a
					// constant, slot 3 is a nested expression.
					_innerButton.Enabled = (exprControl.ActiveIndex == 3);
					_constButton.Enabled = (exprControl.ActiveIndex == 2);
					_hierarchyButton.Enabled = false;
					_sourcePropertyButton.Enabled = (exprControl.ActiveIndex == 1);
					_destPropertyButton.Enabled = false;
					_parametersButton.Enabled = false;
					// Recomputed after the buttons are set, so the property menus are coloured for
					// the selected argument.
					ExpressionType activeButtonArgType2 = GetActiveButtonArgType();
					UpdatePropertyMenu(sourcePropertyContextMenuStrip.Items, activeButtonArgType2);
					UpdatePropertyMenu(reportParametersContextMenu.Items, activeButtonArgType2);
				}
				else
				{
					// A nested expression is allowed when the argument accepts some type and
					// constants are not disabled for it.
					_innerButton.Enabled = (!ExpressionType.IsEmpty(activeButtonArgType & ExpressionHelper.AnyType) && !activeButtonArgType.ConstantDisabled);
					// A clone is made, so narrowing the constant type below leaves
					// activeButtonArgType unchanged for the property checks that follow.
					ExpressionType constantType = ExpressionType.Clone(activeButtonArgType);
					if (!ExpressionType.IsEmpty(activeButtonArgType & ExpressionHelper.AnyType) && !activeButtonArgType.ConstantDisabled)
					{
						if (ExpressionHelper.GetCode(_currentExpression) == -2 || (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.MULTY_OPERATION_CODE && _currentExpression.Type != typeof(MultyListExpression)))
						{
							if (_currentExpression.Type == typeof(MultyConcatStringExpression))
							{
								_constButton.Enabled = true;
							}
							else
							{
								// Later operands are narrowed by the first operand once it is set,
								// the same way as in the constant editor.
								if (exprControl.ActiveCheckedButton != exprControl.OperandControls[0] && _operands[exprControl.OperandControls[0]] != Expression.Empty)
								{
									constantType &= GetFilterByFirstOperand(0);
								}
								// Constants are refused for arrays unless array constants are
								// allowed.
								if (constantType.ConstantDisabled || (!ExpressionType.IsEmpty(constantType & ExpressionHelper.EntityArrayType) && !AllowEditArrayConstant))
								{
									_constButton.Enabled = false;
								}
								else
								{
									_constButton.Enabled = (!ExpressionType.IsEmpty(constantType) && !constantType.ConstantDisabled);
								}
							}
						}
						else if (activeButtonArgType.Any<EntityType>() && activeButtonArgType.All((EntityType t) => t.IsAdditionalEntityType()))
						{
							// An argument that accepts only additional entity types gets no
							// constant.
							_constButton.Enabled = false;
						}
						else
						{
							_constButton.Enabled = true;
						}
					}
					else
					{
						_constButton.Enabled = false;
					}
					// The hierarchy menu is enabled only when it has entries and the argument
					// takes constants.
					_hierarchyButton.Enabled = (!ExpressionType.IsEmpty(activeButtonArgType & ExpressionHelper.AnyType) && !activeButtonArgType.ConstantDisabled && hierarchyContextMenu.Items.Count > 0);
					if (!ExpressionType.IsEmpty(activeButtonArgType & ExpressionHelper.AnyType) && !activeButtonArgType.PropertyDisabled)
					{
						ExpressionType propertyType = activeButtonArgType;
						if (ExpressionHelper.GetCode(_currentExpression) == -2)
						{
							// For code -2 the right operand may take a property only after the
							// left operand has text.
							_sourcePropertyButton.Enabled = (exprControl.ActiveCheckedButton == exprControl.OperandControls[0] || (exprControl.ActiveCheckedButton == exprControl.OperandControls[2] && !string.IsNullOrEmpty(exprControl.OperandControls[0].Text)));
							if (exprControl.ActiveCheckedButton == exprControl.OperandControls[2])
							{
								propertyType &= GetFilterByFirstOperand(0);
							}
						}
						else
						{
							_sourcePropertyButton.Enabled = true;
						}
						UpdatePropertyMenu(sourcePropertyContextMenuStrip.Items, propertyType);
						UpdatePropertyMenu(destPropertyContextMenuStrip.Items, propertyType);
						UpdatePropertyMenu(reportParametersContextMenu.Items, propertyType);
					}
					else
					{
						_sourcePropertyButton.Enabled = false;
					}
					// The parent property button always matches the property button in this
					// branch.
					_destPropertyButton.Enabled = _sourcePropertyButton.Enabled;
					if (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.MULTY_OPERATION_CODE)
					{
						// Insert applies only on operand slots, which are the even indices. Remove
						// needs more than one control.
						_multiInsertButton.Enabled = (exprControl.ActiveIndex % 2 == 0);
						_multiRemoveButton.Enabled = (exprControl.OperandControls.Length > 1);
					}
					// The array property button stays disabled in this branch.
					_arrayPropertyButton.Enabled = false;
					_parametersButton.Enabled = (parametersContextMenu.Items.Count != 0);
				}
			}
			else
			{
				// Nothing is selected, or an operation button is, so every operand tool is
				// disabled.
				_innerButton.Enabled = false;
				_constButton.Enabled = false;
				_sourcePropertyButton.Enabled = false;
				_destPropertyButton.Enabled = false;
				_hierarchyButton.Enabled = false;
				_parametersButton.Enabled = false;
				_multiInsertButton.Enabled = false;
				_multiRemoveButton.Enabled = false;
				_arrayPropertyButton.Enabled = false;
			}
			// Report parameters follow the same availability as properties.
			_reportParametersButton.Enabled = _sourcePropertyButton.Enabled;
			UpdateHelpPanel();
			UpdateToolbar();
		}

		/// <summary>
		/// Moves the selection to the next operand after an edit. For code -2 the order is slot 0,
		/// then slot 2, then none. For code -1 it jumps to slot 1. For multi expressions it moves
		/// +2 and clears after the last slot. For functions it advances to the next argument and
		/// clears at slot "code", which is the last one.
		/// </summary>
		private void MoveFocus()
		{
			int code = ExpressionHelper.GetCode(_currentExpression);
			if (code == -1)
			{
				if (exprControl.ActiveCheckedButton == null || exprControl.ActiveCheckedButton == exprControl.OperandControls[0])
				{
					// The unary operand sits at slot 1. From that slot the selection is cleared.
					exprControl.ActiveCheckedButton = exprControl.OperandControls[1];
				}
				else
				{
					exprControl.ActiveCheckedButton = null;
				}
			}
			else if (code == -2)
			{
				if (exprControl.ActiveCheckedButton == null || exprControl.ActiveCheckedButton == exprControl.OperandControls[1])
				{
					exprControl.ActiveCheckedButton = exprControl.OperandControls[0];
				}
				else if (exprControl.ActiveCheckedButton == exprControl.OperandControls[0])
				{
					exprControl.ActiveCheckedButton = exprControl.OperandControls[2];
				}
				else
				{
					exprControl.ActiveCheckedButton = null;
				}
			}
			else if (code == ExpressionHelper.COMMON_OPERATION_CODE || code == ExpressionHelper.EXT_FUNCTION_OPERATION_CODE)
			{
				if (exprControl.ActiveCheckedButton == null)
				{
					// A value expression has one slot, so the selection toggles between slot 0 and
					// none.
					exprControl.ActiveCheckedButton = exprControl.OperandControls[0];
				}
				else
				{
					exprControl.ActiveCheckedButton = null;
				}
			}
			else if (code == ExpressionHelper.MULTY_OPERATION_CODE)
			{
				int activeIndex = exprControl.ActiveIndex;
				if (exprControl.ActiveCheckedButton == null || activeIndex % 2 == 1)
				{
					// With nothing selected or an operation button selected, which is an odd slot,
					// the selection goes to the first operand.
					exprControl.ActiveCheckedButton = exprControl.OperandControls[0];
				}
				else if (activeIndex == exprControl.OperandControls.Length - 1)
				{
					exprControl.ActiveCheckedButton = null;
				}
				else
				{
					// For example, with 5 controls the selection goes from slot 0 to 2, then to 4,
					// then to none.
					exprControl.ActiveCheckedButton = exprControl.OperandControls[activeIndex + 2];
				}
			}
			else if (code > 0)
			{
				if (exprControl.ActiveCheckedButton == null || exprControl.ActiveCheckedButton == exprControl.OperandControls[0])
				{
					exprControl.ActiveCheckedButton = exprControl.OperandControls[1];
				}
				else if (exprControl.ActiveCheckedButton == exprControl.OperandControls[code])
				{
					// The last argument sits at slot code, because slot 0 is the function name.
					exprControl.ActiveCheckedButton = null;
				}
				else
				{
					// Otherwise the selection moves to the next argument slot.
					exprControl.ActiveCheckedButton = exprControl.OperandControls[exprControl.ActiveIndex + 1];
				}
			}
			else if (code == 0)
			{
				exprControl.ActiveCheckedButton = null;
			}
			// Placeholders are refreshed, because the narrowing of an empty operand can depend on
			// the selection.
			UpdateHelpButtons();
		}

		/// <summary>
		/// Rebuilds the panel so that nested sums and subtractions are wrapped in brackets. The
		/// operand buttons are collected first because Clear empties the panel. The previous
		/// selection is restored afterwards.
		/// </summary>
		private void UpdateBrackets()
		{
			if (_currentExpression.Type != typeof(MultyAddExpression) && _currentExpression.Type != typeof(MultyMulExpression) && _currentExpression.Type != typeof(SubOpExpression) && _currentExpression.Type != typeof(DivOpExpression))
			{
				return;
			}
			List<CheckBox> operandButtons = new List<CheckBox>(from c in exprControl.OperandControls
			where c != null
			select c);
			// Clear drops the selection, so it is saved here and restored at the end.
			ExpressionButton activeCheckedButton = exprControl.ActiveCheckedButton;
			exprControl.Clear();
			foreach (CheckBox checkBox in operandButtons)
			{
				if (_operands.ContainsKey(checkBox))
				{
					// Only nested sums and subtractions get brackets. For example, a - (b + c) is
					// shown with brackets, while a nested product is not.
					bool needsBrackets = _operands[checkBox] is MultyAddExpression || _operands[checkBox] is SubOpExpression;
					if (needsBrackets)
					{
						exprControl.Add(ExpressionPanelControl.CreateLabel("("));
					}
					exprControl.Add(checkBox);
					if (needsBrackets)
					{
						exprControl.Add(ExpressionPanelControl.CreateLabel(")"));
					}
				}
				else
				{
					// Operation buttons are put back without brackets.
					exprControl.Add(checkBox);
				}
			}
			exprControl.ActiveCheckedButton = activeCheckedButton;
		}

		private ExpressionButton CreateExpressionButton(CustomType expression)
		{
			// Operation buttons are white and show the display code. They never get an entry in
			// _operands.
			return exprControl.CreateCheckedButton(ExpressionHelper.GetDisplayOperationCode(expression), Color.White, null);
		}

		/// <summary>
		/// An empty operand shows the caption of its expected type in the help colour as a
		/// placeholder.
		/// </summary>
		private CheckBox CreateOperandButton(CustomType expression, Expression e, int index)
		{
			if (!e.IsEmpty())
			{
				// A filled operand shows its display form in this editor's context, with an image
				// for byte array constants.
				return exprControl.CreateCheckedButton(_expressionConverter.ExpressionSystemToDisplay(e, EntityTypes), Color.LightGray, this.GetImage(e));
			}
			// index is the argument index, not the control slot.
			string caption = ExpressionHelper.GetArgType(expression, index, InternalReturnType).GetCaption();
			return exprControl.CreateCheckedButton(caption, Color.LightGray, _helpColor, null);
		}

		/// <summary>
		/// The caller gives the display text, so it can be built in another context, such as a
		/// list's item types.
		/// </summary>
		private CheckBox CreateOperandButton(CustomType expression, Expression e, string displayExpr, int index)
		{
			if (!string.IsNullOrEmpty(displayExpr))
			{
				return exprControl.CreateCheckedButton(displayExpr, Color.LightGray, this.GetImage(e));
			}
			string caption = ExpressionHelper.GetArgType(expression, index, InternalReturnType).GetCaption();
			return exprControl.CreateCheckedButton(caption, Color.LightGray, _helpColor, null);
		}

		private void SetUnaryExpression(CustomType expression, Expression e)
		{
			CheckBox operationButton = CreateExpressionButton(expression);
			// The operation button comes first, so the operand lands at slot 1.
			CheckBox operandButton = CreateOperandButton(expression, e, 0);
			exprControl.Add(operationButton);
			exprControl.Add(operandButton);
			_operands.Add(operandButton, e);
		}

		private void SetBinaryExpression(CustomType expression, Expression left, Expression right)
		{
			CheckBox operationButton = CreateExpressionButton(expression);
			CheckBox leftOperandButton = CreateOperandButton(expression, left, 0);
			CheckBox rightOperandButton = CreateOperandButton(expression, right, 1);
			// Left operand, operation, right operand: slots 0, 1 and 2.
			exprControl.Add(leftOperandButton);
			exprControl.Add(operationButton);
			exprControl.Add(rightOperandButton);
			_operands.Add(leftOperandButton, left);
			_operands.Add(rightOperandButton, right);
			// A nested sum or subtraction is bracketed as soon as it is laid out.
			UpdateBrackets();
		}

		private void SetFunctionExpression(CustomType expression, params Expression[] e)
		{
			CheckBox checkBox = CreateExpressionButton(expression);
			CheckBox[] array = new CheckBox[e.Length];
			for (int i = 0; i < e.Length; i++)
			{
				// Arguments are shown in this editor's context by default.
				EntityTypeContext entityTypes = EntityTypes;
				// The item argument of list functions is displayed in the context of the list item
				// types from argument 0.
				if (e[0] is IListDefinitionExpression && ((((_currentExpression.Type.IsSubclassOf(typeof(ListBaseDoubleFunction)) || _currentExpression.Type.IsSubclassOf(typeof(ListBaseTripleFunction))) && i == 1) || (_currentExpression.Type == typeof(ListToDescriptionFunction) && i == 3))))
				{
					entityTypes = ((IListDefinitionExpression)e[0]).GetListItemTypes(EntityTypes, _entityManager);
				}
				else if (_currentExpression.Type == typeof(ValueFromChildFunction) && i == 2)
				{
					// The expression in argument 2 of ValueFromChild is shown in the context of
					// the child type held as a constant in argument 1.
					ConstantExpression constantExpression;
					if ((constantExpression = (e[1] as ConstantExpression)) != null)
					{
						object childTypeValue = constantExpression.Value;
						IConstantExpressionWrapper constantExpressionWrapper;
						if ((constantExpressionWrapper = (childTypeValue as IConstantExpressionWrapper)) != null)
						{
							childTypeValue = constantExpressionWrapper.GetValue(_entityManager, _dataStructService.GetModel(), _entityIconTable);
						}
						// The constant is expected to hold an EntityType, either directly or
						// through a wrapper.
						entityTypes = new EntityTypeContext((EntityType)childTypeValue);
						string childDisplayExpr = _expressionConverter.ExpressionSystemToDisplay(e[i], entityTypes);
						array[i] = CreateOperandButton(expression, e[i], childDisplayExpr, i);
						// The button is already made with the child context, so the default
						// display below is skipped.
						continue;
					}
				}
				string displayExpr = _expressionConverter.ExpressionSystemToDisplay(e[i], entityTypes);
				array[i] = CreateOperandButton(expression, e[i], displayExpr, i);
			}
			// Layout: name button, "(", arguments separated by ",", ")". The first argument
			// therefore sits at operand slot 1, after the name button.
			exprControl.Add(checkBox);
			exprControl.Add(ExpressionPanelControl.CreateLabel("("));
			for (int j = 0; j < e.Length; j++)
			{
				if (j != 0)
				{
					exprControl.Add(ExpressionPanelControl.CreateLabel(","));
				}
				exprControl.Add(array[j]);
				// Arguments are registered as operands in order, so OperandControls[j + 1] holds
				// argument j.
				_operands.Add(array[j], e[j]);
			}
			exprControl.Add(ExpressionPanelControl.CreateLabel(")"));
		}

		private void SetArrayFunctionExpression(CustomType expression, params Expression[] e)
		{
			// Same layout as SetFunctionExpression. Only the context used to display the arguments
			// differs.
			CheckBox checkBox = CreateExpressionButton(expression);
			CheckBox[] array = new CheckBox[e.Length];
			for (int i = 0; i < e.Length; i++)
			{
				EntityTypeContext entityTypes = EntityTypes;
				// The condition of CreateArrayByConditionFunction is displayed in the context of
				// the entity type named by argument 0, nested in the outer context.
				if (expression.Type == typeof(CreateArrayByConditionFunction))
				{
					AggregateTypeArgumentExpression aggregateTypeArgumentExpression;
					if ((aggregateTypeArgumentExpression = (e[0] as AggregateTypeArgumentExpression)) != null)
					{
						EntityType type = _dataStructService.GetModel().GetEntityType(aggregateTypeArgumentExpression.Argument);
						// The named type becomes the inner context, and the outer context stays
						// reachable through it.
						entityTypes = new EntityTypeContext(type, entityTypes);
					}
				}
				string displayExpr = _expressionConverter.ExpressionSystemToDisplay(e[i], entityTypes);
				array[i] = CreateOperandButton(expression, e[i], displayExpr, i);
			}
			exprControl.Add(checkBox);
			exprControl.Add(ExpressionPanelControl.CreateLabel("("));
			for (int j = 0; j < e.Length; j++)
			{
				if (j != 0)
				{
					exprControl.Add(ExpressionPanelControl.CreateLabel(","));
				}
				exprControl.Add(array[j]);
				_operands.Add(array[j], e[j]);
			}
			exprControl.Add(ExpressionPanelControl.CreateLabel(")"));
		}

		private void SetValueExpression(CustomType expression, Expression e)
		{
			// A single operand at slot 0, with no operation button.
			CheckBox checkBox = CreateOperandButton(expression, e, 0);
			exprControl.Add(checkBox);
			_operands.Add(checkBox, e);
		}

		private void SetMultyExpression(CustomType expression, params Expression[] e)
		{
			for (int i = 0; i < e.Length; i++)
			{
				// For three operands the layout is operand, operation, operand, operation,
				// operand.
				CheckBox checkBox = CreateOperandButton(expression, e[i], i);
				exprControl.Add(checkBox);
				_operands.Add(checkBox, e[i]);
				// An operation button sits between operands but none after the last, so operands
				// stay at even slots.
				if (i != e.Length - 1)
				{
					CheckBox button = CreateExpressionButton(expression);
					exprControl.Add(button);
				}
			}
			UpdateBrackets();
		}

		private void copyButton_Click(object sender, EventArgs e)
		{
			// Copying runs the full validation first. An invalid expression shows its error and
			// nothing is copied.
			if (GetExpression() != null && !GetExpression().IsEmpty() && GetAcceptDialogResult() == System.Windows.Forms.DialogResult.OK)
			{
				// The return type is stored with the text, so the paste list of each editor can
				// keep only what fits its own type.
				ExpressionClipboard.Copy(GetExpression().ToString(), InternalReturnType);
			}
		}

		internal void UpdateToolbar()
		{
			// The paste list is rebuilt from scratch each time.
			pasteButton.DropDownItems.Clear();
			// GetPaste keeps the clipboard entries that parse and validate in this editor's
			// context and type.
			string[] paste = ExpressionClipboard.GetPaste(EntityTypes, InternalReturnType, _expressionParsing, _expressionValidator);
			pasteButton.Enabled = (paste.Length != 0);
			copyButton.Enabled = (GetExpression() != null && !GetExpression().IsEmpty());
			foreach (string text in paste)
			{
				// The menu shows the display form, while the Tag keeps the system form that a
				// paste parses.
				ToolStripItem toolStripItem = new ToolStripMenuItem(_expressionConverter.ExpressionSystemToDisplay(text, EntityTypes, InternalReturnType));
				toolStripItem.Tag = text;
				toolStripItem.Click += this.OnPasteMenuItemClick;
				pasteButton.DropDownItems.Add(toolStripItem);
			}
		}

		/// <summary>
		/// The clipboard event is shared by all editors, so a copy made in any of them refreshes
		/// this paste list.
		/// </summary>
		private void OnClipboardDataAdded(string text)
		{
			UpdateToolbar();
		}

		private void OnPasteMenuItemClick(object sender, EventArgs e)
		{
			// A paste replaces the whole expression, not just the selected operand.
			SetExpression(_expressionParsing.Parse((string)((ToolStripItem)sender).Tag));
		}

		public override void FillControlKeywords(Dictionary<Control, string> keywords)
		{
			// The help keyword maps this control to its help page.
			keywords.Add(this, "/html/passport.winExpressionEditor.html");
		}

		private void expressionMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem == null || toolStripMenuItem.Tag == null)
			{
				return;
			}
			// Every entry made by AddMenuItem holds a CustomType in its Tag.
			CustomType customType = (CustomType)toolStripMenuItem.Tag;
			// Choosing the current operation again changes nothing.
			if (customType == _currentExpression)
			{
				return;
			}
			if (customType == _emptyCustomType)
			{
				_operands.Clear();
				_currentExpression = customType;
				exprControl.Clear();
			}
			else if ((ExpressionHelper.GetCode(customType) == -2 && ExpressionHelper.GetCode(_currentExpression) == -2 && ExpressionHelper.GetCategory(customType) == ExpressionHelper.GetCategory(_currentExpression)) || (ExpressionHelper.GetCategory(customType) == ExpressionCategory.Tree && ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Tree) || (ExpressionHelper.GetCategory(customType) == ExpressionCategory.Aggregate && ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Aggregate) || (ExpressionHelper.GetCategory(customType) == ExpressionCategory.Tree && ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Default) || (ExpressionHelper.GetCategory(customType) == ExpressionCategory.Default && ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Tree && exprControl.OperandControls.Length == 3))
			{
				// Switching between compatible operations keeps the operands: binary to binary of
				// the same category, tree to tree, aggregate to aggregate, default to tree, and
				// tree to default when there are 3 slots.
				_currentExpression = customType;
				// Only the operation buttons at odd slots are relabelled. For a binary operation
				// that is slot 1, and for a multi expression slots 1, 3 and so on.
				for (int i = 1; i < exprControl.OperandControls.Length; i += 2)
				{
					exprControl.OperandControls[i].Text = ExpressionHelper.GetDisplayOperationCode(_currentExpression);
					exprControl.SetControlTextAndFit(exprControl.OperandControls[i]);
				}
			}
			else
			{
				_operands.Clear();
				_currentExpression = customType;
				exprControl.Clear();
				int code = ExpressionHelper.GetCode(_currentExpression);
				if (code == -1)
				{
					SetUnaryExpression(_currentExpression, Expression.Empty);
				}
				else if (code == -2)
				{
					SetBinaryExpression(_currentExpression, Expression.Empty, Expression.Empty);
				}
				else if (code == ExpressionHelper.COMMON_OPERATION_CODE || code == ExpressionHelper.EXT_FUNCTION_OPERATION_CODE)
				{
					SetValueExpression(_currentExpression, Expression.Empty);
				}
				else if (code == ExpressionHelper.MULTY_OPERATION_CODE)
				{
					// A new multi expression starts with two empty operands and one operation
					// button.
					SetMultyExpression(_currentExpression, new Expression[]
					{
						Expression.Empty,
						Expression.Empty
					});
				}
				else if (code >= 0)
				{
					// The default argument list is rebuilt when the argument count changes, when it
					// holds function-specific defaults, or when the new function needs its own.
					if (_functionArgList.Count != ExpressionHelper.GetCode(_currentExpression) || _functionArgList.Any((Expression a) => !a.IsEmpty()) || _currentExpression.Type == typeof(InListFunction) || _currentExpression.Type == typeof(CreateArrayByConditionFunction))
					{
						_functionArgList.Clear();
						// One entry per argument. InList and CreateArrayByCondition get their
						// special defaults, and the rest are empty.
						for (int j = 0; j < ExpressionHelper.GetCode(_currentExpression); j++)
						{
							// InList needs a list placeholder as argument 1.
							// CreateArrayByCondition gets the requested element type name, if
							// there is one, and a true condition.
							if (_currentExpression.Type == typeof(InListFunction) && j == 1)
							{
								_functionArgList.Add(new MultyListExpression(new Expression[]
								{
									Expression.Empty
								}));
							}
							else if (_currentExpression.Type == typeof(CreateArrayByConditionFunction) && j == 0 && !ExpressionType.IsEmpty(InternalReturnType.ArrayType) && InternalReturnType.ArrayType.Any<EntityType>())
							{
								// Uses the first element type of the requested array type.
								_functionArgList.Add(new AggregateTypeArgumentExpression(InternalReturnType.ArrayType.First<EntityType>().Name));
							}
							else if (_currentExpression.Type == typeof(CreateArrayByConditionFunction) && j == 1)
							{
								_functionArgList.Add(Expression.Constant(true));
							}
							else
							{
								_functionArgList.Add(Expression.Empty);
							}
						}
					}
					// The list is copied into an array, and its entries become the new operands.
					SetFunctionExpression(_currentExpression, _functionArgList.ToArray());
				}
			}
			// The multi buttons are shown only for multi expressions.
			_multiAddButton.Visible = (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.MULTY_OPERATION_CODE);
			_multiInsertButton.Visible = (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.MULTY_OPERATION_CODE);
			_multiRemoveButton.Visible = (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.MULTY_OPERATION_CODE);
			_arrayPropertyButton.Visible = false;
			// The selection is cleared, so MoveFocus selects the first operand of the new
			// operation.
			exprControl.ActiveCheckedButton = null;
			MoveFocus();
			UpdateHelpPanel();
			UpdateToolbar();
		}

		private void buttonExpression_Click(object sender, EventArgs e)
		{
			// The menu opens at the right edge of the button.
			expressionContextMenu.Show(_expressionButton, new Point(_expressionButton.Width, 0));
		}

		/// <summary>
		/// Stores the expression for the selected operand and updates its text. A button must be
		/// selected. Empty display text falls back to the placeholder caption in the help colour.
		/// </summary>
		private void UpdateExpression(Expression expression, string displayString = null)
		{
			// A button must be selected, because the expression is stored under it.
			_operands[exprControl.ActiveCheckedButton] = expression;
			EntityTypeContext entityTypeContext = EntityTypes;
			// The item argument is displayed in the context of the list item types, the same as
			// when it was built.
			if ((((_currentExpression.Type.IsSubclassOf(typeof(ListBaseDoubleFunction)) || _currentExpression.Type.IsSubclassOf(typeof(ListBaseTripleFunction))) && exprControl.ActiveIndex == 2) || (_currentExpression.Type == typeof(ListToDescriptionFunction) && exprControl.ActiveIndex == 4)) && _operands[exprControl.OperandControls[1]] is IListDefinitionExpression)
			{
				entityTypeContext = ((IListDefinitionExpression)_operands[exprControl.OperandControls[1]]).GetListItemTypes(EntityTypes, _entityManager);
			}
			else if (_currentExpression.Type == typeof(CreateArrayByConditionFunction) && exprControl.ActiveIndex == 2 && _operands[exprControl.OperandControls[1]] is AggregateTypeArgumentExpression)
			{
				EntityType type = _dataStructService.GetModel().GetEntityType(((AggregateTypeArgumentExpression)_operands[exprControl.OperandControls[1]]).Argument);
				entityTypeContext = new EntityTypeContext(type, entityTypeContext);
			}
			else if (_currentExpression.Type == typeof(ValueFromChildFunction) && exprControl.ActiveIndex == 3)
			{
				// The constant in slot 2 is cast to EntityType and used as the context of the
				// expression in slot 3.
				entityTypeContext = new EntityTypeContext((EntityType)((ConstantExpression)_operands[exprControl.OperandControls[2]]).Value);
			}
			if (displayString == null)
			{
				displayString = _expressionConverter.ExpressionSystemToDisplay(_operands[exprControl.ActiveCheckedButton], entityTypeContext);
			}
			Color empty = Color.Black;
			if (string.IsNullOrEmpty(displayString))
			{
				// An empty display falls back to the caption of the current argument's type.
				displayString = ExpressionHelper.GetArgType(_currentExpression, GetCurrentOperand(), InternalReturnType).GetCaption();
				empty = _helpColor;
			}
			// The button keeps its background, and the text colour turns to the help colour for a
			// placeholder.
			exprControl.SetControlTextAndFit(exprControl.ActiveCheckedButton, displayString, exprControl.ActiveCheckedButton.BackColor, empty, this.GetImage(expression));
		}

		/// <summary>
		/// Only constants holding a byte array get an image. Everything else shows no image.
		/// </summary>
		private Image GetImage(Expression expression)
		{
			ConstantExpression constantExpression = expression as ConstantExpression;
			if (constantExpression == null)
			{
				return null;
			}
			byte[] array = constantExpression.Value as byte[];
			if (array != null)
			{
				return Dalritor.Core.Common.ImageHelper.GetImage(array);
			}
			return null;
		}

		/// <summary>
		/// Opens the nested editor that fits the operation and slot: a list builder, a pattern
		/// editor, an item or condition editor, a child value editor, a switch editor or a plain
		/// nested editor. On OK the selected operand is replaced.
		/// </summary>
		private void buttonInner_Click(object sender, EventArgs e)
		{
			if (!_operands.ContainsKey(exprControl.ActiveCheckedButton))
			{
				return;
			}
			// Narrowed by the first operand in the same way as for constants.
			ExpressionType expressionType = GetActiveButtonArgType();
			if (ExpressionHelper.GetCode(_currentExpression) == -2 && exprControl.ActiveCheckedButton == exprControl.OperandControls[2] && _operands[exprControl.OperandControls[0]] != Expression.Empty)
			{
				expressionType &= GetFilterByFirstOperand(0);
			}
			else if ((_currentExpression.Type == typeof(MultyAddExpression) || _currentExpression.Type == typeof(MultyMulExpression)) && exprControl.ActiveIndex != 0 && _operands[exprControl.OperandControls[0]] != Expression.Empty)
			{
				expressionType &= GetFilterByFirstOperand(0);
			}
			if (!ExpressionType.IsEmpty(expressionType.ListType))
			{
				using (CreateListFunctionEditorForm createListFunctionEditorForm = new CreateListFunctionEditorForm(_uiApplicationService, _dataStructService, _expressionEditorControlsFactory, _expressionConverter, _formManager, _entityManager))
				{
					// Previous and next list functions set a flag on the form.
					createListFunctionEditorForm.IsPrevNextFilter = (_currentExpression.Type == typeof(ListPrevFunction) || _currentExpression.Type == typeof(ListNextFunction));
					Expression expression = _operands[exprControl.ActiveCheckedButton];
					createListFunctionEditorForm.AllowReportParameters = AllowReportParameters;
					createListFunctionEditorForm.IsDefaultValueExpression = IsDefaultValueExpression;
					createListFunctionEditorForm.EntityTypes = EntityTypes;
					createListFunctionEditorForm.ResultType = expressionType;
					createListFunctionEditorForm.Expression = expression;
					// The old item type is remembered, so dependent arguments can be reset if the
					// list changes.
					EntityType oldItemType = null;
					if (expression is IListDefinitionExpression)
					{
						// The item type is measured against the context's This type.
						oldItemType = ((IListDefinitionExpression)expression).GetListItemType(EntityTypes.This);
					}
					if (createListFunctionEditorForm.ShowDalritorDialog(_formManager) == DalritorDialogResult.OK)
					{
						expression = createListFunctionEditorForm.Expression;
						UpdateExpression(expression, null);
						// A different item type makes later arguments, which refer to the old
						// items, invalid. They are cleared from slot 2 onward.
						if (expression is IListDefinitionExpression && oldItemType != ((IListDefinitionExpression)expression).GetListItemType(EntityTypes.This))
						{
							ClearArguments(2);
						}
						MoveFocus();
						UpdateBrackets();
						UpdateToolbar();
						// The trailing brackets and toolbar updates have already run here, so the
						// method returns early.
						return;
					}
				}
			}
			else if (_currentExpression.Type == typeof(PatternFunction) && exprControl.ActiveCheckedButton == exprControl.OperandControls[1])
			{
				using (StringExpressionEditorControl stringExpressionEditorControl = StringExpressionEditorControl.CreatePatternEditorControl(EntityTypes.This, _uiApplicationService, _expressionEvaluator, _expressionParsing, _formManager, _entityManager, _expressionConverter, _entityIconTable))
				{
					ConstantExpression constantExpression = _operands[exprControl.ActiveCheckedButton] as ConstantExpression;
					string expressionString = string.Empty;
					if (constantExpression != null && constantExpression.Value is string)
					{
						expressionString = (string)constantExpression.Value;
					}
					stringExpressionEditorControl.ExpressionString = expressionString;
					// Only OK replaces the operand. A cancel leaves it and falls through to the
					// trailing updates.
					if (((BaseExpressionEditorControl)stringExpressionEditorControl).ShowDialog(null) == DalritorDialogResult.OK)
					{
						expressionString = stringExpressionEditorControl.ExpressionString;
						ConstantExpression newConstantExpression = new ConstantExpression(expressionString);
						UpdateExpression(newConstantExpression, _expressionConverter.ExpressionSystemToDisplay(newConstantExpression, EntityTypes));
						MoveFocus();
						UpdateBrackets();
						UpdateToolbar();
						return;
					}
				}
			}
			else if (((_currentExpression.Type.IsSubclassOf(typeof(ListBaseDoubleFunction)) || _currentExpression.Type.IsSubclassOf(typeof(ListBaseTripleFunction))) && exprControl.ActiveIndex == 2) || (_currentExpression.Type == typeof(ListToDescriptionFunction) && exprControl.ActiveIndex == 4))
			{
				Expression expression = _operands[exprControl.ActiveCheckedButton];
				// ListToDescriptionFunction needs a list expression here. Any other value is
				// replaced by an empty list.
				if (!(expression is MultyListExpression) && _currentExpression.Type == typeof(ListToDescriptionFunction))
				{
					expression = new MultyListExpression(new Expression[]
					{
						Expression.Empty
					});
				}
				// The button is enabled only when slot 1 holds a list definition, so this cast
				// rests on that check.
				IListDefinitionExpression listDefinitionExpression = (IListDefinitionExpression)_operands[exprControl.OperandControls[1]];
				using (ExpressionEditorControl expressionEditorControl = (ExpressionEditorControl)this.CreateInnerExpressionEditorControl(listDefinitionExpression.GetListItemTypes(EntityTypes, _entityManager), true))
				{
					expressionEditorControl.IsPropertiesHidden = false;
					expressionEditorControl.ReturnType = expressionType;
					expressionEditorControl.SetExpression(expression);
					if (expression is MultyListExpression)
					{
						// Type selection is turned off, so the list stays a list.
						expressionEditorControl.ExpressionTypeSelectEnabled = false;
					}
					if (expressionEditorControl.ShowDialog(null) == DalritorDialogResult.OK)
					{
						UpdateExpression(expressionEditorControl.GetExpression(), null);
						MoveFocus();
						UpdateBrackets();
						UpdateToolbar();
						return;
					}
				}
			}
			else if (_currentExpression.Type == typeof(CreateArrayByConditionFunction))
			{
				// Enabled only when slot 1 holds the type name, so this cast rests on that check.
				AggregateTypeArgumentExpression aggregateTypeArgumentExpression = (AggregateTypeArgumentExpression)_operands[exprControl.OperandControls[1]];
				EntityTypeContext entityTypeContext = new EntityTypeContext(_dataStructService.GetModel().GetEntityType(aggregateTypeArgumentExpression.Argument), EntityTypes);
				using (ExpressionEditorControl expressionEditorControl = (ExpressionEditorControl)this.CreateInnerExpressionEditorControl(entityTypeContext, false))
				{
					expressionEditorControl.IsPropertiesHidden = false;
					expressionEditorControl.ReturnType = expressionType;
					expressionEditorControl.SetExpression(_operands[exprControl.ActiveCheckedButton]);
					if (_operands[exprControl.ActiveCheckedButton] is MultyListExpression)
					{
						expressionEditorControl.ExpressionTypeSelectEnabled = false;
					}
					if (expressionEditorControl.ShowDialog(null) == DalritorDialogResult.OK)
					{
						UpdateExpression(expressionEditorControl.GetExpression(), null);
						MoveFocus();
						UpdateBrackets();
						UpdateToolbar();
						return;
					}
				}
			}
			else if (_currentExpression.Type == typeof(ValueFromChildFunction) && exprControl.ActiveIndex == 3)
			{
				EntityTypeContext entityTypes = new EntityTypeContext((EntityType)((ConstantExpression)_operands[exprControl.OperandControls[2]]).Value);
				// Made directly through the factory, not through
				// CreateInnerExpressionEditorControl, and disposed explicitly after the dialog.
				ExpressionEditorControl expressionEditorControl = (ExpressionEditorControl)_expressionEditorControlsFactory.CreateExpressionEditorControl(entityTypes, false, AllowReportParameters, null);
				expressionEditorControl.IsInnerEditor = true;
				expressionEditorControl.ReturnType = expressionType;
				Expression expression = _operands[exprControl.ActiveCheckedButton];
				// The nested editor always starts from a value expression, so an empty argument
				// becomes a null constant.
				if (expression == null || expression is EmptyExpression)
				{
					expression = Expression.Constant(null);
				}
				expressionEditorControl.SetExpression(expression);
				// The nested editor only allows picking a property.
				expressionEditorControl.DisableNonPropertyButtons();
				if (expressionEditorControl.ShowDialog(null) == DalritorDialogResult.OK)
				{
					UpdateExpression(expressionEditorControl.GetExpression(), null);
					MoveFocus();
				}
				expressionEditorControl.Dispose();
			}
			else if (_currentExpression.Type == typeof(SwitchFunction) || _currentExpression.Type == typeof(SwitchSearchFunction))
			{
				using (SwitchFunctionEditorForm switchFunctionEditorForm = new SwitchFunctionEditorForm(_uiApplicationService, _dataStructService, _expressionEditorControlsFactory, _entityManager, _expressionEvaluator, _expressionParsing, _expressionConverter, _formManager))
				{
					// The current switch expression, the function type, the requested type and the
					// context are passed to the form.
					switchFunctionEditorForm.Init(_operands[exprControl.ActiveCheckedButton] as FunctionExpression, _currentExpression.Type, InternalReturnType, EntityTypes);
					if (switchFunctionEditorForm.ShowDalritorDialog(_formManager) == DalritorDialogResult.OK)
					{
						UpdateExpression(switchFunctionEditorForm.Result, null);
						MoveFocus();
					}
				}
			}
			else
			{
				using (ExpressionEditorControl expressionEditorControl = (ExpressionEditorControl)this.CreateInnerExpressionEditorControl())
				{
					Expression value;
					if (_currentExpression.Type == typeof(InListFunction) && exprControl.ActiveIndex == 2)
					{
						// InList's list is limited to types compatible with the first argument,
						// which sits at slot 1.
						expressionType &= GetFilterByFirstOperand(1);
						value = new MultyListExpression(new Expression[]
						{
							Expression.Empty
						});
						expressionEditorControl.ExpressionTypeSelectEnabled = false;
					}
					else
					{
						value = Expression.Empty;
					}
					expressionEditorControl.IsState = IsState;
					expressionEditorControl.ReturnType = expressionType;
					// A plain value operand is not opened in the nested editor. The editor starts
					// from the default value instead.
					expressionEditorControl.SetExpression((ExpressionHelper.GetCode(_operands[exprControl.ActiveCheckedButton].GetCustomType()) != ExpressionHelper.COMMON_OPERATION_CODE) ? _operands[exprControl.ActiveCheckedButton] : value);
					if (expressionEditorControl.ShowDialog(null) == DalritorDialogResult.OK)
					{
						UpdateExpression(expressionEditorControl.GetExpression(), null);
						MoveFocus();
					}
				}
			}
			// Runs after every case except those that returned early.
			UpdateBrackets();
			UpdateToolbar();
		}

		/// <summary>
		/// Type allowed for later operands based on the operand at firstIndex. Group operations
		/// disable constants for arrays. Non-numbers keep their own type. Numbers widen to the
		/// return type for default and tree operations and to any number otherwise.
		/// </summary>
		private ExpressionType GetFilterByFirstOperand(int firstIndex = 0)
		{
			// For example, when the first operand is a string property, no number type is present
			// and the string type is returned, so later operands are limited to strings.
			ExpressionType possibleType = ExpressionHelper.GetPossibleType(_operands[exprControl.OperandControls[firstIndex]], EntityTypes);
			if (ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Group && !ExpressionType.IsEmpty(possibleType & ExpressionHelper.EntityArrayType))
			{
				// DisableConstant is added, so constants are refused for the later operands.
				return possibleType | ExpressionType.DisableConstant;
			}
			if (ExpressionType.IsEmpty(possibleType & ExpressionHelper.NumberType))
			{
				return possibleType;
			}
			if (ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Default || ExpressionHelper.GetCategory(_currentExpression) == ExpressionCategory.Tree)
			{
				return InternalReturnType;
			}
			return ExpressionHelper.NumberType;
		}

		private void buttonSourceProperty_Click(object sender, EventArgs e)
		{
			// Each menu opens at the right edge of its button.
			sourcePropertyContextMenuStrip.Show(_sourcePropertyButton, new Point(_sourcePropertyButton.Width, 0));
		}

		private void buttonDestProperty_Click(object sender, EventArgs e)
		{
			destPropertyContextMenuStrip.Show(_destPropertyButton, new Point(_destPropertyButton.Width, 0));
		}

		private void arrayPropertyButton_Click(object sender, EventArgs e)
		{
			arrayPropertyContextMenuStrip.Show(_arrayPropertyButton, new Point(_arrayPropertyButton.Width, 0));
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			if (exprControl.ActiveCheckedButton != null && _operands.ContainsKey(exprControl.ActiveCheckedButton))
			{
				// InList's list argument is reset to an empty list, not to Empty, so its shape is
				// kept.
				Expression value = Expression.Empty;
				// The list argument of InList sits at slot 2.
				if (_currentExpression.Type == typeof(InListFunction) && exprControl.ActiveIndex == 2)
				{
					value = new MultyListExpression(new Expression[]
					{
						Expression.Empty
					});
				}
				// The placeholder is shown through UpdateExpression.
				UpdateExpression(value, null);
			}
			else
			{
				// With no operand selected, Clear removes the whole expression.
				_operands.Clear();
				_currentExpression = _emptyCustomType;
				exprControl.Clear();
				_multiAddButton.Visible = false;
				_multiInsertButton.Visible = false;
				_multiRemoveButton.Visible = false;
				_arrayPropertyButton.Visible = false;
			}
			UpdateHelpPanel();
			UpdateToolbar();
		}

		/// <summary>
		/// Resets every operand from control slot fromIndex onward to its placeholder. The argument
		/// index is slot − 1 because of the function name button.
		/// </summary>
		private void ClearArguments(int fromIndex)
		{
			// For example, fromIndex 2 on a function with 3 arguments resets slots 2 and 3, which
			// are arguments 1 and 2.
			for (int i = fromIndex; i < exprControl.OperandControls.Length; i++)
			{
				Control key = exprControl.OperandControls[i];
				if (_operands.ContainsKey(key))
				{
					_operands[key] = Expression.Empty;
					string caption = ExpressionHelper.GetArgType(_currentExpression, i - 1, InternalReturnType).GetCaption();
					// A selection is needed here, because its background colour is reused for the
					// reset buttons.
					exprControl.SetControlTextAndFit(key, caption, exprControl.ActiveCheckedButton.BackColor, _helpColor, null);
				}
			}
		}

		private void hierarchyButton_Click(object sender, EventArgs e)
		{
			hierarchyContextMenu.Show(_hierarchyButton, new Point(_hierarchyButton.Width, 0));
		}

		private void parametersButton_Click(object sender, EventArgs e)
		{
			parametersContextMenu.Show(_parametersButton, new Point(_parametersButton.Width, 0));
		}

		private void reportParametersButton_Click(object sender, EventArgs e)
		{
			reportParametersContextMenu.Show(_reportParametersButton, new Point(_parametersButton.Width, 0));
		}

		internal void sourcePropertyContextMenuItem_Click(object sender, EventArgs e)
		{
			// Source items become parameters when the editor edits a default value.
			OnPropertyContextMenuItemClick(sender, e, true, IsDefaultValueExpression);
		}

		internal void destPropertyContextMenuItem_Click(object sender, EventArgs e)
		{
			// Destination items are never parameters and are always link parent references.
			OnPropertyContextMenuItemClick(sender, e, false, false);
		}

		private void reportParameterContextMenuItem_Click(object sender, EventArgs e)
		{
			// Report parameter items always become parameter references.
			OnPropertyContextMenuItemClick(sender, e, true, true);
		}

		/// <summary>
		/// Puts the chosen property into the active operand. Source items of a link filter refer to
		/// the link child and destination items to the link parent; parameter items (report
		/// parameters, and the source items of a default value expression) become parameter
		/// references.
		/// </summary>
		private void OnPropertyContextMenuItemClick(object sender, EventArgs e, bool isSource, bool isParameter)
		{
			// The sender is cast to a menu item.
			ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
			if (toolStripMenuItem == null)
			{
				return;
			}
			// Gray entries are incompatible and cannot be chosen.
			if (toolStripMenuItem.ForeColor == Color.Gray)
			{
				return;
			}
			// The panel writes the chosen text into the selected button and exposes the system
			// name. Parameter captions are passed as the prefix.
			exprControl.OnPropertyContextMenuItemClick(sender, e, isParameter ? ReportParameterPropertyExpression.ReportParameterCaption : string.Empty);
			string propertySystemName = exprControl.PropertySystemName;
			string containerPrefix = EntityPropertyExpression.ContainerObjectCaption + ".";
			Expression expression;
			if (isParameter)
			{
				expression = new ReportParameterPropertyExpression(propertySystemName);
			}
			else if (!isSource || _controlType == ControlType.LinkFilter)
			{
				// In a link filter, source items refer to the link child (isSource true) and
				// destination items to the link parent.
				expression = new LinkEntityPropertyExpression(propertySystemName, isSource);
			}
			else if (propertySystemName == EntityPropertyExpression.ContainerObjectCaption)
			{
				// "." stands for the container object itself.
				expression = new EntityPropertyExpression(".");
			}
			else if (propertySystemName.StartsWith(containerPrefix))
			{
				// For example, "<container caption>.Name" becomes "..Name".
				expression = new EntityPropertyExpression(".." + propertySystemName.Substring(containerPrefix.Length));
			}
			else if (propertySystemName.StartsWith("$ArrayContainer$"))
			{
				// The panel already gives the stored form of an array container property.
				expression = _expressionParsing.Parse(propertySystemName);
			}
			else
			{
				expression = new EntityPropertyExpression(propertySystemName);
			}
			// Stored directly, because the panel has already set the button text.
			_operands[exprControl.ActiveCheckedButton] = expression;
			MoveFocus();
			UpdateHelpPanel();
		}

		internal void arrayPropertyContextMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
			if (toolStripMenuItem == null)
			{
				return;
			}
			// Gray entries are incompatible and cannot be chosen.
			if (toolStripMenuItem.ForeColor == Color.Gray)
			{
				return;
			}
			exprControl.OnPropertyContextMenuItemClick(sender, e, string.Empty);
			// The chosen path is stored as an array property reference.
			_operands[exprControl.ActiveCheckedButton] = new ArrayEntityPropertyExpression(exprControl.PropertySystemName);
			MoveFocus();
			UpdateHelpPanel();
			arrayPropertyContextMenuStrip.Hide();
		}

		private void buttonMultyAdd_Click(object sender, EventArgs e)
		{
			// A new operation button and an empty operand are appended at the end.
			CheckBox operationButton = CreateExpressionButton(_currentExpression);
			exprControl.Add(operationButton);
			// The argument index of the new operand equals the number of existing operands.
			CheckBox operandButton = CreateOperandButton(_currentExpression, Expression.Empty, _operands.Count);
			exprControl.Add(operandButton);
			_operands.Add(operandButton, Expression.Empty);
			if (exprControl.ActiveCheckedButton != null && exprControl.ActiveIndex % 2 == 0)
			{
				// Remove is enabled only when an operand is selected.
				_multiRemoveButton.Enabled = true;
			}
			UpdateToolbar();
		}

		private void buttonMultyInsert_Click(object sender, EventArgs e)
		{
			int activeIndex = exprControl.ActiveIndex;
			CheckBox operationButton = CreateExpressionButton(_currentExpression);
			// Both inserts use the same index, so the operand ends up before its operation button.
			// Example: at slot 2 the order becomes operand, operation, then the old slot 2.
			exprControl.Insert(operationButton, activeIndex);
			// The argument index is activeIndex / 2, so slot 4 becomes argument 2.
			CheckBox operandButton = CreateOperandButton(_currentExpression, Expression.Empty, activeIndex / 2);
			exprControl.Insert(operandButton, activeIndex);
			_operands.Add(operandButton, Expression.Empty);
			if (exprControl.ActiveCheckedButton != null && activeIndex % 2 == 0)
			{
				_multiRemoveButton.Enabled = true;
			}
			UpdateToolbar();
		}

		private void buttonMultyRemove_Click(object sender, EventArgs e)
		{
			// At least one operand must remain. Operation buttons (odd slots) cannot be removed.
			if (exprControl.OperandControls.Length <= 1)
			{
				return;
			}
			int activeIndex = exprControl.ActiveIndex;
			if (activeIndex % 2 == 1)
			{
				return;
			}
			// The operand is removed from the map before its button leaves the panel.
			_operands.Remove(exprControl.ActiveCheckedButton);
			if (activeIndex == 0)
			{
				// The two removals are paired by BeginMultiRemoveControls and
				// EndMultiRemoveControls. EndMultiRemoveControls sits in finally, so it runs even
				// if a removal throws.
				exprControl.BeginMultiRemoveControls();
				try
				{
					// Removing the first operand also removes the operation button after it.
					// Otherwise the operation button before the operand goes.
					exprControl.RemoveAt(0);
					exprControl.RemoveAt(0);
				}
				finally
				{
					exprControl.EndMultiRemoveControls();
				}
				exprControl.ActiveCheckedButton = exprControl.OperandControls[0];
				return;
			}
			exprControl.BeginMultiRemoveControls();
			try
			{
				// For example, removing slot 4 of 7 controls takes out the operation at slot 3,
				// then the operand that moved into slot 3. The old slot 6 operand then sits at
				// slot 4.
				exprControl.RemoveAt(activeIndex - 1);
				exprControl.RemoveAt(activeIndex - 1);
			}
			finally
			{
				exprControl.EndMultiRemoveControls();
			}
			// Selects the operand that moved into the removed slot, or the new last operand.
			if (activeIndex < exprControl.OperandControls.Length)
			{
				exprControl.ActiveCheckedButton = exprControl.OperandControls[activeIndex];
				return;
			}
			exprControl.ActiveCheckedButton = exprControl.OperandControls[exprControl.OperandControls.Length - 1];
		}

		/// <summary>
		/// Returns the property in the left operand of a code -2 expression, so a constant on the
		/// right follows its restrictions. Returns null in all other cases.
		/// </summary>
		private IRuntimePropertyInfo GetPropertyInfoForRestrictions()
		{
			if (ExpressionHelper.GetCode(_currentExpression) == -2)
			{
				// The left operand of a binary expression is at slot 0.
				Expression expression = _operands[exprControl.OperandControls[0]];
				EntityPropertyExpression entityPropertyExpression = expression as EntityPropertyExpression;
				ValueFromChildFunction valueFromChildFunction = expression as ValueFromChildFunction;
				if (entityPropertyExpression != null)
				{
					return entityPropertyExpression.GetProperty(EntityTypes);
				}
				if (valueFromChildFunction != null)
				{
					// A value-from-child left operand supplies the property it reads.
					return valueFromChildFunction.GetProperty();
				}
			}
			return null;
		}

		/// <summary>
		/// The panel is built from the evaluator and parser fields, so the constructor assigns
		/// those fields before calling this. Layout and texts come from the control's resources.
		/// The tool buttons are not made here but in CreateButtons.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ExpressionEditorControl));
			expressionContextMenu = new ContextMenuStrip();
			sourcePropertyContextMenuStrip = new ContextMenuStrip();
			hierarchyContextMenu = new ContextMenuStrip();
			aggregateContextMenu = new ContextMenuStrip();
			parametersContextMenu = new ContextMenuStrip();
			exprControl = new ExpressionPanelControl(_expressionEvaluator, _expressionParsing);
			destPropertyContextMenuStrip = new ContextMenuStrip();
			arrayPropertyContextMenuStrip = new ContextMenuStrip();
			toolbar = new ToolStrip();
			copyButton = new ToolStripButton();
			pasteButton = new ToolStripDropDownButton();
			helpPanel = new Panel();
			label2 = new Label();
			descriptionHelpBox = new UltraFormattedTextEditor();
			label1 = new Label();
			expressionHelpBox = new UltraTextEditor();
			reportParametersContextMenu = new ContextMenuStrip();
			toolbar.SuspendLayout();
			helpPanel.SuspendLayout();
			((ISupportInitialize)expressionHelpBox).BeginInit();
			SuspendLayout();
			componentResourceManager.ApplyResources(expressionContextMenu, "expressionContextMenu");
			expressionContextMenu.Name = "expressionContextMenu";
			componentResourceManager.ApplyResources(sourcePropertyContextMenuStrip, "sourcePropertyContextMenuStrip");
			sourcePropertyContextMenuStrip.Name = "sourcePropertyContextMenuStrip";
			componentResourceManager.ApplyResources(hierarchyContextMenu, "hierarchyContextMenu");
			hierarchyContextMenu.Name = "hierarchyContextMenu";
			componentResourceManager.ApplyResources(aggregateContextMenu, "aggregateContextMenu");
			aggregateContextMenu.Name = "aggregateContextMenu";
			componentResourceManager.ApplyResources(parametersContextMenu, "parametersContextMenu");
			parametersContextMenu.Name = "parametersContextMenu";
			componentResourceManager.ApplyResources(exprControl, "exprControl");
			exprControl.Name = "exprControl";
			componentResourceManager.ApplyResources(destPropertyContextMenuStrip, "destPropertyContextMenuStrip");
			destPropertyContextMenuStrip.Name = "destPropertyContextMenuStrip";
			componentResourceManager.ApplyResources(arrayPropertyContextMenuStrip, "arrayPropertyContextMenuStrip");
			arrayPropertyContextMenuStrip.Name = "arrayPropertyContextMenuStrip";
			componentResourceManager.ApplyResources(toolbar, "toolbar");
			toolbar.Items.AddRange(new ToolStripItem[]
			{
				copyButton,
				pasteButton
			});
			toolbar.Name = "toolbar";
			componentResourceManager.ApplyResources(copyButton, "copyButton");
			copyButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			copyButton.Image = global::Dalritor.Common.Resource.Properties.Resources.copy_16;
			copyButton.Name = "copyButton";
			copyButton.Click += copyButton_Click;
			componentResourceManager.ApplyResources(pasteButton, "pasteButton");
			pasteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			pasteButton.Image = global::Dalritor.Common.Resource.Properties.Resources.paste_16;
			pasteButton.Name = "pasteButton";
			componentResourceManager.ApplyResources(helpPanel, "helpPanel");
			helpPanel.Controls.Add(label2);
			helpPanel.Controls.Add(descriptionHelpBox);
			helpPanel.Controls.Add(label1);
			helpPanel.Controls.Add(expressionHelpBox);
			helpPanel.Name = "helpPanel";
			componentResourceManager.ApplyResources(label2, "label2");
			label2.Name = "label2";
			componentResourceManager.ApplyResources(descriptionHelpBox, "descriptionHelpBox");
			descriptionHelpBox.Name = "descriptionHelpBox";
			descriptionHelpBox.ReadOnly = true;
			componentResourceManager.ApplyResources(label1, "label1");
			label1.Name = "label1";
			componentResourceManager.ApplyResources(expressionHelpBox, "expressionHelpBox");
			expressionHelpBox.Name = "expressionHelpBox";
			expressionHelpBox.ReadOnly = true;
			componentResourceManager.ApplyResources(reportParametersContextMenu, "reportParametersContextMenu");
			reportParametersContextMenu.Name = "parametersContextMenu";
			componentResourceManager.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(exprControl);
			Controls.Add(helpPanel);
			Controls.Add(toolbar);
			MinimumSize = new Size(680, 185);
			Name = "ExpressionEditorControl";
			toolbar.ResumeLayout(false);
			toolbar.PerformLayout();
			helpPanel.ResumeLayout(false);
			helpPanel.PerformLayout();
			((ISupportInitialize)expressionHelpBox).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private void UpdateHelpPanel()
		{
			// No operation means empty help.
			if (_currentExpression == null || _currentExpression.Type == null || _currentExpression.Type == typeof(EmptyExpression))
			{
				expressionHelpBox.Text = string.Empty;
				descriptionHelpBox.Text = string.Empty;
				return;
			}

			// The first label reads Function for function expressions and Operation for everything
			// else.
			if (_currentExpression.Type.IsSubclassOf(typeof(FunctionExpression)))
			{
				label1.Text = global::Dalritor.Common.Resource.Properties.Resources.Caption_Function;
			}
			else
			{
				label1.Text = global::Dalritor.Common.Resource.Properties.Resources.Caption_Operation;
			}

			// The value expression uses fixed help texts.
			if (ExpressionHelper.GetCode(_currentExpression) == ExpressionHelper.COMMON_OPERATION_CODE)
			{
				expressionHelpBox.Text = global::Dalritor.Common.Resource.Properties.Resources.ModelName_ExpressionName_Common;
				descriptionHelpBox.Value = "<h2>" + global::Dalritor.Common.Resource.Properties.Resources.ModeName_ExpressionDescription_Common + "</h2>";
				return;
			}

			// The name and descriptions come from the operation type's localized attributes.
			var attributes = _currentExpression.Type.GetCustomAttributes(true);
			var nameAttribute = attributes.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault();
			var descriptionAttribute = attributes.OfType<LocalizedDescriptionAttribute>().FirstOrDefault();
			var listDescriptionAttribute = attributes.OfType<LocalizedDescriptionListAttribute>().FirstOrDefault();

			int currentOperand = GetCurrentOperand();

			var description = new System.Text.StringBuilder();
			if (descriptionAttribute != null)
			{
				description.AppendLine("<h2>" + descriptionAttribute.Description + "</h2>");
			}
			if (listDescriptionAttribute != null)
			{
				// For example, with argument 1 selected, the second description line is shown in
				// bold.
				for (int i = 0; i < listDescriptionAttribute.DescriptionList.Length; i++)
				{
					string item = listDescriptionAttribute.DescriptionList[i];
					if (i == currentOperand)
					{
						item = "<b>" + item + "</b>";
					}
					description.AppendLine("<p>" + item + "</p>");
				}
			}
			// Without a name attribute, the name box is left empty.
			expressionHelpBox.Text = nameAttribute != null ? nameAttribute.DisplayName : string.Empty;
			descriptionHelpBox.Value = description.ToString();
		}

		private void UpdateHelpButtons()
		{
			// Refreshes the placeholders and tooltips of empty operands. The tooltip keeps the
			// full caption, while the button text is cut to 48 characters plus "...".
			_helpToolTip.RemoveAll();
			// Only operands advance this index.
			int argumentIndex = 0;
			foreach (ExpressionButton expressionButton in exprControl.OperandControls)
			{
				// Only operands are counted, so this is the argument index, not the control slot.
				if (_operands.ContainsKey(expressionButton))
				{
					if (_operands[expressionButton].IsEmpty())
					{
						ExpressionType argType = ExpressionHelper.GetArgType(_currentExpression, argumentIndex, InternalReturnType);
						// The placeholder follows the same narrowing by the first operand as the
						// constant editor.
						if (ExpressionHelper.GetCode(_currentExpression) == -2 && exprControl.ActiveCheckedButton == exprControl.OperandControls[2])
						{
							argType &= GetFilterByFirstOperand(0);
						}
						else if ((_currentExpression.Type == typeof(MultyAddExpression) || _currentExpression.Type == typeof(MultyMulExpression)) && exprControl.ActiveIndex != 0 && _operands[exprControl.OperandControls[0]] != Expression.Empty)
						{
							argType &= GetFilterByFirstOperand(0);
						}
						string caption = argType.GetCaption();
						_helpToolTip.SetToolTip(expressionButton, caption);
						if (caption.Length > MAX_HELP_BUTTON_TEXT_LENGTH)
						{
							caption = caption.Substring(0, MAX_HELP_BUTTON_TEXT_LENGTH) + "...";
						}
						// For example, a 60-character caption is shown as its first 48 characters
						// plus "...".
						exprControl.SetControlTextAndFit(expressionButton, caption, Color.LightGray, _helpColor, null);
					}
					argumentIndex++;
				}
			}
		}

		/// <summary>
		/// Collects visible array properties whose element type exists in the model.
		/// </summary>
		private static void GetArrayData(EntityType entityType, List<IRuntimePropertyInfo> result)
		{
			// Non-system properties are read sorted by caption.
			foreach (IRuntimePropertyInfo runtimePropertyInfo in entityType.GetSortedByCaptionProperties().GetNonSystemProperties())
			{
				if (runtimePropertyInfo.IsArrayTypeProperty() && entityType.Model.GetEntityType(runtimePropertyInfo.GetArrayEntityTypeName()) != null)
				{
					result.Add(runtimePropertyInfo);
				}
			}
		}

		private void FillStandartFunctions()
		{
			// The Value entry chooses a plain value or property expression, built through
			// ConstantExpression's CustomType.
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Value, typeof(ConstantExpression));
			expressionContextMenu.Items.Add(new ToolStripSeparator());
			AddMenuItem(expressionContextMenu.Items, AndOpExpression.DisplayOperationCode, typeof(MultyAndExpression));
			AddMenuItem(expressionContextMenu.Items, OrOpExpression.DisplayOperationCode, typeof(MultyOrExpression));
			AddMenuItem(expressionContextMenu.Items, NotOpExpression.DisplayOperationCode, typeof(NotOpExpression));
			expressionContextMenu.Items.Add(new ToolStripSeparator());
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Equal, typeof(EqualOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_NotEqual, typeof(NotEqualOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Greater, typeof(MoreOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Lower, typeof(LessOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_GreaterOrEqual, typeof(MoreOrEqualOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_LowerOrEqual, typeof(LessOrEqualOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Add, typeof(MultyAddExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_ConcatString, typeof(MultyConcatStringExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Sub, typeof(SubOpExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Mul, typeof(MultyMulExpression));
			AddMenuItem(expressionContextMenu.Items, Resources.ExpressionEditorMenu_Div, typeof(DivOpExpression));
			expressionContextMenu.Items.Add(new ToolStripSeparator());
			// Functions go into their own submenu, made available or hidden by
			// UpdateExpressionMenu.
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Resources.ExpressionEditorMenu_Function);
			expressionContextMenu.Items.Add(toolStripMenuItem);
			AddMenuItem(toolStripMenuItem.DropDownItems, IfFunction.DisplayOperationCode, typeof(IfFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, NullCoalescingFunction.DisplayOperationCode, typeof(NullCoalescingFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, NotNullFunction.DisplayOperationCode, typeof(NotNullFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, NullFunction.DisplayOperationCode, typeof(NullFunction));
			// A reference is kept for IsPropertiesHidden and Dispose.
			_valueFromChildMenuItem = AddMenuItem(toolStripMenuItem.DropDownItems, ValueFromChildFunction.DisplayOperationCode, typeof(ValueFromChildFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, GetObjectLinkFunction.DisplayOperationCode, typeof(GetObjectLinkFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, SwitchFunction.DisplayOperationCode, typeof(SwitchFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, SwitchSearchFunction.DisplayOperationCode, typeof(SwitchSearchFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathAbsFunction.DisplayOperationCode, typeof(MathAbsFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathRoundFunction.DisplayOperationCode, typeof(MathRoundFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathSignFunction.DisplayOperationCode, typeof(MathSignFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathMinFunction.DisplayOperationCode, typeof(MathMinFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathMaxFunction.DisplayOperationCode, typeof(MathMaxFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathModFunction.DisplayOperationCode, typeof(MathModFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, MathPowerFunction.DisplayOperationCode, typeof(MathPowerFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DurationToSecondsExpression.DisplayOperationCode, typeof(DurationToSecondsExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, TimeSpanDaysFunction.DisplayOperationCode, typeof(TimeSpanDaysFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, TimeSpanHoursFunction.DisplayOperationCode, typeof(TimeSpanHoursFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, TimeSpanMinutesFunction.DisplayOperationCode, typeof(TimeSpanMinutesFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, TimeSpanSecondsFunction.DisplayOperationCode, typeof(TimeSpanSecondsFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ContainerFunction.DisplayOperationCode, typeof(ContainerFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, PropertyTypeFunction.DisplayOperationCode, typeof(PropertyTypeFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ObjectTypeFunction.DisplayOperationCode, typeof(ObjectTypeFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, FromModelFunction.DisplayOperationCode, typeof(FromModelFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, CurrentUserFunction.DisplayOperationCode, typeof(CurrentUserFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, IsUserInRoleFunction.DisplayOperationCode, typeof(IsUserInRoleFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, InListFunction.DisplayOperationCode, typeof(InListFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ArrayContainsFunction.DisplayOperationCode, typeof(ArrayContainsFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, CreateArrayByConditionFunction.DisplayOperationCode, typeof(CreateArrayByConditionFunction));
			// The string, date and file submenus are added after the Function submenu.
			FillStringFunctions();
			FillDateFunctions();
			FillFileFunctions();
		}

		internal void FillContainerProperties(ToolStripItemCollection items, EntityType containerType)
		{
			if (containerType != null)
			{
				// The container item is tagged with its EntityType, so UpdatePropertyMenu colours
				// it by that type.
				ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(EntityPropertyExpression.ContainerObjectCaption);
				toolStripMenuItem.Click += this.sourcePropertyContextMenuItem_Click;
				// The handler is registered with the panel as well.
				exprControl.ClickEventHandlers.Add(toolStripMenuItem, new EventHandler(this.sourcePropertyContextMenuItem_Click));
				toolStripMenuItem.Tag = containerType;
				items.Add(toolStripMenuItem);
				exprControl.FillProperties(toolStripMenuItem.DropDownItems, containerType, new EventHandler(sourcePropertyContextMenuItem_Click));
			}
		}

		internal void FillArrayContainerProperties(ToolStripItemCollection items, IEnumerable<EntityType> containerTypes)
		{
			// No container types means no menu entry.
			if (!containerTypes.Any<EntityType>())
			{
				return;
			}
			ToolStripItemCollection toolStripItemCollection = items;
			foreach (EntityType entityType in containerTypes)
			{
				ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(ArrayContainerPropertyExpression.ArrayContainerObjectCaption);
				toolStripMenuItem.Click += sourcePropertyContextMenuItem_Click;
				exprControl.ClickEventHandlers.Add(toolStripMenuItem, new EventHandler(sourcePropertyContextMenuItem_Click));
				toolStripMenuItem.Tag = entityType;
				// Each further container type is nested inside the previous one's submenu, not
				// added beside it.
				toolStripItemCollection.Insert(0, toolStripMenuItem);
				exprControl.FillProperties(toolStripMenuItem.DropDownItems, entityType, new EventHandler(this.sourcePropertyContextMenuItem_Click));
				toolStripItemCollection = toolStripMenuItem.DropDownItems;
			}
		}

		internal void FillReportParameters(ToolStripItemCollection items, EntityType reportParametersType)
		{
			// Report parameter items go to their own click handler, which makes parameter
			// references.
			exprControl.FillProperties(items, reportParametersType, reportParameterContextMenuItem_Click);
		}

		internal void FillProperties(ToolStripItemCollection items, EntityType entityType, EventHandler itemClick)
		{
			exprControl.FillProperties(items, entityType, itemClick);
		}

		internal void AddThisProperty(ToolStripItemCollection items, EntityType entityType, EventHandler itemClick)
		{
			exprControl.AddThisProperty(items, entityType, itemClick);
		}

		internal void FillArrayProperties(ToolStripItemCollection items, EntityType entityType, EventHandler itemClick)
		{
			// Array items are tagged with their property, and their submenus list the properties
			// of the element type.
			foreach (IRuntimePropertyInfo runtimePropertyInfo in entityType.GetSortedByCaptionProperties().Where((IRuntimePropertyInfo p) => !p.GetIsSystemOnly() && p.IsArrayTypeProperty()))
			{
				ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(runtimePropertyInfo.GetCaption());
				toolStripMenuItem.Tag = runtimePropertyInfo;
				items.Add(toolStripMenuItem);
				exprControl.FillProperties(toolStripMenuItem.DropDownItems, runtimePropertyInfo.GetArrayElementType(), itemClick);
			}
		}

		internal void FillArrayIntersectFunctions()
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Resources.ExpressionEditorMenu_ArrayIntersectFunctions);
			List<IRuntimePropertyInfo> list = new List<IRuntimePropertyInfo>();
			// Array properties of the context's This type are collected.
			GetArrayData(EntityTypes.This, list);
			// The intersect functions are listed only when the context type has array properties.
			if (list.Count > 0)
			{
				AddMenuItem(toolStripMenuItem.DropDownItems, ArrayIntersectSizeFunction.DisplayOperationCode, typeof(ArrayIntersectSizeFunction));
				AddMenuItem(toolStripMenuItem.DropDownItems, ArrayIntersectNotEmptyFunction.DisplayOperationCode, typeof(ArrayIntersectNotEmptyFunction));
				AddMenuItem(toolStripMenuItem.DropDownItems, ArrayIntersectExtractFunction.DisplayOperationCode, typeof(ArrayIntersectExtractFunction));
			}
			if (toolStripMenuItem.DropDownItems.Count > 0)
			{
				expressionContextMenu.Items.Add(toolStripMenuItem);
			}
		}

		/// <summary>
		/// Called from outside the control. It adds the list function submenu at the end of the
		/// main menu.
		/// </summary>
		internal void FillListFunctions()
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Resources.ExpressionEditorMenu_ListFunction);
			expressionContextMenu.Items.Add(toolStripMenuItem);
			AddMenuItem(toolStripMenuItem.DropDownItems, ListCountFunction.DisplayOperationCode, typeof(ListCountFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListContainsFunction.DisplayOperationCode, typeof(ListContainsFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListFirstItemFunction.DisplayOperationCode, typeof(ListFirstItemFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListLastItemFunction.DisplayOperationCode, typeof(ListLastItemFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListItemPositionFunction.DisplayOperationCode, typeof(ListItemPositionFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListMaxFunction.DisplayOperationCode, typeof(ListMaxFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListMinFunction.DisplayOperationCode, typeof(ListMinFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListFirstFunction.DisplayOperationCode, typeof(ListFirstFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListLastFunction.DisplayOperationCode, typeof(ListLastFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListPrevFunction.DisplayOperationCode, typeof(ListPrevFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListNextFunction.DisplayOperationCode, typeof(ListNextFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListStartFunction.DisplayOperationCode, typeof(ListStartFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListSumFunction.DisplayOperationCode, typeof(ListSumFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListAverageFunction.DisplayOperationCode, typeof(ListAverageFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListAllFunction.DisplayOperationCode, typeof(ListAllFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListAnyFunction.DisplayOperationCode, typeof(ListAnyFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, ListToDescriptionFunction.DisplayOperationCode, typeof(ListToDescriptionFunction));
		}

		private void FillStringFunctions()
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Resources.ExpressionEditorMenu_StringFunctions);
			expressionContextMenu.Items.Add(toolStripMenuItem);
			AddMenuItem(toolStripMenuItem.DropDownItems, global::Dalritor.Common.Resource.Properties.Resources.Expressions_Like, typeof(StringLikeExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, global::Dalritor.Common.Resource.Properties.Resources.Expressions_Contains, typeof(StringIncludeExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, global::Dalritor.Common.Resource.Properties.Resources.Expressions_ContainsIgnoreCase, typeof(StringContainsIgnoreCaseExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, ToStringFunction.DisplayOperationCode, typeof(ToStringFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringFormatFunction.DisplayOperationCode, typeof(StringFormatFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringTrimRightFunction.DisplayOperationCode, typeof(StringTrimRightFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringLengthFunction.DisplayOperationCode, typeof(StringLengthFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, PatternFunction.DisplayOperationCode, typeof(PatternFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringLeftChars.DisplayOperationCode, typeof(StringLeftChars));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringRightChars.DisplayOperationCode, typeof(StringRightChars));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringSubstringIndex.DisplayOperationCode, typeof(StringSubstringIndex));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringToUpperFunction.DisplayOperationCode, typeof(StringToUpperFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringToLowerFunction.DisplayOperationCode, typeof(StringToLowerFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, StringConcatWithDelimeterExpression.DisplayOperationCode, typeof(StringConcatWithDelimeterExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, OktmoIncludesExpression.DisplayOperationCode, typeof(OktmoIncludesExpression));
		}

		private void FillDateFunctions()
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Resources.ExpressionEditorMenu_DateTimeFunctions);
			expressionContextMenu.Items.Add(toolStripMenuItem);
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeNowFunction.DisplayOperationCode, typeof(DateTimeNowFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeNowDateFunction.DisplayOperationCode, typeof(DateTimeNowDateFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeDateFunction.DisplayOperationCode, typeof(DateTimeDateFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddDaysFunction.DisplayOperationCode, typeof(DateTimeAddDaysFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddMonthsFunction.DisplayOperationCode, typeof(DateTimeAddMonthsFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddQuartersFunction.DisplayOperationCode, typeof(DateTimeAddQuartersFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddYearsFunction.DisplayOperationCode, typeof(DateTimeAddYearsFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddTimeIntervalFunction.DisplayOperationCode, typeof(DateTimeAddTimeIntervalFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddDurationFunction.DisplayOperationCode, typeof(DateTimeAddDurationFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddWorkdaysFunction.DisplayOperationCode, typeof(DateTimeAddWorkdaysFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeAddYearsDurationExpression.DisplayOperationCode, typeof(DateTimeAddYearsDurationExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeYearFunction.DisplayOperationCode, typeof(DateTimeYearFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeMonthFunction.DisplayOperationCode, typeof(DateTimeMonthFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeDayFunction.DisplayOperationCode, typeof(DateTimeDayFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeHourCountFunction.DisplayOperationCode, typeof(DateTimeHourCountFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeDayCountFunction.DisplayOperationCode, typeof(DateTimeDayCountFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeWorkdayCountFunction.DisplayOperationCode, typeof(DateTimeWorkdayCountFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeYearsCountFunction.DisplayOperationCode, typeof(DateTimeYearsCountFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeMonthsCountFunction.DisplayOperationCode, typeof(DateTimeMonthsCountFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeFirstDateOfMonthFunction.DisplayOperationCode, typeof(DateTimeFirstDateOfMonthFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeFirstDateOfQuarterFunction.DisplayOperationCode, typeof(DateTimeFirstDateOfQuarterFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeFirstDateOfYearFunction.DisplayOperationCode, typeof(DateTimeFirstDateOfYearFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeLastDateOfMonthFunction.DisplayOperationCode, typeof(DateTimeLastDateOfMonthFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeLastDateOfQuarterFunction.DisplayOperationCode, typeof(DateTimeLastDateOfQuarterFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeLastDateOfYearFunction.DisplayOperationCode, typeof(DateTimeLastDateOfYearFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeDifferenceFunction.DisplayOperationCode, typeof(DateTimeDifferenceFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeDayCountSpanFunction.DisplayOperationCode, typeof(DateTimeDayCountSpanFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeWorkdayCountSpanFunction.DisplayOperationCode, typeof(DateTimeWorkdayCountSpanFunction));
			AddMenuItem(toolStripMenuItem.DropDownItems, DateTimeYearsCountSpanFunction.DisplayOperationCode, typeof(DateTimeYearsCountSpanFunction));
		}

		private void FillFileFunctions()
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Resources.ExpressionEditorMenu_FileFunctions);
			expressionContextMenu.Items.Add(toolStripMenuItem);
			AddMenuItem(toolStripMenuItem.DropDownItems, FileAuthorExpression.DisplayOperationCode, typeof(FileAuthorExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, FileCreatedAtExpression.DisplayOperationCode, typeof(FileCreatedAtExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, FileExtensionExpression.DisplayOperationCode, typeof(FileExtensionExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, FileMimeTypeExpression.DisplayOperationCode, typeof(FileMimeTypeExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, FileNameExpression.DisplayOperationCode, typeof(FileNameExpression));
			AddMenuItem(toolStripMenuItem.DropDownItems, FileSizeExpression.DisplayOperationCode, typeof(FileSizeExpression));
		}

		/// <summary>
		/// Buttons appear on the panel in this order. This reads EntityTypes, so EntityTypes must
		/// be set first.
		/// </summary>
		internal void CreateButtons()
		{
			_expressionButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Expression, new EventHandler(buttonExpression_Click));
			_multiAddButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Add, new EventHandler(buttonMultyAdd_Click));
			_multiInsertButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Insert, new EventHandler(buttonMultyInsert_Click));
			_multiRemoveButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Remove, new EventHandler(buttonMultyRemove_Click));
			// Remove starts disabled until an operand is selected.
			_multiRemoveButton.Enabled = false;
			_innerButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Inner, new EventHandler(buttonInner_Click));
			_constButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Constant, new EventHandler(buttonConst_Click));
			// Only link filters and contexts with a link parent get a parent button. Otherwise a
			// detached button stands in so that later code can still set its state.
			if (_controlType == ControlType.LinkFilter)
			{
				_sourcePropertyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Child, new EventHandler(buttonSourceProperty_Click));
				_destPropertyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Parent, new EventHandler(buttonDestProperty_Click));
			}
			else if (EntityTypes.HasLinkParent)
			{
				_sourcePropertyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Property, new EventHandler(buttonSourceProperty_Click));
				_destPropertyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Parent, new EventHandler(buttonDestProperty_Click));
			}
			else
			{
				_sourcePropertyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Property, new EventHandler(buttonSourceProperty_Click));
				_destPropertyButton = new Button();
			}
			_arrayPropertyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Array, new EventHandler(arrayPropertyButton_Click));
			_hierarchyButton = exprControl.AddOperationButton(Resources.ExpressionEditor_HierarchyObjects, new EventHandler(hierarchyButton_Click));
			// The hierarchy button is visible only in filter editors.
			_hierarchyButton.Visible = (_controlType == ControlType.Filter);
			_parametersButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Param, new EventHandler(parametersButton_Click));
			// Report parameters use the same label as parameters.
			_reportParametersButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Param, new EventHandler(reportParametersButton_Click));
			_clearButton = exprControl.AddOperationButton(Resources.ExpressionEditor_Clear, new EventHandler(buttonClear_Click));
		}

		private ToolStripMenuItem AddMenuItem(ToolStripItemCollection items, string text, Type expressionType)
		{
			// Clicking any entry runs expressionMenuItem_Click.
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(text);
			toolStripMenuItem.Tag = new CustomType(expressionType);
			toolStripMenuItem.Click += expressionMenuItem_Click;
			items.Add(toolStripMenuItem);
			return toolStripMenuItem;
		}

		public bool ExpressionTypeSelectEnabled
		{
			set
			{
				// Hiding the operation button keeps the user from changing the operation.
				_expressionButton.Visible = value;
			}
		}

		public bool AllowParameters
		{
			get
			{
				// Both parameter flags are stored as the visibility of their buttons.
				return _parametersButton.Visible;
			}
			set
			{
				_parametersButton.Visible = value;
			}
		}

		public bool AllowReportParameters
		{
			get
			{
				return _reportParametersButton.Visible;
			}
			set
			{
				_reportParametersButton.Visible = value;
			}
		}

		public bool IsPropertiesHidden
		{
			get
			{
				// Read back from the visibility of the source property button.
				return !_sourcePropertyButton.Visible;
			}
			set
			{
				_sourcePropertyButton.Visible = !value;
				// Without properties and report parameters, the value-from-child function cannot
				// be filled, so it is removed from the menu.
				if (!AllowReportParameters && IsPropertiesHidden)
				{
					((ToolStripMenuItem)_valueFromChildMenuItem.OwnerItem).DropDownItems.Remove(_valueFromChildMenuItem);
				}
			}
		}

		public void DisableNonConstantButtons()
		{
			// Only the constant button is left visible.
			_expressionButton.Visible = false;
			_sourcePropertyButton.Visible = false;
			_destPropertyButton.Visible = false;
			_constButton.Visible = true;
			_innerButton.Visible = false;
			_clearButton.Visible = false;
			_hierarchyButton.Visible = false;
			_parametersButton.Visible = false;
			_reportParametersButton.Visible = false;
			_multiAddButton.Visible = false;
			_multiInsertButton.Visible = false;
			_multiRemoveButton.Visible = false;
			_arrayPropertyButton.Visible = false;
		}

		public void DisableNonPropertyButtons()
		{
			// Only the property button is left visible.
			_expressionButton.Visible = false;
			_sourcePropertyButton.Visible = true;
			_destPropertyButton.Visible = false;
			_constButton.Visible = false;
			_innerButton.Visible = false;
			_clearButton.Visible = false;
			_hierarchyButton.Visible = false;
			_parametersButton.Visible = false;
			_reportParametersButton.Visible = false;
			_multiAddButton.Visible = false;
			_multiInsertButton.Visible = false;
			_multiRemoveButton.Visible = false;
			_arrayPropertyButton.Visible = false;
		}

		/// <summary>
		/// Menu item tags hold model objects. They are released and the menus emptied on disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The panel's events and the shared clipboard event are released.
				exprControl.UnsubscribeEvents();
				// The clipboard event is static, so the handler is removed to stop it from keeping
				// this control alive.
				ExpressionClipboard.DataAdded -= OnClipboardDataAdded;
				DisposeMenuItems(expressionContextMenu.Items);
				DisposeMenuItems(sourcePropertyContextMenuStrip.Items);
				DisposeMenuItems(destPropertyContextMenuStrip.Items);
				DisposeMenuItems(reportParametersContextMenu.Items);
				DisposeMenuItems(aggregateContextMenu.Items);
				DisposeMenuItems(parametersContextMenu.Items);
				DisposeMenuItems(arrayPropertyContextMenuStrip.Items);
				DisposeMenuItems(hierarchyContextMenu.Items);
				_valueFromChildMenuItem.Tag = null;
			}
			base.Dispose(disposing);
		}

		private void DisposeMenuItems(ToolStripItemCollection items)
		{
			foreach (object obj in items)
			{
				// Tags are cleared recursively through submenus.
				ToolStripItem toolStripItem = (ToolStripItem)obj;
				toolStripItem.Tag = null;
				if (toolStripItem is ToolStripDropDownItem)
				{
					DisposeMenuItems(((ToolStripDropDownItem)toolStripItem).DropDownItems);
				}
			}
			// The collection is cleared once its tags are released.
			items.Clear();
		}

		/// <summary>
		/// Checks that operands are filled and type-compatible. On the first error it shows a
		/// message and returns None. Otherwise it returns OK.
		/// </summary>
		public override System.Windows.Forms.DialogResult GetAcceptDialogResult()
		{
			// An empty message means no error found yet.
			string errorMessage = string.Empty;
			int code = ExpressionHelper.GetCode(_currentExpression);
			if (code == -2)
			{
				// The binary operands come from slots 0 and 2.
				Expression left = _operands[exprControl.OperandControls[0]];
				Expression right = _operands[exprControl.OperandControls[2]];
				if (string.IsNullOrEmpty(errorMessage) && (!IsOperandValid(left) || !IsOperandValid(right)))
				{
					errorMessage = Resources.ExpressionEditorError_Operand;
				}
				ExpressionType leftType = ExpressionHelper.GetPossibleType(left, EntityTypes);
				ExpressionType rightType = ExpressionHelper.GetPossibleType(right, EntityTypes);
				if ((string.IsNullOrEmpty(errorMessage) && ExpressionType.IsEmpty(leftType & ExpressionHelper.GetArgType(_currentExpression, 0, InternalReturnType))) || ExpressionType.IsEmpty(rightType & ExpressionHelper.GetArgType(_currentExpression, 1, InternalReturnType)))
				{
					errorMessage = Resources.ExpressionEditorError_OperandType;
				}
				// Operands that share no type cannot be combined, such as a string on the left and
				// a number on the right.
				if (string.IsNullOrEmpty(errorMessage) && ExpressionType.IsEmpty(leftType & rightType))
				{
					errorMessage = Resources.ExpressionEditorError_OperandsTypeCombination;
				}
			}
			else if (code == -1)
			{
				if (!IsOperandValid(_operands[exprControl.OperandControls[1]]))
				{
					errorMessage = Resources.ExpressionEditorError_Operand;
				}
				if (ExpressionType.IsEmpty(ExpressionHelper.GetPossibleType(_operands[exprControl.OperandControls[1]], EntityTypes) & ExpressionHelper.GetArgType(_currentExpression, 0, InternalReturnType)))
				{
					errorMessage = Resources.ExpressionEditorError_OperandType;
				}
			}
			else if (code > 0)
			{
				if (_currentExpression.Type == typeof(InListFunction))
				{
					if (!IsOperandValid(_operands[exprControl.OperandControls[1]]) || !IsOperandValid(_operands[exprControl.OperandControls[2]]))
					{
						errorMessage = Resources.ExpressionEditorError_Operand;
					}
					else
					{
						ExpressionType firstArgumentType = ExpressionHelper.GetPossibleType(_operands[exprControl.OperandControls[1]], EntityTypes);
						MultyListExpression multyListExpression = (MultyListExpression)_operands[exprControl.OperandControls[2]];
						for (int i = 0; i < multyListExpression.Operands.Length; i++)
						{
							// Each list operand is checked against the first argument's type.
							ExpressionType listType = ExpressionHelper.GetPossibleType(multyListExpression, EntityTypes);
							if (ExpressionType.IsEmpty(firstArgumentType & listType))
							{
								errorMessage = Resources.ExpressionEditorError_OperandType;
							}
							if (!string.IsNullOrEmpty(errorMessage))
							{
								break;
							}
						}
					}
				}
				else
				{
					// Argument j comes from slot j + 1.
					for (int j = 0; j < code; j++)
					{
						if (!IsOperandValid(_operands[exprControl.OperandControls[j + 1]]))
						{
							errorMessage = Resources.ExpressionEditorError_Operand;
						}
						EntityTypeContext entityTypes = EntityTypes;
						// List item arguments are typed against the list's item types.
						if (((_currentExpression.Type.IsSubclassOf(typeof(ListBaseDoubleFunction)) || _currentExpression.Type.IsSubclassOf(typeof(ListBaseTripleFunction))) && j == 1) || (_currentExpression.Type == typeof(ListToDescriptionFunction) && j == 3))
						{
							entityTypes = ((IListDefinitionExpression)_operands[exprControl.OperandControls[1]]).GetListItemTypes(EntityTypes, _entityManager);
						}
						else if (_currentExpression.Type == typeof(CreateArrayByConditionFunction) && _operands[exprControl.OperandControls[1]] is AggregateTypeArgumentExpression)
						{
							AggregateTypeArgumentExpression aggregateTypeArgumentExpression = (AggregateTypeArgumentExpression)_operands[exprControl.OperandControls[1]];
							EntityType type = _dataStructService.GetModel().GetEntityType(aggregateTypeArgumentExpression.Argument);
							entityTypes = new EntityTypeContext(type, entityTypes);
						}
						else if (_currentExpression.Type == typeof(ValueFromChildFunction) && j == 2 && _operands[exprControl.OperandControls[3]] is EntityPropertyExpression)
						{
							entityTypes = new EntityTypeContext((EntityType)((ConstantExpression)_operands[exprControl.OperandControls[2]]).Value);
						}
						if (ExpressionType.IsEmpty(ExpressionHelper.GetPossibleType(_operands[exprControl.OperandControls[j + 1]], entityTypes) & ExpressionHelper.GetArgType(_currentExpression, j, InternalReturnType)))
						{
							errorMessage = Resources.ExpressionEditorError_OperandType;
						}
						// The first error ends the loop.
						if (!string.IsNullOrEmpty(errorMessage))
						{
							break;
						}
					}
				}
			}
			else if (code == ExpressionHelper.COMMON_OPERATION_CODE)
			{
				Expression operand = _operands[exprControl.OperandControls[0]];
				ExpressionHelper.GetPossibleType(operand, EntityTypes);
			}
			else if (code == ExpressionHelper.MULTY_OPERATION_CODE)
			{
				// Operand types of a multi expression are intersected in turn. An empty
				// intersection is an error, except for lists and string concatenation.
				int operandCount = (exprControl.OperandControls.Length + 1) / 2;
				ExpressionHelper.GetUnitOfMeasureTypeAction(_currentExpression);
				ExpressionType expressionType = null;
				// The loop stops at the first error.
				for (int j = 0; j < operandCount && string.IsNullOrEmpty(errorMessage); j++)
				{
					// Operand j comes from slot j * 2.
					Expression operand = _operands[exprControl.OperandControls[j * 2]];
					if (string.IsNullOrEmpty(errorMessage) && !IsOperandValid(operand))
					{
						errorMessage = Resources.ExpressionEditorError_Operand;
						break;
					}
					ExpressionType operandType = ExpressionHelper.GetPossibleType(operand, EntityTypes);
					if (string.IsNullOrEmpty(errorMessage) && ExpressionType.IsEmpty(operandType & ExpressionHelper.GetArgType(_currentExpression, j, InternalReturnType)))
					{
						errorMessage = Resources.ExpressionEditorError_OperandType;
					}
					// The running type is the intersection of all operand types so far. For
					// example, if the first operand allows A or B and the second B or C, it
					// becomes B. A third operand that allows only C empties it, and the error is
					// set.
					if (expressionType == null)
					{
						expressionType = operandType;
					}
					else
					{
						expressionType &= operandType;
					}
					if (string.IsNullOrEmpty(errorMessage) && ExpressionType.IsEmpty(expressionType) && _currentExpression.Type != typeof(MultyListExpression) && _currentExpression.Type != typeof(MultyConcatStringExpression))
					{
						errorMessage = Resources.ExpressionEditorError_OperandsTypeCombination;
					}
				}
			}
			if (!string.IsNullOrEmpty(errorMessage))
			{
				_uiApplicationService.ShowMessage(errorMessage, Caption, ButtonsType.Ok, IconType.Error, null);
				// None tells the caller that the input is not accepted.
				return System.Windows.Forms.DialogResult.None;
			}
			return System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// A null or EmptyExpression operand counts as not filled in.
		/// </summary>
		private static bool IsOperandValid(Expression expression)
		{
			// Anything else counts as filled in.
			return expression != null && !(expression is EmptyExpression);
		}

		/// <summary>
		/// Colour of placeholder text on empty operands.
		/// </summary>
		private static readonly System.Drawing.Color _helpColor = Color.Red;

		/// <summary>
		/// Filter and LinkFilter make filter editors. LinkFilter also turns property items into
		/// link references. Expression makes plain expression editors.
		/// </summary>
		public enum ControlType
		{
			Filter,
			Expression,
			LinkFilter
		}
	}
}
