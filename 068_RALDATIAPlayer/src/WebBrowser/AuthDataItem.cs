namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// Credentials a browser answers an authentication request with; a null Url matches every
    /// site. Read from the "web_credentials" device variable.
    /// </summary>
    public class AuthDataItem
    {
        public string Url { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
