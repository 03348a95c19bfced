using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Реализация работы с контекстом отчетов на основе механизма EF.
    /// Этот класс реализует еще и шаблон UnitOfWork - т.е. инкапсулирует
    /// работу с методом SaveChanges().
    /// Обратите внимание - в методах этого класса проставляются теги. 
    /// </summary>
    public class ReportsContext : IReportsContext
    {
        /// <summary>
        /// Tags of the current data model. Only reports whose Tag contains one of them are visible
        /// through this context.
        /// </summary>
        private readonly DboContext _context;
        private readonly IEnumerable<string> _tags;

        public ReportsContext(DboContext context, IDataStructService dataStructService)
        {
            _context = context;
            _tags = dataStructService.GetModel().Tags;
        }

        /// <summary>
        /// - возвращает список отчетов, собранный таким образом:
        /// - из БД берутся все отчеты с тегами модели
        /// - из полученного набора отчетов выделяются уникальные гуиды (т.е. каждый отчет имеет версию, что полезно при экспорте/йимпорте; в рантайме запускается последняя версия - т.е.
        /// с максимальным временем изменения)
        /// - для каждого отчета выделяется последняя обнаруженная версия, исходя из того, что помечать отчеты как удаленные можно, помечая более старые версии
        /// - в конце выделяются не помеченные как удаленные отчеты
        /// </summary>
        /// <returns></returns>
        public IQueryable<Report> GetReports()
        {
            // Tag matching is a substring match: a report tagged "AB;CD" matches the model tag
            // "B". If the newest version is a deletion mark, the whole report disappears.
            return _context.Report.Where(it => _tags.Any(t => it.Tag.Contains(t)))
                .GroupBy(it => it.UID)
                .Select(it => it.OrderByDescending(m => m.ModifiedAt).FirstOrDefault())
                .Where(it => !it.IsDeleted);
        }
        
        /// <summary>
        /// Groups are not filtered by tags.
        /// </summary>
        public ReportGroup GetGroup(Guid groupUid)
        {
            return _context.ReportGroup.Find(groupUid);
        }

        public Report FindReport(Guid reportUID)
        {
            // Takes the newest tag-matching version of this UID. A deletion mark there hides the
            // report even when older versions are not deleted.
            Report report = _context.Report.Where(it=> _tags.Any(t => it.Tag.Contains(t))).OrderByDescending(m => m.ModifiedAt).FirstOrDefault(it => it.UID == reportUID);
            if (report == null)
                return null;

            if (report.IsDeleted)
                return null;

            return report;
        }

        public IEnumerable<ReportGroup> GetReportGroups()
        {
            return _context.ReportGroup.ToList();
        }

        public void AddReport(Report report)
        {
            _context.Report.Add(report);
        }
        
        public void AddGroup(ReportGroup group)
        {
            _context.ReportGroup.Add(group);
        }

        /// <summary>
        /// Changing a report adds a new row, that is a new version, rather than updating the old
        /// one. Older versions are kept.
        /// </summary>
        public void ChangeReport(Report report)
        {
            _context.Report.Add(report);
        }
        
        /// <summary>
        /// Метод создает в БД новую версию отчета с запрошенным флагом удаления
        /// </summary>
        /// <param name="report"></param>
        /// <param name="currentUser"></param>
        /// <param name="deleteDate"></param>
        /// <param name="tags"></param>
        public void DeleteReport(Report report, string currentUser, DateTime deleteDate, IEnumerable<string> tags)
        {
            // Only the identity fields are copied. The deletion mark exists to be newest by
            // ModifiedAt, so deleteDate must be later than the current version.
            var newReportInstance = _context.Report.Create();
            newReportInstance.UID = report.UID;
            newReportInstance.Name = report.Name;
            newReportInstance.ModifiedAt = deleteDate;
            newReportInstance.ModifiedBy = currentUser;
            newReportInstance.IsDeleted = true;
            // The tags are joined with ';', the separator that the Contains filter above relies
            // on.
            newReportInstance.Tag = String.Join(";", tags);
            
            _context.Report.Add(newReportInstance);
        }

        /// <summary>
        /// Disposes the DbContext that was passed in, so this context owns it.
        /// </summary>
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
