/*
 * Grid editor for a list of sort entries, each a property and a direction. A cell in the Order
 * column is drawn as an arrow image, and a click on it flips the sign of the order. A command
 * provider supplies add, remove and move commands whose enabled state depends on the current
 * EntityType and selection. Adding opens CreateListFunctionSortSelectForm for the current
 * EntityType and hands its result to AddItem.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls.Express;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Controls.Interfaces;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    public class ExpressGridSortControl : ExpressGridControl<CreateListFunctionSort>
    {
        private EntityType _entityType;

        public ExpressGridSortControl(IFormManager uiApplicationService)
        {
            GridView.RowCellClick += GridViewOnRowCellClick;
            GridView.CustomDrawCell += GridViewOnCustomDrawCell;
            CommandProvider = new ExpressGridSortCommandProvider(this, uiApplicationService);
        }

        public EntityType EntityType
        {
            get { return _entityType; }
            set
            {
                _entityType = value;
                // Command enablement reads EntityType, so the toolbar is rebuilt whenever it
                // changes.
                RefreshToolbar();
            }
        }

        private void GridViewOnCustomDrawCell(object sender, RowCellCustomDrawEventArgs rowCellCustomDrawEventArgs)
        {
            // Other columns keep their default drawing.
            if (rowCellCustomDrawEventArgs.Column.FieldName != "Order")
            {
                rowCellCustomDrawEventArgs.Handled = false;
                return;
            }
            Image image;
            // An order of -1 shows the down arrow; any other value, such as the default 1, shows
            // the up arrow.
            if ((int)rowCellCustomDrawEventArgs.CellValue == -1)
                image = ImageExtension.BitmapSourceToBitmap((BitmapSource)ImageResourceHelper.GetImage("Image/new_dalritor/down_16.png", "Dalritor.Common.Resource"));
            else
                image = ImageExtension.BitmapSourceToBitmap((BitmapSource)ImageResourceHelper.GetImage("Image/new_dalritor/up_16.png", "Dalritor.Common.Resource"));

            // Centers the image in the cell: with bounds left 100, width 60 and a 16-pixel image,
            // left = 100 + 30 - 8 = 122; top is worked out the same way.
            var leftFirst = rowCellCustomDrawEventArgs.Bounds.Left + (rowCellCustomDrawEventArgs.Bounds.Width/2) - image.Width/2;
            var topFirst = rowCellCustomDrawEventArgs.Bounds.Top + (rowCellCustomDrawEventArgs.Bounds.Height/2) - image.Height/2;

            rowCellCustomDrawEventArgs.Graphics.DrawImage(image, leftFirst, topFirst);
            // Marks the cell as drawn so the grid does not paint the number over the image.
            rowCellCustomDrawEventArgs.Handled = true;
        }

        private void GridViewOnRowCellClick(object sender, RowCellClickEventArgs rowCellClickEventArgs)
        {
            if (rowCellClickEventArgs.Column.FieldName != "Order")
                return;
            // Negating toggles the direction, 1 to -1 and back; RefreshRow then redraws the arrow.
            DataSource[rowCellClickEventArgs.RowHandle].Order = -DataSource[rowCellClickEventArgs.RowHandle].Order;
            GridView.RefreshRow(rowCellClickEventArgs.RowHandle);
        }
    }

    internal class ExpressGridSortCommandProvider : ExpressGridControlCommandProvider
    {
        private readonly ExpressGridSortControl _control;
        private readonly IFormManager _uiApplicationService;

        public ExpressGridSortCommandProvider(ExpressGridSortControl control, IFormManager uiApplicationService) : base(control)
        {
            _control = control;
            _uiApplicationService = uiApplicationService;
        }

        public override IEnumerable<ICommand> GetCommands(object sender, DataEventArgs<object> context)
        {
            var commands = new List<ICommand>();
            // Commands are rebuilt on each call from the current selection; a missing or non-array
            // selection counts as no selection.
            var selRows = context.Data as int[] ?? new int[0];
            // Only a single selected row counts. With none or several, e.g. rows 2 and 5, selRow
            // is -1, so remove and move stay disabled.
            var selRow = selRows.Length == 1 ? selRows[0] : -1;
            // AddItem gets EditSortProperty as the way to create an entry. Adding stays disabled
            // until EntityType is set, because the dialog is initialised from it.
            commands.Add(new DelegateCommand("01_add",
                                             () => _control.AddItem(EditSortProperty),
                                             ImageResourceHelper.GetImage("Image/new_dalritor/add_new_item_16.png", "Dalritor.Common.Resource"),
                                             ImageResourceHelper.GetImage("Image/new_dalritor/add_new_item_32.png", "Dalritor.Common.Resource"),
                                             Resources.BaseActions_AddCommandText,
                                             new CommandPath(CommandCategory.GetCategoryByName("EditEntity"), CommandPage.GetPageByName("Main"), null)) { Enabled = _control.EntityType != null });
            commands.Add(new DelegateCommand<int>("03_remove",
                                                  (c) => _control.RemoveItem(c),
                                                  selRow,
                                                  ImageResourceHelper.GetImage("Image/new_dalritor/delete_medium_16.png", "Dalritor.Common.Resource"),
                                                  ImageResourceHelper.GetImage("Image/new_dalritor/delete_medium_32.png", "Dalritor.Common.Resource"),
                                                  Resources.BaseActions_RemoveCommandText,
                                                  new CommandPath(CommandCategory.GetCategoryByName("EditEntity"), CommandPage.GetPageByName("Main"), null)) { Enabled = _control.EntityType != null && selRow >= 0 });
            // The move commands are further limited by the control's CanMoveUp and CanMoveDown for
            // the selected row.
            commands.Add(new DelegateCommand<int>("21_moveUp",
                                                  (c) => _control.MoveUp(c),
                                                  selRow,
                                                  ImageResourceHelper.GetImage("Image/new_dalritor/up_16.png", "Dalritor.Common.Resource"),
                                                  ImageResourceHelper.GetImage("Image/new_dalritor/up_32.png", "Dalritor.Common.Resource"),
                                                  Resources.ExtendedActions_MoveUp,
                                                  new CommandPath(CommandCategory.GetCategoryByName("Special"), CommandPage.GetPageByName("Main"), null)) { Enabled = _control.EntityType != null && selRow >= 0 && _control.CanMoveUp(selRow) });
            commands.Add(new DelegateCommand<int>("22_moveDown",
                                                  (c) => _control.MoveDown(c),
                                                  selRow,
                                                  ImageResourceHelper.GetImage("Image/new_dalritor/down_16.png", "Dalritor.Common.Resource"),
                                                  ImageResourceHelper.GetImage("Image/new_dalritor/down_32.png", "Dalritor.Common.Resource"),
                                                  Resources.ExtendedActions_MoveDown,
                                                  new CommandPath(CommandCategory.GetCategoryByName("Special"), CommandPage.GetPageByName("Main"), null)) { Enabled = _control.EntityType != null && selRow >= 0 && _control.CanMoveDown(selRow) });
            return commands;
        }

        private CreateListFunctionSort EditSortProperty()
        {
            return EditSortProperty(null);
        }

        /// <summary>
        /// With a null sortProperty the Value setter does nothing, so the dialog opens with no
        /// preselection; with an entry, it expands to and focuses that property and keeps its
        /// order. Cancel returns null; otherwise the result is read before the using block disposes
        /// the form.
        /// </summary>
        private CreateListFunctionSort EditSortProperty(CreateListFunctionSort sortProperty)
        {
            using (var frm = new CreateListFunctionSortSelectForm())
            {
                frm.Init(_control.EntityType);
                frm.Value = sortProperty;
                if (frm.ShowDalritorDialog(_uiApplicationService) == DalritorDialogResult.Cancel)
                    return null;

                sortProperty = frm.Value;
                return sortProperty;
            }
        }
    }
}
