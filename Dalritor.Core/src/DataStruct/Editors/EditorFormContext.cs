/*
 * Editor-form repository and unit of work over one DboContext, limited to rows carrying the
 * model's tags. Reads take the newest row by ModifiedAt for each entity type and treat a deleted
 * newest row as no form. Add and DeleteLastVersion only stage rows in the context, so nothing
 * reaches the database until SaveChanges. The instance owns the context and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct.Editors
{
    /// <summary>
    /// Forms are kept as versions: every save adds a row, the newest row of a type is its form, and a
    /// deletion adds a row marked deleted. Only rows tagged with one of the model's tags are seen.
    /// </summary>
    public class EditorFormContext : IEditorFormContext
    {
        private readonly DboContext _context;
        private readonly IEnumerable<string> _tags;

        public EditorFormContext(DboContext context, IDataStructService dataStructService)
        {
            _context = context;
            // Model tags are read once here, so this instance does not see later tag changes in
            // the model.
            _tags = dataStructService.GetModel().Tags;
        }

        public EditorForms GetLastVersion(int typeId)
        {
            var form = Forms().Where(it => it.EntityTypeId == typeId).OrderByDescending(it => it.ModifiedAt).FirstOrDefault();
            // A deleted newest row hides the older versions instead of exposing them.
            return form == null || form.IsDeleted ? null : form;
        }

        public void Add(EditorForms form)
        {
            _context.EditorForms.Add(form);
        }

        public EditorForms GetNew()
        {
            return new EditorForms { UID = Guid.NewGuid() };
        }

        /// <summary>
        /// A new version keeps the form's UID, type, layout and tags; the caller sets the time.
        /// </summary>
        public EditorForms GetNewVersion(EditorForms originalForm)
        {
            return new EditorForms
            {
                UID = originalForm.UID,
                EntityTypeId = originalForm.EntityTypeId,
                EditorFormString = originalForm.EditorFormString,
                Tag = originalForm.Tag
            };
        }

        public void DeleteLastVersion(int typeId, IEnumerable<string> tags, string currentUserName, DateTime currentDate)
        {
            var form = GetLastVersion(typeId);
            if (form == null)
            {
                return;
            }
            // The deletion marker keeps the form's UID and layout but carries the caller's tags,
            // joined with ';' (tags a and b give "a;b").
            var deleted = GetNewVersion(form);
            deleted.IsDeleted = true;
            deleted.ModifiedAt = currentDate;
            deleted.ModifiedBy = currentUserName;
            deleted.Tag = string.Join(";", tags);
            // This only stages the row; SaveChanges must follow for the deletion to persist.
            _context.EditorForms.Add(deleted);
        }

        public IEnumerable<EditorForms> GetLastVersions()
        {
            // Grouping and picking the newest row run in the database. The deleted filter runs in
            // memory after ToList, so a type whose newest row is deleted is dropped rather than
            // falling back to an older row.
            return Forms().GroupBy(it => it.EntityTypeId)
                .Select(it => it.OrderByDescending(form => form.ModifiedAt).FirstOrDefault()).ToList()
                .Where(it => !it.IsDeleted)
                .ToList();
        }

        public IEnumerable<EditorForms> FindString(string str)
        {
            return GetLastVersions().Where(it => it.EditorFormString != null && it.EditorFormString.Contains(str)).ToList();
        }

        private IQueryable<EditorForms> Forms()
        {
            // A row is visible when its Tag contains any model tag as a substring.
            return _context.EditorForms.Where(it => _tags.Any(t => it.Tag.Contains(t)));
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        public bool AutoDetectChangesEnabled
        {
            get { return _context.Configuration.AutoDetectChangesEnabled; }
            set { _context.Configuration.AutoDetectChangesEnabled = value; }
        }

        public bool HasChanges()
        {
            return _context.ChangeTracker.HasChanges();
        }

        public void SaveChanges()
        {
            _context.SaveChanges();
        }
    }
}
