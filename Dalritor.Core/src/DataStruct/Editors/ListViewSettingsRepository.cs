/*
 * Versioned list-view settings stored through short-lived contexts. Add and DeleteLastVersion open
 * a context, save and dispose it. GetLastVersions returns the newest live row for each type and
 * name, grouped by type. GetNew and GetCopy only build objects in memory; a copy must still be
 * passed to Add to be stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct.Editors
{
    /// <summary>
    /// List settings are kept as versions: a setting is identified by its type and name, every save
    /// adds a row, the newest row is the setting, and a deletion adds a row marked deleted. Only rows
    /// tagged with one of the model's tags are seen. Each call is its own unit of work.
    /// </summary>
    public class ListViewSettingsRepository : IListViewSettingsRepository
    {
        private readonly IListViewSettingsContextFactory _contextFactory;
        private readonly IDataStructService _dataStructService;

        public ListViewSettingsRepository(IListViewSettingsContextFactory contextFactory, IDataStructService dataStructService)
        {
            _contextFactory = contextFactory;
            _dataStructService = dataStructService;
        }

        public void Add(ListViewSettingsInfo form)
        {
            using (var context = _contextFactory.CreateContext())
            {
                context.ListViewSettings.Add(form);
                context.SaveChanges();
            }
        }

        public ListViewSettingsInfo GetNew()
        {
            return new ListViewSettingsInfo { UID = Guid.NewGuid(), IsActive = true };
        }

        public ListViewSettingsInfo GetCopy(ListViewSettingsInfo originalForm)
        {
            // Every copy gets a new UID, so versions of one setting share type and name, not UID.
            // IsDeleted, ModifiedAt and ModifiedBy are left for the caller to set.
            return new ListViewSettingsInfo
            {
                UID = Guid.NewGuid(),
                EntityTypeId = originalForm.EntityTypeId,
                Name = originalForm.Name,
                Caption = originalForm.Caption,
                IsDefault = originalForm.IsDefault,
                IsActive = originalForm.IsActive,
                ListViewString = originalForm.ListViewString,
                Tag = originalForm.Tag,
                UsedForAllChildTypes = originalForm.UsedForAllChildTypes,
                ChildTypes = originalForm.ChildTypes
            };
        }

        public void DeleteLastVersion(int typeId, string name, string currentUserName, IEnumerable<string> tags, DateTime currentDate)
        {
            using (var context = _contextFactory.CreateContext())
            {
                // The current version is the newest row for this type and name among rows visible
                // through the model's tags.
                var last = Settings(context).Where(it => it.EntityTypeId == typeId && it.Name == name)
                    .OrderByDescending(it => it.ModifiedAt).FirstOrDefault();
                // Nothing is saved when the setting is missing or already deleted, so repeated
                // deletes add no rows.
                if (last == null || last.IsDeleted)
                {
                    return;
                }

                var deleted = GetCopy(last);
                deleted.IsDeleted = true;
                deleted.ModifiedBy = currentUserName;
                deleted.ModifiedAt = currentDate;
                // The marker carries the caller's tags joined with ';', so tags x and y give
                // "x;y".
                deleted.Tag = string.Join(";", tags);
                context.ListViewSettings.Add(deleted);
                context.SaveChanges();
            }
        }

        public IDictionary<int, IEnumerable<ListViewSettingsInfo>> GetLastVersions()
        {
            using (var context = _contextFactory.CreateContext())
            {
                // The newest row for each type and name is picked in the database, then deleted
                // rows are dropped in memory and the rest grouped by type. Example: type 5 with
                // "Main" saved at t1 and deleted at t2, plus "Short" saved at t1, yields {5:
                // [Short]}. A type whose settings are all deleted gets no key.
                return Settings(context).GroupBy(it => new { it.EntityTypeId, it.Name })
                    .Select(it => it.OrderByDescending(settings => settings.ModifiedAt).FirstOrDefault()).ToList()
                    .Where(it => !it.IsDeleted)
                    .GroupBy(it => it.EntityTypeId)
                    .ToDictionary(it => it.Key, it => (IEnumerable<ListViewSettingsInfo>)it.ToList());
            }
        }

        private IQueryable<ListViewSettingsInfo> Settings(IListViewSettingsContext context)
        {
            // Tags are read from the model on every call, and a row matches when its Tag contains
            // any of them as a substring.
            var tags = _dataStructService.GetModel().Tags;
            return context.ListViewSettings.Where(it => tags.Any(t => it.Tag.Contains(t)));
        }
    }
}
