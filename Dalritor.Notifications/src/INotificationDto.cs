/*
 * Describes a notification as exposed to callers: its subject, body text, attachment name, date,
 * read flag, kind and referenced entity.
 */
using System;
using Dalritor.Core;
using Dalritor.Core.DataStruct;

namespace Dalritor.Notifications
{
	public interface INotificationDto
	{
		string UID { get; set; }

		string Subject { get; set; }

		string BodyString { get; set; }

		string AttachmentName { get; set; }

		DateTime? Date { get; set; }

		bool IsRead { get; set; }

		string RefEntityUID { get; set; }

		int RefEntityTypeId { get; set; }

		NotificationKind Kind { get; set; }
	}
}
