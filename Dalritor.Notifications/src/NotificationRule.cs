/*
 * Holds a notification rule in runtime form and converts it to and from the stored
 * NotificationRuleInfo record. In runtime form the expression texts are parsed, the entity type is
 * resolved from the data model and the body report is loaded. ConvertFromRuleInfo is the only way
 * to build an instance, and it keeps the record it read. IsChanged then compares a fresh
 * ConvertToRuleInfo result against that record field by field.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Dependency;
using Dalritor.ExpressReport;

namespace Dalritor.Notifications
{
	public class NotificationRule : IDalritorDependency
	{
		public Guid UID { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public Expression AddressExpression { get; set; }

		public EntityType DataType { get; set; }

		public bool EnabledForAllChildTypes { get; set; }

		public string ChildTypes { get; set; }

		public bool Enabled { get; set; }

		public Expression ConditionExpression { get; set; }

		public bool SendEmail { get; set; }

		public string SchedulerInfo { get; set; }

		public Expression SubjectExpression { get; set; }

		public Expression BodyExpression { get; set; }

		public ReportView BodyReport { get; set; }

		public string ReportParameters { get; set; }

		public int? Color { get; set; }

		public string CreatedBy { get; set; }

		public DateTime CreatedAt { get; set; }

		public string ModifiedBy { get; set; }

		public DateTime ModifiedAt { get; set; }

		public bool IsDeleted { get; set; }

		/// <summary>
		/// Baseline record this rule was loaded from; it is assigned only in the constructor and
		/// serves as the reference for IsChanged.
		/// </summary>
		private readonly NotificationRuleInfo _ruleInfo;

		/// <summary>
		/// Private, so every instance is created by ConvertFromRuleInfo and carries the record it
		/// was built from.
		/// </summary>
		private NotificationRule(NotificationRuleInfo ruleInfo)
		{
			_ruleInfo = ruleInfo;
		}

		/// <summary>
		/// Rebuilds the stored form and compares twelve fields with the baseline; expressions are
		/// compared as their ToString text against the stored text. DataType, ChildTypes, Color and
		/// the audit fields are not part of the comparison, so editing only those returns false.
		/// </summary>
		public bool IsChanged()
		{
			NotificationRuleInfo ruleInfo = ConvertToRuleInfo();
			return (ruleInfo.BodyReportUID != _ruleInfo.BodyReportUID
				|| ruleInfo.BodyExpression != _ruleInfo.BodyExpression
				|| ruleInfo.ConditionExpression != _ruleInfo.ConditionExpression
				|| ruleInfo.SchedulerInfo != _ruleInfo.SchedulerInfo
				|| ruleInfo.Name != _ruleInfo.Name
				|| ruleInfo.EnabledForAllChildTypes != _ruleInfo.EnabledForAllChildTypes
				|| ruleInfo.AddressExpression != _ruleInfo.AddressExpression
				|| ruleInfo.Description != _ruleInfo.Description
				|| ruleInfo.Enabled != _ruleInfo.Enabled
				|| ruleInfo.ReportParameters != _ruleInfo.ReportParameters
				|| ruleInfo.SendEmail != _ruleInfo.SendEmail
				|| ruleInfo.SubjectExpression != _ruleInfo.SubjectExpression);
		}

		/// <summary>
		/// Resolves the entity type through the current data model and loads the body report only
		/// when a report UID is stored. Each expression text is parsed, and null or empty text
		/// becomes a null expression rather than a parse call. IsDeleted is always false on the
		/// result.
		/// </summary>
		public static NotificationRule ConvertFromRuleInfo(NotificationRuleInfo rule, IReportManager reportManager, IDataStructService dataStructService, IExpressionParsing expressionParsing)
		{
			EntityType entityType = dataStructService.GetModel().GetEntityType(rule.DataTypeId);
			return new NotificationRule(rule)
			{
				DataType = entityType,
				BodyReport = rule.BodyReportUID == null ? null : reportManager.GetReport(rule.BodyReportUID.Value),
				BodyExpression = string.IsNullOrEmpty(rule.BodyExpression) ? null : expressionParsing.Parse(rule.BodyExpression),
				SchedulerInfo = rule.SchedulerInfo,
				CreatedAt = rule.CreatedAt,
				CreatedBy = rule.CreatedBy,
				Name = rule.Name,
				EnabledForAllChildTypes = rule.EnabledForAllChildTypes,
				AddressExpression = string.IsNullOrEmpty(rule.AddressExpression) ? null : expressionParsing.Parse(rule.AddressExpression),
				ChildTypes = rule.ChildTypes,
				Color = rule.Color,
				ConditionExpression = string.IsNullOrEmpty(rule.ConditionExpression) ? null : expressionParsing.Parse(rule.ConditionExpression),
				Description = rule.Description,
				Enabled = rule.Enabled,
				IsDeleted = false,
				ReportParameters = rule.ReportParameters,
				SendEmail = rule.SendEmail,
				SubjectExpression = string.IsNullOrEmpty(rule.SubjectExpression) ? null : expressionParsing.Parse(rule.SubjectExpression),
				UID = rule.UID,
				ModifiedAt = rule.ModifiedAt,
				ModifiedBy = rule.ModifiedBy
			};
		}

		/// <summary>
		/// Null expressions and a null body report map back to null fields. DataType must be set,
		/// since its Id is read directly. ModifiedAt and ModifiedBy are not copied; AddRuleInfo
		/// stamps them when a record is added.
		/// </summary>
		public NotificationRuleInfo ConvertToRuleInfo()
		{
			return new NotificationRuleInfo
			{
				DataTypeId = DataType.Id,
				BodyReportUID = BodyReport?.UID,
				BodyExpression = BodyExpression?.ToString(),
				SchedulerInfo = SchedulerInfo,
				CreatedAt = CreatedAt,
				CreatedBy = CreatedBy,
				Name = Name,
				EnabledForAllChildTypes = EnabledForAllChildTypes,
				AddressExpression = AddressExpression?.ToString(),
				ChildTypes = ChildTypes,
				Color = Color,
				ConditionExpression = ConditionExpression?.ToString(),
				Description = Description,
				Enabled = Enabled,
				IsDeleted = false,
				ReportParameters = ReportParameters,
				SendEmail = SendEmail,
				SubjectExpression = SubjectExpression?.ToString(),
				UID = UID
			};
		}
	}
}
