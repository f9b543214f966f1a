using System;
using CefSharp;

namespace RALDATIA.Player.WebBrowser
{
	/// <summary>
	/// Cookie visitor that deletes cookies whose domain contains the given value.
	/// </summary>
	internal class CookieCleaner : ICookieVisitor
	{
	    /// <summary>Last url.</summary>
	    private string _urlToRemove;

	    /// <summary>Constructor.</summary>
	    /// <param name="urlToRemove">Url to remove cookies.</param>
	    public CookieCleaner(string urlToRemove)
	    {
	        _urlToRemove = urlToRemove;
	    }

	    /// <inheritdoc />
	    public void Dispose()
	    {
	        _urlToRemove = string.Empty;
	    }

	    /// <inheritdoc />
	    public bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie)
	    {
	        // The match must start after the first character, so a domain equal to the value or
	        // starting with it is kept; for value "site.com", ".site.com" is deleted but
	        // "site.com" is not.
	        if (cookie != null && cookie.Domain != null && cookie.Domain.IndexOf(_urlToRemove, StringComparison.Ordinal) > 0 )
	        {
	            deleteCookie = true;
	        }
	        // Returning true keeps the visit going over all remaining cookies.
	        return true;
	    }
	}
}
