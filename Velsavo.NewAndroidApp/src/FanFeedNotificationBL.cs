/*
 * Response for the notification feed. Notifications arrive bucketed by date, and the page bounds
 * for the previous and next page are each given as a date and an id. Each notification names its
 * actor and recipient twice, once as a full user info object and once as a bare user number. It
 * also carries the action and object it refers to, its read state, and optional comment and
 * surge-earning display text.
 */
using System;
using System.Collections.Generic;


namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class NotificationsHandlerResult : GeneralResponseResult
	{
		public List<DateGroupedNotifications> notificationGroupList;
		/// <summary>
		/// Page dates here are Int64 values, unlike the DateTime values used on groups and
		/// notifications below.
		/// </summary>
		public Int64 lastPageNotificationDate;
		public Int64 nextPageNotificationDate;
		public Int64 lastPageNotificationID;
		public Int64 nextPageNotificationID;

	}
	[Serializable]
	public class DateGroupedNotifications
	{
		public DateTime dateOfGroup;
		public List<MobileAppNotification> notificationList;
	}

	[Serializable]
	public class MobileAppNotification
	{
		public UserInfo ActorUserInfo;
		public UserInfo RecipientUserInfo;
		public long ActorActionID;
		public NotificationActionType ActorActionType;
		public int ActorUserNumber;
		public DateTime CreationDate;
		public bool IsRead;
		public long NotificationID;
		public NotificationEntryType NotificationType;
		public long ObjectID;
		public NotificationObjectType ObjectType;
		public int RecipientUserNumber;
		public bool CanUserThankNotification;
		public bool IsPro;
		public bool IsCommentDeleted;
		public string CommentText;
		public int SurgeEarningStatus;
		public string SurgeEarningText;
		public string SurgeEarningButtonText;
		public string SurgeEarningURL;
	}
} 
