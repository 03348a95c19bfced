/*
 * Backs a search screen for previously generated report files. Filter state is held in notifying
 * properties: date range, creators, text, result limit and template. Each read of Filter combines
 * them into a new GeneratedReportFilter, and Refresh passes that filter to the report file
 * service. Search runs Refresh and then hides the parameters panel. Reset clears the results and
 * restores the default filter values, which the constructor also applies. The current user is read
 * once at construction and is used both to mark that user's reports and to preselect that user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Wpf
{
    public class GeneratedReportListViewModel : ViewModelBase
    {
        private readonly IReportFileService _reportFileService;
        /// <summary>
        /// Read once and never updated, so a later change of user is not seen by this instance.
        /// </summary>
        private readonly SysUser _currentUser;
        private List<object>  _selectedUsers;
        private ReportFileData _selectedReport;
        private ItemInfo _maxCountItem;
        private DateTime? _createdAtFrom;
        private DateTime? _createdAtTill;
        private string _textFilter;
        private bool _isParametersHidden;

        public GeneratedReportListViewModel(
            IReportFileService reportFileService, 
            ISysUserRepository sysUserRepository)
        {
            _reportFileService = reportFileService;
            _currentUser = sysUserRepository.GetCurrentUser();
            ClearTextFilterCommand = new ActionCommand(() =>
            {
                TextFilter = string.Empty;
            });

            RefreshCommand = new RelayCommand(Refresh);
            SearchCommand = new RelayCommand(Search);

            // The user list is loaded once; SelectCurrentUser looks up entries in it.
            Users = new List<UserData>(sysUserRepository.GetUsers().Select(it => new UserData(it)));

            // The "Все" entry carries a null Value, which reaches Filter.Count as null; Reset
            // selects the 50 entry.
            CountItemSource = new List<ItemInfo>
            {
                new ItemInfo {Value = 50, Text = "50"},
                new ItemInfo {Value = 1000, Text = "1000"},
                new ItemInfo {Value = null, Text = "Все"},
            };

            // Reset must run after CountItemSource is built, because it looks up the 50 entry
            // there with Single.
            Reset();
            IsParametersHidden = false;
        }

        public Guid? TemplateUid { get; set; }

        public List<ReportFileData> Items { get; set; }

        /// <summary>
        /// A new filter is built on each read, and MaxCountItem must be non-null by then. Selected
        /// items that are not UserData are skipped, and a null selection becomes an empty creator
        /// list.
        /// </summary>
        public GeneratedReportFilter Filter => new GeneratedReportFilter
        {
            CreatedAtFrom = CreatedAtFrom,
            CreatedAtTill = CreatedAtTill,
            Count = MaxCountItem.Value,
            Contains = TextFilter,
            CreatedBy = SelectedUsers?.OfType<UserData>().Select(user => user.UserName).ToList() ?? new List<string>(),
            TemplateUid = TemplateUid
        };

        #region Items Sources

        public List<UserData> Users { get; }

        public List<ItemInfo> CountItemSource { get; }

        #endregion
        #region Selected items

        public List<object> SelectedUsers
        {
            get => _selectedUsers;
            set => SetPropertyValue(ref _selectedUsers, value, nameof(SelectedUsers));
        }

        public ReportFileData SelectedReport
        {
            get => _selectedReport;
            set => SetPropertyValue(ref _selectedReport, value, nameof(SelectedReport));
        }

        #endregion
        public ItemInfo MaxCountItem
        {
            get => _maxCountItem;
            set => SetPropertyValue(ref _maxCountItem, value, nameof(MaxCountItem));
        }

        public DateTime? CreatedAtFrom
        {
            get => _createdAtFrom;
            set => SetPropertyValue(ref _createdAtFrom, value, nameof(CreatedAtFrom));
        }

        public DateTime? CreatedAtTill
        {
            get => _createdAtTill;
            set => SetPropertyValue(ref _createdAtTill, value, nameof(CreatedAtTill));
        }

        public string TextFilter
        {
            get => _textFilter;
            set => SetPropertyValue(ref _textFilter, value, nameof(TextFilter));
        }

        public ActionCommand ClearTextFilterCommand { get; }
        public RelayCommand RefreshCommand { get; }
        public RelayCommand SearchCommand { get; }

        public bool IsParametersHidden
        {
            get => _isParametersHidden;
            set => SetPropertyValue(ref _isParametersHidden, value, nameof(IsParametersHidden));
        }

        public void Search()
        {
            Refresh();
            IsParametersHidden = true;
        }

        public void SelectCurrentUser()
        {
            // Single throws unless exactly one entry's User equals the current user by Equals.
            SelectedUsers =
                new List<object> { Users.Single(user => { return Equals(user.User, _currentUser); }) };
        }

        public void Reset()
        {
            Items = new List<ReportFileData>();
            // Items has a plain setter, so the change is announced by hand here and in Refresh.
            OnPropertyChanged("Items");
            SelectedReport = null;

            IsParametersHidden = false;
            SelectedUsers = new List<object>();
            // Single requires exactly one entry with Value 50 in CountItemSource.
            MaxCountItem = CountItemSource.Single(it => it.Value == 50);
            // The range starts on 1 January 2000 and has no upper bound until one is set.
            CreatedAtFrom = new DateTime(2000, 1, 1);
            CreatedAtTill = null;
        }

        private void Refresh()
        {
            var reports = _reportFileService.Search(Filter);
            foreach (var reportFileData in reports)
            {
                // Ownership is decided by comparing user names, not user objects.
                reportFileData.IsThisUser = reportFileData.CreatedByUser.UserName == _currentUser.UserName;
            }
            Items = reports;
            OnPropertyChanged("Items");

            // Selects the newest report by CreatedAt, or null when the search returns nothing.
            SelectedReport = Items.OrderByDescending(it => it.CreatedAt).FirstOrDefault();
        }
    }
}
