/*
 * Store of list view settings: add one, create a new or copied one, delete the last version for a
 * type and name, and read latest versions grouped by integer key.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IListViewSettingsRepository
    {
        void Add(ListViewSettingsInfo form);
        ListViewSettingsInfo GetNew();
        ListViewSettingsInfo GetCopy(ListViewSettingsInfo originalForm);
        void DeleteLastVersion(int typeId, string name, string currentUserName, IEnumerable<string> tags, DateTime currentDate);
        IDictionary<int, IEnumerable<ListViewSettingsInfo>> GetLastVersions();
    }
}
