namespace GalraNo.EventsManagement.Abstractions.Models.IdentityVerificationProfile
{
    /// <summary>
    /// Common properties used to create and update ID verification profile
    /// </summary>
    public class IdvProfileCommonProperties
    {
        /// <summary>
        /// Config holds provider-specific settings as text.
        /// </summary>
        public string Name { get; set; }

        public string Description { get; set; }

        public string Config { get; set; }
    }
}
