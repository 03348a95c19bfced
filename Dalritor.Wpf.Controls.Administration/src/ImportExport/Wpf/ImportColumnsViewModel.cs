/*
 * Backs the column-mapping step of an import. The user assigns a target property to each source
 * column and picks rows, a condition, and actions for duplicates and arrays; EndDialog turns these
 * choices into ImportOptions. The mapping lives in a one-row header table whose columns mirror the
 * source table by index and whose cells hold ImportPropertyViewModel objects, so a grid can show
 * it above the data. _allProperties holds every importable property, while Properties is the
 * visible subset, rebuilt whenever hidden properties are shown or hidden. ImportOptions stays null
 * until EndDialog succeeds.
 */
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.ImportExport.Import;
using Dalritor.Wpf.Controls.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ResourceManager = System.Resources.ResourceManager;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportColumnsViewModel : ViewModelBase
	{
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IEntitiesRepository<IEntity> _entitiesRepository;
		private readonly EntityTypeContext _typeContext;
		private readonly DataTable _sourceTable;
		/// <summary>
		/// Has a single row; cell i holds the property chosen for source column i, or the
		/// placeholder or DBNull when the column is unmapped.
		/// </summary>
		private readonly DataTable _headerTable;
		private readonly List<ImportPropertyViewModel> _allProperties;
		/// <summary>
		/// Maps each source row object to its position, so selected DataRowViews can be turned back
		/// into row indices.
		/// </summary>
		private readonly Dictionary<DataRow, int> _rowIndices;
		/// <summary>
		/// Placeholder with no ImportPropertyInfo; it is listed first in every column's choices and
		/// treated as unmapped everywhere.
		/// </summary>
		private readonly ImportPropertyViewModel _emptyProperty;
		private string _condition;
		private int _duplicateAction;
		private int _arrayAction;
		private bool _isShowHiddenProperties;

		public ImportColumnsViewModel(IEntitiesRepository<IEntity> entitiesRepository, DataTable sourceTable,
			IEntityManager entityManager, IExpressionConverter expressionConverter, IExpressionEditorFactory expressionEditorFactory, IExpressionParsing expressionParsing ,IExpressionEvaluator expressionEvaluator)
		{
			_expressionEditorFactory = expressionEditorFactory;
			_expressionParsing = expressionParsing;
			_entitiesRepository = entitiesRepository;
			_sourceTable = sourceTable;
			_headerTable = new DataTable();
			// Column names are copied but typed as ImportPropertyViewModel, so header column i
			// lines up with source column i.
			_headerTable.Columns.AddRange(_sourceTable.Columns.Cast<DataColumn>().Select(c => new DataColumn(c.ColumnName, typeof(ImportPropertyViewModel))).ToArray());
			// The row starts with DBNull in every cell, which the later "as" casts read as
			// unmapped.
			_headerTable.Rows.Add(_headerTable.NewRow());

			_rowIndices = new Dictionary<DataRow, int>();
			for (int i = 0; i < _sourceTable.Rows.Count; i++)
				_rowIndices.Add(_sourceTable.Rows[i], i);

			SelectedRows = new ObservableList<DataRowView>();
			// Defaults are to ignore duplicates and append array values. Both are stored as ints
			// for binding and cast back to their enums in GetImportOptions.
			DuplicateAction = (int)DuplicateActionType.Ignore;
			ArrayAction = (int)FuzzyArrayImportActionType.Append;

			_typeContext = new EntityTypeContext(entitiesRepository.Settings.CollectionItemEntityType);

			ConditionExpressionConverter = new ExpressionSystemToDisplayConverter(_typeContext, Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType.GetBooleanType(_typeContext.Model), expressionConverter);

			EditConditionCommand = new RelayCommand(EditCondition);
			SetDefaultValuesCommand = new RelayCommand(SetDefaultValues);
			SetAllKeyCommand = new RelayCommand(SetAllKey);
			SetNoKeyCommand = new RelayCommand(SetNoKey);

			_allProperties = new List<ImportPropertyViewModel>(
				ImportPropertyInfo.CreatePropertyList(_entitiesRepository.Settings.CollectionItemEntityType, true, _entitiesRepository.Settings.Filter.GetDefinedProperties(_entitiesRepository.Settings.CollectionItemEntityType, entityManager), _expressionParsing, expressionEvaluator, expressionConverter)
					.Select(p => new ImportPropertyViewModel(p, _typeContext, _expressionEditorFactory)));
			Properties = new ObservableList<ImportPropertyViewModel>();

			_emptyProperty = new ImportPropertyViewModel(null, null, null);

			// Setting this through the property, rather than the field, fills Properties with the
			// non-hidden subset; otherwise the list would stay empty.
			IsShowHiddenProperties = false;
		}

		public ObservableList<ImportPropertyViewModel> Properties { get; }

		public ImportOptions ImportOptions { get; private set; }

		private ImportOptions GetImportOptions()
		{
			// Every property starts unmapped so the map lists all of them; header cells then fill
			// in columns by index. For example, with property A in cell 2, A maps to source column
			// 2 and every other property maps to null.
			var propertyMap = new Dictionary<ImportPropertyInfo, DataColumn>();
			foreach (var p in _allProperties)
				propertyMap[p.ImportPropertyInfo] = null;
			for (int i = 0; i < _headerTable.Columns.Count; i++)
			{
				var p = _headerTable.Rows[0][i] as ImportPropertyViewModel;
				if (p?.ImportPropertyInfo != null)
					propertyMap[p.ImportPropertyInfo] = _sourceTable.Columns[i];
			}

			var conditionExpression = _expressionParsing.Parse(Condition);

			// Selected rows are turned into source row indices through _rowIndices.
			return new ImportOptions(_entitiesRepository, _sourceTable, propertyMap, conditionExpression, (from r in SelectedRows
																										   select _rowIndices[r.Row]).ToList(), (DuplicateActionType)DuplicateAction, (FuzzyArrayImportActionType)ArrayAction);
		}

		public DataView HeaderTableView => _headerTable.DefaultView;

		public DataView DataTableView => _sourceTable.DefaultView;

		public ObservableList<DataRowView> SelectedRows { get; }

		/// <summary>
		/// The first source row is never counted; for example, selecting rows 0, 3 and 5 gives 2.
		/// </summary>
		public int RowsCount => (from r in SelectedRows where r.Row != _sourceTable.Rows[0] select r).Count();

		/// <summary>
		/// Builds the choices for one column: the placeholder first, then the visible properties
		/// not mapped in any other column. This keeps a property from being chosen twice, while the
		/// column's own current choice stays available.
		/// </summary>
		public object[] GetProperties(int columnIndex)
		{
			var usedProperties = new HashSet<ImportPropertyViewModel>();
			for (int i = 0; i < _headerTable.Columns.Count; i++)
				if (i != columnIndex)
				{
					var p = _headerTable.Rows[0][i] as ImportPropertyViewModel;
					if (p?.ImportPropertyInfo != null)
						usedProperties.Add(p);
				}

			var res = new List<object>
			{
				_emptyProperty
			};
			res.AddRange(from ImportPropertyViewModel p in Properties
						 where !usedProperties.Contains(p)
						 select p);

			return res.ToArray();
		}

		public ExpressionSystemToDisplayConverter ConditionExpressionConverter { get; }

		public string Condition
		{
			get
			{
				return _condition;
			}
			set
			{
				SetPropertyValue(ref _condition, value, "Condition");
			}
		}

		public RelayCommand EditConditionCommand { get; }

		private void EditCondition()
		{
			// A new editor is created for each call and disposed afterwards; Condition changes
			// only if the dialog is not cancelled.
			using (var editor = _expressionEditorFactory.CreateExpressionEditorControl(_typeContext, false, false))
			{
				editor.ReturnType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType.GetBooleanType(_typeContext.Model);
				editor.SetExpression(Condition);
				if (editor.ShowDialog(Resources.Import_Condition) == DalritorDialogResult.Cancel)
					return;
				Condition = editor.ExpressionString;
			}
		}


		public int DuplicateAction
		{
			get
			{
				return _duplicateAction;
			}
			set
			{
				SetPropertyValue(ref _duplicateAction, value, nameof(DuplicateAction));
			}
		}

		public int ArrayAction
		{
			get
			{
				return _arrayAction;
			}
			set
			{
				SetPropertyValue(ref _arrayAction, value, nameof(ArrayAction));
			}
		}

		public bool IsShowHiddenProperties
		{
			get
			{
				return _isShowHiddenProperties;
			}
			set
			{
				SetPropertyValue(ref _isShowHiddenProperties, value, nameof(IsShowHiddenProperties));
				// Rebuilds the visible list from _allProperties, keeping its order.
				Properties.ReplaceContents(from p in _allProperties where value || !p.ImportPropertyInfo.IsHidden select p);

				// When hidden properties are hidden again, header cells pointing at a hidden
				// property are reset to the placeholder, so no unseen mapping reaches the import
				// options. The change notification makes the grid reread the header.
				if (!value)
				{
					for (int i = 0; i < _headerTable.Columns.Count; i++)
					{
						var p = _headerTable.Rows[0][i] as ImportPropertyViewModel;
						if (p?.ImportPropertyInfo != null && p.ImportPropertyInfo.IsHidden)
							_headerTable.Rows[0][i] = _emptyProperty;
					}

					OnPropertyChanged(nameof(HeaderTableView));
				}
			}
		}

		public RelayCommand SetDefaultValuesCommand { get; }

		private void SetDefaultValues()
		{
			int i = 0;
			// Maps visible properties to columns in order until either runs out. For example, 3
			// properties and 5 columns map columns 0 to 2 and reset columns 3 and 4 to the
			// placeholder.
			for (; i < Math.Min(Properties.Count, _headerTable.Columns.Count); i++)
				_headerTable.Rows[0][i] = Properties[i];
			for (; i < _headerTable.Columns.Count; i++)
				_headerTable.Rows[0][i] = _emptyProperty;

			OnPropertyChanged(nameof(HeaderTableView));
		}

		public RelayCommand SetAllKeyCommand { get; }

		private void SetAllKey()
		{
			// The key flag is set on all properties, including hidden ones not present in
			// Properties.
			foreach (var p in _allProperties)
				p.IsKey = true;
		}

		public RelayCommand SetNoKeyCommand { get; }

		private void SetNoKey()
		{
			foreach (var p in _allProperties)
				p.IsKey = false;
		}

		/// <summary>
		/// Returns an error message, or null on success. ImportOptions is assigned only on success,
		/// so any failed check leaves it null.
		/// </summary>
		public string EndDialog()
		{
			ImportOptions = null;

			var importOptions = GetImportOptions();

			try
			{
				bool mapped = false;
				foreach (var pair in importOptions.PropertiesMap)
				{
					// A mandatory property fails the check when it is not IsDefined, has no column
					// and has an empty formula.
					if (pair.Key.Mandatory && !pair.Key.IsDefined && pair.Value == null && pair.Key.Formula.IsEmpty())
						return String.Format(Resources.Error_PropertyNotMapped, pair.Key);

					// A property counts as mapped through either a column or a formula, and at
					// least one mapped property is required.
					if (pair.Value != null || !pair.Key.Formula.IsEmpty())
						mapped = true;
				}

				if (!mapped)
					return Resources.Error_PropertyMapEmpty;

				if (importOptions.RowIndices.Count == 0)
					return Resources.Error_RowNotSelected;

				// Column types are worked out from the selected rows only, and the result is read
				// back from ExtendedProperties[ColumnTypeUtils.TYPE_EXT_PROPERTY] below.
				ColumnTypeUtils.EvaluateColumnTypes(importOptions.DataTable, from r in SelectedRows select r.Row);

				// Each mapped column's evaluated type must be convertible to the property's system
				// type. The casts treat every key as a PathPropertyInfo.
				foreach (var pair in importOptions.PropertiesMap)
				{
					if (pair.Value != null)
					{
						var columnType = (ColumnType)pair.Value.ExtendedProperties[ColumnTypeUtils.TYPE_EXT_PROPERTY];
						if (!columnType.CanConvert(((PathPropertyInfo)pair.Key).Type.SystemType))
							return String.Format(Resources.Error_IncorrectTypeConversion, pair.Value.ColumnName, ((PathPropertyInfo)pair.Key).Type.GetCaption(), columnType.GetCaption());
					}
				}
			}
			catch (ImportExportException ex)
			{
				// An ImportExportException thrown during validation is returned as the message
				// instead of propagating.
				return ex.Message;
			}

			ImportOptions = importOptions;

			return null;
		}
	}
}
