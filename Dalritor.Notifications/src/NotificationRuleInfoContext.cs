/*
 * Stores notification rules as append-only versions in an owned EF database context. Adding or
 * removing a rule inserts a new row stamped with time, current user and tags, and reads take the
 * newest row per rule UID. Reads see only rows whose Tag text contains one of the model tags
 * captured at construction. Rows reach the database only on SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;

namespace Dalritor.Notifications
{
	public class NotificationRuleInfoContext : INotificationRuleInfoContext
	{
		private readonly ISecurityService _securityService;

		private readonly DboContext _context;

		/// <summary>
		/// Model tags read once in the constructor; later changes to the model's tags do not affect
		/// this context.
		/// </summary>
		private IEnumerable<string> _tags;

		public NotificationRuleInfoContext(IDbContextFactory<DboContext> dbContextFactory, ISecurityService securityService, IDataStructService dataStructService)
		{
			_securityService = securityService;
			_tags = dataStructService.GetModel().Tags;
			_context = dbContextFactory.Create();
		}

		public NotificationRuleInfo CreateNewRuleInfo()
		{
			return new NotificationRuleInfo();
		}

		/// <summary>
		/// Tags are joined with semicolons, so ["a","b"] is stored as "a;b".
		/// </summary>
		public void AddRuleInfo(NotificationRuleInfo rule, IEnumerable<string> tags, DateTime now)
		{
			rule.ModifiedAt = now;
			rule.ModifiedBy = _securityService.GetCurrentUserName();
			rule.Tag = string.Join(";", tags);
			_context.NotificationRules.Add(rule);
		}

		/// <summary>
		/// Removal inserts another version with IsDeleted set instead of deleting rows, which hides
		/// the rule from GetAllRuleInfos.
		/// </summary>
		public void RemoveRuleInfo(NotificationRuleInfo rule, IEnumerable<string> tags, DateTime now)
		{
			rule.ModifiedAt = now;
			rule.ModifiedBy = _securityService.GetCurrentUserName();
			rule.Tag = string.Join(";", tags);
			rule.IsDeleted = true;
			_context.NotificationRules.Add(rule);
		}

		public IEnumerable<NotificationRuleInfo> GetAllRuleInfos()
		{
			// Groups tagged rows by UID and keeps the newest ModifiedAt per group, then drops
			// deleted ones in memory. A rule saved at 10:00 and removed at 11:00 therefore
			// disappears.
			return _context.NotificationRules.Where(it => _tags.Any(t => it.Tag.Contains(t))).GroupBy(it => it.UID).Select(it => it.OrderByDescending(form => form.ModifiedAt).FirstOrDefault()).ToList().Where(it => !it.IsDeleted).ToList();
		}

		public DateTime? GetLastUpdateInRules()
		{
			// Deleted versions count too, so a removal moves this time forward; null when no
			// tagged row exists.
			return _context.NotificationRules.Where(it => _tags.Any(t => it.Tag.Contains(t))).OrderByDescending(it => it.ModifiedAt).FirstOrDefault()?.ModifiedAt;
		}

		public void Dispose()
		{
			_context.Dispose();
		}

		public bool AutoDetectChangesEnabled
		{
			get
			{
				return _context.Configuration.AutoDetectChangesEnabled;
			}
			set
			{
				_context.Configuration.AutoDetectChangesEnabled = value;
			}
		}


		public bool HasChanges()
		{
			return _context.ChangeTracker.HasChanges();
		}

		public void SaveChanges()
		{
			_context.SaveChanges();
		}

		public IEnumerable<NotificationRuleInfo> FindByReportUid(Guid reportUid)
		{
			// Returns every stored version, deleted ones included, as a deferred query that needs
			// this context undisposed when enumerated.
			return _context.NotificationRules.Where(it => _tags.Any(t => it.Tag.Contains(t))).Where(r => r.BodyReportUID == reportUid);
		}
	}
}
