/*
 * Holds shared constants: a numeric limit and two pairs of setting-key strings, each pair a plain
 * key and a Next key.
 */
namespace GalraNo.EventsManagement.Abstractions
{
    public static class Constants
    {
        public const int EventOccurLimit = 100;

        /// <summary>
        /// Prefix has no access modifier, so it is private; each Next key is the plain key with it
        /// in front, so NextMailInvitationSender is "FWGALRANO_MAIL_INVITATION_SENDER".
        /// </summary>
        const string Prefix = "FWGALRANO_";
        public const string MailInvitationSender = "MAIL_INVITATION_SENDER";
        public const string NextMailInvitationSender = Prefix + "MAIL_INVITATION_SENDER";

        public const string MailInvitationSenderDisplayName = "MAIL_INVITATION_SENDER_DISPLAY_NAME";
        public const string NextMailInvitationSenderDisplayName = Prefix + "MAIL_INVITATION_SENDER_DISPLAY_NAME";
    }
}
