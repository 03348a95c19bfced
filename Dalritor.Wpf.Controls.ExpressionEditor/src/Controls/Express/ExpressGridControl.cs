/*
 * Shows a List<T> in a DevExpress grid, with a command toolbar above it. Every change (add, copy,
 * edit, update, remove, move) reads the list from DataSource, changes it, and assigns it back
 * through the DataSource setter. The setter rebinds the grid, calls the change hooks and rebuilds
 * the toolbar; the method then focuses the affected row and refreshes the toolbar again. The
 * toolbar's commands come from the CommandProvider, which receives the current selection as row
 * handles; a double-click runs the provider's default command. Row clicks, focus changes and
 * SetSelection raise SelectionChanged, and protected virtual hooks let subclasses react to
 * selection, additions, edits and removals.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Controls.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.Controls.Express
{
	public class ExpressGridControl<T> : XtraUserControl, IExpressDataControl
		where T : class
	{
		/// <summary>
		/// While this is null, the toolbar is cleared on every refresh and double-clicks do
		/// nothing.
		/// </summary>
		private ExpressGridControlCommandProvider _commandProvider;
		private IContainer components;
		private Commands.ToolBar toolBar;
		private GridControl gridControl;
		private GridView gridView1;

		public ExpressGridControl()
		{
			InitializeComponent();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsToolbarVisible
		{
			get
			{
				return toolBar.Visible;
			}

			set
			{
				toolBar.Visible = value;
				// Commands are rebuilt when the toolbar becomes visible, so it shows the current
				// provider and selection.
				if(value)
				{
					RefreshToolbar();
				}
			}
		}

		public GridControl GridControl
		{
			get
			{
				return gridControl;
			}
		}

		public GridView GridView
		{
			get
			{
				return gridView1;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<T> DataSource
		{
			get
			{
				// If the grid is bound to nothing, or to anything other than a List<T>, a new
				// empty list is returned. Callers that add to it and assign it back then bind that
				// list instead.
				return (gridControl.DataSource as List<T>) ?? new List<T>();
			}

			set
			{
				OnDataSetChanging();
				// Resetting to null first means the assignment is always a change, even when the
				// mutation methods pass back the list instance that is already bound.
				gridControl.DataSource = null;
				gridControl.DataSource = value;
				OnDataSetChanged();
				RefreshToolbar();
			}
		}

		public void SelectDataFirst(Predicate<T> selector)
		{
			// Stays -1 when no item matches, so SetSelection sets focus to -1. Matches are found
			// by list index i, which GetRowHandle converts to the grid's row handle.
			var rowHandle = -1;

			for(var i = 0; i < DataSource.Count; i++)
			{
				if(selector.Invoke(DataSource[i]))
				{
					rowHandle = GridView.GetRowHandle(i);
					break;
				}
			}

			SetSelection(new[] { rowHandle });
		}

		public T GetData(int rowHandle)
		{
			// A negative handle, such as the -1 used for "no focus", yields null without a row
			// lookup.
			if(rowHandle < 0)
			{
				return null;
			}
			return (T) GridView.GetRow(rowHandle);
		}

		public T SelectedData
		{
			get
			{
				return GetData(gridView1.FocusedRowHandle);
			}
		}

		protected virtual void OnDataSetChanging()
		{
		}

		protected virtual void OnDataSetChanged()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExpressGridControlCommandProvider CommandProvider
		{
			get
			{
				return _commandProvider;
			}

			set
			{
				_commandProvider = value;
				RefreshToolbar();
			}
		}

		protected void GridView1RowClick(object sender, RowClickEventArgs e)
		{
			// Clicks that don't land in a row cell leave the toolbar and the selection unchanged.
			if(!e.HitInfo.InRowCell)
			{
				return;
			}

			RefreshToolbar(gridView1);
			OnItemsSelected();
			// GetSelection's result is cast to int[], so overrides must keep returning row handles
			// as an int array.
			SelectionChanged?.Invoke(((int[])GetSelection(gridView1)).Select(it => gridView1.GetRow(it)).Cast<T>().ToArray());
		}

		private void GridView1OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// With no focused row (a negative handle), listeners get an empty array rather than a
			// null item.
			SelectionChanged?.Invoke(gridView1.FocusedRowHandle >= 0 ? new[] { (T)GridView.GetRow(gridView1.FocusedRowHandle) } : new T[0]);
		}

		protected virtual void OnItemsSelected()
		{
		}

		public event Action<T[]> SelectionChanged;

		protected void FireSelectionChanged(T item)
		{
			SelectionChanged?.Invoke(new[] { item });
		}

		public void RefreshToolbar(GridView gridView)
		{
			try
			{
				// EndUpdate sits in finally so it always pairs with this call, even if the
				// provider throws.
				toolBar.BeginUpdate();

				toolBar.ClearCommands();
				if(_commandProvider != null)
				{
					// The provider receives the handles from GetSelection, boxed as object, and
					// returns the commands to show.
					toolBar.AddRange(_commandProvider.GetCommands(this, new DataEventArgs<object>(GetSelection(gridView))));
				}
			}
			finally
			{
				toolBar.EndUpdate();
			}
		}

		public void RefreshData()
		{
			gridView1.RefreshData();
		}

		public void RefreshToolbar()
		{
			RefreshToolbar(gridView1);
		}

		/// <summary>
		/// The base version returns zero or one handle: [] when no row has focus, otherwise e.g.
		/// [3] for focused handle 3.
		/// </summary>
		protected virtual object GetSelection(GridView gridView)
		{
			if(gridView.FocusedRowHandle < 0)
			{
				return new int[0];
			}
			return new[] { gridView.FocusedRowHandle };
		}

		/// <summary>
		/// A null or empty array clears focus, and only the first handle is focused.
		/// SelectionChanged still reports every handle passed in, but it is not raised for null.
		/// </summary>
		protected void SetSelection(int[] rowsHandles)
		{
			if(rowsHandles == null || rowsHandles.Length == 0)
			{
				gridView1.FocusedRowHandle = -1;
			}
			else
			{
				gridView1.FocusedRowHandle = rowsHandles.First();
			}

			RefreshToolbar(gridView1);
			if(rowsHandles != null)
			{
				SelectionChanged?.Invoke(rowsHandles.Select(it => gridView1.GetRow(it)).Cast<T>().ToArray());
			}
		}

		public void AddItem(Func<T> editorFunc)
		{
			// A null result from the editor cancels the add with no change.
			var newItem = editorFunc();
			if(newItem == null)
			{
				return;
			}

			var dataSource = DataSource;
			dataSource.Add(newItem);
			DataSource = dataSource;
			// The new item is appended, so its list index is Count-1. For example, with 3 items
			// before the add, focus moves to GetRowHandle(3).
			gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSource.Count - 1);
			// Refreshed again because the DataSource setter built the toolbar before focus moved
			// to the new row.
			RefreshToolbar();
			OnItemAdded(newItem);
		}

		public void AddItemCopy(int rowHandle, Func<T, T> editorFunc)
		{
			var currentItem = (T)GridView.GetRow(rowHandle);
			if(currentItem == null)
			{
				return;
			}

			// The editor gets the existing row item and returns the copy. The copy is appended and
			// focused as in AddItem.
			var newItem = editorFunc(currentItem);
			if(newItem == null)
			{
				return;
			}

			var dataSource = DataSource;
			dataSource.Add(newItem);
			DataSource = dataSource;
			gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSource.Count - 1);
			RefreshToolbar();
			OnItemAdded(newItem);
		}

		protected virtual void OnItemAdded(T newItem)
		{
		}

		public void EditItem(int rowHandle, Func<T, T> editorFunc)
		{
			var currentItem = (T)GridView.GetRow(rowHandle);
			if(currentItem == null)
			{
				return;
			}

			// The base GetItemClone returns the same instance, so oldItem and the editor's
			// argument are the current item itself unless a subclass overrides the clone.
			var oldItem = GetItemClone(currentItem);
			var newItem = editorFunc(GetItemClone(currentItem));
			if(newItem == null)
			{
				return;
			}

			// The row handle is converted to a list position, because the list is indexed by
			// source order, not by grid handle.
			var dataSourceIndex = GridView.GetDataSourceRowIndex(rowHandle);
			var dataSource = DataSource;
			dataSource[dataSourceIndex] = newItem;
			DataSource = dataSource;
			gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSourceIndex);
			RefreshToolbar();
			OnItemEdited(oldItem, newItem);
		}

		public void UpdateCurrentItem(T newItem)
		{
			// Nothing happens without a focused row or a replacement item.
			if(newItem == null || GridView.FocusedRowHandle < 0)
			{
				return;
			}

			var dataSourceIndex = GridView.GetDataSourceRowIndex(GridView.FocusedRowHandle);
			var dataSource = DataSource;
			dataSource[dataSourceIndex] = newItem;
			DataSource = dataSource;
			gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSourceIndex);
			RefreshToolbar();
		}

		protected virtual void OnItemEdited(T oldItem, T newItem)
		{
		}

		public void EditViewItem<TData>(TData data, int rootRowHandle, Func<TData, bool> editorFunc)
		{
			// Only the editor's true or false result is used. On true, the list is reassigned to
			// itself so the grid rebinds, and focus returns to rootRowHandle.
			var result = editorFunc(data);
			if(!result)
			{
				return;
			}

			DataSource = DataSource;
			GridView.FocusedRowHandle = rootRowHandle;
			RefreshToolbar();
		}

		protected virtual T GetItemClone(T item)
		{
			return item;
		}

		public void RemoveItem(int rowHandle)
		{
			var currentItem = (T)gridView1.GetRow(rowHandle);
			if(currentItem == null)
			{
				return;
			}

			var dataSourceIndex = GridView.GetDataSourceRowIndex(rowHandle);
			var dataSource = DataSource;
			dataSource.RemoveAt(dataSourceIndex);
			DataSource = dataSource;
			// Focus stays at the same list index, or moves to the new last item. For example,
			// removing index 4 of 5 items leaves 4 items and moves focus to index 3. An emptied
			// list leaves focus untouched.
			if(dataSourceIndex >= dataSource.Count)
			{
				dataSourceIndex = dataSource.Count - 1;
			}

			if(dataSourceIndex >= 0)
			{
				gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSourceIndex);
			}

			RefreshToolbar();
		}

		public void RemoveItems(int[] rowHandles, Func<T[], bool> removeFunc)
		{
			var dataSource = DataSource;

			// Row handles are converted to list indexes; duplicates collapse in the set. An empty
			// rowHandles removes nothing and leaves focus unchanged.
			var selectedIndexes = new HashSet<int>(rowHandles.Select(it => GridView.GetDataSourceRowIndex(it)));

			// Splits the list in its existing order into the items kept and the items removed.
			var entities = new List<T>();
			var removedEntities = new List<T>();
			for(var i = 0; i < dataSource.Count; i++)
			{
				if(!selectedIndexes.Contains(i))
				{
					entities.Add(dataSource[i]);
				}
				else
				{
					removedEntities.Add(dataSource[i]);
				}
			}

			// If removeFunc returns false, the removal is cancelled before the list changes. A
			// null removeFunc removes without asking.
			if(removeFunc != null && !removeFunc(removedEntities.ToArray()))
			{
				return;
			}

			DataSource = entities;
			// Uses whichever index the set yields first, or -1 when none were selected, clamped to
			// the new last index. For example, removing {4} from 5 items gives 4 and then 3.
			var firstIndex = selectedIndexes.DefaultIfEmpty(-1).First();
			if(firstIndex >= entities.Count)
			{
				firstIndex = entities.Count - 1;
			}

			if(firstIndex >= 0)
			{
				gridView1.FocusedRowHandle = GridView.GetRowHandle(firstIndex);
			}

			RefreshToolbar();
			OnItemsRemoved(removedEntities.ToArray());
		}

		protected virtual void OnItemsRemoved(T[] items)
		{
		}

		/// <summary>
		/// Callers should check CanMoveUp first; at list index 0 the insert position would be -1.
		/// For example, index 2 is reinserted at 1 and focus follows it.
		/// </summary>
		public void MoveUp(int rowHandle)
		{
			var dataSourceIndex = GridView.GetDataSourceRowIndex(rowHandle);

			var dataSource = DataSource;
			var item = dataSource[dataSourceIndex];
			dataSource.RemoveAt(dataSourceIndex);
			dataSource.Insert(dataSourceIndex - 1, item);
			DataSource = dataSource;
			gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSourceIndex - 1);
			RefreshToolbar();
		}

		/// <summary>
		/// Callers should check CanMoveDown first; at the last index the insert position would be
		/// past the end of the shortened list.
		/// </summary>
		public void MoveDown(int rowHandle)
		{
			var dataSourceIndex = GridView.GetDataSourceRowIndex(rowHandle);

			var dataSource = DataSource;
			var item = dataSource[dataSourceIndex];
			dataSource.RemoveAt(dataSourceIndex);
			dataSource.Insert(dataSourceIndex + 1, item);
			DataSource = dataSource;
			gridView1.FocusedRowHandle = GridView.GetRowHandle(dataSourceIndex + 1);
			RefreshToolbar();
		}

		public bool CanMoveUp(int rowHandle)
		{
			// A negative handle returns false before any index lookup.
			return rowHandle >= 0 && GridView.GetDataSourceRowIndex(rowHandle) > 0;
		}

		public bool CanMoveDown(int rowHandle)
		{
			return rowHandle >= 0 && GridView.GetDataSourceRowIndex(rowHandle) < DataSource.Count - 1;
		}

		private void GridControlOnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Double-clicks outside a GridView are ignored. Otherwise the provider's default
			// command runs with that view's selection.
			var gridView = GridControl.GetViewAt(e.Location) as GridView;
			if(gridView == null)
			{
				return;
			}

			if(_commandProvider != null)
			{
				_commandProvider.GetDefaultCommand(
					gridView,
					new DataEventArgs<object>(GetSelection(gridView)))
					.Execute();
			}
		}

		public string GetGroupName(int rowIndex)
		{
			// A group value that is not a string gives an empty string.
			return GridView.GetGroupRowValue(rowIndex) as string ?? string.Empty;
		}

		public Func<string, bool> NameValidator { get; set; }

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region COMPONENT CONSTRUCTOR
		/// <summary>
		/// Builds the toolbar and the grid and wires the row-click, focus-change and double-click
		/// handlers. It also turns off editing, filtering, grouping, sorting and the column menu,
		/// so rows change only through this class's methods.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolBar = new Dalritor.Wpf.Controls.Controls.Commands.ToolBar();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.Sender = this.toolBar;
			this.toolBar.Size = new System.Drawing.Size(514, 25);
			this.toolBar.TabIndex = 0;
			this.toolBar.Text = "toolBar";
			// 
			// gridControl
			// 
			this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl.Location = new System.Drawing.Point(0, 25);
			this.gridControl.MainView = this.gridView1;
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new System.Drawing.Size(514, 448);
			this.gridControl.TabIndex = 1;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
			this.gridControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GridControlOnMouseDoubleClick);
			// 
			// gridView1
			// 
			this.gridView1.GridControl = this.gridControl;
			this.gridView1.GroupFormat = "[#image]{1} {2}";
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsCustomization.AllowGroup = false;
			this.gridView1.OptionsCustomization.AllowSort = false;
			this.gridView1.OptionsMenu.EnableColumnMenu = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.GridView1RowClick);
			this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridView1OnFocusedRowChanged);
			// 
			// ExpressGridControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridControl);
			this.Controls.Add(this.toolBar);
			this.Name = "ExpressGridControl";
			this.Size = new System.Drawing.Size(514, 473);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
