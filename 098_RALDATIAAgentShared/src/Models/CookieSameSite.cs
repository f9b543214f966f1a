namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Contains the list of valid cookie same site values.
    /// </summary>
    public enum CookieSameSite
    {
        /// <summary>
        /// SameSite attribute value is absent.
        /// </summary>
        Unspecified,

        /// <summary>
        /// SameSite attribute will be set to "None".
        /// </summary>
        NoRestriction,

        /// <summary>
        /// SameSite attribute will be set to "Lax".
        /// </summary>
        LaxMode,

        /// <summary>
        /// SameSite attribute will be set to "Strict".
        /// </summary>
        StrictMode
    }
}
