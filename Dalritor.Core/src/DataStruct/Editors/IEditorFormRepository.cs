/*
 * Versioned store of editor forms keyed by type id: read latest versions, create new forms or
 * versions, add, search by text, and delete a type's latest version.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IEditorFormRepository
    {
        EditorForms GetLastVersion(int typeId);
        void Add(EditorForms form);
        EditorForms GetNew();
        EditorForms GetNewVersion(EditorForms originalForm);
        void DeleteLastVersion(int typeId, IEnumerable<string> tags, string currentUserName, DateTime currentDate);
        IEnumerable<EditorForms> GetLastVersions();
        IEnumerable<EditorForms> FindString(string str);
    }
}
