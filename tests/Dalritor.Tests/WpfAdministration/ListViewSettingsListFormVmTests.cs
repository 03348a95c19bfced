/*
 * Drives the list view settings list over a mocked service. The service returns two stored
 * settings for the document type, one of them belonging to a base type. It records every
 * SaveSettings call. Tests add a list view and save it, check which items may be deleted, and
 * delete one item with a confirming UI and an executor that completes at once, verifying the
 * deletion is sent only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor;
using Moq;
using Xunit;

namespace Dalritor.Tests.WpfAdministration
{
    /// <summary>
    /// The list of saved list views of the list view settings editor, over a list view service
    /// that keeps its settings in memory. (No WPF type is touched: the view model only uses
    /// commands and observable collections.)
    /// </summary>
    public class ListViewSettingsListFormVmTests
    {
        /// <summary>
        /// This is the entity type being edited. The second type differs from it, so settings for
        /// the second type show up as inherited ones.
        /// </summary>
        private readonly ReferenceModelEntityType _document = new ReferenceModelEntityType("Document");
        private readonly ReferenceModelEntityType _baseDocument = new ReferenceModelEntityType("BaseDocument");
        /// <summary>
        /// Collects every settings object passed to SaveSettings, so a test can tell exactly which
        /// were written.
        /// </summary>
        private readonly List<ListViewSettings> _saved = new List<ListViewSettings>();
        private readonly Mock<IListViewSettingsService> _service = new Mock<IListViewSettingsService>();

        public ListViewSettingsListFormVmTests()
        {
            var stored = new List<ListViewSettings>
            {
                new ListViewSettings { Name = "documents", Caption = "Документы", EntityType = _document, View = new ListView() },
                new ListViewSettings { Name = "base", Caption = "Все документы", EntityType = _baseDocument, View = new ListView() }
            };
            // The stored list is returned only for the document type, and it includes the setting
            // of the base type.
            _service.Setup(s => s.GetAllSettings(_document)).Returns(stored);
            // Every call returns a new unsaved setting that has the same caption as the stored
            // one, which forces the numbering of the caption.
            _service.Setup(s => s.GetNew(_document)).Returns(() => new ListViewSettings { Name = "new", Caption = "Документы", EntityType = _document });
            // Copying returns the same view, and any two views compare as equal. View contents
            // therefore never count as a change, and only captions, additions and deletions do.
            _service.Setup(s => s.CopyListView(It.IsAny<ListView>(), It.IsAny<EntityType>())).Returns((ListView view, EntityType type) => view);
            _service.Setup(s => s.ListViewIsEqual(It.IsAny<ListView>(), It.IsAny<ListView>())).Returns(true);
            _service.Setup(s => s.SaveSettings(It.IsAny<ListViewSettings>(), It.IsAny<IEnumerable<string>>(), It.IsAny<DateTime>()))
                .Callback((ListViewSettings settings, IEnumerable<string> tags, DateTime now) => _saved.Add(settings));
        }

        /// <summary>
        /// The UI service and the executor default to null, because only the deletion test needs a
        /// confirmation and a long operation.
        /// </summary>
        private ListViewSettingsListFormVm CreateViewModel(IUIApplicationService uiService = null, ILongOperationExecutor executor = null)
        {
            return new ListViewSettingsListFormVm(_document, _service.Object, uiService, executor, null, null);
        }

        [Fact]
        public void AnAddedListViewGetsAFreeCaptionAndIsSavedWithTheCaptionTheUserGaveIt()
        {
            var viewModel = CreateViewModel();

            viewModel.AddCommand.Execute(null);
            var added = viewModel.ItemsSource.Last();
            // The new list view would repeat the caption of the stored one, so it is numbered.
            Assert.Equal("Документы (1)", added.Caption);
            // Showing the inherited list views too keeps the unsaved one in the list.
            viewModel.ShowAll = true;
            Assert.Contains(added, viewModel.ItemsSource);

            // The new item is made current before it is edited, so the caption change is tracked
            // on that item.
            viewModel.CurrentItem = added;
            added.Caption = "Документы на подпись";
            Assert.True(viewModel.IsChanged);
            viewModel.SaveChanges(new[] { "tag" }, DateTime.Now);

            // Only the new list view is written, carrying the edited caption.
            var saved = Assert.Single(_saved);
            Assert.Equal("new", saved.Name);
            Assert.Equal("Документы на подпись", saved.Caption);
            // After the save the item is no longer marked new.
            Assert.False(added.IsNew);
        }

        [Fact]
        public void AListViewInheritedFromTheBaseTypeCannotBeDeletedHere()
        {
            var viewModel = CreateViewModel();
            // Without ShowAll the setting of the base type would not appear among the items at
            // all.
            viewModel.ShowAll = true;

            viewModel.CurrentItem = viewModel.ItemsSource.Single(it => it.Name == "base");
            Assert.True(viewModel.CurrentItem.IsNotCurrentEntityTypeListView);
            Assert.False(viewModel.DeleteCommand.CanExecute(null));

            viewModel.CurrentItem = viewModel.ItemsSource.Single(it => it.Name == "documents");
            Assert.True(viewModel.DeleteCommand.CanExecute(null));
        }

        [Fact]
        public void ADeletionIsSentOnceAndNoChangeIsLeftAfterTheSave()
        {
            var ui = new Mock<IUIApplicationService>();
            // The confirmation always answers yes, so the delete command goes ahead without a
            // dialog.
            ui.Setup(u => u.ShowRemovalConfirmation(It.IsAny<object>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>())).Returns(true);
            var executor = new Mock<ILongOperationExecutor>();
            // The long operation finishes at once with an empty array of messages.
            executor.Setup(e => e.ExecuteTaskAsync(It.IsAny<Func<ILongOperationStatusUpdate, string[]>>())).Returns(Task.FromResult(new string[0]));
            var viewModel = CreateViewModel(ui.Object, executor.Object);

            viewModel.CurrentItem = viewModel.ItemsSource.Single(it => it.Name == "documents");
            viewModel.DeleteCommand.Execute(null);
            Assert.True(viewModel.IsChanged);

            viewModel.SaveChanges(new[] { "tag" }, DateTime.Now);
            Assert.False(viewModel.IsChanged);
            // The second save finds nothing pending, which the Times.Once check below confirms.
            viewModel.SaveChanges(new[] { "tag" }, DateTime.Now);

            _service.Verify(s => s.DeleteSetting(It.Is<ListViewSettings>(it => it.Name == "documents"), It.IsAny<IEnumerable<string>>(), It.IsAny<DateTime>()), Times.Once());
        }
    }
}
