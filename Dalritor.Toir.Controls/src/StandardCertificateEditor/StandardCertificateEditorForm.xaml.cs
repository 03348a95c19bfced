/*
 * Code-behind for a control that edits standard fields, each of which has a formula. A grid button
 * opens an expression editor that offers two fixed date columns plus every view-model field that
 * has a counter class, and the edited expression is written back to the focused field only when
 * the dialog returns true. A normal popup close replaces the selected modifications. The save,
 * reject and change-state members pass straight through to the view model taken from DataContext.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Toir.Algorithms;
using Dalritor.Wpf.Controls.Ribbon;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Editors;
using GridColumn = DevExpress.Xpf.Grid.GridColumn;
using Dalritor.Toir.Entities;


namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    public partial class StandardCertificateEditorForm : ICommandsProviderControl
    {
        public StandardCertificateEditorForm()
        {
            InitializeComponent();
        }

        private StandardCertificateEditorViewModel ViewModel
        {
            // The cast runs on each access, so it throws if DataContext holds any other type.
            get { return (StandardCertificateEditorViewModel) DataContext; }
        }

        private void ButtonEditSettings_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var standardField = GridControl.GetRow(GridControl.View.FocusedRowHandle) as StandardFieldViewModel;
            // The row is read now, but the dialog opens only after this click handler has
            // returned.
            Dispatcher.BeginInvoke(new Action<StandardFieldViewModel>(ShowWindow), standardField);
        }

        private void ShowWindow(StandardFieldViewModel standardField)
        {
            // This is null when the focused row is not a StandardFieldViewModel.
            if (standardField == null) return;
            // The in-place cell editor is closed before the modal dialog opens.
            GridControl.View.CloseEditor();
            var columnInfo = new ColumnInfo();
            columnInfo.Columns.Add(new ColumnInfo("ДатаСправки", "ДатаСправки", "ДатаСправки", typeof(DateTime)));
            columnInfo.Columns.Add(new ColumnInfo("ДатаРейса", "ДатаРейса", "ДатаРейса", typeof(DateTime)));

            foreach (var modificationDateInfo in ViewModel.Fields)
            {
                // Fields without a counter class are skipped, because the column type comes from
                // CounterClass.Entity.ValueType.
                if (modificationDateInfo.CounterClass != null)
                {
                    columnInfo.Columns.Add(new ColumnInfo(modificationDateInfo.Entity.ToString(),
                        modificationDateInfo.Name, modificationDateInfo.Name, modificationDateInfo.CounterClass.Entity.ValueType.SystemType));
                }
            }

            // A null formula opens the editor with an empty expression.
            var editor = new ExpressionEditorForm(columnInfo, standardField.Name) { Expression = standardField.Formula ?? "" };

            bool? dialogResult = ViewModel.UiApplicationService.ShowWpfDialog(editor);
            // A false or null result leaves the old formula in place.
            if (dialogResult == true)
            {
                standardField.Formula = editor.Expression;
            }
        }
        
        private void PopupBaseEdit_OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Other close modes leave the selection unchanged, and an edit value that is not a
            // List<object> becomes an empty list, never null.
            if (e.CloseMode == PopupCloseMode.Normal)
            {
                e.Handled = true;
                ViewModel.SelectedModifications = e.EditValue as List<object> ?? new List<object>();
            }
        }

        public RibbonPageCategory GetRibbonPageCategory()
        {
            var category = (RibbonPageCategory)Resources["StandardCertificateEditorCategory"];
            // Bindings in the category resolve against this control and its SaveCommand.
            category.DataContext = this;
            return category;
        }

        public bool SaveChanges()
        {
            return ViewModel.SaveChanges();
        }

        public void RejectChanges()
        {
            ViewModel.RejectChanges();
        }

        public bool IsChanged
        {
            get { return ViewModel.IsChanged; }
        }

        public bool CanSave
        {
            get { return ViewModel.CanSave; }
        }

        public Dalritor.Wpf.Controls.Core.RelayCommand SaveCommand
        {
            get { return ViewModel.SaveCommand; }
        }

        public string ChangebleObjectDisplayName
        {
            get { return ViewModel.ChangebleObjectDisplayName; }
        }
    }
}
