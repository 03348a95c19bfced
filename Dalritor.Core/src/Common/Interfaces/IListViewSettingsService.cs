/*
 * Contract for list-view settings kept per entity type. Settings can be listed, found by name or
 * as the default, created, saved and deleted. List views can be copied, compared and converted to
 * ListViewInfo, and default plain or expression-based properties can be built. The lookups take
 * createNew and includePredefined flags that widen what they can return.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Services.ListViewSettings;
using System;
using System.Collections.Generic;
using ListView = Dalritor.Core.DataStruct.ListViews.ListView;

namespace Dalritor.Core.Common.Interfaces
{
    public interface IListViewSettingsService
    {
        IEnumerable<ListViewSettings> GetSettings(EntityType entityType, bool includePredefined = true);
        ListViewSettings GetDefaultSettings(EntityType entityType, bool createNew = true, bool includePredefined = true);
        /// <summary>
        /// Unlike the overload below, this one also reports through found whether the name matched,
        /// apart from the returned object.
        /// </summary>
        ListViewSettings GetSettingsByName(EntityType entityType, string name,
            out bool found, bool createNew = true, bool includePredefined = true);
        ListViewSettings GetSettingsByName(EntityType entityType, string name, bool createNew = true, bool includePredefined = true);
        ListViewSettings GetNew(EntityType entityType);
        /// <summary>
        /// Save and delete take the tags and the timestamp from the caller instead of reading a
        /// clock themselves.
        /// </summary>
        void SaveSettings(ListViewSettings settings, IEnumerable<string> tags, DateTime now);

        void DeleteSetting(ListViewSettings settings, IEnumerable<string> tags, DateTime now);

        ListView CopyListView(ListView source, EntityType entityType);

        bool ListViewIsEqual(ListView a, ListView b);

        /// <summary>
        /// The new() constraint lets the method construct T, so any ListView subtype with a
        /// parameterless constructor can be requested.
        /// </summary>
        T CreateDefaultListView<T>() where T : ListView, new();
        ListViewSettingsProperty CreateDefaultProperty(EntityType entityType, string propertyPath);

        ListViewSettingsProperty CreateDefaultCalculatedProperty(string id, Expression expression, EntityType expressionResultType);

        ListViewInfo Convert(ListView listView);

        /// <summary>
        /// Unlike GetSettings, this takes no includePredefined flag.
        /// </summary>
        IEnumerable<ListViewSettings> GetAllSettings(EntityType entityType);
    }
}
