/*
 * Holds one notification's data for INotificationDto, with no logic of its own: subject, body
 * text, attachment name, an optional date, a read flag, a referenced entity given by a UID string
 * and a type id, and a kind.
 */
using System;
using Dalritor.Core;
using Dalritor.Core.DataStruct;

namespace Dalritor.Notifications
{
	public class NotificationSignalRDto : INotificationDto
	{
		/// <summary>
		/// Kind defaults to Common unless a sender overrides it.
		/// </summary>
		public NotificationSignalRDto()
		{
			Kind = NotificationKind.Common;
		}

		public string UID
		{
			get;
			set;
		}

		public string Subject
		{
			get;
			set;
		}

		public string BodyString
		{
			get;
			set;
		}

		public string AttachmentName
		{
			get;
			set;
		}

		public DateTime? Date
		{
			get;
			set;
		}

		public bool IsRead
		{
			get;
			set;
		}

		public string RefEntityUID
		{
			get;
			set;
		}

		/// <summary>
		/// Being a non-nullable int, this reads 0 when no entity type is set, while RefEntityUID
		/// stays null in the same case.
		/// </summary>
		public int RefEntityTypeId
		{
			get;
			set;
		}

		public NotificationKind Kind
		{
			get;
			set;
		}
	}
}
