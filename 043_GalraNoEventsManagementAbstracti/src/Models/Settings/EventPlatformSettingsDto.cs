/*
 * Platform-wide event settings in one flat DTO. They cover edit rules for running and finished
 * events, obsolete-data cleanup and automatic check-out. Also included are invitation sending,
 * generated visitor ids and codes, check-in options, badge printing and per-notification
 * recipients. Nullable members can be absent, which is not the same as false or zero.
 */
using System;
using GalraNo.EventsManagement.Domain.Shared.Enums;
using GalraNo.EventsManagement.Domain.Shared.Models;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	/// <summary>
	///  Platform settings except Notification settings
	/// </summary>
	public sealed class EventPlatformSettingsDto
	{
		public bool AllowEditRunningEvent { get; set; }

		public bool AllowEditFinishedEvent { get; set; }

		/// <summary>
		/// Hard and soft deletion are separate flags; ObsoleteDataPeriod below is a plain int with
		/// no unit stated here.
		/// </summary>
		public bool DeleteObsoleteData { get; set; }

		public bool SoftDeleteObsoleteData { get; set; }

		public int ObsoleteDataPeriod { get; set; }

		public bool AutoCheckOut { get; set; }

		/// <summary>
		/// Both check-out timings are nullable, so either, both or neither can be set alongside
		/// AutoCheckOut.
		/// </summary>
		public TimeSpan? AutoCheckOutTime { get; set; }

		public int? AutoCheckOutAfterEventEndMinutes { get; set; }

		public EventDisplay EventDisplay { get; set; }


		public int? AutoSendInvitationBeforeInMinutes { get; set; }

		public bool SendInvitationOnVisitorAddOrEventUpdate { get; set; }

		public bool SendInvitationBccToOrganizer { get; set; }

		public bool SendInvitationBccToSpecifiedEmails { get; set; }

		/// <summary>
		/// The bcc list is an array of addresses, while NoInvitationsDomains is one string.
		/// </summary>
		public string[] InvitationBccSpecifiedEmails { get; set; }

		public string NoInvitationsDomains { get; set; }

		public bool VisitorVersioning { get; set; }

		public bool AllowGroupInvitation { get; set; }

		public bool ShowVisitorsInfoInTable { get; set; }

		public bool? GenerateVisitorExternalId { get; set; }

		/// <summary>
		/// As a byte, the generated external id length is limited to 0 through 255.
		/// </summary>
		public byte? GenerateVisitorExternalIdLength { get; set; }

		public bool? AllowSecondCheckInWithOutCheckOut { get; set; }

		public int? AllowBadgeReprintAfterEventEndInMinutes { get; set; }

		public int? AllowReUsePinAfterEventEndInDays { get; set; }

		public VisitorSearch VisitorSearch { get; set; }

		public bool ManualCheckIn { get; set; }

		public bool ManualCheckInRfId { get; set; }

		public bool ManualCheckOut { get; set; }

		public bool GenerateQrCode { get; set; }

		public bool PrintBadge { get; set; }

		/// <summary>
		/// One template id here, while PrintBadgeTemplates below pairs a badge with each visit
		/// type.
		/// </summary>
		public Guid? PrintBadgeTemplate { get; set; }

		public bool RoomBookingIntegration { get; set; }

		public bool AddMeetingOrganizerToVisitors { get; set; }
		
		public Guid? ManualCheckInOrganizerNotificationEmailTemplateId { get; set; }

		public bool AccessToEventForContactAndDeputy { get; set; }
		
		public bool GenerateEventVisitorExternalCode { get; set; }

		public int? EventVisitorExternalCodeLength { get; set; }

		public string EventVisitorExternalCodePrefix { get; set; }

		public NotificationSettingsDto[] Notifications { get; set; }

		/// <summary>
		/// List of print badge templates for each visit type
		/// </summary>
		public PrintBadgeTemplateDto[] PrintBadgeTemplates { get; set; }
	}
}
