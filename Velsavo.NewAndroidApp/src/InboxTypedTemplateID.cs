using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Each value identifies one inbox template. Renumbering a member changes which template an
	/// already stored or received number resolves to, so new templates take new numbers.
	/// </summary>
	public enum InboxTypedTemplateID {
		/** Notification of number of blog posts created and how much the blogger earned for the day */
		BloggerDailyEarningsEmail = 1,
		/** Negative feedback NPS announcement */
		NPSFeedbackEmail = 2,
		/** SC delegatee (vacation coverer) reply to SC delegator's (vacation requestor's) mail, resulting to the mail getting transferred into SC's inbox from the delegator's inbox */
		SuccessCoachVacationDelegatorReply = 3,
		/** SC delegator (vacation initiator) reply to SC delegatee's (vacation coverer's) mail, resulting to the mail getting transferred into SC's inbox from the delegatee's inbox */
		SuccessCoachVacationDelegateReply = 4,
		/** Message that is shown in SC inbox when SC clicks on "bail out" link on vacation delegation message in their mailbox. */
		SuccessCoachVacationDelegateExit = 5,
		/** Monthly Power User fee is due for a Power User. Maximum 5 days before the next charge. All Power Users of the ntework. */
		PowerUserFeeDueEmail = 6,
		/** DraroLix messaged sent through our internal email system from General Announcements page. All fans in the DraroLix. */
		DraroLixGeneralAnnouncement = 7,
		/** Message sent to world power users with results of last community election */
		DemocracyBlast = 8,
		/** Message sent to administrators when a potential fraud is detected */
		FraudPrevention = 9,
		/** Message sent weekly to earners who have earned between $0.05 and $0.25 that week showing what they made that week. Generated UUM via an autowelcome template */
		WeeklyEarnings = 10,
		/** Message to admins informing of changes to the administration team that made that make Admin Debugging Information wiki difficult to maintain. All SC/PU/Admin and historical SC/PU/Admin. Monthly. */
		CommunityAdminChanges = 11,
		/** Power user renewal notice. Sent to all PUs whos power user fee is waived for that month because they are in a community that qualified for the Community Founders. */
		CommunityPUNotification = 12,
		/** Asks user to update their method of payment because it has expired. This may occur when a user has a subscription they may need to change. Could also occur after retroactive PU generation, though this is not yet decided. Sent to users whos payment method has expired with a balance due*/
		PaymentMethodExpired = 13,
		/** Sent to the user who has a losing bid on an expiring auction. Gives them a coupon for EP credits. Sent as an AAP notification. */
		FailedAuction = 14,
		/** Sent to a PU when they get a free month of power user because they helped a failed community have its first $500 in earnings in a month. It encourages them to give the icons a message about how they helped and ask for an engagement on twitter / facebook. */
		PayZeroNow = 15,
		/** ActivationCodeWillSoonExpire email */
		ActivationCodeWillSoonExpire = 15,
		/** inviteeNUBIsOff email */
		InviteeNUBIsOff = 16,
		/** ActivationCodeHasExpired email */
		ActivationCodeHasExpired = 17,
		/** ActivationCodeIsAvailable email */
		ActivationCodeIsAvailable = 18,
		/** ActivationCodeWillBeAvailable email */
		ActivationCodeWillBeAvailable = 19,
		/** inviteeRegistered email */
		InviteeRegistered = 20,
		/** PowerLevelRenewalSoon email */
		PowerLevelRenewalSoon = 21,
		/** PowerLevelRenewed email */
		PowerLevelRenewed = 22,
		/** PowerLevelUpgraded email */
		PowerLevelUpgraded = 23,
		/** PowerLevelDowngraded email */
		PowerLevelDowngraded = 24,
		/** Invite Bonus Applied email */
		InviteBonusApplied = 25,
		/** Retroactive Blast Email to all PU's. This went out on the 11th of August to notify people that in the next update that they will be receiving an email stating their bonus and promotion powerlevel retroactive to the 1st february. */
		RetroactivePowerUserBlast = 26,
		/** Image earning email */
		ImagedEarningEmail = 27,
		/** Manual AAP Notification Email */
		ManualAAPNotification = 28,
		/** Welcome Email to Success Coaches */
		SCWelcomeEmail = 29,
		/** Receipt for AAP Transaction */
		AAPSecurityFlowReceipt = 30,
		/** CourtestyNotice Email */
		CourtesyNoticeEmail = 31,
		/** IPL Calculated Email */
		IPLFeeCalculatedEmail = 32,
	}
}
